// Stand-in MC server classes for IPackageService and IPermissionVersionCacheService, not the real
// server. Imported packages are written to the stand-in's file-server folder
// (McStore.DataFolder/packages) and recorded in the store that the IManagementCenterService
// stand-in shares with it, with the sites and data centres they are applied to. Install logs are
// kept as files under McStore.DataFolder/installlogs.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.Package.ProductModel;

namespace StandIn.Server
{
    public class PackageService : IPackageService
    {
        private static McStore Data
        {
            get { return McStore.Data; }
        }

        private static string PackageFolder
        {
            get { return Directory.CreateDirectory(Path.Combine(McStore.DataFolder, "packages")).FullName; }
        }

        private static string LogFolder
        {
            get { return Directory.CreateDirectory(Path.Combine(McStore.DataFolder, "installlogs")).FullName; }
        }

        private static string Record(string fileName)
        {
            string id = Path.GetFileNameWithoutExtension(fileName);
            Data.Packages[id] = new StartPkgInfo { PkgId = id, FileName = fileName };
            return id;
        }

        /// <summary>
        /// Writes each package to the file server and records it; answers the ids it replaced.
        /// </summary>
        private static List<string> Store(Dictionary<string, Stream> packageFiles, out List<string> replaced)
        {
            replaced = packageFiles.Keys.Select(Path.GetFileNameWithoutExtension).Where(Data.Packages.ContainsKey).ToList();
            foreach (var package in packageFiles)
            {
                using (var file = File.Create(Path.Combine(PackageFolder, package.Key)))
                {
                    package.Value.CopyTo(file);
                }
            }
            return packageFiles.Keys.Select(Record).ToList();
        }

        private static string Log(string stage, string entry)
        {
            string line = stage + " " + entry;
            File.AppendAllText(Path.Combine(LogFolder, "install.log"), line + Environment.NewLine);
            return line;
        }

        /// <summary>
        /// Applies packages to data centres: a failure names an unknown data centre or package.
        /// </summary>
        private static StartResult Apply(IEnumerable<string> pkgIds, IEnumerable<string> dcIds)
        {
            string missingPkg = pkgIds.FirstOrDefault(p => !Data.Packages.ContainsKey(p));
            string missingDc = dcIds.FirstOrDefault(d => Data.Dc(d) == null);
            if (missingPkg != null || missingDc != null)
            {
                return Answer.Started(missingPkg != null ? "补丁包" + missingPkg + "未导入" : "数据中心" + missingDc + "不存在");
            }
            dcIds.ToList().ForEach(d => Data.Dc(d).Apply(pkgIds));
            return Answer.Started(null, string.Join(",", pkgIds));
        }

        public string LogPreInstallPkg(Context ctx, string argObj)
        {
            return Log("Pre", argObj);
        }

        public string LogBeginInstallPkg(Context ctx, string argObj)
        {
            return Log("Begin", argObj);
        }

        public string LogReportInstall(Context ctx, string argObj)
        {
            return Log("Report", argObj);
        }

        public string LogCompleteInstallPkg(Context ctx, string argObj)
        {
            return Log("Complete", argObj);
        }

        public string GetLocalInstallLogPath(Context ctx)
        {
            return LogFolder;
        }

        public ResultInfo<ConflictInfo> Import(Context ctx, Dictionary<string, Stream> dctPackageFiles)
        {
            List<string> replaced;
            var ids = Store(dctPackageFiles, out replaced);
            return new ResultInfo<ConflictInfo>(ids.Count + " packages imported", new ConflictInfo { PkgIds = replaced }, true);
        }

        public List<StartPkgInfo> GetImportedPacakges(Context mgmt)
        {
            return Data.Packages.Values.ToList();
        }

        public void Initialize(Context ctx)
        {
            Data.Initializations.Add("Initialize");
        }

        public void InitializeKernalRunTime(Context ctx)
        {
            Data.Initializations.Add("KernalRunTime");
        }

