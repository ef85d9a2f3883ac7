using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.Orm.DataEntity;
using System;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// 告警消息辅助类
    /// </summary>
    public class MonitorWarnMessageServiceHelper
    {
        /// <summary>
        /// 新增告警消息
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="warnLevel"></param>
        /// <param name="content"></param>
        /// <param name="warnTypeId"></param>
        /// <param name="programId"></param>
        /// <returns></returns>
        public static int AddMessag(Context ctx,int warnLevel,string content ,int warnTypeId, int programId)
        {
            // Returns whatever int the remote service returns for the new message; this class does
            // not interpret it.
            return UsingService(ctx, (IMonitorWarnMessageService service) =>
            {
                return service.AddMessag(ctx, warnLevel,content,warnTypeId, programId);
            });
        }

        /// <summary>
        /// 新增服务器相关告警消息
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="hostID">HostID</param>
        /// <param name="warnLevel"></param>
        /// <param name="content"></param>
        /// <param name="warnTypeId"></param>
        /// <returns></returns>
        public static int AddAppHOSTMessag(Context ctx,string hostID, int warnLevel, string content, int warnTypeId)
        {
            // Like AddMessag, but the message is tied to a host id instead of a program id.
            return UsingService(ctx, (IMonitorWarnMessageService service) =>
            {
                return service.AddAppHOSTMessag(ctx, hostID, warnLevel, content, warnTypeId);
            });
        }

        /// <summary>
        /// 获取告警消息
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="topCount"></param>
        /// <param name="readStatus"></param>
        /// <returns></returns>
        public static DynamicObjectCollection GetTopMessags(Context ctx,int topCount,int readStatus)
        {
            return UsingService(ctx, (IMonitorWarnMessageService service) =>
            {
                // topCount and readStatus are passed through unchecked; the service decides how
                // zero or negative counts behave.
                return service.GetTopMessags(ctx, topCount,readStatus);
            });
        }


        /// <summary>
        /// 使用远程服务访问的规范方法
        /// </summary>
        /// <typeparam name="TResult">返回值类型</typeparam>
        /// <param name="ctx">上下文</param>
        /// <param name="method">调用方法</param>
        public static TResult UsingService<TResult>(Context ctx, Func<IMonitorWarnMessageService, TResult> method)
        {
            // Service is fetched before the try, so an exception from GetService leaves nothing to
            // close.
            IMonitorWarnMessageService service = Kingdee.BOS.MC.Contracts.ServiceFactory.GetService<IMonitorWarnMessageService>(ctx);            
            try
            {
                return method(service);
            }
            finally
            {
                // Closed in finally so the connection is released even when the remote call
                // throws.
                Kingdee.BOS.MC.Contracts.ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取服务器相关告警消息
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="hostId">HostID</param>
        /// <param name="topCount"></param>
        /// <param name="readStatus"></param>
        /// <returns></returns>
        public static DynamicObjectCollection GetHOSTTopMessags(Context ctx, string hostId, int topCount, int readStatus)
        {
            return UsingService(ctx, (IMonitorWarnMessageService service) =>
            {
                // Host-scoped version of GetTopMessags; same passing of count and read status.
                return service.GetHOSTTopMessags(ctx, hostId, topCount, readStatus);
            });
        }
    }
}
