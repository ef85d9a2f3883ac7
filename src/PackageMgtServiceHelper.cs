/*
 * Thin static wrappers that forward each call to a remote service and release it afterwards.
 * Methods with a result keep it in a local and pass a lambda to a private ExecuteServiceMethod,
 * one in each of the first two classes. That helper gets the service from ServiceFactory, runs the
 * lambda synchronously and closes the service in a finally block, so the local is set before it is
 * returned. PermissionVersionCacheServiceHelper does the same open, call and close inline. Six
 * PackageServiceHelper methods call Initialize on the same service instance before the real call.
 * The only local work is RebuildFileServer, which opens the *.kdpkg files under the web
 * application's app_data/packages folder and passes their streams to Import.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.Package.ProductModel;
using Kingdee.BOS.Resource;

namespace Kingdee.BOS.MC.ServiceHelper
{
    /// <summary>
    /// 升级中心日志服务助手类
    /// </summary>
    public class PackageMgtServiceHelper
    {
        /// <summary>
        /// 同步业务中心安装补丁准备日志
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="argObj">安装包日志同步参数</param>
        public static string LogPreInstallPkg(Context ctx, string argObj)
        {
            // The result starts empty and is overwritten inside the lambda; because
            // ExecuteServiceMethod runs the lambda before returning, ret holds the service's reply
            // here. If the service call throws, the exception leaves this method after the service
            // is closed and nothing is returned.
            string ret = string.Empty;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.LogPreInstallPkg(ctx, argObj);
            });
            return ret;
        }


        /// <summary>
        /// 同步业务中心安装补丁但还未发布版本MC日志
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="argObj">安装包日志同步参数</param>
        public static string LogBeginInstallPkg(Context ctx, string argObj)
        {
            // Same capture-and-return pattern as LogPreInstallPkg, with only the service method
            // changing; the two log methods below follow it too.
            string ret = string.Empty;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.LogBeginInstallPkg(ctx, argObj);
            });
            return ret;
        }

        /// <summary>
        /// 同步业务中心安装补丁报告MC日志
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="argObj">安装包日志同步参数</param>
        public static string LogReportInstall(Context ctx, string argObj)
        {
            string ret = string.Empty;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.LogReportInstall(ctx, argObj);
            });
            return ret;
        }

        /// <summary>
        /// 同步业务中心安装补丁完成MC日志
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="argObj">安装包日志同步参数</param>
        public static string LogCompleteInstallPkg(Context ctx, string argObj)
        {
            string ret = string.Empty;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.LogCompleteInstallPkg(ctx, argObj);
            });
            return ret;
        }

        /// <summary>
        /// 获取本地主控台的日志存储目录
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static string GetLocalInstallLogPath(Context ctx)
        {
            // The path comes from the service's answer, not from the local file system.
            string ret = string.Empty;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.GetLocalInstallLogPath(ctx);
            });
            return ret;
        }

        #region 服务执行框架
        /// <summary>
        /// 执行服务方法
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="action"></param>
        private static void ExecuteServiceMethod(Context ctx, Action<IPackageService> action)
        {
            // This class gets the service through GetPackageService, while PackageServiceHelper
            // below uses the generic GetService<IPackageService>; both release it with
            // CloseService.
            IPackageService svc = ServiceFactory.GetPackageService(ctx);
            try
            {
                action(svc);
            }
            finally
            {
                // The finally closes the service whether the action returns or throws, so callers
                // never release it themselves, and each wrapper call requests and closes its own
                // service.
                ServiceFactory.CloseService(svc);
            }
        }
        #endregion

    }


    /// <summary>
    /// 补丁包服务助手类
    /// </summary>
    public static class PackageServiceHelper
    {
        /// <summary>
        /// 导入补丁包到公共文件服务器
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dctPackageFiles"></param>
        [Obsolete("请使用ImportPkg")]
        public static ResultInfo<ConflictInfo> Import(Context ctx, Dictionary<string, Stream> dctPackageFiles)
        {
            // Forwards the name-to-stream map unchanged; nothing here disposes the streams, so
            // they remain the caller's to close.
            ResultInfo<ConflictInfo> ret = null;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.Import(ctx, dctPackageFiles);
            });
            return ret;
        }

        
        /// <summary>
        /// 重建补丁包到公共文件服务器
        /// </summary>
        /// <param name="ctx"></param>
        [Obsolete("请使用ReImportAllPackages")]
        public static ResultInfo<ConflictInfo> RebuildFileServer(Context ctx)
        {
            ResultInfo<ConflictInfo> ret = null;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                // The package files are opened inside the service lambda, so a failure while
                // reading the folder still closes the service through ExecuteServiceMethod's
                // finally.
                Dictionary<string, Stream> dctPackageFiles = GetPreInstalledPackages();
                // With no package files the service is not asked to import; instead a result is
                // built locally from a localized message, a null second argument and true.
                if(dctPackageFiles.Count>0)
                {
                    try
                    {
                        ret = svc.Import(ctx, dctPackageFiles);
                    }
                    finally
                    {
                        // Runs whether Import succeeds or throws, so the file handles are released
                        // before the service itself is closed.
                        foreach (Stream stream in dctPackageFiles.Values)
                        {
                            stream.Dispose();
                        }
                    }
                }
                else
                {
                    ret = new ResultInfo<ConflictInfo>(ResManager.LoadKDString("没有需要预导入的包", "002449030014362", SubSystemType.INS), null, true);
                }                
            });
            return ret;
        }

        /// <summary>
        /// 获取已经导入的补丁包
        /// </summary>
        /// <param name="mgmt">（管理中心）</param>
        /// <returns></returns>
        public static List<StartPkgInfo> GetImportedPacakges(Context mgmt)
        {
            List<StartPkgInfo> ret = null;
            ExecuteServiceMethod(mgmt, (svc) =>
            {
                ret= svc.GetImportedPacakges(mgmt);

            });
            return ret;
        }

        /// <summary>
        /// 预导入的补丁目录枚举
        /// </summary>
        /// <returns></returns>
        private static Dictionary<string, Stream> GetPreInstalledPackages()
        {
            Dictionary<string, Stream> dctPackages = new Dictionary<string, Stream>();

            // Depends on System.Web.HttpContext.Current, so this works only while a web request is
            // being handled; outside one, Current is null and the call throws
            // NullReferenceException.
            string packageLocation = System.Web.HttpContext.Current.Server.MapPath("~/app_data/packages");
            // Only files ending in .kdpkg directly in that folder are taken, since EnumerateFiles
            // without a SearchOption searches the top directory only; an empty folder yields an
            // empty map.
            var packages = Directory.EnumerateFiles(packageLocation, "*.kdpkg");
            foreach (var package in packages)
            {
                // The key is the file name alone, so a repeated name would make Add throw. The
                // streams are opened here and RebuildFileServer disposes them after the import.
                dctPackages.Add(Path.GetFileName(package), File.Open(package, FileMode.Open, FileAccess.Read));
            }
            return dctPackages;
        }

        /// <summary>
        /// 框架初始化
        /// </summary>
        /// <param name="ctx"></param>
        public static void Initialize(Context ctx)
        {
            // Runs the service's own initialization; several wrappers below repeat this call on
            // their service before doing their work.
            ExecuteServiceMethod(ctx, (svc) =>
            {
                svc.Initialize(ctx);
            });
        }

        /// <summary>
        /// 初始化管理中心底座
        /// </summary>
        /// <param name="ctx"></param>
        public static void InitializeMCKernalRunTime(Context ctx)
        {
            ExecuteServiceMethod(ctx, (svc) =>
            {
                svc.InitializeKernalRunTime(ctx);
            });
        }

        /// <summary>
        /// 启动补丁包，不需要下载直接本地
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="pkgIdCollection"></param>
        [Obsolete("请使用StartPkg")]
        public static ResultInfo<ConflictInfo> Start(Context ctx, List<string> pkgIdCollection)
        {
            ResultInfo<ConflictInfo> ret = null;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.Start(ctx, pkgIdCollection, 0);
            });
            return ret;
        }

        /// <summary>
        /// 移除补丁包
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="pkgIdCollection"></param>
        public static ResultInfo<ConflictInfo> Remove(Context ctx, List<string> pkgIdCollection)
        {
            ResultInfo<ConflictInfo> ret = null;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                // Forwards the id list unchanged and returns the service's conflict result as
                // given.
                ret = svc.Remove(ctx, pkgIdCollection);
            });
            return ret;
        }

        /// <summary>
        /// 执行服务方法
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="action"></param>
        private static void ExecuteServiceMethod(Context ctx, Action<IPackageService> action)
        {
            IPackageService svc = ServiceFactory.GetService<IPackageService>(ctx);
            try
            {
                action(svc);
            }
            finally
            {
                ServiceFactory.CloseService(svc);
            }
        }

        /// <summary>
        /// 获取公共文件服务器信息
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        public static FTPFileServer GetCommonFileServer(Context ctx)
        {
            FTPFileServer fileServer = null;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                // The common file server methods on the service take no context; ctx here only
                // serves to obtain the service.
                fileServer = svc.GetCommonFileServer();
            });
            return fileServer;
        }

        /// <summary>
        /// 设置公共文件服务器
        /// </summary>
        /// <param name="commonFileServer"></param>
        public static void SetCommonFileServer(Context ctx, FTPFileServer commonFileServer)
        {
            ExecuteServiceMethod(ctx, (svc) =>
            {
                svc.SetCommonFileServer(commonFileServer);
            });
        }

        /// <summary>
        /// 获取工作站
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dcId"></param>
        /// <returns></returns>
        [Obsolete("请使用GetBizSite")]
        public static List<DeployItem> GetDeploySites(Context ctx, string dcId)
        {
            List<DeployItem> ret = null;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.GetDeploySites(ctx, dcId);
            });
            return ret;
        }

        /// <summary>
        /// 获取正在处理的补丁
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns></returns>
        [Obsolete("此方法废除")]
        public static string QueryProcessingPackageLog(Context ctx)
        {
            string log = null;
            // Though marked obsolete, this still forwards to the service method of the same name.
            ExecuteServiceMethod(ctx, (svc) =>
            {
                log = svc.QueryProcessingPackageLog(ctx);
            });
            return log;
        }

        /// <summary>
        /// 获取补丁日志
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="logFileName"></param>
        /// <returns></returns>
        [Obsolete("此方法废除")]
        public static string QueryPackageLog(Context ctx, string logFileName)
        {
            string log = null;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                log = svc.QueryPackageLog(ctx, logFileName);
            });
            return log;
        }

        /// <summary>
        /// 启动主控台之前
        /// </summary>
        /// <param name="ctx"></param>
        /// <returns>返回的结论为空，则表示校验成功</returns>
        public static StartResult ValidateToInstallPkg(Context ctx, List<Manifest> manifests)
        {
            // Returns the service's StartResult unchanged; judging it is left to the caller.
            StartResult ret = null;
            ExecuteServiceMethod(ctx, (svc) =>
            {
                ret = svc.ValidateToInstallPkg(ctx, manifests);
            });
            return ret;
        }

        /// <summary>
        /// 启动引导
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="arg"></param>
        /// <returns></returns>
        public static StartResult StartPkg(Context ctx, StartArg arg)
        {
            StartResult ret = null;
            ExecuteServiceMethod(ctx, svc =>
            {
                ret = svc.StartPkg(ctx, arg);
            });
            return ret;
        }

        /// <summary>
        /// 安装补丁包到站点
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="pkgIds"></param>
        /// <param name="item"></param>
        /// <returns></returns>
        public static StartResult ApplyPkgsInSite(Context ctx, string batchNum, bool runSameVer, List<string> pkgIds, InstallItem item)
        {
            StartResult ret = null;
            ExecuteServiceMethod(ctx, svc =>
            {
                // All five arguments are forwarded unchanged; batchNum and runSameVer are not
                // checked here.
                ret = svc.ApplyPkgsInSite(ctx, batchNum, runSameVer, pkgIds, item);
            });
            return ret;
        }

        /// <summary>
        /// 导入补丁包
        /// </summary>
        /// <param name="mctx">主控台上下文</param>
        /// <param name="arg">导入补丁包参数</param>
        /// <returns></returns>
        public static ImportResult ImportPkg(Context mctx, ImportArg arg)
        {
            ImportResult ret = null;
            ExecuteServiceMethod(mctx, svc =>
            {
                // mctx is used both to obtain the service and as the first argument to ImportPkg.
                ret = svc.ImportPkg(mctx, arg);
            });
            return ret;
        }

        /// <summary>
        /// 获取补丁更新的补丁清单
        /// </summary>
        /// <param name="ctx"></param>
        /// <param name="dcId">业务中心id</param>        
        /// <returns></returns>
        public static List<StartPkgInfo> GetNeedUpgradePkgs(Context ctx, string dcId)
        {
            // MCWebProxy calls this with the id "999" before both upgrading and creating the
            // console; a null reply from the service reaches those callers unchanged.
            List<StartPkgInfo> ret = null;
            ExecuteServiceMethod(ctx, svc =>
            {
                ret = svc.GetNeedUpgradePkgs(ctx, dcId);
            });
            return ret;
        }

        /// <summary>
        /// 管理中心，重建补丁包
        /// </summary>
        /// <param name="mctx"></param>
        /// <returns></returns>
        public static bool ReImportAllPackages(Context mctx)
        {
            // The initial true is always overwritten once the service call completes; if the
            // service throws, the exception propagates and no value is returned.
            bool ret = true;
            ExecuteServiceMethod(mctx, svc =>
            {
                ret = svc.ReImportAllPackages(mctx);
            });
            return ret;
        }

        /// <summary>
        /// Same shape as ReImportAllPackages, but it calls the service's shell variant using the
        /// context named mgtc.
        /// </summary>
        public static bool ReImportAllPackagesByShell(Context mgtc)
        {
            bool ret = true;
            ExecuteServiceMethod(mgtc, svc=> 
            {
                ret = svc.ReImportAllPackagesByShell(mgtc);
            });
            return ret;
        }

        /// <summary>
        /// 管理中心，获取工作站点
        /// </summary>
        /// <param name="mctx"></param>
        /// <param name="dcId"></param>
        /// <returns></returns>
        public static List<SiteInfo> GetBizSites(Context mctx, string dcId = null)
        {
            List<SiteInfo> ret = null;
            ExecuteServiceMethod(mctx, svc =>
            {
                // Initialize runs on the same service instance just before GetBizSites, so every
                // call initializes again; a null dcId is forwarded as given.
                svc.Initialize(mctx);
                ret = svc.GetBizSites(mctx, dcId);
            });
            return ret;
        }

        /// <summary>
        /// 管理中心，获取主控台站点
        /// </summary>
        /// <param name="mctx"></param>
        /// <returns></returns>
        public static List<SiteInfo> GetMCSites(Context mctx)
        {
            List<SiteInfo> ret = null;
            ExecuteServiceMethod(mctx, svc =>
            {
                // Initializes first, the same as GetBizSites; MCWebProxy builds a data center's
                // Sites from this list.
                svc.Initialize(mctx);
                ret = svc.GetMCSites(mctx);
            });
            return ret;
        }

        /// <summary>
        /// 登记发布补丁的日志
        /// </summary>
        /// <param name="mgmt">管理中心上下文</param>
        /// <param name="targetDCId">目标数据中心</param>
        /// <param name="operationId">操作号</param>
        /// <param name="pkgId">补丁标识</param>
        /// <param name="logFile">日志存储的相对路径</param>
        /// <returns></returns>
        public static string AddPrdPkgLog(Context mgmt, string targetDCId, string operationId, string pkgId, string logFile)
        {
            string ret = null;
            ExecuteServiceMethod(mgmt, svc =>
            {
                // Initializes first, then returns the service's string reply as it is.
                svc.Initialize(mgmt);
                ret = svc.AddPrdPkgLog(mgmt, targetDCId, operationId, pkgId, logFile);
            });
            return ret;
        }

        /// <summary>
        /// 暂停其他场站
        /// </summary>
        /// <param name="mgmt"></param>
        public static List<SiteInfo> PauseAllSite(Context mgmt, string comment)
        {
            List<SiteInfo> rets = null;
            ExecuteServiceMethod(mgmt, svc =>
            {
                svc.Initialize(mgmt);
                // The returned list has the same type ResumeSite accepts, so a caller can hand it
                // back to ResumeSite later.
                rets = svc.PauseAllSite(mgmt, comment);
            });
            return rets;
        }

        /// <summary>
        /// 恢复场站
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="sites"></param>
        public static void ResumeSite(Context mgmt, List<SiteInfo> sites)
        {
            ExecuteServiceMethod(mgmt, svc =>
            {
                svc.Initialize(mgmt);
                // Returns nothing, so whether every site resumed can't be seen from here;
                // exceptions from the service still reach the caller after the service is closed.
                svc.ResumeSite(mgmt, sites);
            });
        }

        /// <summary>
        /// 获取每个站点的补丁集
        /// </summary>
        /// <param name="mgmt"></param>
        public static List<StartPkgInfo> GetSitePkgSets(Context mgmt, SiteInfoType siteType)
        {
            List<StartPkgInfo> rets = null;
            ExecuteServiceMethod(mgmt, svc =>
            {
                svc.Initialize(mgmt);
                // Initializes first, then forwards siteType unchanged.
                rets = svc.GetSitePkgSets(mgmt, siteType);
            });
            return rets;
        }

        /// <summary>
        /// 环境检查
        /// </summary>
        /// <param name="mgmt"></param>
        /// <param name="dynParams"></param>
        /// <returns></returns>
        public static DynInitParams InitSiteEnvment(Context mgmt, DynInitParams dynParams)
        {
            // ret starts as the caller's dynParams, but the service's reply replaces it whenever
            // the call completes, so the object returned may differ from the one passed in.
            DynInitParams ret = dynParams;
            ExecuteServiceMethod(mgmt, svc =>
            {
                ret = svc.InitSiteEnvment(mgmt, dynParams);
            });
            return ret;
        }

        /// <summary>
        /// 获取环境组件版本
        /// </summary>
        /// <param name="mgctx"></param>
        /// <param name="VersionArgs"></param>
        /// <returns></returns>
        public static List<EnvVersion> GetEnvVersion(Context mgctx, EnvVersionParam VersionArgs)
        {
            List<EnvVersion> ev = null;
            ExecuteServiceMethod(mgctx, svc => 
            {
                // No Initialize call precedes this, unlike the site methods above.
                ev = svc.GetEnvVersion(mgctx, VersionArgs);
            });
            return ev;
        }

        /// <summary>
        /// 填充场站的补丁包
        /// </summary>
        /// <param name="mgctx"></param>
        /// <param name="dcs"></param>
        public static void GetEnvRequestPackage(Context mgctx, List<RequairPackageState> dcs, PatchRequestParam Args)
        {
            ExecuteServiceMethod(mgctx, svc =>{
                // The wrapper returns nothing and does not touch dcs itself; it only forwards dcs
                // and Args to the service.
                svc.GetEnvRequestPackage(mgctx, dcs, Args);
            });
        }
    }

    /// <summary>
    /// 版本包服务权限缓存ServiceHelper类
    /// </summary>
    public class PermissionVersionCacheServiceHelper
    {
        /// <summary>
        /// 获取权限版本。
        /// </summary>
        /// <param name="ctx">上下文环境</param>
        /// <param name="key">缓存key</param>
        public static int GetPermissionVersion(Context ctx, string key)
        {
            // Each method in this class opens the cache service, returns the service's answer from
            // inside try and closes the service in finally; the return value is computed before
            // CloseService runs.
            Contracts.IPermissionVersionCacheService service = ServiceFactory.GetPermissionVersionCacheService(ctx);
            try
            {
                return service.GetPermissionVersion(ctx, key);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 更新权限版本
        /// </summary>
        /// <param name="ctx">上下文环境,管理中心上下文环境</param>
        /// <param name="key">缓存key</param>
        public static int UpdatePermissionVersion(Context ctx, string key)
        {
            // Same open, call and close pattern as GetPermissionVersion, returning the service's
            // int.
            Contracts.IPermissionVersionCacheService service = ServiceFactory.GetPermissionVersionCacheService(ctx);
            try
            {
                return service.UpdatePermissionVersion(ctx, key);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 从管理中心异步删除缓存
        /// </summary>
        /// <param name="dict">权限对象key的组合</param>
        /// <returns>返回对应权限对象的版本信息后，在子如应用中心清除缓存，支持批量</returns>
        public static Dictionary<string, int> AsyncCacheFromMC(Context ctx, Dictionary<string, int> dict)
        {
            // Unlike the first two methods, ctx only selects the service; the dictionary alone is
            // forwarded.
            Contracts.IPermissionVersionCacheService service = ServiceFactory.GetPermissionVersionCacheService(ctx);
            try
            {
                return service.AsyncCacheFromMC(dict);
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }

        /// <summary>
        /// 获取所有权限对象版本信息从管理中心
        /// </summary>
        /// <param name="ctx">上下文环境,应用中心上下文环境</param>
        /// <returns>返回对应权限对象的版本信息后，在子如应用中心清除缓存</returns>
        public static System.Collections.Concurrent.ConcurrentDictionary<string, int> GetPermissionCacheVersionsFromMC(Context ctx)
        {
            // The service call takes no arguments, so ctx is used only to obtain it; the
            // ConcurrentDictionary the service returns is passed back to the caller.
            Contracts.IPermissionVersionCacheService service = ServiceFactory.GetPermissionVersionCacheService(ctx);
            try
            {
                return service.GetPermissionCacheVersionsFromMC();
            }
            finally
            {
                ServiceFactory.CloseService(service);
            }
        }
    }
}
