/*
 * Exposes machine key operations (getting, setting, validating and signing the key code, plus
 * tenant and demo values) as static calls. Each call obtains its own machine key service from
 * ServiceFactory for the given context, forwards exactly one call, and closes that service in a
 * finally block. No state is kept between calls, so the methods can be called in any order.
 * Exceptions from the service are not caught here: they reach the caller unchanged, after the
 * service has been closed.
 */
using Kingdee.BOS;
using Kingdee.BOS.Core;
using Kingdee.BOS.Util;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.Orm.DataEntity;
using Kingdee.BOS.Orm.Metadata.DataEntity;
using Kingdee.BOS.MC.Contracts;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// 机器码服务
    /// </summary>
    public static class MachineKeyServiceHelper
    {
        /// <summary>
        /// 获取高可用机器码
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="mc1ServerURL"></param>
        /// <param name="mc2ServerURL"></param>
        /// <returns></returns>
        public static ResultInfo<string> GetHighAvailabilityKeyCode(Context ctx,string mc1ServerURL,string mc2ServerURL)
        {
            // Both server URLs are passed through exactly as given, so a null or empty value is
            // left for the service to deal with.
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                return service.GetHighAvailabilityKeyCode(ctx, mc1ServerURL, mc2ServerURL);
            }
            finally
            {
                // Closing in finally releases the service both after a normal return and when the
                // call throws; the return value has already been computed by then, so closing does
                // not change it.
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取机器码
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static ResultInfo<string> GetNewMachineKeyCode(Context ctx)
        {
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                return service.GetNewMachineKeyCode(ctx);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 设置机器码
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="newMachineKey"></param>
        /// <returns></returns>
        public static ResultInfo SetMachineKey(Context ctx, string newMachineKey)
        { 
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                // The ResultInfo from the service is returned as is; nothing in this method
                // inspects it.
                return service.SetMachineKey(ctx,newMachineKey);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 获取机器码
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static ResultInfo <string> GetKeyCode(Context ctx)
        { 
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                // Unlike the methods above, the context is used only to obtain the service; the
                // service call itself takes no arguments.
                return service.GetKeyCode();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 获取机器码签名
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="appId"></param>
        /// <returns></returns>
        public static string GetSignedKeyCode(Context ctx,string appId)
        { 
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                // appId is forwarded unchanged, and the signed value comes back as a plain string
                // rather than wrapped in ResultInfo like most other methods here.
                return service.GetSignedKeyCode(ctx,appId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 验证机器码合法性
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static ResultInfo<string> ValidateKeyCode(Context ctx)
        {
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                return service.ValidateKeyCode();
            }
            finally {
                ServiceFactory.CloseService(service);
            ;}
        }
        /// <summary>
        /// 验证机器码，用于迁移等操作前的判断
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static ResultInfo<string> ValidateMCKeyCode(Context ctx)
        {
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                // Forwards to the same parameterless ValidateKeyCode service call as
                // ValidateKeyCode above, so both methods return the same kind of result for the
                // same service state.
                return service.ValidateKeyCode();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 验证机器码的合法性
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="machineKey"></param>
        /// <returns></returns>
        public static ResultInfo<string> ValidateMachineKey(Context ctx,string machineKey)
        {
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                // Passes the caller's machineKey along with the context, whereas the two
                // validation methods above send the service no arguments.
                return service.ValidateMachineKey(ctx, machineKey);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 获取试用机器码
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static string GetDemoKeyCode(Context ctx)
        { 
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                return service.GetDemoKeyCode();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取租户Id
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static string GetTenantId(Context ctx)
        {
            var service = ServiceFactory.GetMachineKeyService(ctx);
            try
            {
                // The service's string is returned as is, so a null or empty tenant id goes
                // straight back to the caller.
                return service.GetTenantId();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
