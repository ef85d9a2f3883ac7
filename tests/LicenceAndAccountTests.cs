/*
 * Checks how the account-app, service-licence, licence, machine-key, product-model and SMS helpers
 * answer. Account apps, registered users and SMS quotas are kept and read back. Machine codes are
 * computed, and a set key can be read back. Licence-bound calls fail with a "licence server
 * refuses" message. Refused lets one statement check many such results, and the tests then check
 * the default values the refused results carry.
 */
using System;
using System.Collections.Generic;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.Core.DynamicForm;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.ServiceHelper;
using Kingdee.BOS.MC.ServiceHelper.HealthCenter;
using Kingdee.BOS.ProductModel;
using Kingdee.BOS.ProductModel.Sms;
using Xunit;
using P = Kingdee.BOS.MC.ServiceHelper.ProductModelManagerHelper;

namespace Tests
{
    public class LicenceAndAccountTests : ServerTest
    {
        /// <summary>
        /// Assert.All reports every failing element, not just the first. Called with no results, it
        /// checks nothing.
        /// </summary>
        private static void Refused(params ResultInfo[] results)
        {
            Assert.All(results, r =>
            {
                Assert.False(r.Successful);
                Assert.Contains("licence server refuses", r.Message);
            });
        }

        [Fact]
        public void AccountServiceAppsAreKeptPerProductAndTenant()
        {
            // The app is keyed by product, tenant and instance. Saving a registered user for t1
            // gives ResetTenantRegUser something to clear.
            var created = CloudAccountAppServiceHelper.CreateAccountServiceApp(Ctx, new JSONObject { { "ProductId", "erp" }, { "TenantId", "t1" }, { "InstanceId", "i1" } });
            ManagementCenterServiceHelper.SaveDCRegUserInfo(Ctx, new LoggedOnUserInfo { TenantId = "t1" });

            Assert.True(created.Successful);
            // A lookup by ProductId alone finds the same AppId. A different product fails, and
            // creating from an empty object fails.
            Assert.Equal(created.Value["AppId"], CloudAccountAppServiceHelper.GetAccountServiceApp(Ctx, new JSONObject { { "ProductId", "erp" } }).Value["AppId"]);
            Assert.False(CloudAccountAppServiceHelper.GetAccountServiceApp(Ctx, new JSONObject { { "ProductId", "crm" } }).Successful);
            Assert.False(CloudAccountAppServiceHelper.CreateAccountServiceApp(Ctx, new JSONObject()).Successful);
            // The database lookup matches tenant and instance together, so instance i2 finds
            // nothing.
            Assert.Equal("erp", CloudAccountAppServiceHelper.GetDbAccountServiceApp(Ctx, "t1", "i1").Value["ProductId"]);
            Assert.False(CloudAccountAppServiceHelper.GetDbAccountServiceApp(Ctx, "t1", "i2").Successful);
            // The first reset succeeds and empties the registered users; the second finds nothing
            // left and returns false.
            Assert.True(CloudAccountAppServiceHelper.ResetTenantRegUser(Ctx, "t1"));
            Assert.Empty(ManagementCenterServiceHelper.GetDCRegUserInfo(Ctx));
            Assert.False(CloudAccountAppServiceHelper.ResetTenantRegUser(Ctx, "t1"));
        }

        [Fact]
        public void ServiceLicenceChecksRefuse()
        {
            // Every service-licence check takes the unlicensed answer: expired true, in service
            // false, valid false.
            Assert.True(ServiceLicenseValidServiceHelper.IsExpired(Ctx, "signature"));
            Assert.False(ServiceLicenseValidServiceHelper.ChekcInService(Ctx));
            Assert.False(ServiceLicenseValidServiceHelper.IsServiceValid(Ctx));
            Assert.False(ServiceLicenseValidServiceHelper.IsServiceValid(Ctx, HealthServerCodeEnum.Diagnose));
            var shield = ServiceLicenseValidServiceHelper.ValiadateCloudShieldServiceValid(Ctx, HealthServerCodeEnum.SandboxReport);
            Refused(shield);
            // Besides the refusal message, the shield result carries a negative value.
            Assert.True(shield.Value < 0);
        }

