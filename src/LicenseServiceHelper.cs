/*
 * Forwards licence requests to the licence service. Each static method obtains an ILicenseService
 * from ServiceFactory.GetLicenseService with the caller's context and calls the matching service
 * method with that same context plus its other arguments. It then closes the service in a finally
 * block. Nothing is kept between calls, so they are independent of one another. Results come back
 * as ResultInfo wrappers, or as a plain string for the BI licence.
 */
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.Lic;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// All members are static and the class has no fields. Each method uses one Context both to
    /// obtain the service and as the first argument of the service call.
    /// </summary>
    public class LicenseServiceHelper
    {
        /// <summary>
        /// Returns the service's string unchanged. tenantId is not checked here, so null or empty
        /// reaches the service.
        /// </summary>
        public static string GetBILicense(Context ctx, string tenantId)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(ctx);
            try
            {
                return service.GetBILicense(ctx, tenantId);
            }
            finally
            {
                // Runs even when the service call throws, so the service is released before the
                // exception reaches the caller.
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取穿云授权
        /// </summary>
        public static ResultInfo<byte[]> GetCYLicense(Context ctx)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(ctx);
            try
            {
                // Only the context is sent. The licence bytes arrive inside the returned
                // ResultInfo<byte[]>.
                return service.GetCYLicense(ctx);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 记录授权导入操作日志
        /// </summary>
        public static ResultInfo AddImportRecording(Context ctx, string packageid, int licType)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(ctx);
            try
            {
                // licType is forwarded as an int with no range check here.
                return service.AddImportRecording(ctx, packageid, licType);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 上传导入Isv授权
        /// </summary>
        public static ResultInfo UpdateISVLic(Context mcCtx, string tenantId, byte[] lic)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(mcCtx);
            try
            {
                // The lic array reference is passed straight to the service. This helper neither
                // copies it nor checks it for null or length.
                return service.UpdateISVLic(mcCtx, tenantId, lic);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 清除Isv授权
        /// </summary>
        public static ResultInfo ClearISVLic(Context mcCtx, string tenantId)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(mcCtx);
            try
            {
                // Takes only the tenant id; nothing else here narrows which ISV licence data the
                // service clears.
                return service.ClearISVLic(mcCtx, tenantId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取Isv授权里可能存在的产品
        /// </summary>
        public static ResultInfo<string[]> GetISVLicProduct(Context mcCtx, string tenantId)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(mcCtx);
            try
            {
                return service.GetISVLicProduct(mcCtx, tenantId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取授权类型
        /// </summary>
        public static ResultInfo<LicenseTypeInfo> GetLicenseType(Context mcCtx, string tenantId)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(mcCtx);
            try
            {
                return service.GetLicenseType(mcCtx, tenantId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// The JSONObject inside the ResultInfo is built by the service. Its keys are not read or
        /// checked here.
        /// </summary>
        public static ResultInfo<JSONObject> GetMobileLicense(Context mcCtx, string tenantId)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(mcCtx);
            try
            {
                return service.GetMobileLicense(mcCtx, tenantId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// packageId is the same kind of key that AddImportRecording and DeleteLicenseFile take,
        /// forwarded without validation.
        /// </summary>
        public static ResultInfo<Kingdee.BOS.BusinessEntity.Lic.LicenseFileInfo> GetLicenseFile(Context mcCtx, string packageId)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(mcCtx);
            try
            {
                return service.GetLicenseFile(mcCtx, packageId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// The outcome is reported through the returned ResultInfo, and this helper does not
        /// inspect it.
        /// </summary>
        public static ResultInfo DeleteLicenseFile(Context mcCtx, string packageId)
        {
            ILicenseService service = ServiceFactory.GetLicenseService(mcCtx);
            try
            {
                return service.DeleteLicenseFile(mcCtx, packageId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