        /// <summary>
        /// Starts packages locally: on the MC's own sites.
        /// </summary>
        public ResultInfo<ConflictInfo> Start(Context ctx, List<string> pkgIdCollection, int type)
        {
            var missing = pkgIdCollection.Where(p => !Data.Packages.ContainsKey(p)).ToList();
            if (missing.Count == 0)
            {
                Data.Sites.Values.Where(s => s.Site.IsMC).ToList().ForEach(s => s.PkgIds = s.PkgIds.Union(pkgIdCollection).ToList());
            }
            return new ResultInfo<ConflictInfo>(missing.Count == 0 ? "" : "Not imported: " + string.Join(",", missing), new ConflictInfo { PkgIds = missing }, missing.Count == 0);
        }

        public ResultInfo<ConflictInfo> Remove(Context ctx, List<string> pkgIdCollection)
        {
            var missing = pkgIdCollection.Where(p => !Data.Packages.ContainsKey(p)).ToList();
            foreach (string id in pkgIdCollection.Except(missing))
            {
                File.Delete(Path.Combine(PackageFolder, Data.Packages[id].FileName));
                Data.Packages.Remove(id);
            }
            return new ResultInfo<ConflictInfo>((pkgIdCollection.Count - missing.Count) + " packages removed", new ConflictInfo { PkgIds = missing }, true);
        }

        public FTPFileServer GetCommonFileServer()
        {
            return Data.CommonFileServer;
        }

        public void SetCommonFileServer(FTPFileServer commonFileServer)
        {
            Data.CommonFileServer = commonFileServer;
        }

        public List<DeployItem> GetDeploySites(Context ctx, string dcId)
        {
            return GetBizSites(ctx, dcId).Select(s => s.DeploySite).ToList();
        }

        /// <summary>
        /// The entry of the last install begun and not yet completed, or "".
        /// </summary>
        public string QueryProcessingPackageLog(Context ctx)
        {
            string log = QueryPackageLog(ctx, "install.log");
            string last = log.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries).LastOrDefault() ?? "";
            return last.StartsWith("Complete") ? "" : last;
        }