        [Fact]
        public void LicenceServiceRefusesAllTenCalls()
        {
            // GetBILicense returns no ResultInfo, so it is checked for null apart from the refused
            // group.
            Assert.Null(LicenseServiceHelper.GetBILicense(Ctx, "t1"));
            Refused(LicenseServiceHelper.GetCYLicense(Ctx), LicenseServiceHelper.AddImportRecording(Ctx, "p1", 1),
                LicenseServiceHelper.UpdateISVLic(Ctx, "t1", new byte[] { 1 }), LicenseServiceHelper.ClearISVLic(Ctx, "t1"),
                LicenseServiceHelper.GetISVLicProduct(Ctx, "t1"), LicenseServiceHelper.GetLicenseType(Ctx, "t1"),
                LicenseServiceHelper.GetMobileLicense(Ctx, "t1"), LicenseServiceHelper.GetLicenseFile(Ctx, "p1"),
                LicenseServiceHelper.DeleteLicenseFile(Ctx, "p1"));
            // A refused result still has a value: the ISV product list is empty rather than null,
            // while the licence file value is null.
            Assert.Empty(LicenseServiceHelper.GetISVLicProduct(Ctx, "t1").Value);
            Assert.Null(LicenseServiceHelper.GetLicenseFile(Ctx, "p1").Value);
        }

        [Fact]
        public void MachineCodesAreComputedAndKeyChecksRefuse()
        {
            // The new machine code is the same on repeated calls. The high-availability code
            // changes when the backup URL changes.
            string code = MachineKeyServiceHelper.GetNewMachineKeyCode(Ctx).Value;
            Assert.Equal(code, MachineKeyServiceHelper.GetNewMachineKeyCode(Ctx).Value);
            Assert.NotEqual(MachineKeyServiceHelper.GetHighAvailabilityKeyCode(Ctx, "http://a", "http://b").Value, MachineKeyServiceHelper.GetHighAvailabilityKeyCode(Ctx, "http://a", "http://c").Value);
            // GetKeyCode fails until SetMachineKey has stored a code, and afterwards it returns
            // that code.
            Assert.False(MachineKeyServiceHelper.GetKeyCode(Ctx).Successful);
            Assert.True(MachineKeyServiceHelper.SetMachineKey(Ctx, code).Successful);
            Assert.Equal(code, MachineKeyServiceHelper.GetKeyCode(Ctx).Value);
            // The tenant id is taken from the data center created here (t9).
            ManagementCenterServiceHelper.CreateDataCenter(Ctx, new DataCenter { TenantId = "t9" }, new Kingdee.BOS.Install.Core.StartArg { InstallItem = new Kingdee.BOS.Install.Core.InstallItem { DataCenterIds = new List<string> { "999" } } });
            Assert.Equal("t9", MachineKeyServiceHelper.GetTenantId(Ctx));

            // Validation is refused even for the code just set. The signed and demo key codes are
            // null.
            Refused(MachineKeyServiceHelper.ValidateKeyCode(Ctx), MachineKeyServiceHelper.ValidateMCKeyCode(Ctx), MachineKeyServiceHelper.ValidateMachineKey(Ctx, code));
            Assert.Null(MachineKeyServiceHelper.GetSignedKeyCode(Ctx, "app"));
            Assert.Null(MachineKeyServiceHelper.GetDemoKeyCode(Ctx));
        }

