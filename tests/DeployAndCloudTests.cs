/*
 * Drives the management-center service helpers and checks what they return. It covers business
 * tips kept per host, encrypting backup files and checking their passwords (locally and on the
 * cloud disk), cloud-disk access by login token and by a bound account, deployment queries that
 * answer only for McStore.McUrl, and the high-availability, mail, cache and scheduler settings.
 * The test class derives from ServerTest and passes its Ctx to every helper that takes one. A few
 * checks read McStore.Data directly to see what the StandIn.Server classes recorded. The cloud
 * tests get file ids through Upload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kingdee.BOS.BizTipsInfo;
using Kingdee.BOS.BusinessEntity.ManageCenter;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.MC.DataEntity;
using Kingdee.BOS.MC.ServiceHelper;
using StandIn.Server;
using Xunit;
using Cloud = Kingdee.BOS.MC.ServiceHelper.KingdeeCloudStroageServiceHelper;
using Deploy = Kingdee.BOS.MC.ServiceHelper.MCDeployServiceHelper;

namespace Tests
{
    public class DeployAndCloudTests : ServerTest
    {
        /// <summary>
        /// Any URL other than McStore.McUrl will do here; the deployment checks expect calls aimed
        /// at it to fail or return null. The reserved .invalid domain never resolves.
        /// </summary>
        private const string Other = "http://other-mc.invalid/mc";

        /// <summary>
        /// Gives each call a fresh, uniquely named file, so tests never share or overwrite each
        /// other's input.
        /// </summary>
        private static string TempFile(string text)
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".bak");
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Reports an upload twice: first halfway (5 of 10, asserted to be 50 percent), then
        /// complete (10 of 10). It returns the FileId from the complete report, which the tests
        /// later list, delete or validate by.
        /// </summary>
        private string Upload(string token, string file, string folder)
        {
            Assert.Equal(50, CloudOpeServiceHelper.ReportUploadProgress(Ctx, new FileUploadProgress { Token = token, FilePath = file, Folder = folder, Uploaded = 5, Total = 10 }).Percent);
            return CloudOpeServiceHelper.ReportUploadProgress(Ctx, new FileUploadProgress { Token = token, FilePath = file, Folder = folder, Uploaded = 10, Total = 10 }).FileId;
        }

        [Fact]
        public void BizTipsAreKeptPerHost()
        {
            // Taken before the save so that the last-date check can bound the save time between
            // this moment and the assertion.
            DateTime before = DateTime.Now;
            var saved = BizTipsServiceHelper.SaveBizTipsInfos(Ctx, "h1", new List<IBizTipsInfos> { new KDBizTipsInfos { Id = "m1", Title = "a" }, new KDBizTipsInfos { Id = "m2", Title = "b" } });
            // Only ids whose save result is true are compared, in order, so both tips must report
            // success.
            Assert.Equal(new[] { "m1", "m2" }, saved.Where(s => s.Value).Select(s => s.Key));
            Assert.InRange(BizTipsServiceHelper.GetBizTipsLastDate(Ctx, "h1"), before, DateTime.Now);
            // A host with no tips gives DateTime.MinValue rather than failing.
            Assert.Equal(DateTime.MinValue, BizTipsServiceHelper.GetBizTipsLastDate(Ctx, "h2"));

            // Value is the string "true" here and the bool true below. The second call fails
            // because id m9 was never saved, not because of the value's type.
            Assert.True(BizTipsServiceHelper.UpdateBizTipsInfosField(Ctx, "h1", new KDBatchUpdateParameter { Ids = new List<string> { "m1" }, FieldName = "IsRead", Value = "true" }));
            Assert.False(BizTipsServiceHelper.UpdateBizTipsInfosField(Ctx, "h1", new KDBatchUpdateParameter { Ids = new List<string> { "m9" }, FieldName = "IsRead", Value = true }));
            // After m1 is marked read, the IsRead = false filter leaves only m2. An empty query
            // parameter returns both tips, and a null one for an unknown host returns an empty
            // result.
            Assert.Equal(new[] { "m2" }, BizTipsServiceHelper.GetBizTipsInfos(Ctx, "h1", new KDBizTipsQueryParameter { IsRead = false }).Keys);
            Assert.Equal(2, BizTipsServiceHelper.GetBizTipsInfos(Ctx, "h1", new KDBizTipsQueryParameter()).Count);
            Assert.Empty(BizTipsServiceHelper.GetBizTipsInfos(Ctx, "h2", null));

            // i2 carries no Result; only i1's save flag and stored result are checked.
            Assert.True(BizTipsServiceHelper.SaveInvestigates(Ctx, "h1", new List<KDBizTipsInvestigate> { new KDBizTipsInvestigate { Id = "i1", Result = "ok" }, new KDBizTipsInvestigate { Id = "i2" } })["i1"]);
            Assert.Equal("ok", BizTipsServiceHelper.GetInvestigates(Ctx, "h1", new KDBizTipInvestigateQueryParameter { Ids = new List<string> { "i1" } }).Single().Value.Result);
        }

        [Fact]
        public void EncryptedBackupOpensOnlyWithItsPassword()
        {
            string file = TempFile("ledger");
            string encrypted = CloudOpeServiceHelper.EncryptFile(Ctx, file, "s3cret");

            Assert.Equal(file + ".enc", encrypted);
            // The encrypted copy's text must differ from the plain text, so EncryptFile cannot
            // just copy the file.
            Assert.NotEqual("ledger", File.ReadAllText(encrypted));
            Assert.True(CloudOpeServiceHelper.ValidatePwd(Ctx, encrypted, "s3cret"));
            Assert.False(CloudOpeServiceHelper.ValidatePwd(Ctx, encrypted, "wrong"));
            // The plain file fails validation even with the right password, so ValidatePwd needs
            // an encrypted file.
            Assert.False(CloudOpeServiceHelper.ValidatePwd(Ctx, file, "s3cret"));
            // A wrong password throws during decryption rather than producing garbage. The right
            // password returns the output path, whose content matches the original.
            Assert.Throws<System.Security.Cryptography.CryptographicException>(() => CloudOpeServiceHelper.DecryptFile(Ctx, encrypted, "wrong", file + ".x"));
            Assert.Equal("ledger", File.ReadAllText(CloudOpeServiceHelper.DecryptFile(Ctx, encrypted, "s3cret", file + ".plain")));

            // The account has to be bound for cloud id c1 before LoginCloudStroage will hand out a
            // token.
            ManagementCenterServiceHelper.BindCloudStroageAccount(Ctx, "ann", "pw", "c1");
            string token = Cloud.LoginCloudStroage(Ctx, "c1", "ann", "pw", false);
            Upload(token, encrypted, "/");
            // The cloud-disk check finds the uploaded encrypted file by its bare file name.
            Assert.True(CloudOpeServiceHelper.ValidatePwdAtCloudDisk(Ctx, "http://disk", Path.GetFileName(encrypted), token, "s3cret"));
            Assert.False(CloudOpeServiceHelper.ValidatePwdAtCloudDisk(Ctx, "http://disk", Path.GetFileName(encrypted), token, "wrong"));
        }

        [Fact]
        public void CloudDiskByLoginToken()
        {
            ManagementCenterServiceHelper.BindCloudStroageAccount(Ctx, "ann", "pw", "c1");
            // Unknown user and wrong password both give a null token rather than throwing.
            Assert.Null(Cloud.LoginCloudStroage(Ctx, "c1", "bob", "pw", false));
            Assert.Null(Cloud.LoginCloudStroage(Ctx, "c1", "ann", "bad", false));
            // With the last argument true, the password is accepted in the form
            // ManagementCenterService.Code produces instead of plain text.
            Assert.NotNull(Cloud.LoginCloudStroage(Ctx, "c1", "ann", ManagementCenterService.Code("pw"), true));
            string token = Cloud.LoginCloudStroage(Ctx, "c1", "ann", "pw", false);
            string file = TempFile("data");
            // rootId is the encrypted copy in the root folder; subId is the plain file in /bak.
            string rootId = Upload(token, CloudOpeServiceHelper.EncryptFile(Ctx, file, "k"), "/");
            string subId = Upload(token, file, "/bak");

            // With false, only root-folder files are listed (just rootId); with true, subfolders
            // are included, giving 2.
            Assert.Equal(new[] { rootId }, Cloud.GetK3CloudStroageFilesList(Ctx, token, false).Keys);
            Assert.Equal(2, Cloud.GetK3CloudStroageFilesList(Ctx, token, true).Count);
            // The file count comes back as the string "2", not a number.
            Assert.Equal("2", Cloud.GetUserCloudStroageInfo(Ctx, token)["FileCount"]);
            Assert.True(Cloud.ValidatePwdAtCloudDisk(Ctx, token, Path.GetFileName(file) + ".enc", "k"));
            // Deleting the same id twice succeeds the first time and fails the second.
            Assert.True(Cloud.DeleteCloudStroageFile(Ctx, token, subId, "/bak"));
            Assert.False(Cloud.DeleteCloudStroageFile(Ctx, token, subId, "/bak"));
            // An unknown token gives empty info rather than failing.
            Assert.Empty(Cloud.GetUserCloudStroageInfo(Ctx, "nope"));
        }

        [Fact]
        public void BoundCloudSpaceAccount()
        {
            // Account type 2 with a team name. Logging in fails until SaveCloudAccountInfo has
            // stored it.
            var team = new CloudStorageAccountInfo { Type = 2, Account = "team", Password = "tp", TeamName = "Ops" };
            Assert.False(Cloud.LoginCloudStorage(Ctx, team).Successful);
            Assert.True(Cloud.SaveCloudAccountInfo(Ctx, team).Successful);
            // Bound accounts are looked up by type, so type 1 finds nothing.
            Assert.Null(Cloud.GetBindAccountInfo(Ctx, 1));
            Assert.Equal("Ops", Cloud.GetBindAccountInfo(Ctx, 2).TeamName);
            // The stored account name with a different password fails.
            Assert.False(Cloud.LoginCloudStorage(Ctx, new CloudStorageAccountInfo { Account = "team", Password = "x" }).Successful);
            CloudStorageToken token = Cloud.LoginCloudStorage(Ctx, team).Value;
            string file = TempFile("abc");
            // The encrypted file goes to /bak and the plain one to /bak/old, so the listings below
            // can separate a folder's own files from its subfolder's.
            string fileId = Upload(token.Token, CloudOpeServiceHelper.EncryptFile(Ctx, file, "k"), "/bak");
            Upload(token.Token, file, "/bak/old");

            Assert.Equal("Ops", Cloud.GetCloudStorageTeamInfoList(Ctx, token).Single().TeamName);
            // The app file list spans folders, so both uploads count.
            Assert.Equal(2, Cloud.GetAppFileList(Ctx, token).Count);
            // Listing /bak returns only the file placed directly in it, not the one in /bak/old.
            Assert.Equal(fileId, Cloud.GetFileList(Ctx, token, "/bak").Single().FileId);
            // Subfolders are reported with their full path as FolderId.
            Assert.Equal(new[] { "/bak/old" }, Cloud.GetFolderList(Ctx, token, "/bak").Select(f => f.FolderId));
            Assert.Equal(2, Cloud.GetCloudStorageSizeInfo(Ctx, token).FileCount);
            Assert.True(Cloud.ValidateFileEntryedPwd(Ctx, token, Path.GetFileName(file) + ".enc", "k").Successful);
            Assert.False(Cloud.ValidateFileEntryedPwd(Ctx, token, Path.GetFileName(file) + ".enc", "no").Successful);
            // The second delete of the same id fails.
            Assert.True(Cloud.DeleteFile(Ctx, token, fileId).Successful);
            Assert.False(Cloud.DeleteFile(Ctx, token, fileId).Successful);
            Assert.NotNull(Cloud.AddOperationRecrod(Ctx, new CloudStorageOperationRecordInfo { FileName = "a", Operation = "delete" }).Id);
            // Removing the type 2 binding twice succeeds once and then fails.
            Assert.True(Cloud.RemoveBindAccountInfo(Ctx, 2).Successful);
            Assert.False(Cloud.RemoveBindAccountInfo(Ctx, 2).Successful);
        }

        [Fact]
        public void DeploymentAnswersForItsOwnUrlOnly()
        {
            string own = McStore.McUrl;
            // Registers host h1 as the management-center site. The returned Value is the site id
            // checked later against the host list.
            var site = ManagementCenterServiceHelper.RegistBusinessAppServer(Ctx, new KDSite { Name = "console", HostNumber = "h1", IsMC = true });
            // The install item lists data center id 999; SaveDataCenterInfo then stores version
            // PT7 for that id, which the name and version checks below read back.
            ManagementCenterServiceHelper.CreateDataCenter(Ctx, new DataCenter { Name = "MC" }, new Kingdee.BOS.Install.Core.StartArg { InstallItem = new Kingdee.BOS.Install.Core.InstallItem { DataCenterIds = new List<string> { "999" } } });
            ManagementCenterServiceHelper.SaveDataCenterInfo(Ctx, "999", "PT7");

            Assert.Equal("MC", Deploy.GetManagementDataCenterInfo(own).Name);
            Assert.Null(Deploy.GetManagementDataCenterInfo(Other));
            Assert.True(Deploy.TestConnectMCUrl(own).Successful);
            Assert.False(Deploy.TestConnectMCUrl(Other).Successful);
            // The parameterless overload counts the one data center created above.
            Assert.Equal(1, Deploy.GetManagementDataCenterState().DataCenterCount);
            Assert.False(Deploy.GetManagementDataCenterState(Other).Reachable);
            Assert.Equal("PT7", Deploy.GetManagementProductVer());
            // Comparing the own URL with itself succeeds and returns the shared version; pairing
            // it with Other fails.
            Assert.Equal("PT7", Deploy.CheckVersionIsTheSame(own, own).Value);
            Assert.False(Deploy.CheckVersionIsTheSame(own, Other).Successful);
            Assert.True(Deploy.ValidateMCDataCenterAccepted(own).Successful);
            Assert.False(Deploy.ValidateMCDataCenterAccepted(own, Other).Successful);
            // h1 was registered with IsMC, so it counts both as the MC host and as a local host;
            // h2 was never registered.
            Assert.True(Deploy.IsMcAppHost("h1").Successful);
            Assert.True(Deploy.IsLocalAppHost("h1").Successful);
            Assert.False(Deploy.IsLocalAppHost("h2").Successful);
            // The one host returned holds exactly the site registered above.
            Assert.Equal(site.Value, Deploy.GetAllAppServerHostsFromMC(own).Value.Single().SiteIds.Single());
            Assert.False(Deploy.GetAllAppServerHostsFromMC(Other).Successful);
            Assert.True(Deploy.GetDeployNodeStateInfoList(Ctx).Single().Running);

            // Synchronisation from a master starts only when every URL given is the own one.
            Assert.True(Deploy.StartSynchronizationFromMasterMC(own).Successful);
            Assert.False(Deploy.StartSynchronizationFromMasterMC(own, Other).Successful);
            // The returned Value is a handle. Its result can be fetched directly or through the
            // own URL, and through Other the fetch gives null.
            string handle = Deploy.SynchronizationMcInfoFromMCUrl(own, true).Value;
            Assert.True(Deploy.GetAsyncSynchronizationResult(handle).Successful);
            Assert.NotNull(Deploy.GetAsyncSynchronizationResultFromMcUrl(own, handle));
            Assert.Null(Deploy.GetAsyncSynchronizationResultFromMcUrl(Other, handle));
            Assert.False(Deploy.SetMCSiteIsOffLineFromDistributed(Other).Successful);
            // A null URL succeeds, and afterwards the own URL's state reports OffLine.
            Assert.True(Deploy.SetOffLineFromDistributed(null, true).Successful);
            Assert.True(Deploy.GetManagementDataCenterState(own).OffLine);
            // Pins how many of the calls above added to the sync log; changing which calls log
            // entries changes this count.
            Assert.Equal(3, McStore.Data.SyncLog.Count);
        }

        [Fact]
        public void HighAvailabilityMailCacheAndScheduler()
        {
            // Nothing is stored before the first save.
            Assert.Null(Deploy.GetHighAvailabilitySetting(Ctx));
            // The second URL is the backup node, and Enabled stays off until the status call that
            // follows.
            Deploy.SaveHighAvailabilitySetting(Ctx, "http://a", "http://b");
            Deploy.SetHighAvailabilitySettingStatus(Ctx, true);
            Assert.True(Deploy.GetHighAvailabilitySetting(Ctx).Enabled);
            Assert.Equal("http://b", Deploy.GetHighAvailabilitySetting(Ctx).BackupNode);

            // The mail check fails both when nothing is saved and when the saved address is not a
            // mail address. It passes only once a valid address is stored.
            Assert.False(Deploy.CheckMailSetting(Ctx));
            Deploy.SaveHAMonitorSetting(Ctx, true, "5", "not a mail", "s", "c");
            Assert.False(Deploy.CheckMailSetting(Ctx));
            Deploy.SaveHAMonitorSetting(Ctx, true, "5", "ops@example.com", "s", "c");
            Assert.True(Deploy.CheckMailSetting(Ctx));
            // The monitoring cycle is kept as the string it was saved as.
            Assert.Equal("5", Deploy.GetHAMonitorSetting(Ctx).MonitoringCycle);

            // A cache update without a URL is recorded; the one sent to Other is not, so the
            // recorded keys are just "a".
            Deploy.UpdateCache(new List<McUpdateCacheItem> { new McUpdateCacheItem { Key = "a" } });
            Deploy.UpdateCache(Other, new List<McUpdateCacheItem> { new McUpdateCacheItem { Key = "b" } });
            Assert.Equal(new[] { "a" }, McStore.Data.CacheUpdates.Select(c => c.Key));
            // The notice reports one notice. The run counter then grows with each call: the run
            // below makes it 1, and the asserted call reports "2 runs".
            Assert.Equal("1 notices", Deploy.NoticeTimerTaskSchedulerRun().Message);
            Deploy.TimerTaskSchedulerRun();
            Assert.Equal("2 runs", Deploy.TimerTaskSchedulerRun().Message);

            // The machine-key check is refused with the licence server message, like the calls in
            // LicenceAndAccountTests.
            var refused = Deploy.CheckMachineKeyIsEffcient("http://a", "http://b", "m", "b");
            Assert.False(refused.Successful);
            Assert.Contains("licence server refuses", refused.Message);
        }
    }
}
