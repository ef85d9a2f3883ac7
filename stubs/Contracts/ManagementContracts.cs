// Stand-in for the platform's MC service contracts that src/ calls; not the real platform. Each
// interface holds exactly the methods that src/ calls, in the forms it calls them.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.ManageCenter;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.DataEntity;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.JSON;
using Kingdee.BOS.Orm.DataEntity;
using Kingdee.BOS.Package.ProductModel;
using Kingdee.BOS.ProductModel;

namespace Kingdee.BOS.MC.Contracts
{
    public interface IManagementCenterService
    {
        AbstarctDataCenterInfo GetManagementDataCenterInfo();
        string GetUserRegistrationCode(Context ctx, bool needGenuine, string strTenantId);
        ResultInfo<string> RegistBusinessAppServer(Context ctx, KDSite site);
        T GetMCSysParameterValue<T>(Context ctx, string key);
        List<DataCenter> GetDataCenterList(Context ctx, Context.DataBaseCategory curDBCategory, string siteId, string tenantId);
        List<ISV> GetISVList(Context ctx);
        ISV GetCurrentISV(Context ctx);
        bool SaveISV(Context ctx, ISV isv);
        bool SetCurrentISV(Context ctx, ISV isv);
        DynamicObjectCollection GetAllPkgInfo(Context ctx);
        StartResult CreateDataCenter(Context mgmt, ICreateDataCenter dc, StartArg arg);
        StartResult UpgradeDataCenter(Context mgmt, IUpgradeDataCenter dc, StartArg arg);
        IDataCenterInfo SaveBizDataCenter(Context mgmt, IDataCenterInfo dc, bool isRegistQueryDb);
        AbstarctDataCenterInfo SaveThirdBizDataCenter(Context mgmt, AbstarctDataCenterInfo dc);
        bool ModifyDataCenterForSite(Context mgmt, string dcId, List<string> sites);
        bool MLIsUsed(Context mgmt, string dcId, int localedId);
        bool BindCloudStroageAccount(Context mgmt, string strAccount, string strPassword, string strClientID);
        bool UnbindCloudStroageAccount(Context mgmt);
        DynamicObjectCollection GetCloudStroageAccountInfo(Context mgmt);
        IDictionary<string, object> LoginCloudStroage(string strAccount, string strPassword, string strClientID);
        IDictionary<string, object> GetCloudStroageLoginInfo(Context mgmt);
        IDictionary<string, object> GetCloudStroageDirectoryList(string strToken, string strFolder, string strType);
        IDictionary<string, object> DeleteCloudStroageFile(string strToken, string strFileID, string strPath);
        IDictionary<string, object> GetCloudUserInfo(string strToken);
        string GetDataBaseServerTempDirectory(Context ctx);
        void InsertOperation(Context mgCtx, List<SqlParam> parm);
        void UpdateOperation(Context mgCtx, List<SqlParam> parm);
        void InsertMileStone(Context mgCtx, List<SqlParam> parm);
        void UpdateMileStone(Context mgCtx, List<SqlParam> parm);
        DynamicObjectCollection GetMileStoneInfo(Context mgCtx, SqlParam[] parm);
        string CreateTenant(string strJSON);
        string UpdateTenant(string strJSON);
        string DeleteTenant(string strJSON);
        string GetDataCenterVersion(Context ctx);
        string GetDataCenterVersionDesc(Context ctx);
        void SaveCRMCustInfo(CRMServiceCustInfo custInfo);
        CRMServiceCustInfo GetCRMCustInfo(string productCode);
        string GetDataBaseVersion(AbstarctDataCenterInfo dc);
        string GetReadCommittedSnapshot(AbstarctDataCenterInfo dc);
        string GetTempTableCount(IDataCenterInfo dcInfo);
        string GetTempTableDiskSpace(IDataCenterInfo dcInfo);
        DynamicObject GetDCSafeSetting(Context ctx, string dataCenterId);
        string GetTenantIdByHost(Context ctx, string host);
        ValidateInstallResult ValidateInstallerByParam(Context mgmt, ValidateInstallParam param);
        MCInfo GetMCInfo(Context mgmt, string clientToken);
        KDProductServiceInfo GetProductServiceInfo(Context ctx);
        KDServiceValidateResult ServiceAvailabilityValidate(Context ctx, bool isOnline, string patchNO);
        DCVersionInfo GetDataCenterVersionInfo(Context mgmt, string dcId);
        string CheckUserToken(Context mcCtx, string userToken, string tenantId);
        ResultInfo<int> ServiceDeadlineValidate(Context mgCtx, bool isOnline);
        string GetHostNumberByDataCenterId(Context mcCtx, string dcId);
        List<string> StopSiteByDCId(Context mcCtx, string dcId);
        List<string> StartSite(Context mcCtx, List<string> siteIds);
        ResultInfo<IDataCenterInfo> ValidateAndRegistDataCenter(IDataCenterInfo dataCenterInfo);
        Dictionary<string, string> GetdcIdList(Context mcCtx, List<string> dcIds);
        int GetSMSCount(Context mcCtx, string tenantId);
        bool SetSMSCount(Context mcCtx, string tenantId, int smsaddcount);
        string GetDbidByGDCID(string gdcid);
        string GetGlobalDCID(Context mgmt, string dataCenterId);
        UploadFullDCInfo GetUploadFullDCInfo(Context mgmt, string dataCenterId);
        void ChangeUploadDate(Context mgmt, string dataCenterId, DateTime? uploadDate);
        void SaveDataCenterInfo(Context mgmt, string dataCenterId, string ptNo);
        List<ClientMcInfo> GetMCTenantInfos(Context mgmt, string datacenterId);
        ClientMcInfo GetMCTenantInfo(Context mgmt, string datacenterId);
        void NoticeAppToUpdateCache(Context mgctx, string cacheJsonData);
        void NoticeAppToUpdatePlugin(Context mgctx);
        string GetQueryDbId(string dataCenterId);
        string GetMCLoginSecurityParameter();
        bool SetMCLoginSecurityParameter(string parameter);
        string GetDBServerIpByDBId(string dbId);
        string GetDataBaseName(string dbId);
        bool IsDBAllowRunTask(string dbId);
        bool SetDBRunTask(string dbId);
        string GetTianTiFlowStroageReportApiInfo();
        string GetTianTiFlowStroageUsedApiInfo();
        FlowControlInfo GetFlowControlInfo(string tenantId, Enu_FlowCrlType type);
        List<FlowStorageUsedModel> GetFlowStorageUsedList();
        bool SaveFlowStorageUsed(List<FlowStorageUsedModel> lstFlowStorage);
        bool UpdateFlowControlInfo(FlowStorageUpdateInfo info);
        void SaveDCRegUserInfo(Context mgmt, LoggedOnUserInfo dcRegUser);
        List<LoggedOnUserInfo> GetDCRegUserInfo(Context mgmt);
        string GetDcDataBaseVersion(AbstarctDataCenterInfo dc);
        DataCenterEncryptionInfo GetUserPrivateKeyInfo(Context ctx, string dbid);
        bool UpdateUserPrivateKeyInfo(Context ctx, string dbid, string encrytpitonType);
        bool GetQueryDbIsableConnect(Context mgmt, string queryDbId);
    }

