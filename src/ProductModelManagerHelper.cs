/*
 * Wraps product-model and licensing operations of the management service (product info, cloud
 * validation, loaning and returning licenses, logged-on and registered users, kick-offs) as static
 * calls. Every public method except IsPublicCloud goes through ExecuteServiceMethod. That method
 * obtains an IProductModelManager from ServiceFactory for the given context, runs a delegate
 * against it and closes it in a finally block. Each delegate copies the service's answer into a
 * local captured by the closure, and the wrapper then returns that local. No state is kept between
 * calls: each call opens its own service instance and releases it before returning.
 */
using Kingdee.BOS.MC;
using Kingdee.BOS.MC.Contracts;
using System;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.ProductModel;
using Kingdee.BOS.JSON;
using Kingdee.BOS.BusinessEntity.ManageCenter;
using System.Collections.Generic;
using Kingdee.BOS.Core.DynamicForm;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public static class ProductModelManagerHelper
    {
        /// <summary>
        /// strTenantId and isReLoadLicByKDCloud are forwarded unchanged, so their defaults (null
        /// and false) reach the service as given.
        /// </summary>
        public static ResultInfo<KDProduct> GetProductModel(Context ctx, string strTenantId=null, bool isReLoadLicByKDCloud = false)
        {
            ResultInfo<KDProduct> prod = null;
            // The anonymous delegate captures prod, and the assignment inside it is the only way
            // the result leaves the service call. The same capture-and-return shape repeats in the
            // wrappers below.
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                prod = svc.GetProductModel(ctx, strTenantId, isReLoadLicByKDCloud);
            });
            // The null initializer only satisfies definite assignment. If the service throws, the
            // exception leaves this method after the service has been closed, so null is not
            // returned in that case.
            return prod;
        }

        /// <summary>
        /// A null tenantId is passed straight through, so how it is resolved is up to the service.
        /// </summary>
        public static ResultInfo<string> GetProductCustomNameByTenantId(Context ctx, string tenantId = null)
        {
            ResultInfo<string> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetProductCustomName(ctx, tenantId);
            });
            return ret;
        }

        /// <summary>
        /// Same as GetProductCustomNameByTenantId with an explicit null tenant id; both end in the
        /// same service call.
        /// </summary>
        public static ResultInfo<string> GetProductCustomName(Context ctx)
        {
            return GetProductCustomNameByTenantId(ctx, null);
        }

        public static ResultInfo<string> GetRequestId(Context ctx)
        {
            ResultInfo<string> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetRequestId(ctx);
            });
            return ret;
        }

        public static ResultInfo<bool> IsGenuine(Context ctx)
        {
            ResultInfo<bool> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.IsGenuine(ctx);
            });
            return ret;
        }

        public static ResultInfo<string> GetActitityCode(Context ctx)
        {
            ResultInfo<string> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetActitityCode(ctx);
            });
            return ret;
        }

        public static ResultInfo<bool> HasBeenCMCloudValidated(Context ctx)
        {
            ResultInfo<bool> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.HasBeenCMCloudValidated(ctx);
            });
            return ret;
        }

        /// <summary>
        /// Takes the information as a JSONObject, while ValidateMCloudAInfo below takes a string;
        /// neither wrapper parses or checks its argument.
        /// </summary>
        public static ResultInfo ValidateMCloudVInfo(Context ctx, JSONObject mCloudVInfo)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.ValidateMCloudVInfo(ctx, mCloudVInfo);
            });
            return ret;
        }

        /// <summary>
        /// The string parameter keeps the name mCloudVInfo and is handed to ValidateMCloudAInfo as
        /// is.
        /// </summary>
        public static ResultInfo ValidateMCloudAInfo(Context ctx, string mCloudVInfo)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.ValidateMCloudAInfo(ctx, mCloudVInfo);
            });
            return ret;
        }

        /// <summary>
        /// force defaults to false and is forwarded unchanged.
        /// </summary>
        public static ResultInfo<bool> NeedContinueSend(Context ctx, bool force = false)
        {
            ResultInfo<bool> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.NeedContinueSend(ctx, force);
            });
            return ret;
        }

        public static ResultInfo<string> GetCloudValidatePara(Context ctx)
        {
            ResultInfo<string> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetCloudValidatePara(ctx);
            });
            return ret;
        }

        /// <summary>
        /// appId and device go to the service untouched; the plain ResultInfo carries only the
        /// outcome, with no payload.
        /// </summary>
        public static ResultInfo LoanByMobileDevice(Context ctx, string appId, MobileDevice device)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.LoanByMobileDevice(ctx, appId, device);
            });
            return ret;
        }

        /// <summary>
        /// LoanByUser and ReturnByUser take the same user, package id and domain id arguments, so
        /// one set of values can be used for both calls.
        /// </summary>
        public static ResultInfo LoanByUser(Context ctx, LoggedOnUserInfo userInfo, string pkgId, string domainId)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.LoanByUser(ctx, userInfo, pkgId, domainId);
            });
            return ret;
        }

        public static ResultInfo ReturnByUser(Context ctx, LoggedOnUserInfo userInfo, string pkgId, string domainId)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.ReturnByUser(ctx, userInfo, pkgId, domainId);
            });
            return ret;
        }

        /// <summary>
        /// The nested dictionary is passed by reference as received; the wrapper neither copies nor
        /// validates it.
        /// </summary>
        public static ResultInfo SyncProductModel(Context ctx, string strBusinessSiteHost, Dictionary<string, Dictionary<string, List<LoggedOnUserInfo>>> dataStatus )
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.SyncProductModel(ctx, strBusinessSiteHost, dataStatus);
            });
            return ret;
        }

        public static ResultInfo<List<LoggedOnUserInfo>> GetKickedOffUsers(Context ctx, string strBusinessSiteHost)
        {
            ResultInfo<List<LoggedOnUserInfo>> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetKickedOffUsers(ctx, strBusinessSiteHost);
            });
            return ret;
        }

        /// <summary>
        /// This overload identifies the session by user token plus a bForced flag. The overload
        /// below takes a package id and domain id instead of the flag.
        /// </summary>
        public static ResultInfo KickOffUser(Context ctx, string userToken, bool bForced)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.KickOffUser(ctx, userToken, bForced);
            });
            return ret;
        }

        public static ResultInfo KickOffUser(Context ctx, string userToken, string packageId, string domainId)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.KickOffUser(ctx, userToken, packageId, domainId);
            });
            return ret;
        }

        /// <summary>
        /// applicationGroup and encryptionGroup default to empty strings, not null, and are
        /// forwarded as such. The 0 initializer matters only for definite assignment, because a
        /// throwing service call propagates out.
        /// </summary>
        public static int GetUsedAmount(Context ctx, string strTenantId, string packageId, string domainId, string applicationGroup = "", string encryptionGroup = "")
        {
            int iAmount = 0;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                iAmount = svc.GetUsedAmount(ctx, strTenantId, packageId, domainId, applicationGroup, encryptionGroup);
            });
            return iAmount;
        }

        public static List<LoggedOnUserInfo> GetBusinessDomainUsers(Context ctx, string strTenantId, string packageId, string domainId)
        {
            List<LoggedOnUserInfo> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetBusinessDomainUsers(ctx, strTenantId, packageId, domainId);
            });
            return ret;
        }

        /// <summary>
        /// This overload narrows only by tenant id, without package or domain.
        /// </summary>
        public static List<LoggedOnUserInfo> GetBusinessDomainUsers(Context ctx, string strTenantId)
        {
            List<LoggedOnUserInfo> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret= svc.GetBusinessDomainUsers(ctx, strTenantId);
            });
            return ret;
        }

        /// <summary>
        /// The signature and the raw byte content are forwarded unchanged; any legality checking
        /// happens in the service.
        /// </summary>
        public static ResultInfo<Kingdee.BOS.ProductModel.ProductModel> CheckProductModelFileLegality(Context ctx, string signature, byte[] content)
        {
            ResultInfo<Kingdee.BOS.ProductModel.ProductModel> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.CheckProductModelFileLegality(ctx, signature,content);
            });
            return ret;
        }

        public static ResultInfo<bool> CheckMobileDevicesInfo(Context ctx)
        {
            ResultInfo<bool> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.CheckMobileDevicesInfo(ctx);
            });
            return ret;
        }
        /// <summary>
        /// strTenantId defaults to null and is passed through like in GetProductModel.
        /// </summary>
        public static ResultInfo<KDSimpleProduct> GetSimpleProductInfo(Context ctx,string strTenantId=null)
        {
            ResultInfo<KDSimpleProduct> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetSimpleProductInfo(ctx,strTenantId);
            });
            return ret;
        }

        public static ResultInfo<bool> ValidateProductFail(Context ctx)
        {
            ResultInfo<bool> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.ValidateProductFail(ctx);
            });
            return ret;
        }

        /// <summary>
        /// The result is a plain bool rather than a ResultInfo, so the caller gets no message
        /// beyond true or false.
        /// </summary>
        public static bool ClearLicense(Context ctx,string tenantId)
        {
            bool ret = false;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.ClearLicense(ctx,tenantId);
            });
            return ret;
        }

        public static ResultInfo<KDProduct> GetCurrentISVKDProduct(Context ctx)
        {
            ResultInfo<KDProduct> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetCurrentISVKDProduct(ctx);
            });
            return ret;
        }
        
        /// <summary>
        /// Does not use ExecuteServiceMethod. It obtains the service through the factory overload
        /// that takes no context, and ctx is used only for the IsPublicCloud call itself.
        /// </summary>
        public static bool IsPublicCloud(Context ctx)
        {
            bool ret = false;     
            var svc = ServiceFactory.GetProductModelManagerService();
            try
            {
                ret = svc.IsPublicCloud(ctx);
            }
            finally
            {
                // Closing in finally releases the service even when IsPublicCloud throws, matching
                // what ExecuteServiceMethod does for the other wrappers.
                ServiceFactory.CloseService(svc);
            }
            return ret;
        }
        /// <summary>
        /// Passes null as the service's second argument and discards any return value, so the
        /// caller learns of failure only through an exception.
        /// </summary>
        public static void ResetProductModel(Context ctx)
        {
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                svc.ResetProductModel(ctx, null);
            });
        }

        public static List<LoggedOnUserInfo> GetLoggedOnUsers(Context ctx, string tenantId)
        {
            List<LoggedOnUserInfo> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetLoggedOnUsers(ctx,tenantId);
            });
            return ret;
        }

        /// <summary>
        /// RemoveRegUser and AntiDisableRegUser share the tenant, data center and user-id array
        /// arguments; the array is forwarded as the same reference.
        /// </summary>
        public static ResultInfo RemoveRegUser(Context ctx, string tenantId, string dataCenterID, long[] userIds)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.RemoveRegUser(ctx,tenantId,dataCenterID, userIds);
            });
            return ret;
        }

        /// <summary>
        /// The returned ResultInfo wraps a list of LoggedOnUserInfo built by the service; the
        /// wrapper adds nothing to it.
        /// </summary>
        public static ResultInfo<List<Kingdee.BOS.ProductModel.LoggedOnUserInfo>> AddLogging(Context ctx, string tenantId, LoggedOnUserInfo userInfo)
        {
            ResultInfo<List<Kingdee.BOS.ProductModel.LoggedOnUserInfo>> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.AddLogging(ctx,tenantId,userInfo);
            });
            return ret;
        }

        public static List<Kingdee.BOS.ProductModel.LoggedOnUserInfo> GetLoggings(Context ctx, string tenantId)
        {
            List<Kingdee.BOS.ProductModel.LoggedOnUserInfo> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.GetLoggings(ctx, tenantId);
            });
            return ret;
        }

        /// <summary>
        /// The list of user tokens is forwarded as received, without copying or de-duplication.
        /// </summary>
        public static ResultInfo UpdateUserKickInfo(Context ctx, string tenantId, List<string> usertoken)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.UpdateUserKickInfo(ctx, tenantId,usertoken);
            });
            return ret;
        }

        /// <summary>
        /// No result is returned, so success is implied only by the absence of an exception.
        /// </summary>
        public static void ResetRegUserByTenantId(Context ctx, string tenantId)
        {
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                svc.ResetRegUserByTenantId(ctx, tenantId);
            });
        }

        /// <summary>
        /// tenantId defaults to an empty string, not null, and that empty string reaches the
        /// service.
        /// </summary>
        public static ResultInfo RegisterUser(Context ctx, List<LoggedOnUserInfo> userGroups, string tenantId = "")
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.RegisterUser(ctx, userGroups, tenantId);
            });
            return ret;
        }

        public static ResultInfo AntiDisableRegUser(Context ctx, string tenantId, string dataCenterID, long[] userIds)
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.AntiDisableRegUser(ctx, tenantId, dataCenterID, userIds);
            });
            return ret;
        }

        public static ResultInfo<JSONArray> LoadLicRefInfo(Context ctx, string softwareCode)
        {
            ResultInfo<JSONArray> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.LoadLicRefInfo(ctx, softwareCode);
            });
            return ret;
        }
        /// <summary>
        /// string.Empty is only the initial value; whatever the service returns, including null, is
        /// what the caller receives.
        /// </summary>
        public static string ResetLic(Context ctx,string tenantId)
        {
            string ret =string.Empty;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.ResetLic(ctx, tenantId);
            });
            return ret;
        }
        /// <summary>
        /// isOnline is forwarded as is; the string payload of the ResultInfo comes entirely from
        /// the service.
        /// </summary>
        public static ResultInfo<string> IsKDServiceEndDate(Context ctx,bool isOnline)
        {
            ResultInfo<string> ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.IsKDServiceEndDate(ctx,isOnline);
            });
            return ret;
        }

        /// <summary>
        /// Like RegisterUser, but with an extra data center id; tenantId again defaults to an empty
        /// string.
        /// </summary>
        public static ResultInfo ResetRegisterUser(Context ctx, string dataCenterId, List<LoggedOnUserInfo> userGroups, string tenantId = "")
        {
            ResultInfo ret = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                ret = svc.ResetRegisterUser(ctx, dataCenterId, userGroups,tenantId);
            });
            return ret;
        }

        /// <summary>
        /// 判断用户是否登录
        /// </summary>
        public static ResultInfo<bool> IsLoggedIn(Context ctx, string tenantId, LoggedOnUserInfo userInfo)
        {
            ResultInfo<bool> result = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                result = svc.IsLoggedIn(ctx, tenantId, userInfo);
            });

            return result;
        }

        public static List<Kingdee.BOS.ProductModel.LoggedOnUserInfo> GetAllLoggings(Context ctx, string tenantId)
        {
            List<Kingdee.BOS.ProductModel.LoggedOnUserInfo> result = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                result = svc.GetAllLoggings(ctx, tenantId);
            });

            return result;
        }

        /// <summary>
        /// The context parameter is named mgCtx here and in the next two wrappers, and the same
        /// context both opens the service and is passed to it.
        /// </summary>
        public static int GetLoggedOnUsersCount(Context mgCtx, LoggedOnUserQueryPara queryPara)
        {
            int result = 0;
            ExecuteServiceMethod(mgCtx, delegate (IProductModelManager svc)
            {
                result = svc.GetLoggedOnUsersCount(mgCtx, queryPara);
            });
            return result;
        }

        public static List<LoggedOnUserInfo> GetLoggedOnUsersByQueryPara(Context mgCtx, LoggedOnUserQueryPara queryPara)
        {
            List<LoggedOnUserInfo> result = null;
            ExecuteServiceMethod(mgCtx, delegate (IProductModelManager svc)
            {
                result = svc.GetLoggedOnUsersByQueryPara(mgCtx, queryPara);
            });
            return result;
        }

        /// <summary>
        /// Returns the service's dictionary keyed by long, each key mapping to a list of users
        /// matching queryPara.
        /// </summary>
        public static Dictionary<long, List<LoggedOnUserInfo>> GetLoggedOnUserListByQueryPara(Context mgCtx, LoggedOnUserQueryPara queryPara)
        {
            Dictionary<long, List<LoggedOnUserInfo>> result = null;
            ExecuteServiceMethod(mgCtx, delegate (IProductModelManager svc)
            {
                result = svc.GetLoggedOnUserListByQueryPara(mgCtx, queryPara);
            });
            return result;
        }
        /// <summary>
        /// Mirrors CheckProductModelFileLegality, but the payload is a JSONObject instead of a
        /// ProductModel.
        /// </summary>
        public static ResultInfo<JSONObject> CheckMobileProductModelFileLegality(Context ctx, string signature, byte[] content)
        {
            ResultInfo<JSONObject> retInfo = null;
            ExecuteServiceMethod(ctx, delegate (IProductModelManager svc)
            {
                retInfo = svc.CheckMobileProductModelFileLegality(ctx, signature, content);
            });
            return retInfo;
        }
        /// <summary>
        /// 执行服务方法
        /// </summary>
        /// <param name="ctx">上下文</param>
        /// <param name="action">需要执行的方法封装</param>
        private static void ExecuteServiceMethod(Context ctx, Action<IProductModelManager> action)
        {
            // A fresh service is obtained per call, so no instance is shared across wrappers or
            // threads.
            var svc = ServiceFactory.GetProductModelManagerService(ctx);
            try
            {
                // Runs the caller's delegate, which is where each wrapper stores its result in its
                // captured local.
                action(svc);
            }
            finally
            {
                // Runs whether the action completes or throws, so the service is always closed
                // before control returns to the wrapper.
                ServiceFactory.CloseService(svc);
            }
        }
    }
}