        public string QueryPackageLog(Context ctx, string logFileName)
        {
            string path = Path.Combine(LogFolder, logFileName);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        /// <summary>
        /// An empty conclusion when every manifest's package and requirements are imported or listed.
        /// </summary>
        public StartResult ValidateToInstallPkg(Context ctx, List<Manifest> manifests)
        {
            var known = Data.Packages.Keys.Union(manifests.Select(m => m.PkgId)).ToList();
            var missing = manifests.SelectMany(m => m.Requires ?? new List<string>()).Where(r => !known.Contains(r)).Distinct().ToList();
            return Answer.Started(missing.Count == 0 ? null : "缺少补丁包" + string.Join(",", missing));
        }

        public StartResult StartPkg(Context ctx, StartArg arg)
        {
            return Apply(arg.PkgIds.Select(p => p.PkgId), arg.InstallItem.DataCenterIds);
        }

        public StartResult ApplyPkgsInSite(Context ctx, string batchNum, bool runSameVer, List<string> pkgIds, InstallItem item)
        {
            var ids = pkgIds.Where(p => runSameVer || item.DataCenterIds.Any(d => Data.Dc(d)?.PkgIds.Contains(p) != true)).ToList();
            return Apply(ids, item.DataCenterIds);
        }

        public ImportResult ImportPkg(Context mctx, ImportArg arg)
        {
            List<string> replaced;
            var ids = Store(arg.PackageFiles, out replaced);
            return new ImportResult { Successful = true, PkgIds = ids, Message = replaced.Count == 0 ? "" : "Replaced " + string.Join(",", replaced) };
        }

        /// <summary>
        /// The imported packages not yet applied to that data centre.
        /// </summary>
        public List<StartPkgInfo> GetNeedUpgradePkgs(Context ctx, string dcId)
        {
            var applied = Data.Dc(dcId)?.PkgIds ?? new List<string>();
            return Data.Packages.Values.Where(p => !applied.Contains(p.PkgId)).ToList();
        }

        /// <summary>
        /// Records anew the packages that lie on the file server.
        /// </summary>
        public bool ReImportAllPackages(Context mctx)
        {
            Data.Packages.Clear();
            Directory.GetFiles(PackageFolder).Select(Path.GetFileName).ToList().ForEach(f => Record(f));
            return true;
        }

        public bool ReImportAllPackagesByShell(Context mgtc)
        {
            return ReImportAllPackages(mgtc);
        }

        public List<SiteInfo> GetBizSites(Context mctx, string dcId)
        {
            var sites = dcId == null ? Data.Sites.Values.Where(s => !s.Site.IsMC) : Data.Dc(dcId)?.Sites() ?? new SiteRecord[0];
            return sites.Select(s => s.ToSiteInfo()).ToList();
        }

        public List<SiteInfo> GetMCSites(Context mctx)
        {
            return Data.Sites.Values.Where(s => s.Site.IsMC).Select(s => s.ToSiteInfo()).ToList();
        }

        public string AddPrdPkgLog(Context mgmt, string targetDCId, string operationId, string pkgId, string logFile)
        {
            return Log("Published", pkgId + " to " + targetDCId + " operation " + operationId + " log " + logFile);
        }

        /// <summary>
        /// Pauses the running business sites and answers them.
        /// </summary>
        public List<SiteInfo> PauseAllSite(Context mgmt, string comment)
        {
            var paused = Data.Sites.Values.Where(s => s.Running && !s.Site.IsMC).ToList();
            paused.ForEach(s => s.Running = false);
            return paused.Select(s => s.ToSiteInfo()).ToList();
        }

        public void ResumeSite(Context mgmt, List<SiteInfo> sites)
        {
            sites.Select(s => Data.Sites.Get(s.Id)).Where(s => s != null).ToList().ForEach(s => s.Running = true);
        }

        public List<StartPkgInfo> GetSitePkgSets(Context mgmt, SiteInfoType siteType)
        {
            return Data.Sites.Values.Where(s => s.Site.IsMC == (siteType == SiteInfoType.MC))
                .SelectMany(s => s.PkgIds.Select(p => new StartPkgInfo { PkgId = p, FileName = Data.Packages.Get(p)?.FileName, SiteId = s.Site.Id })).ToList();
        }

        public DynInitParams InitSiteEnvment(Context mgmt, DynInitParams dynParams)
        {
            dynParams.Ready = Data.Sites.Get(dynParams.SiteId)?.Running == true;
            return dynParams;
        }

        /// <summary>
        /// Versions of this machine's runtime (CLR), operating system (OS) and MC (the MC's patch).
        /// </summary>
        public List<EnvVersion> GetEnvVersion(Context mgctx, EnvVersionParam versionArgs)
        {
            var versions = new Dictionary<string, string> { { "CLR", Environment.Version.ToString() }, { "OS", Environment.OSVersion.VersionString }, { "MC", Data.Dc(McStore.McDataCenterId)?.PatchNo } };
            return versionArgs.Components.Select(c => new EnvVersion { Component = c, Version = versions.Get(c) }).ToList();
        }

        public void GetEnvRequestPackage(Context mgctx, List<RequairPackageState> dcs, PatchRequestParam args)
        {
            foreach (var dc in dcs)
            {
                dc.PkgIds = GetNeedUpgradePkgs(mgctx, dc.DataCenterId).Select(p => p.PkgId).Where(p => args?.PkgIds == null || args.PkgIds.Contains(p)).ToList();
            }
        }
    }

    public class PermissionVersionCacheService : IPermissionVersionCacheService
    {
        public int GetPermissionVersion(Context ctx, string key)
        {
            return McStore.Data.PermissionVersions.Get(key);
        }

        public int UpdatePermissionVersion(Context ctx, string key)
        {
            return McStore.Data.PermissionVersions.Raise(key);
        }

        /// <summary>
        /// The MC's versions of the keys asked; the caller clears what is older.
        /// </summary>
        public Dictionary<string, int> AsyncCacheFromMC(Dictionary<string, int> dict)
        {
            return dict.Keys.ToDictionary(k => k, k => McStore.Data.PermissionVersions.Get(k));
        }

        public ConcurrentDictionary<string, int> GetPermissionCacheVersionsFromMC()
        {
            return new ConcurrentDictionary<string, int>(McStore.Data.PermissionVersions);
        }
    }
}
