// Stand-in for the platform's service factory, not the real one. It hands out a new instance of
// the stand-in server class (stubs/Server) of a contract per call, as a proxy would, and counts
// the instances opened and not yet closed.
using System;
using System.Collections.Concurrent;
using System.Linq;

namespace Kingdee.BOS.MC.Contracts
{
    /// <summary>
    /// Opens and closes service instances.
    /// </summary>
    public static class ServiceFactory
    {
        private static readonly ConcurrentDictionary<object, bool> opened = new ConcurrentDictionary<object, bool>();

        /// <summary>
        /// Instances opened and not yet closed.
        /// </summary>
        public static int OpenCount
        {
            get { return opened.Count; }
        }

        /// <summary>
        /// A new stand-in instance of the contract T; throws when no stand-in implements T.
        /// </summary>
        public static T GetService<T>(Context ctx)
        {
            Type impl = typeof(ServiceFactory).Assembly.GetTypes().FirstOrDefault(t => t.Namespace == "StandIn.Server" && !t.IsAbstract && typeof(T).IsAssignableFrom(t));
            if (impl == null)
            {
                throw new NotSupportedException("The stand-in has no server class for " + typeof(T).FullName);
            }
            T service = (T)Activator.CreateInstance(impl);
            opened[service] = true;
            return service;
        }

        public static void CloseService(object service)
        {
            bool ignored;
            if (service != null)
            {
                opened.TryRemove(service, out ignored);
            }
        }

        public static IManagementCenterService GetManagementCenterService(Context ctx)
        {
            return GetService<IManagementCenterService>(ctx);
        }

        public static IPackageService GetPackageService(Context ctx)
        {
            return GetService<IPackageService>(ctx);
        }

        public static IPermissionVersionCacheService GetPermissionVersionCacheService(Context ctx)
        {
            return GetService<IPermissionVersionCacheService>(ctx);
        }

        public static IFileServerCacheService GetFileServerCacheService(Context ctx)
        {
            return GetService<IFileServerCacheService>(ctx);
        }

        public static ICloudAccountAppService GetCloudAccountAppService(Context ctx)
        {
            return GetService<ICloudAccountAppService>(ctx);
        }

        public static ISmsCountService GetSmsCountService(Context ctx)
        {
            return GetService<ISmsCountService>(ctx);
        }

        public static ILicenseService GetLicenseService(Context ctx)
        {
            return GetService<ILicenseService>(ctx);
        }

        public static IMachineKeyService GetMachineKeyService(Context ctx)
        {
            return GetService<IMachineKeyService>(ctx);
        }

        public static IProductModelManager GetProductModelManagerService(Context ctx = null)
        {
            return GetService<IProductModelManager>(ctx);
        }

        public static IMCDeployService GetMCDeployService()
        {
            return GetService<IMCDeployService>(null);
        }
    }
}
