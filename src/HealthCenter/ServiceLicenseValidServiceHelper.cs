/*
 * Forwards license and service-validity checks to IServiceLicenseValidService. Each call gets its
 * own service from ServiceFactory and closes it in a finally block, so the service is released
 * even when a check throws. The helper holds no state and returns the service's bool or
 * ResultInfo<int> unchanged.
 */
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.Contracts.HealthCenter;

namespace Kingdee.BOS.MC.ServiceHelper.HealthCenter
{
    public class ServiceLicenseValidServiceHelper
    {
        /// <summary>
        /// 云中心服务授权检查，是否过期
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="signature"></param>
        /// <returns></returns>
        public static bool IsExpired(Context ctx, string signature)
        {
            // ctx is used only to obtain the service; the check itself receives just the signature
            // string.
            var service = ServiceFactory.GetService<IServiceLicenseValidService>(ctx);
            try
            {
                return service.IsExpired(signature);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 租户云诊断和上报配置检查
        /// </summary>
        /// <remarks>需要Core程序集</remarks>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static bool ChekcInService(Context ctx)
        {
            var service = ServiceFactory.GetService<IServiceLicenseValidService>(ctx);
            try
            {
                // Unlike IsExpired, this passes ctx into the check itself.
                return service.ChekcInService(ctx);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 检查租户云诊断和上报配置、过期等行为
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static bool IsServiceValid(Context ctx)
        {
            var service = ServiceFactory.GetService<IServiceLicenseValidService>(ctx);
            try
            {
                // With no type argument, what is checked is decided entirely by the service's
                // one-argument overload.
                return service.IsServiceValid(ctx);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 检查云服务证书版本，云中心证书是否允许浏览健康状态、租户配置、过期等行为
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="type">1诊断服务，2沙箱上报服务</param>
        /// <returns></returns>
        public static bool IsServiceValid(Context ctx, HealthServerCodeEnum type)
        {
            // Overload that adds the service type; the enum value is forwarded and interpreted by
            // the service, not here.
            var service = ServiceFactory.GetService<IServiceLicenseValidService>(ctx);
            try
            {
                return service.IsServiceValid(ctx, type);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 判断云服务证书类型和过期时间
        /// 如果云诊断证书序列化服务器版本小于承诺的诊断软件版本，禁止使用证书
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <returns>
        /// -1:非法的云服号
        /// -2:不是云服务证书
        /// -3:软件版本不兼容
        /// -4:证书过期
        /// </returns>
        public static ResultInfo<int> ValiadateCloudShieldServiceValid(Context mgCtx, HealthServerCodeEnum type)
        {
            var service = ServiceFactory.GetService<IServiceLicenseValidService>(mgCtx);
            try
            {
                // The negative codes listed above come from the service; this helper hands the
                // ResultInfo<int> back without mapping them.
                return service.ValiadateCloudShieldServiceValid(mgCtx, type);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
