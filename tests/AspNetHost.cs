using System;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.Hosting;
using Kingdee.BOS;
using Kingdee.BOS.MC.ServiceHelper;
using StandIn.Server;

namespace Tests
{
    /// <summary>
    /// Runs RebuildFileServer inside an ASP.NET request of an application at a folder of its own.
    /// </summary>
    public class AspNetHost : MarshalByRefObject
    {
        public static string[] RebuildIn(params string[] packageFiles)
        {
            string app = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            string packages = Directory.CreateDirectory(Path.Combine(app, "app_data", "packages")).FullName;
            Directory.CreateDirectory(Path.Combine(app, "bin"));
            foreach (string dll in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.dll"))
            {
                File.Copy(dll, Path.Combine(app, "bin", Path.GetFileName(dll)));
            }
            foreach (string file in packageFiles)
            {
                File.WriteAllText(Path.Combine(packages, file), file);
            }
            return ((AspNetHost)ApplicationHost.CreateApplicationHost(typeof(AspNetHost), "/", app)).Rebuild();
        }

        /// <summary>
        /// The result's success and message, then the file names of the packages imported. Throws
        /// while a package file is still held open.
        /// </summary>
        public string[] Rebuild()
        {
            McStore.DataFolder = Path.Combine(HttpRuntime.AppDomainAppPath, "mcdata");
            HttpContext.Current = new HttpContext(new SimpleWorkerRequest("default.aspx", "", new StringWriter()));
            var result = PackageServiceHelper.RebuildFileServer(new Context());
            foreach (string file in Directory.GetFiles(HttpContext.Current.Server.MapPath("~/app_data/packages")))
            {
                File.Open(file, FileMode.Open, FileAccess.ReadWrite, FileShare.None).Dispose();
            }
            var imported = PackageServiceHelper.GetImportedPacakges(new Context()).Select(p => p.FileName).OrderBy(f => f);
            return new[] { result.Successful.ToString(), result.Message }.Concat(imported).ToArray();
        }
    }
}
