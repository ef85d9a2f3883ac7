// Stand-in MC server class for IMCDeployService, not the real server: it is one MC at the URL
// McStore.McUrl (a setting on this machine). Calls naming that URL answer from the MC's records;
// calls naming another URL answer as for an MC that can't be reached. CheckMachineKeyIsEffcient
// is the licence server's and refuses.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.ManageCenter;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.MC.Contracts;

namespace StandIn.Server
{
    public class MCDeployService : IMCDeployService
    {
        private static McStore Data
        {
            get { return McStore.Data; }
        }

        private static bool Own(string mcUrl)
        {
            return string.Equals(mcUrl?.TrimEnd('/'), McStore.McUrl.TrimEnd('/'), StringComparison.OrdinalIgnoreCase);
        }

        private static string Unreachable(IEnumerable<string> mcUrls)
        {
            var others = mcUrls.Where(u => !Own(u)).ToList();
            return others.Count == 0 ? null : "Cannot reach an MC at " + others[0];
        }

        /// <summary>
        /// Records what a synchronisation or offline call did; with isAsynced, answers a handle.
        /// </summary>
        private static ResultInfo<string> Record(string action, bool isAsynced, params string[] mcUrls)
        {
            string unreachable = Unreachable(mcUrls);
            if (unreachable != null)
            {
                return new ResultInfo<string>(unreachable, null, false);
            }
            Data.SyncLog.Add(action);
            if (!isAsynced)
            {
                return new ResultInfo<string>(action, action, true);
            }
            string handle = Data.NextId("sync");
            Data.SyncResults[handle] = new AsyncExecuteResult { Id = handle, Successful = true, Message = action };
            return new ResultInfo<string>(action, handle, true);
        }

        public AbstarctDataCenterInfo GetManagementDataCenterInfo(string mcUrl)
        {
            return Own(mcUrl) ? Data.Dc(McStore.McDataCenterId)?.Info : null;
        }

        public ResultInfo TestConnectIsMCUrl(string mcUrl)
        {
            return Own(mcUrl) ? Answer.Ok(mcUrl) : Answer.Fail(Unreachable(new[] { mcUrl }));
        }

        public MCDataCenterState GetManagementDataCenterState(string mcUrl)
        {
            return new MCDataCenterState { McUrl = mcUrl, Reachable = Own(mcUrl), OffLine = Data.OffLineUrls.Contains(mcUrl), DataCenterCount = Own(mcUrl) ? Data.DataCenters.Count : 0 };
        }

        public MCDataCenterState GetManagementDataCenterState()
        {
            return GetManagementDataCenterState(McStore.McUrl);
        }

        public ResultInfo<string> StartSynchronizationFromMasterMC(string mcUrl, string masterMCUrl, bool isAsynced)
        {
            string master = masterMCUrl ?? McStore.McUrl;
            return Record("Synchronized " + mcUrl + " from " + master, isAsynced, mcUrl, master);
        }

        public ResultInfo<string> SynchronizationMcInfoFromMCUrl(string mcUrl, bool isAsynced)
        {
            return Record("Synchronized MC info from " + mcUrl, isAsynced, mcUrl);
        }

        public ResultInfo<string> SetMCSiteIsOffLineFromDistributed(string mcUrl, string masterMCUrl, bool isAsynced)
        {
            var result = Record("Set " + mcUrl + " offline", isAsynced, mcUrl, masterMCUrl ?? McStore.McUrl);
            if (result.Successful)
            {
                Data.OffLineUrls.Add(mcUrl);
            }
            return result;
        }

        public ResultInfo<string> SetOffLineFromDistributed(string masterMCUrl, bool isAsynced)
        {
            return SetMCSiteIsOffLineFromDistributed(McStore.McUrl, masterMCUrl, isAsynced);
        }

        public AsyncExecuteResult GetAsyncSynchronizationResultFromMcUrl(string mcUrl, string handleId)
        {
            return Own(mcUrl) ? GetAsyncSynchronizationResult(handleId) : null;
        }

        public AsyncExecuteResult GetAsyncSynchronizationResult(string handleId)
        {
            return Data.SyncResults.Get(handleId);
        }

        public List<DeployNodeStateInfo> GetDeployNodeStateInfoList(Context mgCtx)
        {
            return Data.Sites.Values.Select(s => new DeployNodeStateInfo { SiteId = s.Site.Id, Name = s.Site.Name, HostNumber = s.Site.HostNumber, Running = s.Running }).ToList();
        }

