/*
 * Reads and saves monitoring parameters, either globally or for one host, by routing every call
 * through two generic UsingService overloads. Each overload obtains a service of the requested
 * type from ServiceFactory, runs the caller's delegate and closes the service in finally. The
 * lambda's declared parameter type fixes TService, and whether the lambda returns a value picks
 * the Func or the Action overload. GetValue adds a string-based type conversion on top of the raw
 * service value.
 */
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.MC.Contracts;
using System;
using System.Collections.Generic;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// 监控参数调用接口
    /// </summary>
    public class MonitoringParameterServiceHelper
    {
        /// <summary>
        /// 获取监控参数列表
        /// </summary>
        /// <param name="ctx">上下文</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetParameters(Context ctx)
        {
            return UsingService(ctx, (IMonitoringParameterService service)=>
            {
                return service.GetParameters(ctx);
            });
        }
        /// <summary>
        /// 获取单个主机的监控参数列表
        /// </summary>
        /// <param name="ctx">上下文</param>
        /// <returns></returns>
        public static Dictionary<string, string> GetParameters(Context ctx,string hostid)
        {
            return UsingService(ctx, (IMonitoringParameterService service) =>
            {
                return service.GetParameters(ctx,hostid);
            });
        }
        /// <summary>
        /// 获取单个主机的监控参数列表
        /// </summary>
        /// <param name="ctx">上下文</param>
        /// <param name="hostid"></param>
        /// <returns></returns>
        public static List<ParameterInfo> GetParameterEntiys(Context ctx,string hostid, string[] Keys=null)
        {
            // Keys defaults to null and is forwarded unchanged, so the service decides what a null
            // key list means.
            return UsingService(ctx, (IMonitoringParameterService service) =>
            {
                return service.GetParameterEntiys(ctx,hostid, Keys);
            });
        }
        /// <summary>
        /// 保存监控参数
        /// </summary>
        /// <param name="ctx">上下文</param>
        /// <param name="paramteres">字典集合</param>
        public static void Save(Context ctx, Dictionary<string, string> paramteres)
        {
            // The lambda returns nothing, so this binds to the Action overload and produces no
            // result.
            UsingService(ctx, (IMonitoringParameterService service) => service.Save(ctx, paramteres));
        }
        /// <summary>
        /// 保存监控参数
        /// </summary>
        /// <param name="ctx">上下文</param>
        /// <param name="paramteres">参数实体集合</param>
        public static void Save(Context ctx,List<ParameterInfo> paramteres)
        {
            UsingService(ctx, (IMonitoringParameterService service) => service.Save(ctx,paramteres));
        }
        /// <summary>
        /// 获取参数值
        /// </summary>
        /// <typeparam name="T">指定类型</typeparam>
        /// <param name="ctx">上下文</param>
        /// <param name="key">参数键</param>
        /// <returns></returns>
        public static T GetValue<T>(Context ctx,string key)
        {
            return UsingService(ctx, (IMonitoringParameterService service)=>
            {
                var value = service.GetValue(ctx,key);
                // A missing value yields default(T), for example 0 for int or null for string, so
                // for value types an absent key looks the same as a stored zero.
                if (value == null) return default(T);
                // The value is turned into text first and then converted, so a stored 30 read as
                // int becomes 30. Text that cannot be parsed throws, and so does a Nullable target
                // such as int?; the exception reaches the caller after the service has been
                // closed.
                return (T)Convert.ChangeType(value.ToString(), typeof(T));
            });
        }
        /// <summary>
        /// 调用监控参数接口
        /// </summary>
        /// <typeparam name="TService"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="ctx">上下文</param>
        /// <param name="method"></param>
        /// <returns></returns>
        public static TResult UsingService<TService, TResult>(Context ctx, Func<TService, TResult> method)
        {
            TService service = Kingdee.BOS.MC.Contracts.ServiceFactory.GetService<TService>(ctx);
            try
            {
                return method(service);
            }
            finally
            {
                // Runs after the delegate whether it returned or threw, so every service obtained
                // here is closed.
                ServiceFactory.CloseService(service);
            }
        }
        /// <summary>
        /// 使用远程服务访问的规范方法
        /// </summary>
        /// <typeparam name="TService">输入的服务类型</typeparam>
        /// <param name="ctx">上下文</param>
        /// <param name="method">调用方法</param>
        public static void UsingService<TService>(Context ctx, Action<TService> method)
        {            
            TService service = Kingdee.BOS.MC.Contracts.ServiceFactory.GetService<TService>(ctx);
            try
            {
                method(service);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
