using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using System;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// 云账号相关接口服务帮助类
    /// </summary>
    public static class CloudAccountAppServiceHelper
    {
        /// <summary>
        /// 获取数据中心授权数据库账号服务接口
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="tenantId"></param>
        /// <param name="instanceId"></param>
        /// <returns></returns>
        public static ResultInfo<JSONObject> GetDbAccountServiceApp(Context ctx, string tenantId, string instanceId)
        {
            // The null start value is replaced by whatever the service returns. Callers must still
            // check both the ResultInfo and its payload.
            ResultInfo<JSONObject> ret = null;
            ExecuteServiceMethod(ctx, svc => ret = svc.GetDbAccountServiceApp(ctx, tenantId, instanceId));
            return ret;
        }

        /// <summary>
        /// 申请创建atapp账号服务
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="productInfoJsobj"></param>
        /// <returns></returns>
        public static ResultInfo<JSONObject> CreateAccountServiceApp(Context ctx, JSONObject productInfoJsobj)
        {
            ResultInfo<JSONObject> ret = null;
            ExecuteServiceMethod(ctx, svc => ret = svc.CreateAccountServiceApp(ctx, productInfoJsobj));
            return ret;
        }

        /// <summary>
        /// 查询产品的私有云atapp账号
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="productIdJsobj"></param>
        /// <returns></returns>
        public static ResultInfo<JSONObject> GetAccountServiceApp(Context ctx, JSONObject productIdJsobj)
        {
            ResultInfo<JSONObject> ret = null;
            ExecuteServiceMethod(ctx, svc => ret = svc.GetAccountServiceApp(ctx, productIdJsobj));
            return ret;
        }

        /// <summary>
        /// 重置租户的注册用户状态为初始注册状态
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="tenantId"></param>
        /// <returns></returns>
        public static bool ResetTenantRegUser(Context ctx, string tenantId)
        {
            // False is the fallback, but any exception from the service propagates, so false here
            // means the service itself reported false.
            bool ret = false;
            ExecuteServiceMethod(ctx, svc => ret = svc.ResetTenantRegUser(ctx, tenantId));
            return ret;
        }

        /// <summary>
        /// CloudAccountAppServiceHelper服务对象执行方法
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="action"></param>
        private static void ExecuteServiceMethod(Context ctx, Action<ICloudAccountAppService> action)
        {
            // This service comes from the dedicated GetCloudAccountAppService factory method, not
            // from the generic GetService.
            var service = ServiceFactory.GetCloudAccountAppService(ctx);
            try
            {
                // The action assigns the caller's captured local. Nothing is returned from here
                // directly.
                action(service);
            }
            finally
            {
                // The service is closed in finally, so each helper call opens and releases exactly
                // one service instance.
                ServiceFactory.CloseService(service);
            }
        }
    }
}
