// Stand-in MC server classes for the cloud disk (the cloud-storage contract and ICloudOpeService)
// and the cloud message centre (IBizTipsService), not the real server. The cloud disk is the one
// that McStore keeps for the IManagementCenterService stand-in too; a login succeeds only for an
// account and password stored before. Backup files are encrypted with the framework's AES.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Kingdee.BOS;
using Kingdee.BOS.BizTipsInfo;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.ManageCenter;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.DataEntity;

namespace StandIn.Server
{
    /// <summary>
    /// Password encryption of backup files: magic, salt, IV, password check, AES-CBC body.
    /// </summary>
    public static class CloudCipher
    {
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("MCENC1");

        private const int Header = 54;

        private static byte[] Key(string pwd, byte[] salt)
        {
            using (var derive = new Rfc2898DeriveBytes(pwd, salt, 10000))
            {
                return derive.GetBytes(32);
            }
        }

        private static byte[] Check(byte[] key)
        {
            using (var hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(Magic).Take(16).ToArray();
            }
        }

        public static byte[] Encrypt(byte[] plain, string pwd)
        {
            byte[] salt = new byte[16], iv = new byte[16];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(salt);
                random.GetBytes(iv);
            }
            using (var aes = Aes.Create())
            using (var encryptor = aes.CreateEncryptor(Key(pwd, salt), iv))
            {
                return Magic.Concat(salt).Concat(iv).Concat(Check(Key(pwd, salt))).Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray();
            }
        }

        public static bool Opens(byte[] data, string pwd)
        {
            return data.Length >= Header && data.Take(6).SequenceEqual(Magic) && Check(Key(pwd, data.Skip(6).Take(16).ToArray())).SequenceEqual(data.Skip(38).Take(16));
        }

