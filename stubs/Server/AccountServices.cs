// Stand-in MC server classes for IMachineKeyService, ISmsCountService and
// ICloudAccountAppService, not the real server. Machine codes are computed from this machine's
// name and are no licence keys; the key validations are the licence server's and refuse. The SMS
// quota is unpaid until ManagementCenterServiceHelper.SetSMSCount adds to it.
using System;
using System.Linq;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.ProductModel.Sms;

namespace StandIn.Server
{
    public class MachineKeyService : IMachineKeyService
    {
        public ResultInfo<string> GetHighAvailabilityKeyCode(Context ctx, string mc1ServerURL, string mc2ServerURL)
        {
            return new ResultInfo<string>("", ManagementCenterService.Code(Environment.MachineName + "|" + mc1ServerURL + "|" + mc2ServerURL), true);
        }

        public ResultInfo<string> GetNewMachineKeyCode(Context ctx)
        {
            return new ResultInfo<string>("", ManagementCenterService.Code(Environment.MachineName), true);
        }

        public ResultInfo SetMachineKey(Context ctx, string newMachineKey)
        {
            McStore.Data.MachineKey = newMachineKey;
            return new ResultInfo { Successful = true };
        }

        public ResultInfo<string> GetKeyCode()
        {
            string key = McStore.Data.MachineKey;
            return new ResultInfo<string>(key == null ? "No machine key has been set" : "", key, key != null);
        }

        public string GetSignedKeyCode(Context ctx, string appId)
        {
            return null;
        }

        public ResultInfo<string> ValidateKeyCode()
        {
            return Refusal.Result<string>();
        }

        public ResultInfo<string> ValidateMachineKey(Context ctx, string machineKey)
        {
            return Refusal.Result<string>();
        }

        public string GetDemoKeyCode()
        {
            return null;
        }

        public string GetTenantId()
        {
            return McStore.Data.Dc(McStore.McDataCenterId)?.Info.TenantId ?? "";
        }
    }

    public class SmsCountService : ISmsCountService
    {
        public SmsInitRltModel InitSmsInfo(Context ctx, InitSmsModel model)
        {
            return new SmsInitRltModel { TenantId = model.TenantId, SmsCount = GetSmsCount(ctx, model.TenantId) };
        }

        /// <summary>
        /// The quota left: bought less sent.
        /// </summary>
        public int GetSmsCount(Context ctx, string tenantId)
        {
            return McStore.Data.SmsQuota.Get(tenantId) - McStore.Data.SmsSent.Get(tenantId);
        }

        public bool SetSmsCount(Context ctx, string tenantId, int sendedCnt)
        {
            if (sendedCnt < 0 || sendedCnt > GetSmsCount(ctx, tenantId))
            {
                return false;
            }
            McStore.Data.SmsSent[tenantId] = McStore.Data.SmsSent.Get(tenantId) + sendedCnt;
            return true;
        }

        public PrepareSendSmsInfo GetPrepareSmsCount(Context ctx, string tenantId, int preSendCnt)
        {
            int left = GetSmsCount(ctx, tenantId);
            return new PrepareSendSmsInfo { TenantId = tenantId, AllowCount = Math.Max(0, Math.Min(preSendCnt, left)), LeftCount = left };
        }

        public void SyncSequenceValueToOccurValue(Context ctx)
        {
            foreach (var sent in McStore.Data.SmsSent)
            {
                McStore.Data.SmsOccurred[sent.Key] = sent.Value;
            }
        }

        public SmsCntInfoSync GetSyncToBusinessWebsiteInfo(Context ctx, string tenantId, string dbId)
        {
            return new SmsCntInfoSync { TenantId = tenantId, DbId = dbId, TotalCount = McStore.Data.SmsQuota.Get(tenantId), OccurCount = McStore.Data.SmsOccurred.Get(tenantId) };
        }

        public string GetManageCenterId(Context ctx)
        {
            return McStore.Data.Dc(McStore.McDataCenterId)?.Info.Id ?? "";
        }
    }

    public class CloudAccountAppService : ICloudAccountAppService
    {
        private static ResultInfo<JSONObject> Found(JSONObject app, string missing)
        {
            return new ResultInfo<JSONObject>(app == null ? "No account-service app for " + missing : "", app, app != null);
        }

        public ResultInfo<JSONObject> GetDbAccountServiceApp(Context ctx, string tenantId, string instanceId)
        {
            var app = McStore.Data.AccountApps.LastOrDefault(a => Equals(a.Get("TenantId"), tenantId) && Equals(a.Get("InstanceId"), instanceId));
            return Found(app, "tenant " + tenantId + ", instance " + instanceId);
        }

        public ResultInfo<JSONObject> CreateAccountServiceApp(Context ctx, JSONObject productInfoJsobj)
        {
            object product = productInfoJsobj.Get("ProductId");
            if (product == null)
            {
                return Found(null, "a product without ProductId");
            }
            var app = new JSONObject { { "AppId", McStore.Data.NextId("app") } };
            foreach (var field in productInfoJsobj)
            {
                app[field.Key] = field.Value;
            }
            McStore.Data.AccountApps.Add(app);
            return Found(app, null);
        }

        public ResultInfo<JSONObject> GetAccountServiceApp(Context ctx, JSONObject productIdJsobj)
        {
            object product = productIdJsobj.Get("ProductId");
            return Found(McStore.Data.AccountApps.LastOrDefault(a => Equals(a["ProductId"], product)), "product " + product);
        }

        public bool ResetTenantRegUser(Context ctx, string tenantId)
        {
            bool known = McStore.Data.Tenants.ContainsKey(tenantId) || McStore.Data.DcRegUsers.Any(u => u.TenantId == tenantId);
            McStore.Data.DcRegUsers.RemoveAll(u => u.TenantId == tenantId);
            return known;
        }
    }
}
