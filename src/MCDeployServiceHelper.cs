/*
 * Wraps the management-center deployment service. Each public method declares a local result and
 * passes a lambda that fills it to ExecuteServiceMethod, then returns that local.
 * ExecuteServiceMethod gets an IMCDeployService from ServiceFactory without any context, runs the
 * lambda, and closes the service in a finally block. Operations cover data-center info and state,
 * synchronizing from a master MC, taking MC sites offline, polling asynchronous results by handle
 * id, host and version checks, failure-monitoring settings, cache updates and the timer task
 * scheduler.
 */
using System;
using System.Collections.Generic;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.ManageCenter;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.MC.Contracts;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// Static and field-free. Results travel only through the locals captured by each lambda, so
    /// concurrent calls do not share them.
    /// </summary>
    public static class MCDeployServiceHelper
    {
        #region 部署接口

        public static AbstarctDataCenterInfo GetManagementDataCenterInfo(String mcUrl)
        {
            // The null start value is needed because C# requires a captured local to be definitely
            // assigned before it is read after the lambda. On a normal return it has already been
            // overwritten by the service result.
            AbstarctDataCenterInfo mcDcInfo = null;
            // If the service throws, the exception leaves this method without a return, so callers
            // never see the initial null from a failed call.
            ExecuteServiceMethod(svc => { mcDcInfo = svc.GetManagementDataCenterInfo(mcUrl); });
            return mcDcInfo;
        }

        public static ResultInfo TestConnectMCUrl(String mcUrl)
        {
            ResultInfo rst = null;
            // The public name differs from the service method it calls, TestConnectIsMCUrl.
            ExecuteServiceMethod(svc => { rst = svc.TestConnectIsMCUrl(mcUrl); });
            return rst;
        }

        public static MCDataCenterState GetManagementDataCenterState(String mcUrl)
        {
            MCDataCenterState rst = null;
            ExecuteServiceMethod(svc => { rst = svc.GetManagementDataCenterState(mcUrl); });
            return rst;
        }

        public static MCDataCenterState GetManagementDataCenterState()
        {
            MCDataCenterState rst = null;
            // This overload calls the parameterless service method, which is a separate call from
            // the URL form above.
            ExecuteServiceMethod(svc => { rst = svc.GetManagementDataCenterState(); });
            return rst;
        }

        public static ResultInfo<string> StartSynchronizationFromMasterMC(String mcUrl, String masterMCUrl = null, Boolean isAsynced = false)
        {
            ResultInfo<string> rst = null;
            // masterMCUrl defaults to null and isAsynced to false. Both are forwarded exactly as
            // given, so what a null master URL means is up to the service.
            ExecuteServiceMethod(svc => { rst = svc.StartSynchronizationFromMasterMC(mcUrl,masterMCUrl, isAsynced); });
            return rst;
        }

        /// <summary>
        /// 外部调用:授权平台、默认00000控制台使用
        /// </summary>
        public static ResultInfo<string> SynchronizationMcInfoFromMCUrl(String mcUrl, Boolean isAsynced = false)
        {
            ResultInfo<string> rst = null;
            ExecuteServiceMethod(svc => { rst = svc.SynchronizationMcInfoFromMCUrl(mcUrl, isAsynced); });
            return rst;
        }

        /// <summary>
        /// 外部调用:授权平台、默认00000控制台使用
        /// </summary>
        public static ResultInfo<string> SetMCSiteIsOffLineFromDistributed(String mcUrl, String masterMCUrl = null, Boolean isAsynced = false)
        {
            ResultInfo<string> rst = null;
            ExecuteServiceMethod(svc => { rst = svc.SetMCSiteIsOffLineFromDistributed(mcUrl, masterMCUrl, isAsynced); });
            return rst;
        }

        /// <summary>
        /// 所有MC路由地址都执行下线操作
        /// </summary>
        public static ResultInfo<string> SetOffLineFromDistributed(String masterMCUrl = null, Boolean isAsynced = false)
        {
            ResultInfo<string> rst = null;
            ExecuteServiceMethod(svc => { rst = svc.SetOffLineFromDistributed(masterMCUrl, isAsynced); });
            return rst;
        }

        public static AsyncExecuteResult GetAsyncSynchronizationResultFromMcUrl(String mcUrl, String handleId)
        {
            AsyncExecuteResult rst = null;
            // Both the target mcUrl and the handleId are forwarded. This helper does not relate
            // the handle to any earlier call.
            ExecuteServiceMethod(svc => { rst = svc.GetAsyncSynchronizationResultFromMcUrl(mcUrl,handleId); });
            return rst;
        }

        public static AsyncExecuteResult GetAsyncSynchronizationResult(String handleId)
        {
            AsyncExecuteResult rst = null;
            ExecuteServiceMethod(svc => { rst = svc.GetAsyncSynchronizationResult(handleId); });
            return rst;
        }

        public static List<DeployNodeStateInfo> GetDeployNodeStateInfoList(Context mgCtx)
        {
            List<DeployNodeStateInfo> rstList = null;
            // mgCtx is given only to the service call. The service itself is obtained without a
            // context inside ExecuteServiceMethod.
            ExecuteServiceMethod(svc => { rstList = svc.GetDeployNodeStateInfoList(mgCtx); });
            return rstList;
        }

        public static ResultInfo ValidateMCDataCenterAccepted(String mcUrl1, String mcUrl2 = null)
        {
            ResultInfo rst = null;
            // mcUrl2 may be omitted, and is then passed on as null.
            ExecuteServiceMethod(svc => { rst = svc.ValidateMCDataCenterAccepted(mcUrl1, mcUrl2); });
            return rst;
        }

        public static string GetManagementProductVer(String mcUrl = null)
        {
            string rst = null;
            ExecuteServiceMethod(svc => { rst = svc.GetManagementProductVer(mcUrl); });
            return rst;
        }

        public static ResultInfo IsMcAppHost(String hostId)
        {
            ResultInfo rst = null;
            ExecuteServiceMethod(svc => { rst = svc.IsMcAppHost(hostId); });
            return rst;
        }

        public static ResultInfo IsLocalAppHost(string hostId)
        {
            ResultInfo rst = null;
            ExecuteServiceMethod(svc => { rst = svc.IsLocalAppHost(hostId); });
            return rst;
        }

        /// <summary>
        /// 检查两个管理域数据库表结构是否一致（集团或者普通管理中心使用）
        /// </summary>
        public static ResultInfo<String> CheckVersionIsTheSame(String mc1ServerURL, String mc2ServerURL)
        {
            ResultInfo<String> rst = null;
            // The result's string payload comes from the service unchanged. The comparison itself
            // happens there.
            ExecuteServiceMethod(svc => { rst = svc.CheckVersionIsTheSame(mc1ServerURL, mc2ServerURL); });
            return rst;
        }

        public static ResultInfo<String> CheckMachineKeyIsEffcient(String masterServerURL, String backupServerURL, String masterCode, String backupCode)
        {
            ResultInfo<String> rst = null;
            // All four arguments are forwarded in the same order, and none is checked here.
            ExecuteServiceMethod(svc => { rst = svc.CheckMachineKeyIsEffcient(masterServerURL, backupServerURL, masterCode, backupCode); });
            return rst;
        }

        /// <summary>
        /// 检查邮件设置，邮件地址是否存在，设置是否正确
        /// </summary>
        public static Boolean CheckMailSetting(Context ctx)
        {
            // Same definite-assignment reason as the null starts. The false is replaced by the
            // service answer whenever this method returns normally.
            Boolean rst = false;
            ExecuteServiceMethod(svc => { rst = svc.CheckMailSetting(ctx); });
            return rst;
        }
        /// <summary>
        /// 获取故障监控
        /// </summary>
        public static MCHighAvailabilitySetting GetHighAvailabilitySetting(Context mgCtx)
        {
            MCHighAvailabilitySetting rst = null;
            ExecuteServiceMethod(svc => { rst = svc.GetHighAvailabilitySetting(mgCtx); });
            return rst;
        }
        /// <summary>
        /// 保存故障监控
        /// </summary>
        public static void SaveHighAvailabilitySetting(Context ctx, String masterNode, String backupNode)
        {
            // A void wrapper, so the only sign of failure a caller gets from here is an exception
            // from the service.
            ExecuteServiceMethod(svc => { svc.SaveHighAvailabilitySetting(ctx, masterNode, backupNode); });
        }
        /// <summary>
        /// 启用或停用故障监控
        /// </summary>
        public static void SetHighAvailabilitySettingStatus(Context ctx, Boolean enable)
        {
            ExecuteServiceMethod(svc => { svc.SetHighAvailabilitySettingStatus(ctx, enable); });
        }
        /// <summary>
        /// 保存故障监控邮箱设置
        /// </summary>
        public static void SaveHAMonitorSetting(Context ctx, Boolean checkBoxMail, String monitoringCycle, String mailAddress, String mailSubject, String mailContent)
        {
            // monitoringCycle and mailAddress are passed as raw strings, with no parsing or format
            // check here.
            ExecuteServiceMethod(svc => { svc.SaveHAMonitorSetting(ctx, checkBoxMail, monitoringCycle, mailAddress, mailSubject, mailContent); });
        }
        /// <summary>
        /// 获取故障监控邮箱设置
        /// </summary>
        public static MCHAMonitorSetting GetHAMonitorSetting(Context ctx)
        {
            MCHAMonitorSetting rst = null;
            ExecuteServiceMethod(svc => { rst = svc.GetHAMonitorSetting(ctx); });
            return rst;
        }
        /// <summary>
        /// 根据MC地址获取所有AppHost节点
        /// </summary>
        public static ResultInfo<List<AppServerHost>> GetAllAppServerHostsFromMC(String mcUrl)
        {
            ResultInfo<List<AppServerHost>> rst = null;
            ExecuteServiceMethod(svc => { rst = svc.GetAllAppServerHostsFromMC(mcUrl); });
            return rst;
        }
        /// <summary>
        /// 按MC更新缓存
        /// </summary>
        public static void UpdateCache(String mcUrl, List<McUpdateCacheItem> upCacheItems)
        {
            // The upCacheItems list reference is handed to the service as is. This helper does not
            // copy it or check it for null.
            ExecuteServiceMethod(svc => { svc.UpdateCache(mcUrl, upCacheItems); });
        }
        /// <summary>
        /// 按当前MC更新缓存
        /// </summary>
        public static void UpdateCache(List<McUpdateCacheItem> upCacheItems)
        {
            ExecuteServiceMethod(svc => { svc.UpdateCache(upCacheItems); });
        }
        /// <summary>
        /// 通知任务调度调度运行
        /// </summary>
        public static ResultInfo NoticeTimerTaskSchedulerRun()
        {
            ResultInfo rst = null;
            // NoticeTimerTaskSchedulerRun and TimerTaskSchedulerRun call different service
            // methods. This helper imposes no order between them.
            ExecuteServiceMethod(svc => { rst = svc.NoticeTimerTaskSchedulerRun(); });
            return rst;
        }
        /// <summary>
        /// 任务调度器运行
        /// </summary>
        public static ResultInfo TimerTaskSchedulerRun()
        {
            ResultInfo rst = null;
            ExecuteServiceMethod(svc => { rst = svc.TimerTaskSchedulerRun(); });
            return rst;
        }
        #endregion

        #region private method

        /// <summary>
        /// The single place that pairs GetMCDeployService with CloseService. action runs
        /// synchronously, so the captured result is set before the calling method reads it.
        /// </summary>
        private static void ExecuteServiceMethod(Action<IMCDeployService> action)
        {
            // Obtained outside the try, so if this throws, action is never invoked and there is
            // nothing to close.
            IMCDeployService service = ServiceFactory.GetMCDeployService();
            try
            {
                // Any exception from action propagates to the public caller after the finally
                // block below has closed the service.
                action.Invoke(service);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        #endregion
    }
}
