/*
 * Forwards monitoring-scheme, data-center and enable/disable calls to IMonitoringService, using
 * one service from ServiceFactory per call and closing it in a finally block, so the service is
 * released even when a call throws. As in the schedule helper, mgCtx only selects the service and
 * is not passed on. Several queries share the category and tagId inputs and differ only in the
 * kind of data they return. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.Util;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public class MonitoringServiceHelper
    {
        /// <summary>
        /// 获取所有的云中心方案信息
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <returns></returns>
        public static List<MonitoringSchemeInfo> GetAllSchemeInfo(Context mgCtx, int category, string tagId)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // category and tagId pass through without range or null checks.
                return service.GetAllSchemeInfo(category, tagId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static List<AbstarctDataCenterInfo> GetDataCenterInfos(Context mgCtx, int category, string tagId)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // Takes the same category and tagId as GetAllSchemeInfo, but returns data-center
                // entries instead of schemes.
                return service.GetDataCenterInfos(category, tagId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static Dictionary<string, List<ParameterInfo>> GetParameterInfos(Context mgCtx, int category, string tagId)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // The service's dictionary, a list of ParameterInfo per string key, is returned
                // without reshaping.
                return service.GetParameterInfos(category, tagId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo<string> AppHostSign(Context mgCtx, string hostId, string sign, int level = 1)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                return service.AppHostSign(hostId, sign, level);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static List<MonitoringSchemeInfo> GetAllSchemeInfoByTag(Context mgCtx, string sign, int category, string hostId)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // The order here is sign, category, hostId, and the service call keeps that order.
                return service.GetAllSchemeInfoByTag(sign, category, hostId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static void MonitorCollected(Context mgCtx, MonitorInfo monitorInfo, DateTime nextTime, string[] dataCenterIds)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // The method returns nothing, so a failure can reach the caller only as an
                // exception from the service, which propagates after the finally block has closed
                // the service.
                service.MonitorCollected(monitorInfo, nextTime, dataCenterIds);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 平台诊断和云中心联动控制专用
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <param name="args">不需要参数，固定自动变更云中心的启用或者诊断采集</param>
        /// <returns></returns>
        public static ResultInfo SetUnEnable(Context mgCtx, object[] args)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // args is forwarded as given, null included; the helper supplies no default array.
                return service.SetUnEnable(args);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo SetEnable(Context mgCtx, object[] args)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // Counterpart of SetUnEnable and takes the same object[] argument.
                return service.SetEnable(args);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo<string> GetEnableStatus(Context mgCtx)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // A ResultInfo<string> here, while IsEnabled returns a bare bool from a separate
                // service method.
                return service.GetEnableStatus();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static bool IsEnabled(Context mgCtx)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                return service.IsEnabled();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo TryStartJob(Context mgCtx, string[] args)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // args is a string[] here, not the object[] taken by SetEnable and SetUnEnable.
                return service.TryStartJob(args);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo TryStopJob(Context mgCtx)
        {
            var service = ServiceFactory.GetService<IMonitoringService>(mgCtx);
            try
            {
                // Takes no arguments, so whether a job stops is decided entirely by the service.
                return service.TryStopJob();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
