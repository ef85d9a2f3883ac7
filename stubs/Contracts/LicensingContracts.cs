// Stand-in for the platform's licence, machine-key, SMS and account-app service contracts that
// src/ calls; not the real platform. Each interface holds exactly the methods that src/ calls.
using System.Collections.Generic;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.Lic;
using Kingdee.BOS.Core.DynamicForm;
using Kingdee.BOS.JSON;
using Kingdee.BOS.ProductModel;
using Kingdee.BOS.ProductModel.Sms;

namespace Kingdee.BOS.MC.Contracts
{
    public interface ILicenseService
    {
        string GetBILicense(Context ctx, string tenantId);
        ResultInfo<byte[]> GetCYLicense(Context ctx);
        ResultInfo AddImportRecording(Context ctx, string packageid, int licType);
        ResultInfo UpdateISVLic(Context mcCtx, string tenantId, byte[] lic);
        ResultInfo ClearISVLic(Context mcCtx, string tenantId);
        ResultInfo<string[]> GetISVLicProduct(Context mcCtx, string tenantId);
        ResultInfo<LicenseTypeInfo> GetLicenseType(Context mcCtx, string tenantId);
        ResultInfo<JSONObject> GetMobileLicense(Context mcCtx, string tenantId);
        ResultInfo<LicenseFileInfo> GetLicenseFile(Context mcCtx, string packageId);
        ResultInfo DeleteLicenseFile(Context mcCtx, string packageId);
    }

    public interface IProductModelManager
    {
        ResultInfo<KDProduct> GetProductModel(Context ctx, string strTenantId, bool isReLoadLicByKDCloud);
        ResultInfo<string> GetProductCustomName(Context ctx, string tenantId);
        ResultInfo<string> GetRequestId(Context ctx);
        ResultInfo<bool> IsGenuine(Context ctx);
        ResultInfo<string> GetActitityCode(Context ctx);
        ResultInfo<bool> HasBeenCMCloudValidated(Context ctx);
        ResultInfo ValidateMCloudVInfo(Context ctx, JSONObject mCloudVInfo);
        ResultInfo ValidateMCloudAInfo(Context ctx, string mCloudVInfo);
        ResultInfo<bool> NeedContinueSend(Context ctx, bool force);
        ResultInfo<string> GetCloudValidatePara(Context ctx);
        ResultInfo LoanByMobileDevice(Context ctx, string appId, MobileDevice device);
        ResultInfo LoanByUser(Context ctx, LoggedOnUserInfo userInfo, string pkgId, string domainId);
        ResultInfo ReturnByUser(Context ctx, LoggedOnUserInfo userInfo, string pkgId, string domainId);
        ResultInfo SyncProductModel(Context ctx, string strBusinessSiteHost, Dictionary<string, Dictionary<string, List<LoggedOnUserInfo>>> dataStatus);
        ResultInfo<List<LoggedOnUserInfo>> GetKickedOffUsers(Context ctx, string strBusinessSiteHost);
        ResultInfo KickOffUser(Context ctx, string userToken, bool bForced);
        ResultInfo KickOffUser(Context ctx, string userToken, string packageId, string domainId);
        int GetUsedAmount(Context ctx, string strTenantId, string packageId, string domainId, string applicationGroup, string encryptionGroup);
        List<LoggedOnUserInfo> GetBusinessDomainUsers(Context ctx, string strTenantId, string packageId, string domainId);
        List<LoggedOnUserInfo> GetBusinessDomainUsers(Context ctx, string strTenantId);
        ResultInfo<ProductModel.ProductModel> CheckProductModelFileLegality(Context ctx, string signature, byte[] content);
        ResultInfo<bool> CheckMobileDevicesInfo(Context ctx);
        ResultInfo<KDSimpleProduct> GetSimpleProductInfo(Context ctx, string strTenantId);
        ResultInfo<bool> ValidateProductFail(Context ctx);
        bool ClearLicense(Context ctx, string tenantId);
        ResultInfo<KDProduct> GetCurrentISVKDProduct(Context ctx);
        bool IsPublicCloud(Context ctx);
        void ResetProductModel(Context ctx, string tenantId);
        List<LoggedOnUserInfo> GetLoggedOnUsers(Context ctx, string tenantId);
        ResultInfo RemoveRegUser(Context ctx, string tenantId, string dataCenterID, long[] userIds);
        ResultInfo<List<LoggedOnUserInfo>> AddLogging(Context ctx, string tenantId, LoggedOnUserInfo userInfo);
        List<LoggedOnUserInfo> GetLoggings(Context ctx, string tenantId);
        ResultInfo UpdateUserKickInfo(Context ctx, string tenantId, List<string> usertoken);
        void ResetRegUserByTenantId(Context ctx, string tenantId);
        ResultInfo RegisterUser(Context ctx, List<LoggedOnUserInfo> userGroups, string tenantId);
        ResultInfo AntiDisableRegUser(Context ctx, string tenantId, string dataCenterID, long[] userIds);
        ResultInfo<JSONArray> LoadLicRefInfo(Context ctx, string softwareCode);
        string ResetLic(Context ctx, string tenantId);
        ResultInfo<string> IsKDServiceEndDate(Context ctx, bool isOnline);
        ResultInfo ResetRegisterUser(Context ctx, string dataCenterId, List<LoggedOnUserInfo> userGroups, string tenantId);
        ResultInfo<bool> IsLoggedIn(Context ctx, string tenantId, LoggedOnUserInfo userInfo);
        List<LoggedOnUserInfo> GetAllLoggings(Context ctx, string tenantId);
        int GetLoggedOnUsersCount(Context mgCtx, LoggedOnUserQueryPara queryPara);
        List<LoggedOnUserInfo> GetLoggedOnUsersByQueryPara(Context mgCtx, LoggedOnUserQueryPara queryPara);
        Dictionary<long, List<LoggedOnUserInfo>> GetLoggedOnUserListByQueryPara(Context mgCtx, LoggedOnUserQueryPara queryPara);
        ResultInfo<JSONObject> CheckMobileProductModelFileLegality(Context ctx, string signature, byte[] content);
    }

