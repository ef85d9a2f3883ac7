// What an MC page does with the helpers, run against the stand-in platform and MC server in stubs/.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Kingdee.BOS;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.MC.ServiceHelper;
using Kingdee.BOS.Package.ProductModel;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            // The same Context is passed to every helper call below, so all four steps run against
            // one management context.
            var mgmt = new Context();
            var site = ManagementCenterServiceHelper.RegistBusinessAppServer(mgmt, new KDSite { Name = "MC console", HostNumber = Environment.MachineName, IsMC = true });
            Console.WriteLine("Registered site: " + site.Value);

            var package = new Dictionary<string, Stream> { { "mc-base.kdpkg", new MemoryStream(Encoding.UTF8.GetBytes("base")) } };
            var imported = PackageServiceHelper.ImportPkg(mgmt, new ImportArg { PackageFiles = package });
            // string.Join throws if PkgIds is null, so this line expects the import to return a
            // list.
            Console.WriteLine("Imported packages: " + string.Join(", ", imported.PkgIds));

            string errMsg;
            // errMsg is only assigned through the out argument, so it needs no initial value.
            bool created = MCWebProxy.CreateMC(mgmt, new DataCenter { Name = "Management centre" }, out errMsg);
            // TrimEnd drops the trailing space when errMsg is empty or null; for example
            // "CreateMC: True " prints as "CreateMC: True".
            Console.WriteLine(("CreateMC: " + created + " " + errMsg).TrimEnd());

            MonitoringParameterServiceHelper.Save(mgmt, new Dictionary<string, string> { { "CollectInterval", "30" } });
            // The value is saved as the string "30" and read back typed as int.
            Console.WriteLine("CollectInterval: " + MonitoringParameterServiceHelper.GetValue<int>(mgmt, "CollectInterval"));
        }
    }
}
