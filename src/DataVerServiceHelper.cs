/*
 * Hands a tag id to IDataVerService and returns its string-to-string map unchanged, closing the
 * service in finally; the context is used only to obtain the service.
 */
using Kingdee.BOS.MC.Contracts;
using System.Collections.Generic;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public class DataVerServiceHelper
    {
        //检查指定云脉单元服下的数据风格版本文件，并返回对应配置文件
        public static Dictionary<string,string> GetAllVerInfos(Context mgCtx, string tagId)
        {
            IDataVerService service = ServiceFactory.GetService<IDataVerService>(mgCtx);
            try
            {
                return service.GetAllVerInfos(tagId);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
