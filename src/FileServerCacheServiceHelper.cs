/*
 * Reads and bumps a version number for a file server configuration identified by a string key. It
 * uses a service from the dedicated GetFileServerCacheService factory method rather than the
 * generic GetService. Both methods pass the context and key on to the service and close it in
 * finally.
 */
using Kingdee.BOS;
using Kingdee.BOS.MC.Contracts;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public class FileServerCacheServiceHelper
    {
        #region 多节点缓存 
        /// <summary>
        /// 获取文件服务器配置（共享云盘或附件服务器配置）之版本号
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="key">云盘：FSSETTING_{tenantId}_{instanceId},附件服务器：ATTACHSETTING_{tenantId}_{instanceId}</param>
        /// <returns></returns>
        public static int GetFileServerConfigVersion(Context ctx, string key)
        {

            IFileServerCacheService service = ServiceFactory.GetFileServerCacheService(ctx);
            try
            {
                return service.GetFileServerConfigVersion(ctx, key);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 更新文件服务器配置（共享云盘或附件服务器配置）之版本号
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="key">云盘：FSSETTING_{tenantId}_{instanceId},附件服务器：ATTACHSETTING_{tenantId}_{instanceId}</param>
        /// <returns></returns>
        public static int UpdateFileServerConfigVersion(Context ctx, string key)
        {
            // The int the service returns is passed back as is; what it holds after the update is
            // defined by the service.
            IFileServerCacheService service = ServiceFactory.GetFileServerCacheService(ctx);
            try
            {
                return service.UpdateFileServerConfigVersion(ctx, key);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
        #endregion
    }
}