        public ResultInfo ValidateMCDataCenterAccepted(string mcUrl1, string mcUrl2)
        {
            string unreachable = Unreachable(mcUrl2 == null ? new[] { mcUrl1 } : new[] { mcUrl1, mcUrl2 });
            return unreachable == null ? Answer.Ok() : Answer.Fail(unreachable);
        }

        public string GetManagementProductVer(string mcUrl)
        {
            return Own(mcUrl ?? McStore.McUrl) ? Data.Dc(McStore.McDataCenterId)?.PatchNo : null;
        }

        public ResultInfo IsMcAppHost(string hostId)
        {
            return MonitoringScheduleService.McAppHost(hostId);
        }

        public ResultInfo IsLocalAppHost(string hostId)
        {
            return Data.Sites.Values.Any(s => s.Site.HostNumber == hostId) ? Answer.Ok() : Answer.Fail("No site of this MC runs on " + hostId);
        }

        public ResultInfo<string> CheckVersionIsTheSame(string mc1ServerURL, string mc2ServerURL)
        {
            string unreachable = Unreachable(new[] { mc1ServerURL, mc2ServerURL });
            return new ResultInfo<string>(unreachable ?? "", unreachable == null ? GetManagementProductVer(mc1ServerURL) : null, unreachable == null);
        }

        public ResultInfo<string> CheckMachineKeyIsEffcient(string masterServerURL, string backupServerURL, string masterCode, string backupCode)
        {
            return Refusal.Result<string>();
        }

        public bool CheckMailSetting(Context ctx)
        {
            string address = Data.HAMonitor?.MailAddress;
            try
            {
                return !string.IsNullOrEmpty(address) && new MailAddress(address).Address == address;
            }
            catch (FormatException)
            {
                return false;
            }
        }

        public MCHighAvailabilitySetting GetHighAvailabilitySetting(Context mgCtx)
        {
            return Data.HighAvailability;
        }

        public void SaveHighAvailabilitySetting(Context ctx, string masterNode, string backupNode)
        {
            Data.HighAvailability = new MCHighAvailabilitySetting { MasterNode = masterNode, BackupNode = backupNode, Enabled = Data.HighAvailability?.Enabled == true };
        }

        public void SetHighAvailabilitySettingStatus(Context ctx, bool enable)
        {
            if (Data.HighAvailability != null)
            {
                Data.HighAvailability.Enabled = enable;
            }
        }

        public void SaveHAMonitorSetting(Context ctx, bool checkBoxMail, string monitoringCycle, string mailAddress, string mailSubject, string mailContent)
        {
            Data.HAMonitor = new MCHAMonitorSetting { SendMail = checkBoxMail, MonitoringCycle = monitoringCycle, MailAddress = mailAddress, MailSubject = mailSubject, MailContent = mailContent };
        }

        public MCHAMonitorSetting GetHAMonitorSetting(Context ctx)
        {
            return Data.HAMonitor;
        }

        public ResultInfo<List<AppServerHost>> GetAllAppServerHostsFromMC(string mcUrl)
        {
            if (!Own(mcUrl))
            {
                return new ResultInfo<List<AppServerHost>>(Unreachable(new[] { mcUrl }), null, false);
            }
            var hosts = Data.Sites.Values.GroupBy(s => s.Site.HostNumber).Select(g => new AppServerHost { HostId = g.Key, SiteIds = g.Select(s => s.Site.Id).ToList() });
            return new ResultInfo<List<AppServerHost>>("", hosts.ToList(), true);
        }

        public void UpdateCache(string mcUrl, List<McUpdateCacheItem> upCacheItems)
        {
            if (Own(mcUrl))
            {
                Data.CacheUpdates.AddRange(upCacheItems);
            }
        }

        public void UpdateCache(List<McUpdateCacheItem> upCacheItems)
        {
            UpdateCache(McStore.McUrl, upCacheItems);
        }

        private static ResultInfo Scheduler(string kind)
        {
            Data.SchedulerRuns.Add(kind);
            return Answer.Ok(Data.SchedulerRuns.Count(r => r == kind) + " " + kind);
        }

        public ResultInfo NoticeTimerTaskSchedulerRun()
        {
            return Scheduler("notices");
        }

        public ResultInfo TimerTaskSchedulerRun()
        {
            return Scheduler("runs");
        }
    }
}