    public interface IMachineKeyService
    {
        ResultInfo<string> GetHighAvailabilityKeyCode(Context ctx, string mc1ServerURL, string mc2ServerURL);
        ResultInfo<string> GetNewMachineKeyCode(Context ctx);
        ResultInfo SetMachineKey(Context ctx, string newMachineKey);
        ResultInfo<string> GetKeyCode();
        string GetSignedKeyCode(Context ctx, string appId);
        ResultInfo<string> ValidateKeyCode();
        ResultInfo<string> ValidateMachineKey(Context ctx, string machineKey);
        string GetDemoKeyCode();
        string GetTenantId();
    }

    public interface ISmsCountService
    {
        SmsInitRltModel InitSmsInfo(Context ctx, InitSmsModel model);
        int GetSmsCount(Context ctx, string tenantId);
        bool SetSmsCount(Context ctx, string tenantId, int sendedCnt);
        PrepareSendSmsInfo GetPrepareSmsCount(Context ctx, string tenantId, int preSendCnt);
        void SyncSequenceValueToOccurValue(Context ctx);
        SmsCntInfoSync GetSyncToBusinessWebsiteInfo(Context ctx, string tenantId, string dbId);
        string GetManageCenterId(Context ctx);
    }

    public interface ICloudAccountAppService
    {
        ResultInfo<JSONObject> GetDbAccountServiceApp(Context ctx, string tenantId, string instanceId);
        ResultInfo<JSONObject> CreateAccountServiceApp(Context ctx, JSONObject productInfoJsobj);
        ResultInfo<JSONObject> GetAccountServiceApp(Context ctx, JSONObject productIdJsobj);
        bool ResetTenantRegUser(Context ctx, string tenantId);
    }
}
