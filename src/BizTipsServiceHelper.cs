/*
 * Wraps each tips-service call in a static method. Every public method opens an IBizTipsService
 * from the factory with the given context, runs one call through ExecuteServiceMethod, and closes
 * the service again. Results leave the lambda by being written to a captured local, which the
 * method then returns. The context and bizHost are passed on to the service unchanged. No state is
 * kept between calls, so the methods can be called in any order.
 */
using Kingdee.BOS.BizTipsInfo;
using Kingdee.BOS.MC.Contracts;
using System;
using System.Collections.Generic;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public static class BizTipsServiceHelper
    {
        /// <summary>
        /// Runs one action against a freshly obtained service and closes it in finally, so the
        /// service is closed whether the action returns or throws; an exception from the action
        /// still reaches the caller. The service is fetched before the try, so if GetService itself
        /// throws there is nothing to close.
        /// </summary>
        private static void ExecuteServiceMethod(Context ctx, Action<IBizTipsService> action)
        {
            var service = ServiceFactory.GetService<IBizTipsService>(ctx);
            try
            {
                action(service);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取云端推送时间
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="bizHost"></param>
        /// <returns></returns>
        public static DateTime GetBizTipsLastDate(Context mgmt,string bizHost)
        {
            // The MinValue start only satisfies definite assignment. If the service call throws,
            // the exception propagates and this value is never returned.
            DateTime rets = DateTime.MinValue;
            ExecuteServiceMethod(mgmt, svc => rets = svc.GetBizTipsLastDate(mgmt,bizHost));
            return rets;
        }

        /// <summary>
        /// 云脉消息中心-取消息
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public static IDictionary<string, IBizTipsInfos> GetBizTipsInfos(Context mgmt, string bizHost,KDBizTipsQueryParameter param)
        {
            IDictionary<string, IBizTipsInfos> rets = null;
            ExecuteServiceMethod(mgmt, svc => rets = svc.GetBizTipsInfos(mgmt,bizHost,param));
            return rets;
        }
        /// <summary>
        /// 云脉消息中心-保存消息
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="bizHost"></param>
        /// <param name="tips"></param>
        /// <returns></returns>
        public static Dictionary<string, bool> SaveBizTipsInfos(Context mgmt, string bizHost, List<IBizTipsInfos> tips)
        {
            Dictionary<string, bool> rets = null;
            ExecuteServiceMethod(mgmt, svc => rets = svc.SaveBizTipsInfos(mgmt, bizHost, tips));
            return rets;
        }

        /// <summary>
        /// 批量字段修改
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="bizHost"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static bool UpdateBizTipsInfosField(Context mgmt, string bizHost, KDBatchUpdateParameter param)
        {
            // As with the other start values, true is never seen by a caller: a normal return
            // always carries the service's own result.
            bool ret = true;
            ExecuteServiceMethod(mgmt, svc => ret = svc.UpdateBizTipsInfosField(mgmt, bizHost, param));
            return ret;
        }

        /// <summary>
        /// 排查业务保存
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="bizHost"></param>
        /// <param name="invests"></param>
        /// <returns></returns>
        public static Dictionary<string, bool> SaveInvestigates(Context mgmt, string bizHost, List<KDBizTipsInvestigate> invests)
        {
            Dictionary<string, bool> ret = null;
            ExecuteServiceMethod(mgmt, svc => ret = svc.SaveInvestigates(mgmt, bizHost, invests));
            return ret;
        }

        /// <summary>
        /// 排查业务数据查询
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="bizHost"></param>
        /// <param name="param"></param>
        /// <returns></returns>
        public static  Dictionary<string, KDBizTipsInvestigate> GetInvestigates(Context mgmt, string bizHost, KDBizTipInvestigateQueryParameter param)
        {
            Dictionary<string, KDBizTipsInvestigate> ret = null;
            ExecuteServiceMethod(mgmt, svc => ret = svc.GetInvestigates(mgmt,bizHost,param));
            return ret;
        }
    }
}
