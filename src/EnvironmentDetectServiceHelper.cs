/*
 * Routes environment detection and repair requests, both synchronous and asynchronous, plus
 * progress and result lookups, through one generic helper. That helper, UsingService, opens an
 * IEnvironmentDetectService, runs a single lambda and closes the service. Every public method
 * forwards its context and arguments unchanged, defaults included, so the class adds no checks or
 * state of its own. Each call uses its own service instance, so a later progress or result lookup
 * is linked to an earlier async start only by the id string the caller supplies.
 */
using System;
using System.Collections.Generic;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity.EnvironmentDetect;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.MC.Contracts;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public  class EnvironmentDetectServiceHelper
    {
        /// <summary>
        /// 环境检查
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static List<DetectionResult> Detect(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, Dictionary<string, object> paramters = null)
        {
            // The lists, codes and optional parameter map go to the service as given; a null
            // paramters argument is passed on as null.
            return UsingService(ctx, (service) =>
            {
                return service.Detect(ctx, datas, itemCodes, paramters);
            });
        }
        /// <summary>
        /// 修复检查项
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="datas"></param>
        /// <returns></returns>
        public static List<DetectionRepariResult> Repair(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, Dictionary<string, object> paramters = null)
        {
            return UsingService(ctx, (service) =>
            {
                return service.Repair(ctx, datas, itemCodes, paramters);
            });
        }
        /// <summary>
        /// 获取远程环境检查项
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dataCenter"></param>
        /// <returns></returns>
        public static List<DetectionItemInfo> GetDataCenterDetectionItems(Context ctx, IDataCenterInfo dataCenter)
        {
            return UsingService(ctx, (service) =>
            {
                return service.GetDataCenterDetectionItems(ctx, dataCenter);
            });
        }
        /// <summary>
        /// 异步修复
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="datas"></param>
        /// <param name="itemCodes"></param>
        /// <param name="isProgressBar"></param>
        /// <param name="paramters"></param>
        /// <returns></returns>
        public static string AsyncRepair(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, bool isProgressBar = true, Dictionary<string, object> paramters = null)
        {
            // isProgressBar defaults to true, so callers that omit it get the progress-bar mode.
            // The string the service returns is handed back without inspection.
            return UsingService(ctx, (service) =>
            {
                return service.AsyncRepair(ctx, datas, itemCodes, isProgressBar, paramters);
            });
        }
        /// <summary>
        /// 异步检查
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="datas"></param>
        /// <param name="itemCodes"></param>
        /// <param name="isProgressBar"></param>
        /// <param name="paramters"></param>
        /// <returns></returns>
        public static string AsyncDetect(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, bool isProgressBar = true, Dictionary<string, object> paramters = null)
        {
            return UsingService(ctx, (service) =>
            {
                return service.AsyncDetect(ctx, datas, itemCodes, isProgressBar, paramters);
            });
        }
        /// <summary>
        /// 获取异步任务进度
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int GetAsyncProgressBarRate(Context ctx, string id, string itemCode = null)
        {
            // itemCode defaults to null and is forwarded as null when omitted.
            return UsingService(ctx, (service) =>
            {
                return service.GetAsyncProgressBarRate(ctx, id, itemCode);
            });
        }

        /// <summary>
        /// 获取异步检查结果
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public static DetectionAnsycResult GetDetectionAnsycResult(Context ctx, string id)
        {
            return UsingService(ctx, (service) =>
            {
                return service.GetDetectionAnsycResult(ctx, id);
            });
        }
        /// <summary>
        /// Generic over the result type, so each public method is a single lambda. The result of
        /// method is returned from inside the try, and the finally still closes the service before
        /// control leaves. The catch rethrows whatever the lambda raises, so the caller sees the
        /// service's exception.
        /// </summary>
        static TResult UsingService<TResult>(Context ctx, Func<IEnvironmentDetectService, TResult> method)
        {
            IEnvironmentDetectService service = ServiceFactory.GetService<IEnvironmentDetectService>(ctx);
            try
            {
                return method(service);
            }
            catch (Exception ex) { throw ex; }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
