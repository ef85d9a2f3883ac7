/*
 * Exercises the package and management-center helpers against McStore. Each test registers sites,
 * data centres and package files through helper calls, then checks both the returned results and
 * McStore.Data directly. The private helpers Import, Site and Into build the inputs most tests
 * need. The constructor points McStore.DataFolder at a new temporary folder so that file-based
 * state, such as the install log, is not shared between tests. Order inside each test matters,
 * because later assertions read state that earlier calls left behind, for example packages
 * imported before the console is created or upgraded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.MC.ServiceHelper;
using Kingdee.BOS.Package.ProductModel;
using StandIn.Server;
using Xunit;
using Pkg = Kingdee.BOS.MC.ServiceHelper.PackageServiceHelper;

namespace Tests
{
    /// <summary>
    /// Because this derives from ServerTest, McStore.Reset runs in the base constructor before this
    /// constructor body.
    /// </summary>
    public class PackageTests : ServerTest
    {
        public PackageTests()
        {
            // A new GUID in "N" format (32 hex digits, no hyphens) gives each test its own folder,
            // and it is assigned after the base constructor's reset.
            McStore.DataFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        }

        private void Import(params string[] files)
        {
            // Each file name maps to a MemoryStream holding the UTF-8 bytes of that name, so
            // content is never empty. ToDictionary throws ArgumentException if the same name is
            // passed twice.
            Pkg.ImportPkg(Ctx, new ImportArg { PackageFiles = files.ToDictionary(f => f, f => (Stream)new MemoryStream(Encoding.UTF8.GetBytes(f))) });
        }

        private string Site(string name, bool isMC)
        {
            // Returns the Value of the registration result, which later assertions compare against
            // site and package records.
            return ManagementCenterServiceHelper.RegistBusinessAppServer(Ctx, new KDSite { Name = name, IsMC = isMC }).Value;
        }

        private static InstallItem Into(string dcId)
        {
            // Builds an InstallItem that targets exactly one data centre.
            return new InstallItem { DataCenterIds = new List<string> { dcId } };
        }

        [Fact]
        public void CreateAndUpgradeTheMcConsole()
        {
            string console = Site("console", true);
            Site("web", false);
            Import("p1.kdpkg", "p2.kdpkg");
            string errMsg;

            // Before CreateMC, both imported packages are expected to be pending for data centre
            // "999".
            Assert.Equal(new[] { "p1", "p2" }, MCWebProxy.GetNeedUpgradePkgs(Ctx, "999"));
            Assert.True(MCWebProxy.CreateMC(Ctx, new DataCenter(), out errMsg));
            Assert.Equal("", errMsg);
            // Only the site registered with IsMC true is expected here; "web" is left out.
            Assert.Equal(new[] { console }, McStore.Data.Dc("999").SiteIds);
            Assert.Equal(new[] { "p1", "p2" }, McStore.Data.Dc("999").PkgIds);
            // Once the console is created, nothing is expected to be pending any more.
            Assert.Empty(MCWebProxy.GetNeedUpgradePkgs(Ctx, "999"));
            Import("p3.kdpkg");
            Assert.True(MCWebProxy.UpgradeMC(Ctx, new DataCenter(), out errMsg));
            Assert.Equal("", errMsg);
            // Only packages imported after creation, such as p3, are expected to be added by
            // UpgradeMC.
            Assert.Contains("p3", McStore.Data.Dc("999").PkgIds);
        }

        [Fact]
        public void CreatingTheMcConsoleTwiceFailsWithTheChineseMessage()
        {
            string errMsg;
            MCWebProxy.CreateMC(Ctx, new DataCenter(), out errMsg);

            // The first CreateMC above leaves data centre "999" in place, so the second call must
            // return false along with the message.
            Assert.False(MCWebProxy.CreateMC(Ctx, new DataCenter(), out errMsg));
            Assert.Equal("数据中心999已存在", errMsg);
        }

        [Fact]
        public void InstallLogsAreKeptInTheLogFolder()
        {
            Assert.Equal("Pre p1", PackageMgtServiceHelper.LogPreInstallPkg(Ctx, "p1"));
            PackageMgtServiceHelper.LogBeginInstallPkg(Ctx, "p1");
            PackageMgtServiceHelper.LogReportInstall(Ctx, "p1 90%");
            // The processing log is expected to show only the latest Report line, and
            // LogCompleteInstallPkg clears it to an empty string.
            Assert.Equal("Report p1 90%", Pkg.QueryProcessingPackageLog(Ctx));
            PackageMgtServiceHelper.LogCompleteInstallPkg(Ctx, "p1");
            Assert.Equal("", Pkg.QueryProcessingPackageLog(Ctx));
            string log = File.ReadAllText(Path.Combine(PackageMgtServiceHelper.GetLocalInstallLogPath(Ctx), "install.log"));
            // RemoveEmptyEntries drops the empty piece left after the trailing newline, so exactly
            // four entries remain.
            Assert.Equal(new[] { "Pre p1", "Begin p1", "Report p1 90%", "Complete p1" }, log.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
        }

        [Fact]
        public void ImportReImportAndRemove()
        {
            // A one-byte stream is expected to yield no package ids in the returned result.
            Assert.Empty(Pkg.Import(Ctx, new Dictionary<string, Stream> { { "p1.kdpkg", new MemoryStream(new byte[] { 1 }) } }).Value.PkgIds);
            // Importing p1 again is expected to produce the "Replaced p1" message.
            Assert.Equal("Replaced p1", Pkg.ImportPkg(Ctx, new ImportArg { PackageFiles = new Dictionary<string, Stream> { { "p1.kdpkg", new MemoryStream() }, { "p2.kdpkg", new MemoryStream() } } }).Message);
            Assert.Equal(new[] { "p1", "p2" }, Pkg.GetImportedPacakges(Ctx).Select(p => p.PkgId));
            // Only p9, which was never imported, is expected back from Remove.
            Assert.Equal(new[] { "p9" }, Pkg.Remove(Ctx, new List<string> { "p1", "p2", "p9" }).Value.PkgIds);
            Assert.Empty(Pkg.GetImportedPacakges(Ctx));
            Import("p4.kdpkg");
            // Clearing Packages directly means ReImportAllPackages must rebuild the list from the
            // data folder, yielding p4 only.
            McStore.Data.Packages.Clear();
            Assert.True(Pkg.ReImportAllPackages(Ctx));
            Assert.Equal(new[] { "p4" }, Pkg.GetImportedPacakges(Ctx).Select(p => p.PkgId));
            Assert.True(Pkg.ReImportAllPackagesByShell(Ctx));
            Assert.Single(ManagementCenterServiceHelper.GetAllPkgInfo(Ctx));
        }

        [Fact]
        public void RebuildFileServerImportsTheKdpkgFilesOfTheApplication()
        {
            // readme.txt is expected to be ignored; the result is the flag, the count message,
            // then each imported .kdpkg name.
            Assert.Equal(new[] { "True", "2 packages imported", "a.kdpkg", "b.kdpkg" }, AspNetHost.RebuildIn("a.kdpkg", "b.kdpkg", "readme.txt"));
        }

        [Fact]
        public void RebuildFileServerOfAnEmptyFolderImportsNothing()
        {
            // An empty folder still gives "True", followed by a single message.
            Assert.Equal(new[] { "True", "没有需要预导入的包" }, AspNetHost.RebuildIn());
        }

        [Fact]
        public void PackagesStartOnSitesAndDataCentres()
        {
            string console = Site("console", true);
            string web1 = Site("web1", false);
            string web2 = Site("web2", false);
            ManagementCenterServiceHelper.SaveBizDataCenter(Ctx, new DataCenter { Id = "a" });
            ManagementCenterServiceHelper.ModifyDataCenterForSite(Ctx, "a", new List<string> { web1 });
            Import("p1.kdpkg", "p2.kdpkg");
            Pkg.Initialize(Ctx);
            Pkg.InitializeMCKernalRunTime(Ctx);

            Assert.Equal(new[] { "Initialize", "KernalRunTime" }, McStore.Data.Initializations);
            Assert.Equal(OpeResult.Success, Pkg.ValidateToInstallPkg(Ctx, new List<Manifest> { new Manifest { PkgId = "p3", Requires = new List<string> { "p1" } } }).Result);
            // An unmet requirement on p0 is expected to name p0 in the Chinese message.
            Assert.Contains("p0", Pkg.ValidateToInstallPkg(Ctx, new List<Manifest> { new Manifest { PkgId = "p3", Requires = new List<string> { "p0" } } }).GetMsg(MsgType.CHN));
            Assert.True(Pkg.Start(Ctx, new List<string> { "p1" }).Successful);
            Assert.False(Pkg.Start(Ctx, new List<string> { "p7" }).Successful);
            Assert.Equal(OpeResult.Success, Pkg.StartPkg(Ctx, new StartArg { PkgIds = new List<StartPkgInfo> { new StartPkgInfo { PkgId = "p1" } }, InstallItem = Into("a") }).Result);
            // Data centre "zz" was never saved, so StartPkg is expected to fail.
            Assert.Equal(OpeResult.Failure, Pkg.StartPkg(Ctx, new StartArg { PkgIds = new List<StartPkgInfo>(), InstallItem = Into("zz") }).Result);
            Assert.Equal("p2", Pkg.ApplyPkgsInSite(Ctx, "b1", false, new List<string> { "p1", "p2" }, Into("a")).GetMsg(MsgType.CHN));
            Assert.Empty(Pkg.GetNeedUpgradePkgs(Ctx, "a"));
            // Only web1 was attached to data centre "a", so web1 is the only deploy site and biz
            // site for "a".
            Assert.Equal(new[] { "web1" }, Pkg.GetDeploySites(Ctx, "a").Select(d => d.DisplayName));
            Assert.Equal(new[] { web1 }, Pkg.GetBizSites(Ctx, "a").Select(s => s.Id));
            Assert.Equal(new[] { web1, web2 }, Pkg.GetBizSites(Ctx).Select(s => s.Id));
            Assert.Equal(new[] { console }, Pkg.GetMCSites(Ctx).Select(s => s.Id));
            // web1 is expected to hold p1 and p2 after the apply into "a", while the console holds
            // only p1.
            Assert.Equal(new[] { web1 + "/p1", web1 + "/p2" }, Pkg.GetSitePkgSets(Ctx, SiteInfoType.Biz).Select(p => p.SiteId + "/" + p.PkgId));
            Assert.Equal(new[] { console + "/p1" }, Pkg.GetSitePkgSets(Ctx, SiteInfoType.MC).Select(p => p.SiteId + "/" + p.PkgId));

            var paused = Pkg.PauseAllSite(Ctx, "upgrade");
            Assert.Equal(new[] { web1, web2 }, paused.Select(s => s.Id));
            // Sites that are already paused are not returned again, so the second pause is empty.
            Assert.Empty(Pkg.PauseAllSite(Ctx, "again"));
            Pkg.ResumeSite(Ctx, paused);
            // After ResumeSite both biz sites can be paused again; the console is never included.
            Assert.Equal(2, Pkg.PauseAllSite(Ctx, "again").Count);

            Assert.Equal("Published p1 to a operation op1 log p1.log", Pkg.AddPrdPkgLog(Ctx, "a", "op1", "p1", "p1.log"));
            // AddPrdPkgLog appends its line plus a newline to install.log; a file with no entries
            // reads as "".
            Assert.Equal("Published p1 to a operation op1 log p1.log" + Environment.NewLine, Pkg.QueryPackageLog(Ctx, "install.log"));
            Assert.Equal("", Pkg.QueryPackageLog(Ctx, "other.log"));
        }

        [Fact]
        public void FileServerAndEnvironment()
        {
            string web = Site("web", false);
            ManagementCenterServiceHelper.SaveBizDataCenter(Ctx, new DataCenter { Id = "a" });
            Import("p1.kdpkg", "p2.kdpkg");
            Pkg.SetCommonFileServer(Ctx, new FTPFileServer { Host = "files.local", Port = 21 });
            var needs = new List<RequairPackageState> { new RequairPackageState { DataCenterId = "a" } };
            // needs is passed in and filled in place, so needs[0].PkgIds is expected to become p2.
            Pkg.GetEnvRequestPackage(Ctx, needs, new PatchRequestParam { PkgIds = new List<string> { "p2" } });

            Assert.Equal("files.local", Pkg.GetCommonFileServer(Ctx).Host);
            Assert.True(Pkg.InitSiteEnvment(Ctx, new DynInitParams { SiteId = web }).Ready);
            // Only a registered site id gives Ready true.
            Assert.False(Pkg.InitSiteEnvment(Ctx, new DynInitParams { SiteId = "nope" }).Ready);
            // The "CLR" component is expected to report the running Environment.Version.
            Assert.Equal(Environment.Version.ToString(), Pkg.GetEnvVersion(Ctx, new EnvVersionParam { Components = new List<string> { "CLR" } }).Single().Version);
            Assert.Equal(new[] { "p2" }, needs[0].PkgIds);
        }

        [Fact]
        public void PermissionVersionsRiseByKey()
        {
            Assert.Equal(0, PermissionVersionCacheServiceHelper.GetPermissionVersion(Ctx, "perm.a"));
            Assert.Equal(1, PermissionVersionCacheServiceHelper.UpdatePermissionVersion(Ctx, "perm.a"));
            Assert.Equal(2, PermissionVersionCacheServiceHelper.UpdatePermissionVersion(Ctx, "perm.a"));
            // The store's current versions are expected back: perm.a is 2 even though the caller
            // sent 1, and perm.b stays 0.
            Assert.Equal(new Dictionary<string, int> { { "perm.a", 2 }, { "perm.b", 0 } }, PermissionVersionCacheServiceHelper.AsyncCacheFromMC(Ctx, new Dictionary<string, int> { { "perm.a", 1 }, { "perm.b", 0 } }));
            Assert.Equal(2, PermissionVersionCacheServiceHelper.GetPermissionCacheVersionsFromMC(Ctx)["perm.a"]);
        }
    }
}
