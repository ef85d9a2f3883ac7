/*
 * Exercises the management-centre service helper with xUnit facts that first seed state, through
 * the helper's save and register calls or by writing McStore.Data directly, and then assert what
 * its query calls return. Two private helpers build the shared inputs: SaveDc saves a business
 * data centre whose name, server and database fields are derived from its id, and Arg wraps one
 * data-centre id and any package ids into a StartArg. The class inherits from ServerTest, and
 * every call passes the inherited Ctx. Later calls in a fact read what earlier calls stored, so
 * the order of statements inside each fact matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.DataEntity;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.MC.ServiceHelper;
using Kingdee.BOS.ProductModel;
using Newtonsoft.Json.Linq;
using StandIn.Server;
using Xunit;
using MC = Kingdee.BOS.MC.ServiceHelper.ManagementCenterServiceHelper;

namespace Tests
{
    public class ManagementCenterTests : ServerTest
    {
        /// <summary>
        /// Derives every identifying field from the id, so SaveDc("a") stores name "DC a", server
        /// "db-a" and database "AISa". Later asserts on the data-centre list, server IP, database
        /// name and temp directory depend on these values. Edition "abb" is what the version calls
        /// read back, and queryDb goes straight to SaveBizDataCenter; DataCentreDatabases passes
        /// true and then expects a query database id.
        /// </summary>
        private DataCenter SaveDc(string id, string tenantId = null, bool queryDb = false)
        {
            var dc = new DataCenter { Id = id, Name = "DC " + id, TenantId = tenantId, Edition = "abb", DBServerIp = "db-" + id, DataBaseName = "AIS" + id, DataBaseVersion = "SQL 2019", ReadCommittedSnapshot = "ON" };
            // Locale 2052 is the only one added, so MLIsUsed later answers true for 2052 and false
            // for 1033.
            dc.LocaleIds.Add(2052);
            MC.SaveBizDataCenter(Ctx, dc, queryDb);
            return dc;
        }

        /// <summary>
        /// Puts exactly one data-centre id into InstallItem.DataCenterIds and turns each package id
        /// into a StartPkgInfo with only PkgId set. With no package ids, as in Arg("a"), PkgIds is
        /// an empty list rather than null.
        /// </summary>
        private static StartArg Arg(string dcId, params string[] pkgIds)
        {
            return new StartArg { InstallItem = new InstallItem { DataCenterIds = new List<string> { dcId } }, PkgIds = pkgIds.Select(p => new StartPkgInfo { PkgId = p }).ToList() };
        }

        [Fact]
        public void IdentityAndParameters()
        {
            var site = MC.RegistBusinessAppServer(Ctx, new KDSite { Name = "console", IsMC = true });
            MC.CreateDataCenter(Ctx, new DataCenter { Name = "MC" }, Arg("999"));
            // System parameters are written straight into the store, not through a helper, so the
            // typed getter below is tested on its own.
            McStore.Data.McSysParameters["Priority"] = 3;
            McStore.Data.McSysParameters["Regions"] = "east";

            Assert.True(site.Successful);
            Assert.Equal("console", McStore.Data.Sites[site.Value].Site.Name);
            Assert.Equal("MC", MC.GetManagementDataCenterInfo().Name);
            // The registration code must be stable for one tenant and differ between tenants, so
            // two calls for "t1" must match and "t1" and "t2" must differ.
            Assert.Equal(MC.GetUserRegistrationCode(Ctx, false, "t1"), MC.GetUserRegistrationCode(Ctx, false, "t1"));
            Assert.NotEqual(MC.GetUserRegistrationCode(Ctx, false, "t1"), MC.GetUserRegistrationCode(Ctx, false, "t2"));
            // When the second argument is true, the expected code is an empty string whatever the
            // tenant.
            Assert.Equal("", MC.GetUserRegistrationCode(Ctx, true, "t1"));
            Assert.Equal(3, MC.GetMCSysParameterValue<int>(Ctx, "Priority"));
            Assert.Equal("east", MC.GetMCSysParameterValue<string>(Ctx, "Regions"));
            // A key that was never stored gives the type's default, 0 for int, not an exception.
            Assert.Equal(0, MC.GetMCSysParameterValue<int>(Ctx, "Missing"));
        }

        [Fact]
        public void DataCentresAndIsvs()
        {
            SaveDc("a");
            SaveDc("b", "t1");
            // "c" is saved as a third-party data centre in the Cloud category, so it shows up only
            // in the Cloud listing below.
            MC.SaveThirdBizDataCenter(Ctx, new DataCenter { Id = "c", Category = Context.DataBaseCategory.Cloud });
            Assert.True(MC.ModifyDataCenterForSite(Ctx, "a", new List<string> { "s1" }));
            // Binding sites to an id that was never saved is refused and returns false.
            Assert.False(MC.ModifyDataCenterForSite(Ctx, "zz", new List<string> { "s1" }));

            // With no tenant filter the Normal list holds only "a"; "b" is left out because it is
            // bound to tenant t1, and "c" is in the Cloud category.
            Assert.Equal(new[] { "a" }, MC.GetDataCenterList(Ctx, Context.DataBaseCategory.Normal).Select(d => d.Id));
            Assert.Equal(new[] { "a" }, MC.GetDataCenterList(Ctx, Context.DataBaseCategory.Normal, "s1").Select(d => d.Id));
            Assert.Empty(MC.GetDataCenterList(Ctx, Context.DataBaseCategory.Normal, "s2"));
            Assert.Equal(new[] { "b" }, MC.GetDataCenterList(Ctx, Context.DataBaseCategory.Normal, null, "t1").Select(d => d.Id));
            Assert.Equal(new[] { "c" }, MC.GetDataCenterList(Ctx, Context.DataBaseCategory.Cloud).Select(d => d.Id));
            Assert.True(MC.MLIsUsed(Ctx, "a", 2052));
            Assert.False(MC.MLIsUsed(Ctx, "a", 1033));
            Assert.True(MC.ValidateAndRegistDataCenter(Ctx, new DataCenter { Id = "d" }).Successful);
            // Registration is refused for an id that is already saved ("a") and accepted for a new
            // one ("d").
            Assert.False(MC.ValidateAndRegistDataCenter(Ctx, new DataCenter { Id = "a" }).Successful);

            Assert.Null(MC.GetCurrentISV(Ctx));
            // An ISV must be saved before it can be made current, so this first attempt fails.
            Assert.False(MC.SetCurrentISV(Ctx, new ISV { Id = "isv1" }));
            Assert.True(MC.SaveISV(Ctx, new ISV { Id = "isv1", Name = "Vendor" }));
            Assert.True(MC.SetCurrentISV(Ctx, new ISV { Id = "isv1" }));
            Assert.Equal("Vendor", MC.GetCurrentISV(Ctx).Name);
            Assert.Single(MC.GetISVList(Ctx));
        }

        [Fact]
        public void InstallAndUpgrade()
        {
            // The package is seeded directly so GetAllPkgInfo can return its FileName under that
            // key.
            McStore.Data.Packages["p1"] = new StartPkgInfo { PkgId = "p1", FileName = "p1.kdpkg" };
            var created = MC.CreateDataCenter(Ctx, new DataCenter { Sites = new List<DCRefSiteInfo> { new DCRefSiteInfo { Id = "s1" } } }, Arg("a", "p1"));
            // A second create for the same data-centre id is expected to fail, with the id in its
            // Chinese-language message.
            var again = MC.CreateDataCenter(Ctx, new DataCenter(), Arg("a"));
            // The upgrade appends p2 after the p1 that was installed at creation, so the version
            // info lists both in that order.
            var upgraded = MC.UpgradeDataCenter(Ctx, new DataCenter(), Arg("a", "p2"));
            MC.SaveDataCenterInfo(Ctx, "a", "PT9");
            MC.ChangeUploadDate(Ctx, "a", new DateTime(2026, 1, 2));

            Assert.Equal("p1.kdpkg", MC.GetAllPkgInfo(Ctx).Single()["FileName"]);
            Assert.Equal(OpeResult.Success, created.Result);
            Assert.Equal(OpeResult.Failure, again.Result);
            Assert.Contains("a", again.GetMsg(MsgType.CHN));
            Assert.Equal(OpeResult.Success, upgraded.Result);
            Assert.Equal(new[] { "p1", "p2" }, MC.GetDataCenterVersionInfo(Ctx, "a").PkgIds);
            Assert.Equal("PT9", MC.GetDataCenterVersionInfo(Ctx, "a").PatchNo);
            Assert.Equal(new DateTime(2026, 1, 2), MC.GetUploadFullDCInfo(Ctx, "a").UploadDate);
            // "b" was never created in this fact, so its upload info is null.
            Assert.Null(MC.GetUploadFullDCInfo(Ctx, "b"));
        }

        [Fact]
        public void UpgradeOfAMissingDataCentreFailsWithItsMessage()
        {
            // The upgrade names a data centre that was never created, so it must fail and name the
            // missing id.
            var result = MC.UpgradeDataCenter(Ctx, new DataCenter(), Arg("nope"));

            Assert.Equal(OpeResult.Failure, result.Result);
            Assert.Contains("nope", result.GetMsg(MsgType.CHN));
        }

        [Fact]
        public void CloudStorageLoginIsOnlyForTheBoundAccount()
        {
            // Only the ann / pw / client1 account is bound; the logins below check a wrong
            // password and an unknown user against it.
            Assert.True(MC.BindCloudStroageAccount(Ctx, "ann", "pw", "client1"));
            // A wrong password for the bound user still returns a result, but with an empty Token.
            Assert.Equal("", MC.LoginCloudStroage("ann", "bad", "client1")["Token"]);
            // An unknown user name gives a result with an ErrorCode key instead.
            Assert.True(MC.LoginCloudStroage("bob", "pw", "client1").ContainsKey("ErrorCode"));
            string token = (string)MC.LoginCloudStroage("ann", "pw", "client1")["Token"];
            // The token from a good login keys the cloud disk, so this 10-byte file in /bak is
            // visible to the calls that use that token.
            McStore.Data.Disk(token)["f1"] = new CloudFile { Id = "f1", Name = "backup.zip", Folder = "/bak", Content = new byte[10] };

            Assert.Equal(token, MC.GetCloudStroageLoginInfo(Ctx)["Token"]);
            Assert.Equal("client1", MC.GetCloudStroageAccountInfo(Ctx).Single()["ClientId"]);
            Assert.Equal("backup.zip", MC.GetCloudStroageDirectoryList(token, "/bak", "file")["f1"]);
            // UsedSize matches the 10-byte Content of the seeded file.
            Assert.Equal(10L, MC.GetCloudUserInfo(token)["UsedSize"]);
            Assert.Equal(true, MC.DeleteCloudStroageFile(token, "f1", "/bak")["Success"]);
            // Deleting the same file again reports failure because it is already gone.
            Assert.Equal(false, MC.DeleteCloudStroageFile(token, "f1", "/bak")["Success"]);
            Assert.Equal(0, MC.GetCloudUserInfo(token)["FileCount"]);
            Assert.True(MC.UnbindCloudStroageAccount(Ctx));
            Assert.Empty(MC.GetCloudStroageAccountInfo(Ctx));
            SaveDc("a");
            // The temp directory path is expected to end with the data centre's DB server, "db-a"
            // as derived by SaveDc.
            Assert.EndsWith("db-a", MC.GetDataBaseServerTempDirectory(new Context { DBId = "a" }));
        }

        [Fact]
        public void PerformanceLog()
        {
            // OpId identifies the record; the update below with the same OpId replaces State
            // instead of adding a second operation.
            MC.InsertOperation(Ctx, new List<SqlParam> { new SqlParam("OpId", 1), new SqlParam("State", "run") });
            MC.UpdateOperation(Ctx, new List<SqlParam> { new SqlParam("OpId", 1), new SqlParam("State", "done") });
            MC.InsertMileStone(Ctx, new List<SqlParam> { new SqlParam("OpId", 1), new SqlParam("Step", "copy") });
            MC.InsertMileStone(Ctx, new List<SqlParam> { new SqlParam("OpId", 2), new SqlParam("Step", "copy") });
            // Only the milestone with OpId 1 changes its Step to "load"; the OpId 2 milestone
            // keeps "copy".
            MC.UpdateMileStone(Ctx, new List<SqlParam> { new SqlParam("OpId", 1), new SqlParam("Step", "load") });

            Assert.Equal("done", McStore.Data.Operations.Single()["State"]);
            Assert.Equal("load", MC.GetMileStoneInfo(Ctx, new[] { new SqlParam("OpId", 1) }).Single()["Step"]);
            // An empty filter array returns every milestone, here the two inserted above.
            Assert.Equal(2, MC.GetMileStoneInfo(Ctx, new SqlParam[0]).Count);
        }

        [Fact]
        public void TenantsAndCrm()
        {
            // Tenant calls take and return JSON strings, and success is reported in a Success
            // field.
            var created = JObject.Parse(MC.CreateTenant("{\"TenantId\":\"t1\",\"Host\":\"a.test\"}"));
            var updated = JObject.Parse(MC.UpdateTenant("{\"TenantId\":\"t1\",\"Host\":\"b.test\"}"));
            SaveDc("a");
            MC.SaveDataCenterInfo(Ctx, "a", "PT3");
            MC.SaveCRMCustInfo(new CRMServiceCustInfo { ProductCode = "P1", CustName = "Acme" });

            Assert.True((bool)created["Success"]);
            // A second create with a TenantId that already exists fails.
            Assert.False((bool)JObject.Parse(MC.CreateTenant("{\"TenantId\":\"t1\"}"))["Success"]);
            Assert.True((bool)updated["Success"]);
            Assert.Equal("t1", MC.GetTenantIdByHost(Ctx, "b.test"));
            // After the update moves t1 from a.test to b.test, the old host no longer maps to any
            // tenant.
            Assert.Null(MC.GetTenantIdByHost(Ctx, "a.test"));
            Assert.True((bool)JObject.Parse(MC.DeleteTenant("{\"TenantId\":\"t1\"}"))["Success"]);
            // Updating a deleted tenant fails.
            Assert.False((bool)JObject.Parse(MC.UpdateTenant("{\"TenantId\":\"t1\"}"))["Success"]);
            Assert.Equal("abb", MC.GetDataCenterVersion(new Context { DBId = "a" }));
            // The description joins edition and patch with a space: "abb" from SaveDc and "PT3"
            // from SaveDataCenterInfo give "abb PT3".
            Assert.Equal("abb PT3", MC.GetDataCenterVersionDesc(new Context { DBId = "a" }));
            Assert.Equal("Acme", MC.GetCRMCustInfo("P1").CustName);
            // CRM info is looked up by ProductCode, and a code never saved gives null.
            Assert.Null(MC.GetCRMCustInfo("P2"));
        }

        [Fact]
        public void DataCentreDatabases()
        {
            // Only "a" is saved with queryDb true, so only it is expected to get a query database
            // id; "b" is saved without one.
            var dc = SaveDc("a", null, true);
            SaveDc("b");
            MC.SaveDataCenterInfo(Ctx, "a", "PT5");
            string gdcid = MC.GetGlobalDCID(Ctx, "a");

            Assert.Equal("SQL 2019", MC.GetDataBaseVersion(dc));
            // The data-centre database version is the patch number saved just above, not the SQL
            // Server version.
            Assert.Equal("PT5", MC.GetDcDataBaseVersion(dc));
            Assert.Equal("ON", MC.GetReadCommittedSnapshot(dc));
            // Temp-table figures come back as strings and are "0" when no monitoring sample has
            // been collected for the data centre.
            Assert.Equal("0", MC.GetTempTableCount(dc));
            Assert.Equal("0", MC.GetTempTableDiskSpace(dc));
            Assert.NotNull(MC.GetQueryDbId(Ctx, "a"));
            Assert.Null(MC.GetQueryDbId(Ctx, "b"));
            Assert.True(MC.GetQueryDbIsableConnect(Ctx, MC.GetQueryDbId(Ctx, "a")));
            Assert.False(MC.GetQueryDbIsableConnect(Ctx, "q-unknown"));
            Assert.Equal("db-a", MC.GetDBServerIpByDBId(Ctx, "a"));
            Assert.Equal("AISa", MC.GetDataBaseName(Ctx, "a"));
            // Running tasks is not allowed until SetDBRunTask is called for the data centre.
            Assert.False(MC.IsDBAllowRunTask(Ctx, "a"));
            Assert.True(MC.SetDBRunTask(Ctx, "a"));
            Assert.True(MC.IsDBAllowRunTask(Ctx, "a"));
            // The global id must stay the same across calls and map back to its data centre.
            Assert.Equal(gdcid, MC.GetGlobalDCID(Ctx, "a"));
            Assert.Equal("a", MC.GetDbidByGDCID(Ctx, gdcid));
            // An unknown global id gives an empty string, not null.
            Assert.Equal("", MC.GetDbidByGDCID(Ctx, "unknown"));
            Assert.True(MC.UpdateUserPrivateKeyInfo(Ctx, "a", "SM4"));
            // Private-key info cannot be updated for a data centre that was never saved.
            Assert.False(MC.UpdateUserPrivateKeyInfo(Ctx, "x", "SM4"));
            Assert.Equal("SM4", MC.GetUserPrivateKeyInfo(Ctx, "a").EncryptionType);
            Assert.Equal("SM4", MC.GetDCSafeSetting(Ctx, "a")["EncryptionType"]);
            Assert.Null(MC.GetDCSafeSetting(Ctx, "x"));
        }

        [Fact]
        public void SaasInstallSitesAndLicenceRefusals()
        {
            // Value of the registration result is the new site's id, which the site calls below
            // use.
            string s1 = MC.RegistBusinessAppServer(Ctx, new KDSite { Name = "web1", HostNumber = "H1" }).Value;
            string s2 = MC.RegistBusinessAppServer(Ctx, new KDSite { Name = "web2", HostNumber = "H2" }).Value;
            SaveDc("a");
            // Both sites are bound to "a" in this order, and the stop call below returns them in
            // that order.
            MC.ModifyDataCenterForSite(Ctx, "a", new List<string> { s1, s2 });
            MC.SaveDCRegUserInfo(Ctx, new LoggedOnUserInfo { UserName = "ann", TenantId = "t1", UserToken = "tok" });

            Assert.Equal(new[] { "a" }, MC.GetMCInfo(Ctx, "client").DataCenterIds);
            Assert.Equal("abb", MC.GetProductServiceInfo(new Context { DBId = "a" }).Edition);
            // A token matches only with the tenant it was saved with; the wrong tenant gives an
            // empty string.
            Assert.Equal("ann", MC.CheckUserToken(Ctx, "tok", "t1"));
            Assert.Equal("", MC.CheckUserToken(Ctx, "tok", "t2"));
            // "H1" is the host number of s1, the first site bound to "a".
            Assert.Equal("H1", MC.GetHostNumberByDataCenterId(Ctx, "a"));
            Assert.Equal(new[] { s1, s2 }, MC.StopSiteByDCId(Ctx, "a"));
            // The sites are already stopped, so a second stop finds nothing to stop.
            Assert.Empty(MC.StopSiteByDCId(Ctx, "a"));
            Assert.Equal(new[] { s2 }, MC.StartSite(Ctx, new List<string> { s2 }));
            // s2 is already running, so starting it again returns no ids.
            Assert.Empty(MC.StartSite(Ctx, new List<string> { s2 }));

            // The three licence checks here all fail; the installer check's message is expected to
            // contain "licence server refuses".
            var install = MC.ValidateInstallerByParam(Ctx, new ValidateInstallParam());
            Assert.False(install.Successful);
            Assert.Contains("licence server refuses", install.Message);
            Assert.False(MC.ServiceAvailabilityValidate(Ctx, true, "PT1").IsValid);
            Assert.False(MC.ServiceDeadlineValidate(Ctx).Successful);
        }

        [Fact]
        public void SmsAndUac()
        {
            SaveDc("a", "t1");
            MC.NoticeAppToUpdateCache(Ctx, "{\"k\":1}");
            MC.NoticeAppToUpdatePlugin(Ctx);
            MC.SaveDCRegUserInfo(Ctx, new LoggedOnUserInfo { UserId = 7, UserName = "ann" });

            // Ids that are not saved data centres are skipped, so only "a" is mapped, to its
            // derived name "DC a".
            Assert.Equal(new Dictionary<string, string> { { "a", "DC a" } }, MC.GetdcIdList(Ctx, new List<string> { "a", "b" }));
            Assert.Equal(0, MC.GetSMSCount(Ctx, "t1"));
            Assert.True(MC.SetSMSCount(Ctx, "t1", 50));
            // SetSMSCount adds to the stored count rather than replacing it: 50 then 20 gives 70.
            Assert.True(MC.SetSMSCount(Ctx, "t1", 20));
            Assert.Equal(70, MC.GetSMSCount(Ctx, "t1"));
            Assert.Equal("t1", MC.GetMCTenantInfos(Ctx, "a").Single().TenantId);
            Assert.Equal("t1", MC.GetMCTenantInfo(Ctx, "a").TenantId);
            Assert.Null(MC.GetMCTenantInfo(Ctx, "b"));
            // Each app notice is recorded in call order; the cache notice carries its JSON payload
            // after a space.
            Assert.Equal(new[] { "UpdateCache {\"k\":1}", "UpdatePlugin" }, McStore.Data.AppNotices);
            Assert.Equal(7, MC.GetDCRegUserInfo(Ctx).Single().UserId);
            // The login security parameter is null until it has been set.
            Assert.Null(MC.GetMCLoginSecurityParameter(Ctx));
            Assert.True(MC.SetMCLoginSecurityParameter(Ctx, "lock=5"));
            Assert.Equal("lock=5", MC.GetMCLoginSecurityParameter(Ctx));
        }

        [Fact]
        public void FlowControl()
        {
            // The two API paths are read back through the MC system parameters under these keys.
            McStore.Data.McSysParameters["FlowStroageReportApi"] = "/api/report";
            McStore.Data.McSysParameters["FlowStroageUsedApi"] = "/api/used";
            // No limit has been set for t1 yet, so there is no flow-control info.
            Assert.Null(MC.GetFlowControlInfo(Ctx, "t1", Enu_FlowCrlType.Flow));
            Assert.True(MC.UpdateFlowControlInfo(Ctx, new FlowStorageUpdateInfo { TenantId = "t1", Type = Enu_FlowCrlType.Flow, Limit = 100 }));
            Assert.True(MC.SaveFlowStorageUsed(Ctx, new List<FlowStorageUsedModel>
            {
                new FlowStorageUsedModel { TenantId = "t1", Type = Enu_FlowCrlType.Flow, Used = 30 },
                new FlowStorageUsedModel { TenantId = "t1", Type = Enu_FlowCrlType.Flow, Used = 12 },
                new FlowStorageUsedModel { TenantId = "t1", Type = Enu_FlowCrlType.Storage, Used = 5 }
            }));

            // Limit 100 comes from the update; Used 42 is the sum of the two Flow rows, 30 + 12,
            // and the Storage row's 5 is left out.
            var info = MC.GetFlowControlInfo(Ctx, "t1", Enu_FlowCrlType.Flow);
            Assert.Equal(100, info.Limit);
            Assert.Equal(42, info.Used);
            // The stored usage list keeps all three rows as they were saved, unsummed.
            Assert.Equal(3, MC.GetFlowStorageUsedList(Ctx).Count);
            Assert.Equal("/api/report", MC.GetTianTiFlowStroageReportApiInfo(Ctx));
            Assert.Equal("/api/used", MC.GetTianTiFlowStroageUsedApiInfo(Ctx));
        }
    }
}
