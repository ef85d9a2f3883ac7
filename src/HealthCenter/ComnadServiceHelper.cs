/*
 * Sends a named command with optional string parameters to a host through
 * IHealthCenterComnadService and returns its ResultInfo<string>. The service is closed in finally,
 * and a null parameters map is forwarded as null.
 */
using Kingdee.BOS.BusinessEntity;
using System.Collections.Generic;
using Kingdee.BOS.MC.Contracts.HealthCenter;
using Kingdee.BOS.MC.Contracts;

namespace Kingdee.BOS.MC.ServiceHelper.HealthCenter
{
    public class ComnadServiceHelper
    {
        public static ResultInfo<string> SendCommadToExcute(Context mgCtx, string hostid, string command, Dictionary<string,string> parameters = null)
        {
            IHealthCenterComnadService service = ServiceFactory.GetService<IHealthCenterComnadService>(mgCtx);
            try
            {
                return service.SendCommadToExcute(hostid, command, parameters);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