        public static byte[] Decrypt(byte[] data, string pwd)
        {
            if (!Opens(data, pwd))
            {
                throw new CryptographicException("The password does not open this file");
            }
            using (var aes = Aes.Create())
            using (var decryptor = aes.CreateDecryptor(Key(pwd, data.Skip(6).Take(16).ToArray()), data.Skip(22).Take(16).ToArray()))
            {
                return decryptor.TransformFinalBlock(data, Header, data.Length - Header);
            }
        }
    }

    public class CloudStroageService : IKingdeeCloudStroageService
    {
        private static McStore Data
        {
            get { return McStore.Data; }
        }

        private static Dictionary<string, CloudFile> Disk(string token)
        {
            return Data.Disk(token) ?? new Dictionary<string, CloudFile>();
        }

        public static bool OpensFileOnDisk(string token, string fileName, string pwd)
        {
            CloudFile file = Disk(token).Values.FirstOrDefault(f => f.Name == fileName);
            return file != null && CloudCipher.Opens(file.Content, pwd);
        }

        private static List<CloudStorageFileInfo> Files(CloudStorageToken token, string folderId)
        {
            return Disk(token.Token).Values.Where(f => folderId == null || f.Folder == folderId)
                .Select(f => new CloudStorageFileInfo { FileId = f.Id, FileName = f.Name, FolderId = f.Folder, Size = f.Content.Length }).ToList();
        }

        private static string Parent(string folder)
        {
            int slash = folder.TrimEnd('/').LastIndexOf('/');
            return slash <= 0 ? "/" : folder.Substring(0, slash);
        }

        /// <summary>
        /// An encrypted password is the MC's code of the password.
        /// </summary>
        public string LoginCloudStroage(string clientId, string user, string password, bool psdIsEncrypted)
        {
            string stored = Data.CloudAccounts.Get(user);
            bool encryptedMatches = psdIsEncrypted && stored != null && ManagementCenterService.Code(stored) == password;
            return ManagementCenterService.Login(user, encryptedMatches ? stored : password);
        }

        public IDictionary<string, JSONObject> GetK3CloudStroageFilesList(string token, bool isAllDirectories)
        {
            return Disk(token).Values.Where(f => isAllDirectories || f.Folder == "/")
                .ToDictionary(f => f.Id, f => new JSONObject { { "Name", f.Name }, { "Folder", f.Folder }, { "Size", f.Content.Length } });
        }

        public bool DeleteCloudStroageFile(string token, string fileId, string path)
        {
            return Disk(token).Remove(fileId);
        }

        public IDictionary<string, string> GetUserCloudStroageInfo(string token)
        {
            string account = Data.CloudTokens.Get(token);
            return account == null ? new Dictionary<string, string>() : new Dictionary<string, string>
            {
                { "Account", account }, { "FileCount", Disk(token).Count.ToString() }, { "UsedSize", Disk(token).Values.Sum(f => (long)f.Content.Length).ToString() }
            };
        }

        public bool ValidatePwdAtCloudDisk(string token, string fileName, string pwd)
        {
            return OpensFileOnDisk(token, fileName, pwd);
        }

        public CloudStorageAccountInfo GetBindAccountInfo(Context mgCtx, int type)
        {
            return Data.CloudSpaceAccounts.Get(type);
        }

        public ResultInfo SaveCloudAccountInfo(Context mgCtx, CloudStorageAccountInfo csAccountInfo)
        {
            Data.CloudSpaceAccounts[csAccountInfo.Type] = csAccountInfo;
            Data.CloudAccounts[csAccountInfo.Account] = csAccountInfo.Password;
            return Answer.Ok();
        }

        public ResultInfo RemoveBindAccountInfo(Context mgCtx, int type)
        {
            return Data.CloudSpaceAccounts.Remove(type) ? Answer.Ok() : Answer.Fail("No account of type " + type + " is bound");
        }

        public ResultInfo<CloudStorageToken> LoginCloudStorage(CloudStorageAccountInfo csAccountInfo)
        {
            string token = ManagementCenterService.Login(csAccountInfo.Account, csAccountInfo.Password);
            return token == null ? new ResultInfo<CloudStorageToken>("Wrong account or password: " + csAccountInfo.Account, null, false)
                : new ResultInfo<CloudStorageToken>("", new CloudStorageToken { Token = token, Account = csAccountInfo.Account }, true);
        }

        public List<CloudStorageTeamInfo> GetCloudStorageTeamInfoList(CloudStorageToken token)
        {
            string account = Data.CloudTokens.Get(token.Token);
            return Data.CloudSpaceAccounts.Values.Where(a => a.Type == 2 && a.Account == account).Select(a => new CloudStorageTeamInfo { TeamId = a.Account, TeamName = a.TeamName }).ToList();
        }

        public List<CloudStorageFileInfo> GetAppFileList(CloudStorageToken token)
        {
            return Files(token, null);
        }

        public List<CloudStorageFileInfo> GetFileList(CloudStorageToken token, string folderId)
        {
            return Files(token, folderId);
        }

        public CloudStorageInfo GetCloudStorageSizeInfo(CloudStorageToken token)
        {
            var files = Files(token, null);
            return new CloudStorageInfo { FileCount = files.Count, UsedSize = files.Sum(f => f.Size) };
        }

        public ResultInfo DeleteFile(CloudStorageToken token, string fileId)
        {
            return Disk(token.Token).Remove(fileId) ? Answer.Ok() : Answer.Fail("No file " + fileId + " on this disk");
        }

        public List<CloudStorageFolerInfo> GetFolderList(CloudStorageToken token, string folderId)
        {
            return Disk(token.Token).Values.Select(f => f.Folder).Distinct().Where(f => f != folderId && Parent(f) == folderId)
                .Select(f => new CloudStorageFolerInfo { FolderId = f, ParentId = folderId }).ToList();
        }

        public ResultInfo ValidateFileEntryedPwd(CloudStorageToken token, string fileName, string pwd)
        {
            return OpensFileOnDisk(token.Token, fileName, pwd) ? Answer.Ok() : Answer.Fail("The password does not open " + fileName);
        }

        public CloudStorageOperationRecordInfo AddOperationRecrod(Context mgCtx, CloudStorageOperationRecordInfo recordInfo)
        {
            recordInfo.Id = Data.NextId("op");
            Data.OperationRecords.Add(recordInfo);
            return recordInfo;
        }
    }

    public class CloudOpeService : ICloudOpeService
    {
        /// <summary>
        /// Once the upload is complete the file appears on the token's cloud disk.
        /// </summary>
        public ReportResult ReportUploadProgress(Context mmgt, FileUploadProgress prg)
        {
            var disk = McStore.Data.Disk(prg.Token);
            if (disk == null)
            {
                return new ReportResult { Message = "Unknown token" };
            }
            int percent = prg.Total <= 0 ? 100 : (int)(prg.Uploaded * 100 / prg.Total);
            if (percent < 100)
            {
                return new ReportResult { Percent = percent };
            }
            var file = new CloudFile { Id = McStore.Data.NextId("file"), Name = Path.GetFileName(prg.FilePath), Folder = prg.Folder ?? "/", Content = File.ReadAllBytes(prg.FilePath) };
            disk[file.Id] = file;
            return new ReportResult { Completed = true, FileId = file.Id, Percent = 100 };
        }

        public string EncryptFile(string file, string pwd, string target)
        {
            target = target ?? file + ".enc";
            File.WriteAllBytes(target, CloudCipher.Encrypt(File.ReadAllBytes(file), pwd));
            return target;
        }

        public string DecryptFile(string file, string pwd, string target)
        {
            target = target ?? (file.EndsWith(".enc") ? file.Substring(0, file.Length - 4) : file + ".dec");
            File.WriteAllBytes(target, CloudCipher.Decrypt(File.ReadAllBytes(file), pwd));
            return target;
        }

        public bool ValidatePwd(string file, string pwd)
        {
            return CloudCipher.Opens(File.ReadAllBytes(file), pwd);
        }

        public bool ValidatePwdAtCloudDisk(string uri, string fileName, string token, string pwd)
        {
            return CloudStroageService.OpensFileOnDisk(token, fileName, pwd);
        }
    }

    public class BizTipsService : IBizTipsService
    {
        private static McStore Data
        {
            get { return McStore.Data; }
        }

        public DateTime GetBizTipsLastDate(Context mgmt, string bizHost)
        {
            return Data.BizTipsSaved.Get(bizHost);
        }

        public IDictionary<string, IBizTipsInfos> GetBizTipsInfos(Context mgmt, string bizHost, KDBizTipsQueryParameter param)
        {
            return (Data.BizTips.Get(bizHost) ?? new Dictionary<string, IBizTipsInfos>()).Values.Where(t => param?.IsRead == null || t.IsRead == param.IsRead).ToDictionary(t => t.Id);
        }

        public Dictionary<string, bool> SaveBizTipsInfos(Context mgmt, string bizHost, List<IBizTipsInfos> tips)
        {
            var saved = Data.BizTips.GetOrAdd(bizHost);
            Data.BizTipsSaved[bizHost] = DateTime.Now;
            tips.ForEach(t => saved[t.Id] = t);
            return tips.ToDictionary(t => t.Id, t => saved[t.Id] == t);
        }

        /// <summary>
        /// Sets the named field on the named messages; false when a message or the field is unknown.
        /// </summary>
        public bool UpdateBizTipsInfosField(Context mgmt, string bizHost, KDBatchUpdateParameter param)
        {
            var tips = Data.BizTips.Get(bizHost);
            var field = typeof(IBizTipsInfos).GetProperty(param.FieldName);
            if (tips == null || field == null || !param.Ids.All(tips.ContainsKey))
            {
                return false;
            }
            param.Ids.ForEach(id => field.SetValue(tips[id], Convert.ChangeType(param.Value, field.PropertyType)));
            return true;
        }

        public Dictionary<string, bool> SaveInvestigates(Context mgmt, string bizHost, List<KDBizTipsInvestigate> invests)
        {
            var saved = Data.Investigates.GetOrAdd(bizHost);
            invests.ForEach(i => saved[i.Id] = i);
            return invests.ToDictionary(i => i.Id, i => saved[i.Id] == i);
        }

        public Dictionary<string, KDBizTipsInvestigate> GetInvestigates(Context mgmt, string bizHost, KDBizTipInvestigateQueryParameter param)
        {
            return (Data.Investigates.Get(bizHost) ?? new Dictionary<string, KDBizTipsInvestigate>()).Values.Where(i => param?.Ids == null || param.Ids.Contains(i.Id)).ToDictionary(i => i.Id);
        }
    }
}
