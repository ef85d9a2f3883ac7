/*
 * Forwards cloud-upload calls to IUploadDataService, using one service from ServiceFactory per
 * call and closing it in a finally block. mgCtx only selects the service. Data moves as JSON
 * strings and id arrays that the helper never parses. No lock state is tracked here, and each call
 * uses its own service. Pairing GetUpCloudDatasAndLock with a later UpdateSendDataFinish or
 * UpdateSendDataUnLock for the same ids is therefore left to the caller.
 */
using System.Collections.Generic;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public class UploadDataServiceHelper
    {
        public static string SendUpCloudData(Context mgCtx, string dataArrayJson)
        {
            var service = ServiceFactory.GetService<IUploadDataService>(mgCtx);
            try
            {
                // dataArrayJson is sent as raw text, and the service's string reply is returned
                // without parsing.
                return service.SendUpCloudData(dataArrayJson);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 诊断数据上云的后台任务开始
        /// 用于系统端通知云中心仍然在WEB端存在，如果超时会认为该WEB已经消失，不会给该WEB调度任务
        /// </summary>
        /// <param name="mgCtx"></param>
        /// <param name="args">系统或者WEB标识，如果是WEB则为（云服号+":"+机器名+":"+站点路径）</param>
        /// <returns></returns>
        public static string StartSendCloudDataTask(Context mgCtx, string[] args)
        {
            var service = ServiceFactory.GetService<IUploadDataService>(mgCtx);
            try
            {
                // args carries the identifier described above; the helper does not build or check
                // that composite string.
                return service.StartSendCloudDataTask(args);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static List<UploadPluginInfo> GetAllPluginInfos(Context mgCtx, string hostId)
        {
            var service = ServiceFactory.GetService<IUploadDataService>(mgCtx);
            try
            {
                return service.GetAllPluginInfos(hostId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static string GetUpCloudDatasAndLock(Context mgCtx, int maxCount)
        {
            var service = ServiceFactory.GetService<IUploadDataService>(mgCtx);
            try
            {
                // maxCount is forwarded with no lower or upper bound check, so zero or negative
                // values reach the service.
                return service.GetUpCloudDatasAndLock(maxCount);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo UpdateSendDataFinish(Context mgCtx, string[] dataIds)
        {
            var service = ServiceFactory.GetService<IUploadDataService>(mgCtx);
            try
            {
                // dataIds goes through as given; empty or null arrays are not filtered out here.
                return service.UpdateSendDataFinish(dataIds);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static ResultInfo UpdateSendDataUnLock(Context mgCtx, string[] dataIds)
        {
            var service = ServiceFactory.GetService<IUploadDataService>(mgCtx);
            try
            {
                // The same id array handling as UpdateSendDataFinish, but sent to the service's
                // unlock method.
                return service.UpdateSendDataUnLock(dataIds);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
