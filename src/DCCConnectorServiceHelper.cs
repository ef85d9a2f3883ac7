/*
 * Forwards data sends, connection checks and cache refreshes to IDCCConnectorService, opening one
 * service instance per call from the given context and closing it in finally. The context only
 * selects the service; none of the three calls hands it on.
 */
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;

namespace Kingdee.BOS.MC.ServiceHelper
{
    public class DCCConnectorServiceHelper
    {
        public static ResultInfo SendToDCC(Context mgCtx, CollectedData data)
        {
            IDCCConnectorService service = ServiceFactory.GetService<IDCCConnectorService>(mgCtx);
            try
            {
                return service.SendToDCC(data);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        public static string IsConnectToDCC(Context mgCtx, string id)
        {
            IDCCConnectorService service = ServiceFactory.GetService<IDCCConnectorService>(mgCtx);
            try
            {
                return service.IsConnectToDCC(id);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }


        /// <summary>
        /// Returns nothing, so a caller learns of a failed refresh only through an exception from
        /// the service.
        /// </summary>
        public static void RefreshCache(Context mgCtx)
        {
            IDCCConnectorService service = ServiceFactory.GetService<IDCCConnectorService>(mgCtx);
            try
            {
                service.RefreshCache();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
