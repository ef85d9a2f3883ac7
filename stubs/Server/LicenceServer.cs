// Stand-in licence server for ILicenseService, IServiceLicenseValidService and
// IProductModelManager, not the real one: every call refuses. No setting, date or class makes it
// accept, and it makes no key.
using System.Collections.Generic;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.BusinessEntity.Lic;
using Kingdee.BOS.Core.DynamicForm;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.Contracts.HealthCenter;
using Kingdee.BOS.ProductModel;

namespace StandIn.Server
{
    /// <summary>
    /// The licence server's answer to every request.
    /// </summary>
    public static class Refusal
    {
        public static ResultInfo Result()
        {
            return new ResultInfo { Successful = false, Message = McStore.LicenceRefusal };
        }

        public static ResultInfo<T> Result<T>(T value = default(T))
        {
            return new ResultInfo<T>(McStore.LicenceRefusal, value, false);
        }
    }

    public class LicenseService : ILicenseService
    {
        public string GetBILicense(Context ctx, string tenantId)
        {
            return null;
        }

        public ResultInfo<byte[]> GetCYLicense(Context ctx)
        {
            return Refusal.Result<byte[]>();
        }

        public ResultInfo AddImportRecording(Context ctx, string packageid, int licType)
        {
            return Refusal.Result();
        }

        public ResultInfo UpdateISVLic(Context mcCtx, string tenantId, byte[] lic)
        {
            return Refusal.Result();
        }

        public ResultInfo ClearISVLic(Context mcCtx, string tenantId)
        {
            return Refusal.Result();
        }

        public ResultInfo<string[]> GetISVLicProduct(Context mcCtx, string tenantId)
        {
            return Refusal.Result(new string[0]);
        }

        public ResultInfo<LicenseTypeInfo> GetLicenseType(Context mcCtx, string tenantId)
        {
            return Refusal.Result<LicenseTypeInfo>();
        }

        public ResultInfo<JSONObject> GetMobileLicense(Context mcCtx, string tenantId)
        {
            return Refusal.Result<JSONObject>();
        }

        public ResultInfo<LicenseFileInfo> GetLicenseFile(Context mcCtx, string packageId)
        {
            return Refusal.Result<LicenseFileInfo>();
        }

        public ResultInfo DeleteLicenseFile(Context mcCtx, string packageId)
        {
            return Refusal.Result();
        }
    }

    public class ServiceLicenseValidService : IServiceLicenseValidService
    {
        public bool IsExpired(string signature)
        {
            return true;
        }

        public bool ChekcInService(Context ctx)
        {
            return false;
        }

        public bool IsServiceValid(Context ctx)
        {
            return false;
        }

        public bool IsServiceValid(Context ctx, HealthServerCodeEnum type)
        {
            return false;
        }


        /// <summary>
        /// -2: there is no cloud service certificate.
        /// </summary>
        public ResultInfo<int> ValiadateCloudShieldServiceValid(Context mgCtx, HealthServerCodeEnum type)
        {
            return Refusal.Result(-2);
        }
    }

    public class ProductModelManager : IProductModelManager
    {
        public ResultInfo<KDProduct> GetProductModel(Context ctx, string strTenantId, bool isReLoadLicByKDCloud)
        {
            return Refusal.Result<KDProduct>();
        }

        public ResultInfo<string> GetProductCustomName(Context ctx, string tenantId)
        {
            return Refusal.Result<string>();
        }

        public ResultInfo<string> GetRequestId(Context ctx)
        {
            return Refusal.Result<string>();
        }

        public ResultInfo<bool> IsGenuine(Context ctx)
        {
            return Refusal.Result(false);
        }

        public ResultInfo<string> GetActitityCode(Context ctx)
        {
            return Refusal.Result<string>();
        }

        public ResultInfo<bool> HasBeenCMCloudValidated(Context ctx)
        {
            return Refusal.Result(false);
        }

        public ResultInfo ValidateMCloudVInfo(Context ctx, JSONObject mCloudVInfo)
        {
            return Refusal.Result();
        }

        public ResultInfo ValidateMCloudAInfo(Context ctx, string mCloudVInfo)
        {
            return Refusal.Result();
        }

        public ResultInfo<bool> NeedContinueSend(Context ctx, bool force)
        {
            return Refusal.Result(false);
        }

        public ResultInfo<string> GetCloudValidatePara(Context ctx)
        {
            return Refusal.Result<string>();
        }

        public ResultInfo LoanByMobileDevice(Context ctx, string appId, MobileDevice device)
        {
            return Refusal.Result();
        }

        public ResultInfo LoanByUser(Context ctx, LoggedOnUserInfo userInfo, string pkgId, string domainId)
        {
            return Refusal.Result();
        }

        public ResultInfo ReturnByUser(Context ctx, LoggedOnUserInfo userInfo, string pkgId, string domainId)
        {
            return Refusal.Result();
        }

        public ResultInfo SyncProductModel(Context ctx, string strBusinessSiteHost, Dictionary<string, Dictionary<string, List<LoggedOnUserInfo>>> dataStatus)
        {
            return Refusal.Result();
        }

