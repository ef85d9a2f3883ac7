/*
 * Forwards scheduling calls for monitoring tasks to IMonitoringScheduleService, using one service
 * from ServiceFactory per call and closing it in a finally block. mgCtx is used only to obtain the
 * service. None of the service methods receive it, so it decides which service instance is used
 * but is not passed into the operation. Arguments and results, JSON strings included, flow through
 * without parsing. The class has no fields, so any order between calls is up to the caller.
 */
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.Core;
using System.Collections.Generic;
using Kingdee.BOS.MC.Contracts;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public class MonitoringScheduleServiceHelper
    {
        /// <summary>
        /// 更新任务的诊断信息
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <param name="schedule"></param>
        /// <returns></returns>
        public static bool UpdateScheduleRunOut(Context mgCtx, Schedule schedule)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                // The Schedule object is handed over as is, and the bool result is returned
                // without inspection.
                return service.UpdateScheduleRunOut(schedule);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取云中心主机上得所有任务信息
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <param name="hostId">这个参数可能会被忽略，依赖于证书是否是私有云</param>
        /// <returns></returns>
        public static List<Schedule> GetScheduleList(Context mgCtx, string hostId)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                // Takes the same hostId as GetScheduleListJson; this one returns typed Schedule
                // objects, while the other returns the service's string.
                return service.GetScheduleList(hostId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取云中心主机上得所有任务信息
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <param name="hostId">这个参数可能会被忽略，依赖于证书是否是私有云</param>
        /// <returns></returns>
        public static string GetScheduleListJson(Context mgCtx, string hostId)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                return service.GetScheduleListJson(hostId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 修改任务执行时间完成
        /// </summary>
        /// <param name="scheduleInfoJson"></param>
        /// <returns></returns>
        public static bool UpdateScheduleRunFinish(Context mgCtx, string scheduleInfoJson)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                // scheduleInfoJson is raw text; the helper neither parses nor validates it before
                // the service sees it.
                return service.UpdateScheduleRunFinish(scheduleInfoJson);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 运行子任务
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <returns></returns>
        public static ResultInfo Run(Context mgCtx, string scheduleInfoJson, string[] args)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                // args is passed through without any check on its length or contents.
                return service.Run(scheduleInfoJson, args);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// level defaults to 1 when omitted. MonitoringServiceHelper has a method with the same
        /// name and parameters that goes to IMonitoringService instead, so the helper a caller
        /// picks decides which service handles the request.
        /// </summary>
        public static ResultInfo<string> AppHostSign(Context mgCtx, string hostId, string sign, int level = 1)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                return service.AppHostSign(hostId, sign, level);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static string GetScheduleInfoListJSONByTag(Context mgCtx, string sign, string hostId)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                // sign comes before hostId both here and in the service call, so callers must not
                // swap them.
                return service.GetScheduleInfoListJSONByTag(sign, hostId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo IsMcAppHost(Context mgCtx, string hostId)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                // Returns the service's ResultInfo unchanged; the helper does not reduce it to a
                // bool.
                return service.IsMcAppHost(hostId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 是否是云保的子账套
        /// </summary>
        /// <param name="mgCtx">云中心上下文对象</param>
        /// <param name="hostId">标记的App</param>
        /// <param name="level">云保子账套标记等级</param>
        /// <returns></returns>
        public static ResultInfo<string> SignedIsEnabled(Context mgCtx, string hostId, string sign, int level = 1)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                // Same parameter shape as AppHostSign, with level again defaulting to 1 when
                // omitted.
                return service.SignedIsEnabled(hostId, sign, level);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo TimerTriggerMC(Context mgCtx, string hostId, string sign)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                return service.TimerTriggerMC(hostId, sign);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo TimerTaskSchedulerRun(Context mgCtx)
        {
            var service = ServiceFactory.GetService<IMonitoringScheduleService>(mgCtx);
            try
            {
                // The service call takes no arguments, yet mgCtx is still required to select the
                // service instance.
                return service.TimerTaskSchedulerRun();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
