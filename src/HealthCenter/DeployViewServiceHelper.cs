/*
 * Serves host monitoring data: node lists, memory and CPU usage, disk throughput and info, warning
 * counts and messages, and node header data. Each call opens an IDeployViewService with the given
 * context, forwards the arguments and closes the service in finally. No values are cached or
 * converted here; each number, dictionary or JSON array comes straight from the service, so two
 * calls may see different states. Only GetWarnMsg passes the context on to the service, and the
 * others use it just to obtain the service.
 */
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using System.Collections.Generic;
using Kingdee.BOS.MC.Contracts.HealthCenter;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.JSON;

namespace Kingdee.BOS.MC.ServiceHelper.HealthCenter
{
    public class DeployViewServiceHelper
    {
        public static List<AppHostNode> GetAppHostNodes(Context mgCtx)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);

            try
            {
                return service.GetAppHostNodes();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// Memory and CPU usage come back as int while disk read and write rates come back as
        /// double; the helper keeps the service's types.
        /// </summary>
        public static int GetMemoryUsageByHostID(Context mgCtx, string hostID)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);
            try
            {
                return service.GetMemoryUsageByHostID(hostID);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static int GetCPUUsageByHostID(Context mgCtx, string hostID)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);

            try
            {
                return service.GetCPUUsageByHostID(hostID);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static double GetDiskWriteKBPS(Context mgCtx, string hostID)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);

            try
            {
                return service.GetDiskWriteKBPS(hostID);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static double GetDiskReadKBPS(Context mgCtx, string hostID)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);

            try
            {
                return service.GetDiskReadKBPS(hostID);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static string GetDiskInfo(Context mgCtx, string hostID)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);

            try
            {
                return service.GetDiskInfo(hostID);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

       /// <summary>
       /// The int-to-int dictionary is returned exactly as the service builds it, and its keys and
       /// values are not read here.
       /// </summary>
       public static Dictionary<int, int> GetWaringCount(Context mgCtx)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);
            try
            {
                return service.GetWaringCount();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// count is forwarded untouched, zero or negative included; any limit on it is applied by
        /// the service.
        /// </summary>
        public static JSONArray GetWarnMsg(Context mgCtx, int count)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);
            try
            {
                return service.GetWarnMsg(mgCtx, count);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// hostType is an int passed through with hostId, and this helper does not check it against
        /// any set of values.
        /// </summary>
        public static Dictionary<string,object> GetNodeHeadData(Context mgCtx, string hostId, int hostType)
        {
            IDeployViewService service = ServiceFactory.GetService<IDeployViewService>(mgCtx);
            try
            {
                return service.GetNodeHeadData(hostId, hostType);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }

        }
    }
}