        [Fact]
        public void ProductModelCallsRefuse()
        {
            var user = new LoggedOnUserInfo { UserId = 1, UserName = "ann" };
            var users = new List<LoggedOnUserInfo> { user };
            var query = new LoggedOnUserQueryPara();
            // Every listed product-model call is refused, including both KickOffUser overloads.
            Refused(P.GetProductModel(Ctx), P.GetProductCustomNameByTenantId(Ctx, "t1"), P.GetProductCustomName(Ctx), P.GetRequestId(Ctx),
                P.IsGenuine(Ctx), P.GetActitityCode(Ctx), P.HasBeenCMCloudValidated(Ctx), P.ValidateMCloudVInfo(Ctx, new JSONObject()),
                P.ValidateMCloudAInfo(Ctx, "a"), P.NeedContinueSend(Ctx, true), P.GetCloudValidatePara(Ctx), P.LoanByMobileDevice(Ctx, "app", new MobileDevice()),
                P.LoanByUser(Ctx, user, "p", "d"), P.ReturnByUser(Ctx, user, "p", "d"), P.SyncProductModel(Ctx, "host", new Dictionary<string, Dictionary<string, List<LoggedOnUserInfo>>>()),
                P.GetKickedOffUsers(Ctx, "host"), P.KickOffUser(Ctx, "tok", true), P.KickOffUser(Ctx, "tok", "p", "d"),
                P.CheckProductModelFileLegality(Ctx, "sig", new byte[1]), P.CheckMobileDevicesInfo(Ctx), P.GetSimpleProductInfo(Ctx), P.ValidateProductFail(Ctx),
                P.GetCurrentISVKDProduct(Ctx), P.RemoveRegUser(Ctx, "t1", "dc", new long[] { 1 }), P.AddLogging(Ctx, "t1", user), P.UpdateUserKickInfo(Ctx, "t1", new List<string> { "tok" }),
                P.RegisterUser(Ctx, users, "t1"), P.AntiDisableRegUser(Ctx, "t1", "dc", new long[] { 1 }), P.LoadLicRefInfo(Ctx, "code"), P.IsKDServiceEndDate(Ctx, true),
                P.ResetRegisterUser(Ctx, "dc", users, "t1"), P.IsLoggedIn(Ctx, "t1", user), P.CheckMobileProductModelFileLegality(Ctx, "sig", new byte[1]));
            // Refused results carry default values: false for the bool results and null for the
            // product model.
            Assert.False(P.IsGenuine(Ctx).Value);
            Assert.False(P.IsLoggedIn(Ctx, "t1", user).Value);
            Assert.Null(P.GetProductModel(Ctx).Value);
            // The calls that return plain values give false, an empty string or zero. The two
            // Reset calls return nothing and only have to not throw.
            Assert.False(P.IsPublicCloud(Ctx));
            Assert.False(P.ClearLicense(Ctx, "t1"));
            Assert.Equal("", P.ResetLic(Ctx, "t1"));
            Assert.Equal(0, P.GetUsedAmount(Ctx, "t1", "p", "d"));
            Assert.Equal(0, P.GetLoggedOnUsersCount(Ctx, query));
            P.ResetProductModel(Ctx);
            P.ResetRegUserByTenantId(Ctx, "t1");
            // Every user and logging query comes back empty.
            Assert.Empty(P.GetBusinessDomainUsers(Ctx, "t1", "p", "d"));
            Assert.Empty(P.GetBusinessDomainUsers(Ctx, "t1"));
            Assert.Empty(P.GetLoggedOnUsers(Ctx, "t1"));
            Assert.Empty(P.GetLoggings(Ctx, "t1"));
            Assert.Empty(P.GetAllLoggings(Ctx, "t1"));
            Assert.Empty(P.GetLoggedOnUsersByQueryPara(Ctx, query));
            Assert.Empty(P.GetLoggedOnUserListByQueryPara(Ctx, query));
        }

        [Fact]
        public void SmsQuotaIsUnpaidUntilATestAddsToIt()
        {
            // With no quota set, the count and the allowance are 0 and spending one message fails.
            Assert.Equal(0, SmsCountServiceHelper.GetSmsCount(Ctx, "t1"));
            Assert.Equal(0, SmsCountServiceHelper.GetPrepareSmsCount(Ctx, "t1", 5).AllowCount);
            Assert.False(SmsCountServiceHelper.SetSmsCount(Ctx, "t1", 1));

            // The quota is set through the management-center helper, and InitSmsInfo then reports
            // the same 10.
            ManagementCenterServiceHelper.SetSMSCount(Ctx, "t1", 10);
            Assert.Equal(10, SmsCountServiceHelper.InitSmsInfo(Ctx, new InitSmsModel { TenantId = "t1" }).SmsCount);
            // Preparing 4 of 10 allows all 4 without spending them; SetSmsCount then spends them,
            // leaving 6.
            Assert.Equal(4, SmsCountServiceHelper.GetPrepareSmsCount(Ctx, "t1", 4).AllowCount);
            Assert.True(SmsCountServiceHelper.SetSmsCount(Ctx, "t1", 4));
            // A request above what is left is capped: 9 asked with 6 left allows 6.
            Assert.Equal(6, SmsCountServiceHelper.GetPrepareSmsCount(Ctx, "t1", 9).AllowCount);
            // Spending 7 with only 6 left fails and leaves the count at 6.
            Assert.False(SmsCountServiceHelper.SetSmsCount(Ctx, "t1", 7));
            Assert.Equal(6, SmsCountServiceHelper.GetSmsCount(Ctx, "t1"));
            // The occurrence count stays 0 until SyncSequenceValueToOccurValue runs. After it, the
            // 4 spent and the total of 10 are reported.
            Assert.Equal(0, SmsCountServiceHelper.GetSyncToBusinessWebsiteInfo(Ctx, "t1", "db1").OccurCount);
            SmsCountServiceHelper.SyncSequenceValueToOccurValue(Ctx);
            var sync = SmsCountServiceHelper.GetSyncToBusinessWebsiteInfo(Ctx, "t1", "db1");
            Assert.Equal(4, sync.OccurCount);
            Assert.Equal(10, sync.TotalCount);
            // The manage center id is an empty string rather than null.
            Assert.Equal("", SmsCountServiceHelper.GetManageCenterId(Ctx));
        }
    }
}
