/*
 * Forwards diagnostic-report operations to the IHealthCenterReportService obtained from
 * ServiceFactory, with one service call per helper method. Every method follows the same path: it
 * gets a service for the given Context, passes that Context and the caller's arguments to the
 * matching service method, and closes the service in a finally block. Because the close sits in
 * finally, the service is released whether the call returns or throws, and any exception still
 * reaches the caller. The class has no fields, so calls share no state, and any sequence, such as
 * storing report files and reading them back, is driven by the caller.
 */
using System.Collections.Generic;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.Contracts.HealthCenter;

namespace Kingdee.BOS.MC.ServiceHelper.HealthCenter
{
    /// <summary>
    /// Every public member is static, so callers use the class without creating an instance.
    /// </summary>
    public class HealthCenterReportServiceHelper
    {
        /// <summary>
        /// 生成诊断报告
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string CreateReport(Context ctx, Dictionary<string, object> args)
        {
            // ctx is used twice here: once to obtain the service, and again below as the first
            // argument of the service call.
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // The returned string is evaluated before the finally block runs, so the service
                // is closed only after the result is in hand; the helper does not inspect it.
                return service.CreateReport(ctx, args);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 将分物理保存的zip存储为逻辑内容
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="rptId"></param>
        /// <param name="masterFile"></param>
        /// <param name="files"></param>
        public static void AddReportFiles(Context ctx, string rptId, string masterFile, List<string> files)
        {
            // The service is obtained before the try, so if GetService throws, no CloseService
            // call is made and the exception goes straight to the caller.
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // masterFile and files are forwarded as given; the helper does no null or
                // empty-list check, so that handling is left to the service.
                service.AddReportFiles(ctx, rptId, masterFile, files);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取诊断报告页面端分物理存储文件
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="rptId"></param>
        /// <param name="isMaster"></param>
        /// <returns></returns>
        public static List<string> GetReportFiles(Context ctx, string rptId, bool isMaster)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // isMaster is passed straight through, and any selection it controls happens in
                // the service; the returned list is not filtered here.
                return service.GetReportFiles(ctx, rptId, isMaster);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 将数据包存储为诊断报告
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="rptId"></param>
        /// <param name="jsObj"></param>
        public static void AddRptDataContent(Context ctx, string rptId, JSONObject jsObj)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // jsObj reaches the service without validation by the helper.
                service.AddRptDataContent(ctx, rptId, jsObj);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 更新诊断报告沙箱上云状态
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="rptId"></param>
        /// <param name="cloudRptid"></param>
        public static void UpdateUplaodStatus(Context ctx, string rptId, string cloudRptid)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // Both ids are plain strings passed through unchanged; the helper neither compares
                // nor normalizes them.
                service.UpdateUplaodStatus(ctx, rptId, cloudRptid);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 更新诊断报告状态
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="rptId"></param>
        /// <param name="rptStatus"></param>
        public static void UpdateRptStatus(Context ctx, string rptId, int rptStatus)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // rptStatus has no range check here, so any int value reaches the service.
                service.UpdateRptStatus(ctx, rptId, rptStatus);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取诊断报告数据包
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="rptId"></param>
        /// <returns></returns>
        public static JSONObject GetRptDataContent(Context ctx, string rptId)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // Returns whatever JSONObject the service produces for rptId, null included;
                // nothing is added or cached.
                return service.GetRptDataContent(ctx, rptId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 异步后台任务生成诊断报告
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        public static string AsyncCreateReportInJob(Context ctx, Dictionary<string, object> args)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // Takes the same argument dictionary as CreateReport and also returns a string,
                // but goes to a separate service method.
                return service.AsyncCreateReportInJob(ctx, args);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 上云诊断报告挂后台
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="rptId"></param>
        /// <returns></returns>
        public static ResultInfo<string> UploadReortToCloudInBackgroud(Context ctx, string rptId)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // The ResultInfo<string> is returned as the service built it; this helper does not
                // unpack or check it.
                return service.UploadReortToCloudInBackgroud(ctx, rptId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 1.检查是否可以上传诊断报告
        /// 配置租户，并且有清除权限才允许上云
        /// 暂不支持直销化
        /// 2.检查服务期限
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static ResultInfo<string> CheckCanUpLoadReport(Context ctx)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // Only the Context is passed, so every condition in the summary above is evaluated
                // by the service, not here.
                return service.CheckCanUpLoadReport(ctx);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 根据报告Id,检查是否支持上传报告
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="rptId"></param>
        /// <returns></returns>
        public static ResultInfo<string> CheckReportIdCanUpLoad(Context ctx, string rptId)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                return service.CheckReportIdCanUpLoad(ctx, rptId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// parameters is optional and defaults to null. That null is forwarded as is, so callers
        /// that omit it rely on the service to accept null.
        /// </summary>
        public static ResultInfo<string> GetOnlieRpt(Context ctx, string rptId, Dictionary<string, string> parameters = null)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                return service.GetOnlieRpt(ctx, rptId, parameters);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo<string> GetReportJobStatus(Context ctx, string id)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // The helper does not interpret the returned job status; id is forwarded as the
                // only argument besides ctx.
                return service.GetReportJobStatus(ctx, id);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// Unlike the public wrappers this is a private instance method, but it keeps the same get,
        /// call and close pattern.
        /// </summary>
        private bool ExistsJob(Context ctx)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                return service.ExistsJob(ctx);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static int GetReportFileId(Context ctx, string rptId)
        {
            var service = ServiceFactory.GetService<IHealthCenterReportService>(ctx);
            try
            {
                // The int id comes straight from the service; the helper defines no special value
                // for a missing report.
                return service.GetReportFileId(ctx, rptId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
