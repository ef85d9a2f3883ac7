// Stand-in MC server for IManagementCenterService, not the real server: data centres, sites,
// packages, tenants and the MC's other records are kept in McStore; work on other machines answers
// from those records; the licence checks always refuse.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.DataEntity;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.Orm.DataEntity;
using Kingdee.BOS.ProductModel;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    public class ManagementCenterService : IManagementCenterService
    {
        private static McStore Data
        {
            get { return McStore.Data; }
        }

        /// <summary>
        /// A code computed from its input: the same input gives the same code.
        /// </summary>
        public static string Code(string input)
        {
            using (var sha = SHA1.Create())
            {
                return BitConverter.ToString(sha.ComputeHash(Encoding.UTF8.GetBytes(input))).Replace("-", "").Substring(0, 20);
            }
        }

        private static string Reply(bool success, string message, string name = null, object value = null)
        {
            var reply = new JObject { { "Success", success }, { "Message", message } };
            if (value != null)
            {
                reply[name] = JToken.FromObject(value);
            }
            return reply.ToString(Newtonsoft.Json.Formatting.None);
        }

        public AbstarctDataCenterInfo GetManagementDataCenterInfo()
        {
            return Data.Dc(McStore.McDataCenterId)?.Info;
        }

        public string GetUserRegistrationCode(Context ctx, bool needGenuine, string strTenantId)
        {
            // A genuineness check is the licence server's, which refuses.
            return needGenuine ? "" : Code(Environment.MachineName + "/" + strTenantId);
        }

        public ResultInfo<string> RegistBusinessAppServer(Context ctx, KDSite site)
        {
            site.Id = site.Id ?? Data.NextId("site");
            Data.Sites[site.Id] = new SiteRecord { Site = site };
            return new ResultInfo<string>("", site.Id, true);
        }

        public T GetMCSysParameterValue<T>(Context ctx, string key)
        {
            object value = Data.McSysParameters.Get(key);
            return value == null ? default(T) : (T)value;
        }

        public List<DataCenter> GetDataCenterList(Context ctx, Context.DataBaseCategory curDBCategory, string siteId, string tenantId)
        {
            return Data.DataCenters.Values.Where(d => d.Info.Category == curDBCategory && (siteId == null || d.SiteIds.Contains(siteId))
                && (d.Info.TenantId ?? "") == (tenantId ?? "")).Select(d => d.Info).OfType<DataCenter>().ToList();
        }

        public List<ISV> GetISVList(Context ctx)
        {
            return Data.Isvs.Values.ToList();
        }

        public ISV GetCurrentISV(Context ctx)
        {
            return Data.CurrentIsv;
        }

        public bool SaveISV(Context ctx, ISV isv)
        {
            Data.Isvs[isv.Id] = isv;
            return true;
        }

        public bool SetCurrentISV(Context ctx, ISV isv)
        {
            Data.CurrentIsv = Data.Isvs.Get(isv.Id) ?? Data.CurrentIsv;
            return Data.CurrentIsv != null && Data.CurrentIsv.Id == isv.Id;
        }

        public DynamicObjectCollection GetAllPkgInfo(Context ctx)
        {
            return Answer.Rows(Data.Packages.Values.Select(p => Answer.Row("PkgId", p.PkgId, "FileName", p.FileName)));
        }

        private static string InstallTarget(IDataCenterInfo dc, StartArg arg)
        {
            return dc.Id = arg.InstallItem?.DataCenterIds?.FirstOrDefault() ?? dc.Id;
        }

        private static void Install(DcRecord record, List<DCRefSiteInfo> sites, StartArg arg)
        {
            record.SiteIds = (sites ?? new List<DCRefSiteInfo>()).Select(s => s.Id).ToList();
            record.Apply((arg.PkgIds ?? new List<StartPkgInfo>()).Select(p => p.PkgId));
        }

        public StartResult CreateDataCenter(Context mgmt, ICreateDataCenter dc, StartArg arg)
        {
            string id = InstallTarget(dc, arg);
            if (Data.DataCenters.ContainsKey(id))
            {
                return Answer.Started("数据中心" + id + "已存在");
            }
            Install(Data.DataCenters[id] = new DcRecord { Info = (AbstarctDataCenterInfo)dc }, dc.Sites, arg);
            return Answer.Started(null);
        }

        public StartResult UpgradeDataCenter(Context mgmt, IUpgradeDataCenter dc, StartArg arg)
        {
            DcRecord record = Data.Dc(InstallTarget(dc, arg));
            if (record == null)
            {
                return Answer.Started("数据中心" + dc.Id + "不存在");
            }
            Install(record, dc.Sites, arg);
            return Answer.Started(null);
        }

        public IDataCenterInfo SaveBizDataCenter(Context mgmt, IDataCenterInfo dc, bool isRegistQueryDb)
        {
            DcRecord record = Data.DataCenters.GetOrAdd(dc.Id);
            record.Info = (AbstarctDataCenterInfo)dc;
            record.QueryDbId = isRegistQueryDb ? record.QueryDbId ?? Data.NextId("query") : record.QueryDbId;
            return dc;
        }

        public AbstarctDataCenterInfo SaveThirdBizDataCenter(Context mgmt, AbstarctDataCenterInfo dc)
        {
            return (AbstarctDataCenterInfo)SaveBizDataCenter(mgmt, dc, false);
        }

        public bool ModifyDataCenterForSite(Context mgmt, string dcId, List<string> sites)
        {
            return Data.DataCenters.Update(dcId, record => record.SiteIds = sites.ToList());
        }

        public bool MLIsUsed(Context mgmt, string dcId, int localedId)
        {
            return Data.Dc(dcId)?.Info.LocaleIds.Contains(localedId) == true;
        }

        public bool BindCloudStroageAccount(Context mgmt, string strAccount, string strPassword, string strClientID)
        {
            Data.CloudAccounts[strAccount] = strPassword;
            Data.BoundAccount = strAccount;
            Data.BoundClientId = strClientID;
            return true;
        }

        public bool UnbindCloudStroageAccount(Context mgmt)
        {
            bool bound = Data.BoundAccount != null;
            Data.BoundAccount = Data.BoundClientId = null;
            return bound;
        }

        public DynamicObjectCollection GetCloudStroageAccountInfo(Context mgmt)
        {
            var rows = new DynamicObjectCollection();
            if (Data.BoundAccount != null)
            {
                rows.Add(Answer.Row("Account", Data.BoundAccount, "ClientId", Data.BoundClientId));
            }
            return rows;
        }

        /// <summary>
        /// Succeeds only for an account and password that a bind or save stored; answers a token.
        /// </summary>
        public static string Login(string account, string password)
        {
            if (account == null || Data.CloudAccounts.Get(account) != password)
            {
                return null;
            }
            string token = Data.NextId("token");
            Data.CloudTokens[token] = account;
            return token;
        }

        public IDictionary<string, object> LoginCloudStroage(string strAccount, string strPassword, string strClientID)
        {
            string token = Login(strAccount, strPassword);
            return token != null ? new Dictionary<string, object> { { "Token", token } }
                : new Dictionary<string, object> { { "Token", "" }, { "Message", "Wrong account or password: " + strAccount }, { "ErrorCode", 401 }, { "StatusCode", 401 } };
        }

        public IDictionary<string, object> GetCloudStroageLoginInfo(Context mgmt)
        {
            string token = Data.CloudTokens.LastOrDefault(t => t.Value == Data.BoundAccount).Key;
            return new Dictionary<string, object> { { "Account", Data.BoundAccount }, { "ClientId", Data.BoundClientId }, { "Token", token } };
        }

        public IDictionary<string, object> GetCloudStroageDirectoryList(string strToken, string strFolder, string strType)
        {
            var files = (Data.Disk(strToken) ?? new Dictionary<string, CloudFile>()).Values;
            if (strType == "folder")
            {
                return files.Select(f => f.Folder).Where(f => f != strFolder && f.StartsWith(strFolder ?? "")).Distinct().ToDictionary(f => f, f => (object)f);
            }
            return files.Where(f => strFolder == null || f.Folder == strFolder).ToDictionary(f => f.Id, f => (object)f.Name);
        }

        public IDictionary<string, object> DeleteCloudStroageFile(string strToken, string strFileID, string strPath)
        {
            var disk = Data.Disk(strToken);
            bool deleted = disk != null && disk.Remove(strFileID);
            return new Dictionary<string, object> { { "Success", deleted }, { "Message", deleted ? "" : "No file " + strFileID + " on this disk" } };
        }

        public IDictionary<string, object> GetCloudUserInfo(string strToken)
        {
            var disk = Data.Disk(strToken);
            return disk == null ? new Dictionary<string, object> { { "Message", "Unknown token" } }
                : new Dictionary<string, object> { { "Account", Data.CloudTokens[strToken] }, { "FileCount", disk.Count }, { "UsedSize", disk.Values.Sum(f => (long)f.Content.Length) } };
        }

        public string GetDataBaseServerTempDirectory(Context ctx)
        {
            return Path.Combine(McStore.DataFolder, "dbtemp", Data.Dc(ctx.DBId)?.Info.DBServerIp ?? "");
        }

        public void InsertOperation(Context mgCtx, List<SqlParam> parm)
        {
            Data.Operations.Add(Answer.Row(parm.SelectMany(p => new[] { p.Name, p.Value }).ToArray()));
        }

        /// <summary>
        /// The first parameter names the row; the others are its new values.
        /// </summary>
        private static void Update(DynamicObjectCollection rows, List<SqlParam> parm)
        {
            foreach (var row in rows.Where(r => Equals(r.Get(parm[0].Name), parm[0].Value)))
            {
                parm.ForEach(p => row[p.Name] = p.Value);
            }
        }

        public void UpdateOperation(Context mgCtx, List<SqlParam> parm)
        {
            Update(Data.Operations, parm);
        }

        public void InsertMileStone(Context mgCtx, List<SqlParam> parm)
        {
            Data.MileStones.Add(Answer.Row(parm.SelectMany(p => new[] { p.Name, p.Value }).ToArray()));
        }

        public void UpdateMileStone(Context mgCtx, List<SqlParam> parm)
        {
            Update(Data.MileStones, parm);
        }

        public DynamicObjectCollection GetMileStoneInfo(Context mgCtx, SqlParam[] parm)
        {
            return Answer.Rows(Data.MileStones.Where(r => parm.All(p => Equals(r.Get(p.Name), p.Value))));
        }

        public string CreateTenant(string strJSON)
        {
            JObject tenant = JObject.Parse(strJSON);
            string id = (string)tenant["TenantId"] ?? Data.NextId("tenant");
            if (Data.Tenants.ContainsKey(id))
            {
                return Reply(false, "Tenant " + id + " exists already");
            }
            tenant["TenantId"] = id;
            Data.Tenants[id] = tenant;
            return Reply(true, "", "TenantId", id);
        }

        public string UpdateTenant(string strJSON)
        {
            JObject changes = JObject.Parse(strJSON);
            JObject tenant = Data.Tenants.Get((string)changes["TenantId"]);
            tenant?.Merge(changes);
            return Reply(tenant != null, tenant != null ? "" : "No tenant " + changes["TenantId"], "Tenant", tenant);
        }

        public string DeleteTenant(string strJSON)
        {
            string id = (string)JObject.Parse(strJSON)["TenantId"];
            bool deleted = id != null && Data.Tenants.Remove(id);
            return Reply(deleted, deleted ? "" : "No tenant " + id);
        }

        public string GetDataCenterVersion(Context ctx)
        {
            return Data.Dc(ctx.DBId)?.Info.Edition ?? "";
        }

        public string GetDataCenterVersionDesc(Context ctx)
        {
            DcRecord record = Data.Dc(ctx.DBId);
            return record == null ? "" : (record.Info.Edition + " " + record.PatchNo).Trim();
        }

        public void SaveCRMCustInfo(CRMServiceCustInfo custInfo)
        {
            Data.CrmCustomers[custInfo.ProductCode] = custInfo;
        }

        public CRMServiceCustInfo GetCRMCustInfo(string productCode)
        {
            return Data.CrmCustomers.Get(productCode);
        }

        public string GetDataBaseVersion(AbstarctDataCenterInfo dc)
        {
            return Data.Dc(dc.Id)?.Info.DataBaseVersion;
        }

        public string GetReadCommittedSnapshot(AbstarctDataCenterInfo dc)
        {
            return Data.Dc(dc.Id)?.Info.ReadCommittedSnapshot;
        }

        public string GetTempTableCount(IDataCenterInfo dcInfo)
        {
            return (Data.Dc(dcInfo.Id)?.TempTableCount ?? 0).ToString();
        }

        public string GetTempTableDiskSpace(IDataCenterInfo dcInfo)
        {
            return (Data.Dc(dcInfo.Id)?.TempTableSpace ?? 0).ToString();
        }

        public DynamicObject GetDCSafeSetting(Context ctx, string dataCenterId)
        {
            DcRecord record = Data.Dc(dataCenterId);
            return record == null ? null : Answer.Row("DataCenterId", dataCenterId, "EncryptionType", record.EncryptionType, "AllowRunTask", record.RunTask, "LoginSecurity", Data.LoginSecurityParameter);
        }

        public string GetTenantIdByHost(Context ctx, string host)
        {
            return (string)Data.Tenants.Values.FirstOrDefault(t => (string)t["Host"] == host)?["TenantId"];
        }

        public ValidateInstallResult ValidateInstallerByParam(Context mgmt, ValidateInstallParam param)
        {
            return new ValidateInstallResult { Successful = false, Message = McStore.LicenceRefusal };
        }

        public MCInfo GetMCInfo(Context mgmt, string clientToken)
        {
            return new MCInfo { ClientToken = clientToken, DataCenterIds = Data.DataCenters.Keys.ToList() };
        }

        public KDProductServiceInfo GetProductServiceInfo(Context ctx)
        {
            DcRecord record = Data.Dc(ctx.DBId);
            return record == null ? null : new KDProductServiceInfo { DataCenterId = ctx.DBId, Edition = record.Info.Edition, PatchNo = record.PatchNo };
        }

        public KDServiceValidateResult ServiceAvailabilityValidate(Context ctx, bool isOnline, string patchNO)
        {
            return new KDServiceValidateResult { IsValid = false, Message = McStore.LicenceRefusal };
        }

        public DCVersionInfo GetDataCenterVersionInfo(Context mgmt, string dcId)
        {
            DcRecord record = Data.Dc(dcId);
            return record == null ? null : new DCVersionInfo { DataCenterId = dcId, PatchNo = record.PatchNo, PkgIds = record.PkgIds.ToList() };
        }

        public string CheckUserToken(Context mcCtx, string userToken, string tenantId)
        {
            return Data.DcRegUsers.FirstOrDefault(u => u.UserToken == userToken && u.TenantId == tenantId)?.UserName ?? "";
        }

        public ResultInfo<int> ServiceDeadlineValidate(Context mgCtx, bool isOnline)
        {
            return new ResultInfo<int>(McStore.LicenceRefusal, 0, false);
        }

        private static IEnumerable<SiteRecord> SitesOf(string dcId)
        {
            return Data.Dc(dcId)?.Sites() ?? new SiteRecord[0];
        }

        public string GetHostNumberByDataCenterId(Context mcCtx, string dcId)
        {
            return SitesOf(dcId).FirstOrDefault()?.Site.HostNumber ?? "";
        }

        public List<string> StopSiteByDCId(Context mcCtx, string dcId)
        {
            var stopped = SitesOf(dcId).Where(s => s.Running).ToList();
            stopped.ForEach(s => s.Running = false);
            return stopped.Select(s => s.Site.Id).ToList();
        }

        public List<string> StartSite(Context mcCtx, List<string> siteIds)
        {
            var started = siteIds.Select(id => Data.Sites.Get(id)).Where(s => s != null && !s.Running).ToList();
            started.ForEach(s => s.Running = true);
            return started.Select(s => s.Site.Id).ToList();
        }

        public ResultInfo<IDataCenterInfo> ValidateAndRegistDataCenter(IDataCenterInfo dataCenterInfo)
        {
            if (string.IsNullOrEmpty(dataCenterInfo.Id) || Data.DataCenters.ContainsKey(dataCenterInfo.Id))
            {
                return new ResultInfo<IDataCenterInfo>("Data centre id is empty or registered already: " + dataCenterInfo.Id, null, false);
            }
            return new ResultInfo<IDataCenterInfo>("", SaveBizDataCenter(null, dataCenterInfo, false), true);
        }

        public Dictionary<string, string> GetdcIdList(Context mcCtx, List<string> dcIds)
        {
            return dcIds.Where(Data.DataCenters.ContainsKey).ToDictionary(id => id, id => Data.DataCenters[id].Info.Name);
        }

        public int GetSMSCount(Context mcCtx, string tenantId)
        {
            return Data.SmsQuota.Get(tenantId);
        }

        public bool SetSMSCount(Context mcCtx, string tenantId, int smsaddcount)
        {
            Data.SmsQuota[tenantId] = GetSMSCount(mcCtx, tenantId) + smsaddcount;
            return true;
        }

        public string GetDbidByGDCID(string gdcid)
        {
            return Data.DataCenters.FirstOrDefault(d => gdcid != null && d.Value.GlobalId == gdcid).Key ?? "";
        }

        public string GetGlobalDCID(Context mgmt, string dataCenterId)
        {
            DcRecord record = Data.Dc(dataCenterId);
            return record == null ? "" : record.GlobalId = record.GlobalId ?? Data.NextId("gdc");
        }

        public UploadFullDCInfo GetUploadFullDCInfo(Context mgmt, string dataCenterId)
        {
            DcRecord record = Data.Dc(dataCenterId);
            return record == null ? null : new UploadFullDCInfo { DataCenterId = dataCenterId, PatchNo = record.PatchNo, UploadDate = record.UploadDate };
        }

        public void ChangeUploadDate(Context mgmt, string dataCenterId, DateTime? uploadDate)
        {
            Data.DataCenters.Update(dataCenterId, record => record.UploadDate = uploadDate);
        }

        public void SaveDataCenterInfo(Context mgmt, string dataCenterId, string ptNo)
        {
            Data.DataCenters.Update(dataCenterId, record => record.PatchNo = ptNo);
        }

        public List<ClientMcInfo> GetMCTenantInfos(Context mgmt, string datacenterId)
        {
            return Data.DataCenters.Values.Where(d => d.Info.Id == datacenterId).Select(d => new ClientMcInfo { DataCenterId = d.Info.Id, TenantId = d.Info.TenantId }).ToList();
        }

        public ClientMcInfo GetMCTenantInfo(Context mgmt, string datacenterId)
        {
            return GetMCTenantInfos(mgmt, datacenterId).FirstOrDefault();
        }

        public void NoticeAppToUpdateCache(Context mgctx, string cacheJsonData)
        {
            Data.AppNotices.Add("UpdateCache " + cacheJsonData);
        }

        public void NoticeAppToUpdatePlugin(Context mgctx)
        {
            Data.AppNotices.Add("UpdatePlugin");
        }

        public string GetQueryDbId(string dataCenterId)
        {
            return Data.Dc(dataCenterId)?.QueryDbId;
        }

        public string GetMCLoginSecurityParameter()
        {
            return Data.LoginSecurityParameter;
        }

        public bool SetMCLoginSecurityParameter(string parameter)
        {
            Data.LoginSecurityParameter = parameter;
            return true;
        }

        public string GetDBServerIpByDBId(string dbId)
        {
            return Data.Dc(dbId)?.Info.DBServerIp;
        }

        public string GetDataBaseName(string dbId)
        {
            return Data.Dc(dbId)?.Info.DataBaseName;
        }

        public bool IsDBAllowRunTask(string dbId)
        {
            return Data.Dc(dbId)?.RunTask == true;
        }

        public bool SetDBRunTask(string dbId)
        {
            return Data.DataCenters.Update(dbId, record => record.RunTask = !record.RunTask);
        }

        public string GetTianTiFlowStroageReportApiInfo()
        {
            return (string)Data.McSysParameters.Get("FlowStroageReportApi");
        }

        public string GetTianTiFlowStroageUsedApiInfo()
        {
            return (string)Data.McSysParameters.Get("FlowStroageUsedApi");
        }

        public FlowControlInfo GetFlowControlInfo(string tenantId, Enu_FlowCrlType type)
        {
            var used = Data.FlowUsed.Where(u => u.TenantId == tenantId && u.Type == type).ToList();
            string key = tenantId + "/" + type;
            return !Data.FlowLimits.ContainsKey(key) && used.Count == 0 ? null
                : new FlowControlInfo { TenantId = tenantId, Type = type, Limit = Data.FlowLimits.Get(key), Used = used.Sum(u => u.Used) };
        }

        public List<FlowStorageUsedModel> GetFlowStorageUsedList()
        {
            return Data.FlowUsed.ToList();
        }

        public bool SaveFlowStorageUsed(List<FlowStorageUsedModel> lstFlowStorage)
        {
            Data.FlowUsed.AddRange(lstFlowStorage);
            return true;
        }

        public bool UpdateFlowControlInfo(FlowStorageUpdateInfo info)
        {
            Data.FlowLimits[info.TenantId + "/" + info.Type] = info.Limit;
            return true;
        }

        public void SaveDCRegUserInfo(Context mgmt, LoggedOnUserInfo dcRegUser)
        {
            Data.DcRegUsers.Add(dcRegUser);
        }

        public List<LoggedOnUserInfo> GetDCRegUserInfo(Context mgmt)
        {
            return Data.DcRegUsers.ToList();
        }

        public string GetDcDataBaseVersion(AbstarctDataCenterInfo dc)
        {
            return Data.Dc(dc.Id)?.PatchNo;
        }

        public DataCenterEncryptionInfo GetUserPrivateKeyInfo(Context ctx, string dbid)
        {
            DcRecord record = Data.Dc(dbid);
            return record == null ? null : new DataCenterEncryptionInfo { DataCenterId = dbid, EncryptionType = record.EncryptionType };
        }

        public bool UpdateUserPrivateKeyInfo(Context ctx, string dbid, string encrytpitonType)
        {
            return Data.DataCenters.Update(dbid, record => record.EncryptionType = encrytpitonType);
        }

        public bool GetQueryDbIsableConnect(Context mgmt, string queryDbId)
        {
            return queryDbId != null && Data.DataCenters.Values.Any(d => d.QueryDbId == queryDbId);
        }
    }
}