    public interface IPackageService
    {
        string LogPreInstallPkg(Context ctx, string argObj);
        string LogBeginInstallPkg(Context ctx, string argObj);
        string LogReportInstall(Context ctx, string argObj);
        string LogCompleteInstallPkg(Context ctx, string argObj);
        string GetLocalInstallLogPath(Context ctx);
        ResultInfo<ConflictInfo> Import(Context ctx, Dictionary<string, Stream> dctPackageFiles);
        List<StartPkgInfo> GetImportedPacakges(Context mgmt);
        void Initialize(Context ctx);
        void InitializeKernalRunTime(Context ctx);
        ResultInfo<ConflictInfo> Start(Context ctx, List<string> pkgIdCollection, int type);
        ResultInfo<ConflictInfo> Remove(Context ctx, List<string> pkgIdCollection);
        FTPFileServer GetCommonFileServer();
        void SetCommonFileServer(FTPFileServer commonFileServer);
        List<DeployItem> GetDeploySites(Context ctx, string dcId);
        string QueryProcessingPackageLog(Context ctx);
        string QueryPackageLog(Context ctx, string logFileName);
        StartResult ValidateToInstallPkg(Context ctx, List<Manifest> manifests);
        StartResult StartPkg(Context ctx, StartArg arg);
        StartResult ApplyPkgsInSite(Context ctx, string batchNum, bool runSameVer, List<string> pkgIds, InstallItem item);
        ImportResult ImportPkg(Context mctx, ImportArg arg);
        List<StartPkgInfo> GetNeedUpgradePkgs(Context ctx, string dcId);
        bool ReImportAllPackages(Context mctx);
        bool ReImportAllPackagesByShell(Context mgtc);
        List<SiteInfo> GetBizSites(Context mctx, string dcId);
        List<SiteInfo> GetMCSites(Context mctx);
        string AddPrdPkgLog(Context mgmt, string targetDCId, string operationId, string pkgId, string logFile);
        List<SiteInfo> PauseAllSite(Context mgmt, string comment);
        void ResumeSite(Context mgmt, List<SiteInfo> sites);
        List<StartPkgInfo> GetSitePkgSets(Context mgmt, SiteInfoType siteType);
        DynInitParams InitSiteEnvment(Context mgmt, DynInitParams dynParams);
        List<EnvVersion> GetEnvVersion(Context mgctx, EnvVersionParam versionArgs);
        void GetEnvRequestPackage(Context mgctx, List<RequairPackageState> dcs, PatchRequestParam args);
    }

