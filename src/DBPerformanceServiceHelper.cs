using Kingdee.BOS.MC.Contracts;
using System;
using System.Data;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// 数据库性能检测服务接口
    /// </summary>
    public static class DBPerformanceServiceHelper
    {
        /// <summary>
        /// 获取临时表检测结果，主要是临时表使用情况，
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="server">主机</param>
        /// <param name="dbName">数据库</param>
        /// <param name="sTime">查询开始时间</param>
        /// <param name="eTime">查询截至时间</param>
        /// <returns></returns>
        public static DataTable GetTempTableDetectionResult(Context ctx, string server, string dbName, DateTime sTime, DateTime eTime)
        {
            // All report methods go through the private UsingService so the connection is always
            // closed after the query.
            return UsingService(ctx, (IDBPerformanceService service) =>
            {
                return service.GetTempTableDetectionResult(ctx, server, dbName, sTime, eTime);
            });
        }
        /// <summary>
        /// 获取占用磁盘空间最大的十张表结果
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="server">主机</param>
        /// <param name="dbName">数据库</param>
        /// <param name="sTime">查询开始时间</param>
        /// <param name="eTime">查询截至时间</param>
        /// <returns></returns>
        public static DataTable GetDiskUsingDetectionResult(Context ctx, string server, string dbName, DateTime sTime, DateTime eTime)
        {
            return UsingService(ctx, (IDBPerformanceService service) =>
            {
                return service.GetDiskUsingDetectionResult(ctx, server, dbName, sTime, eTime);
            });
        }
        /// <summary>
        /// 获取Sql时间统计信息结果
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="taskId"></param>
        /// <param name="type">1.占前表名2.ID3.EcpID</param>
        /// <returns></returns>
        public static DataTable GetSqlCuptTimeResult(Context ctx, int taskId,int type)
        {
            // The type argument picks the grouping of the statistics, as listed in the summary;
            // values outside that list are passed to the service unchecked.
            return UsingService(ctx, (IDBPerformanceService service) =>
            {
                return service.GetSqlCuptTimeResult(ctx, taskId, type);
            });
        }
        /// <summary>
        /// 获取SQl Io统计
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="taskId"></param>
        /// <param name="type">1 总IO</param>
        /// <returns></returns>
        public static DataTable GetSqlIoStatsResult(Context ctx, int taskId,int type)
        {
            // Only type 1 (total IO) is documented; other values are forwarded as they stand.
            return UsingService(ctx, (IDBPerformanceService service) =>
            {
                return service.GetSqlIoStatsResult(ctx, taskId, type);
            });
        }
        /// <summary>
        /// 数据库原有表磁盘空间利用率
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public static DataTable GetTableDiskSpaceUsingResult(Context ctx, int taskId)
        {
            return UsingService(ctx, (IDBPerformanceService service) =>
            {
                return service.GetTableDiskSpaceUsingResult(ctx, taskId);
            });
        }
        /// <summary>
        /// 数据库原有表索引占比率
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="taskId"></param>
        /// <returns></returns>
        public static DataTable GetTableIndexPercentResult(Context ctx, int taskId)
        {
            return UsingService(ctx, (IDBPerformanceService service) =>
            {
                return service.GetTableIndexPercentResult(ctx, taskId);
            });
        }
        /// <summary>
        /// 接口调用公用方法
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="ctx"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        private static TResult UsingService<TResult>(Context ctx, Func<IDBPerformanceService, TResult> method)
        {
            // Acquired before the try, so a failure to obtain the service is not caught here and
            // no close is attempted.
            var service = ServiceFactory.GetService<IDBPerformanceService>(ctx);
            try
            {
                return method(service);
            }
            catch (Exception ex)
            {
                // Rethrowing with "throw ex" resets the stack trace to this line, so the remote
                // failure's original call site is lost in logs.
                throw ex;
            }
            finally
            {
                //使用完后一定要Close service
                ServiceFactory.CloseService(service);
            }
        }
    }
}