        public ResultInfo<List<LoggedOnUserInfo>> GetKickedOffUsers(Context ctx, string strBusinessSiteHost)
        {
            return Refusal.Result(new List<LoggedOnUserInfo>());
        }

        public ResultInfo KickOffUser(Context ctx, string userToken, bool bForced)
        {
            return Refusal.Result();
        }

        public ResultInfo KickOffUser(Context ctx, string userToken, string packageId, string domainId)
        {
            return Refusal.Result();
        }

        public int GetUsedAmount(Context ctx, string strTenantId, string packageId, string domainId, string applicationGroup, string encryptionGroup)
        {
            return 0;
        }

        public List<LoggedOnUserInfo> GetBusinessDomainUsers(Context ctx, string strTenantId, string packageId, string domainId)
        {
            return new List<LoggedOnUserInfo>();
        }

        public List<LoggedOnUserInfo> GetBusinessDomainUsers(Context ctx, string strTenantId)
        {
            return new List<LoggedOnUserInfo>();
        }

        public ResultInfo<ProductModel> CheckProductModelFileLegality(Context ctx, string signature, byte[] content)
        {
            return Refusal.Result<ProductModel>();
        }

        public ResultInfo<bool> CheckMobileDevicesInfo(Context ctx)
        {
            return Refusal.Result(false);
        }

        public ResultInfo<KDSimpleProduct> GetSimpleProductInfo(Context ctx, string strTenantId)
        {
            return Refusal.Result<KDSimpleProduct>();
        }


        /// <summary>
        /// The product's validation has failed: there is no licence.
        /// </summary>
        public ResultInfo<bool> ValidateProductFail(Context ctx)
        {
            return Refusal.Result(true);
        }

        public bool ClearLicense(Context ctx, string tenantId)
        {
            return false;
        }

        public ResultInfo<KDProduct> GetCurrentISVKDProduct(Context ctx)
        {
            return Refusal.Result<KDProduct>();
        }

        public bool IsPublicCloud(Context ctx)
        {
            return false;
        }

        public void ResetProductModel(Context ctx, string tenantId)
        {
        }

        public List<LoggedOnUserInfo> GetLoggedOnUsers(Context ctx, string tenantId)
        {
            return new List<LoggedOnUserInfo>();
        }

        public ResultInfo RemoveRegUser(Context ctx, string tenantId, string dataCenterID, long[] userIds)
        {
            return Refusal.Result();
        }

        public ResultInfo<List<LoggedOnUserInfo>> AddLogging(Context ctx, string tenantId, LoggedOnUserInfo userInfo)
        {
            return Refusal.Result(new List<LoggedOnUserInfo>());
        }

        public List<LoggedOnUserInfo> GetLoggings(Context ctx, string tenantId)
        {
            return new List<LoggedOnUserInfo>();
        }

        public ResultInfo UpdateUserKickInfo(Context ctx, string tenantId, List<string> usertoken)
        {
            return Refusal.Result();
        }

        public void ResetRegUserByTenantId(Context ctx, string tenantId)
        {
        }

        public ResultInfo RegisterUser(Context ctx, List<LoggedOnUserInfo> userGroups, string tenantId)
        {
            return Refusal.Result();
        }

        public ResultInfo AntiDisableRegUser(Context ctx, string tenantId, string dataCenterID, long[] userIds)
        {
            return Refusal.Result();
        }

        public ResultInfo<JSONArray> LoadLicRefInfo(Context ctx, string softwareCode)
        {
            return Refusal.Result(new JSONArray());
        }

        public string ResetLic(Context ctx, string tenantId)
        {
            return "";
        }


        /// <summary>
        /// The service period has ended.
        /// </summary>
        public ResultInfo<string> IsKDServiceEndDate(Context ctx, bool isOnline)
        {
            return Refusal.Result(McStore.LicenceRefusal);
        }

        public ResultInfo ResetRegisterUser(Context ctx, string dataCenterId, List<LoggedOnUserInfo> userGroups, string tenantId)
        {
            return Refusal.Result();
        }

        public ResultInfo<bool> IsLoggedIn(Context ctx, string tenantId, LoggedOnUserInfo userInfo)
        {
            return Refusal.Result(false);
        }

        public List<LoggedOnUserInfo> GetAllLoggings(Context ctx, string tenantId)
        {
            return new List<LoggedOnUserInfo>();
        }

        public int GetLoggedOnUsersCount(Context mgCtx, LoggedOnUserQueryPara queryPara)
        {
            return 0;
        }

        public List<LoggedOnUserInfo> GetLoggedOnUsersByQueryPara(Context mgCtx, LoggedOnUserQueryPara queryPara)
        {
            return new List<LoggedOnUserInfo>();
        }

        public Dictionary<long, List<LoggedOnUserInfo>> GetLoggedOnUserListByQueryPara(Context mgCtx, LoggedOnUserQueryPara queryPara)
        {
            return new Dictionary<long, List<LoggedOnUserInfo>>();
        }

        public ResultInfo<JSONObject> CheckMobileProductModelFileLegality(Context ctx, string signature, byte[] content)
        {
            return Refusal.Result<JSONObject>();
        }
    }
}