    public interface IPermissionVersionCacheService
    {
        int GetPermissionVersion(Context ctx, string key);
        int UpdatePermissionVersion(Context ctx, string key);
        Dictionary<string, int> AsyncCacheFromMC(Dictionary<string, int> dict);
        ConcurrentDictionary<string, int> GetPermissionCacheVersionsFromMC();
    }

    public interface IMCDeployService
    {
        AbstarctDataCenterInfo GetManagementDataCenterInfo(string mcUrl);
        ResultInfo TestConnectIsMCUrl(string mcUrl);
        MCDataCenterState GetManagementDataCenterState(string mcUrl);
        MCDataCenterState GetManagementDataCenterState();
        ResultInfo<string> StartSynchronizationFromMasterMC(string mcUrl, string masterMCUrl, bool isAsynced);
        ResultInfo<string> SynchronizationMcInfoFromMCUrl(string mcUrl, bool isAsynced);
        ResultInfo<string> SetMCSiteIsOffLineFromDistributed(string mcUrl, string masterMCUrl, bool isAsynced);
        ResultInfo<string> SetOffLineFromDistributed(string masterMCUrl, bool isAsynced);
        AsyncExecuteResult GetAsyncSynchronizationResultFromMcUrl(string mcUrl, string handleId);
        AsyncExecuteResult GetAsyncSynchronizationResult(string handleId);
        List<DeployNodeStateInfo> GetDeployNodeStateInfoList(Context mgCtx);
        ResultInfo ValidateMCDataCenterAccepted(string mcUrl1, string mcUrl2);
        string GetManagementProductVer(string mcUrl);
        ResultInfo IsMcAppHost(string hostId);
        ResultInfo IsLocalAppHost(string hostId);
        ResultInfo<string> CheckVersionIsTheSame(string mc1ServerURL, string mc2ServerURL);
        ResultInfo<string> CheckMachineKeyIsEffcient(string masterServerURL, string backupServerURL, string masterCode, string backupCode);
        bool CheckMailSetting(Context ctx);
        MCHighAvailabilitySetting GetHighAvailabilitySetting(Context mgCtx);
        void SaveHighAvailabilitySetting(Context ctx, string masterNode, string backupNode);
        void SetHighAvailabilitySettingStatus(Context ctx, bool enable);
        void SaveHAMonitorSetting(Context ctx, bool checkBoxMail, string monitoringCycle, string mailAddress, string mailSubject, string mailContent);
        MCHAMonitorSetting GetHAMonitorSetting(Context ctx);
        ResultInfo<List<AppServerHost>> GetAllAppServerHostsFromMC(string mcUrl);
        void UpdateCache(string mcUrl, List<McUpdateCacheItem> upCacheItems);
        void UpdateCache(List<McUpdateCacheItem> upCacheItems);
        ResultInfo NoticeTimerTaskSchedulerRun();
        ResultInfo TimerTaskSchedulerRun();
    }

    public interface IKingdeeCloudStroageService
    {
        string LoginCloudStroage(string clientId, string user, string password, bool psdIsEncrypted);
        IDictionary<string, JSONObject> GetK3CloudStroageFilesList(string token, bool isAllDirectories);
        bool DeleteCloudStroageFile(string token, string fileId, string path);
        IDictionary<string, string> GetUserCloudStroageInfo(string token);
        bool ValidatePwdAtCloudDisk(string token, string fileName, string pwd);
        CloudStorageAccountInfo GetBindAccountInfo(Context mgCtx, int type);
        ResultInfo SaveCloudAccountInfo(Context mgCtx, CloudStorageAccountInfo csAccountInfo);
        ResultInfo RemoveBindAccountInfo(Context mgCtx, int type);
        ResultInfo<CloudStorageToken> LoginCloudStorage(CloudStorageAccountInfo csAccountInfo);
        List<CloudStorageTeamInfo> GetCloudStorageTeamInfoList(CloudStorageToken token);
        List<CloudStorageFileInfo> GetAppFileList(CloudStorageToken token);
        List<CloudStorageFileInfo> GetFileList(CloudStorageToken token, string folderId);
        CloudStorageInfo GetCloudStorageSizeInfo(CloudStorageToken token);
        ResultInfo DeleteFile(CloudStorageToken token, string fileId);
        List<CloudStorageFolerInfo> GetFolderList(CloudStorageToken token, string folderId);
        ResultInfo ValidateFileEntryedPwd(CloudStorageToken token, string fileName, string pwd);
        CloudStorageOperationRecordInfo AddOperationRecrod(Context mgCtx, CloudStorageOperationRecordInfo recordInfo);
    }

    public interface IFileServerCacheService
    {
        int GetFileServerConfigVersion(Context ctx, string key);
        int UpdateFileServerConfigVersion(Context ctx, string key);
    }

    public interface IDataVerService
    {
        Dictionary<string, string> GetAllVerInfos(string tagId);
    }
}
