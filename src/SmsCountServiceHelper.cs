/*
 * Wraps SMS quota operations of the management service (initializing SMS info, reading and setting
 * the count, preparing a send, syncing sequence values and site info, getting the manage-center
 * id) as static calls. Each method obtains its own service from ServiceFactory for the context,
 * returns the service's answer from inside a try block, and closes the service in finally. Nothing
 * is cached between calls.
 */
using Kingdee.BOS.ProductModel.Sms;
using Kingdee.BOS.Util;
using Kingdee.BOS.DataEntity;
using Kingdee.BOS.JSON;
using Kingdee.BOS.ProductModel;
using Kingdee.BOS.MC.Contracts;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public static class SmsCountServiceHelper
    {
        public static SmsInitRltModel InitSmsInfo(Context ctx, InitSmsModel model)
        {


            var svc = ServiceFactory.GetSmsCountService(ctx);
            try
            {

                // Returning inside try still runs the finally block, so the service is closed
                // after the result has been computed but before the caller receives it.
                return svc.InitSmsInfo(ctx, model);
            }
            finally
            {
                ServiceFactory.CloseService(svc);
            }
        }
        public static int GetSmsCount(Context ctx, string tenantId)
        {


            var svc = ServiceFactory.GetSmsCountService(ctx);
            try
            {
                return svc.GetSmsCount(ctx,tenantId);
            }
            finally
            {
                ServiceFactory.CloseService(svc);
            }
        }
        /// <summary>
        /// sendedCnt is forwarded unchanged; the bool result comes from the service.
        /// </summary>
        public static bool SetSmsCount(Context ctx, string tenantId, int sendedCnt)
        {


            var svc = ServiceFactory.GetSmsCountService(ctx);
            try
            {
                return svc.SetSmsCount(ctx, tenantId, sendedCnt);
            }
            finally
            {
                ServiceFactory.CloseService(svc);
            }
        }
        /// <summary>
        /// preSendCnt is forwarded as given; the returned PrepareSendSmsInfo is built by the
        /// service.
        /// </summary>
        public static PrepareSendSmsInfo GetPrepareSmsCount(Context ctx, string tenantId, int preSendCnt)
        {

            var svc = ServiceFactory.GetSmsCountService(ctx);
            try
            {
                return svc.GetPrepareSmsCount(ctx, tenantId, preSendCnt);
            }
            finally
            {
                ServiceFactory.CloseService(svc);
            }
        }

        /// <summary>
        /// Returns nothing, so a failure reaches the caller only as an exception, after the finally
        /// block has closed the service.
        /// </summary>
        public static void SyncSequenceValueToOccurValue(Context ctx)
        {
            var svc = ServiceFactory.GetSmsCountService(ctx);
            try
            {
                svc.SyncSequenceValueToOccurValue(ctx);
            }
            finally
            {
                ServiceFactory.CloseService(svc);
            }
        }

        public static SmsCntInfoSync GetSyncToBusinessWebsiteInfo(Context ctx, string tenantId, string dbId)
        {
            var svc = ServiceFactory.GetSmsCountService(ctx);
            try
            {
                return svc.GetSyncToBusinessWebsiteInfo(ctx, tenantId, dbId);
            }
            finally
            {
                ServiceFactory.CloseService(svc);
            }
        }

        public static string GetManageCenterId(Context ctx)
        {
            var svc = ServiceFactory.GetSmsCountService(ctx);
            try
            {
                return svc.GetManageCenterId(ctx);
            }
            finally
            {
                ServiceFactory.CloseService(svc);
            }
        }
    }
}
