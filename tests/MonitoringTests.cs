/*
 * Exercises the monitoring, database-performance, environment-detection, health-centre report,
 * schedule and upload-queue service helpers through xUnit facts. Collect posts one monitoring
 * sample, with every figure derived from its host, minute and cpu arguments, so many asserts are
 * plain arithmetic on those arguments. Some facts also use the management-centre helper to save
 * data centres or register sites that the monitoring calls then read. Later calls in a fact read
 * state that earlier calls stored, so statement order within each fact matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.Core;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.ServiceHelper;
using Kingdee.BOS.MC.ServiceHelper.HealthCenter;
using Kingdee.BOS.Util;
using Newtonsoft.Json.Linq;
using StandIn.Server;
using Xunit;

namespace Tests
{
    public class MonitoringTests : ServerTest
    {
        /// <summary>
        /// Base time for every sample: Collect places a sample at T0 plus its minute, and the
        /// database windows below are measured from it.
        /// </summary>
        private static readonly DateTime T0 = new DateTime(2026, 3, 1, 8, 0, 0);

        /// <summary>
        /// Derives each figure from cpu and minute: memory cpu + 10, disk read cpu × 2, disk write
        /// cpu × 3, temp-table count minute and space minute × 100. The task id is fixed at 7.
        /// Tables T_A (300 KB data, 100 KB index) and T_B (900 KB data, no index) and SQL q1
        /// (CpuTime cpu, 5 reads) and q2 (CpuTime 1, 7 reads) are fixed. The time passed as third
        /// argument is five minutes after the collect time, and dcIds ties the sample to those data
        /// centres.
        /// </summary>
        private void Collect(string host, int minute, int cpu, params string[] dcIds)
        {
            MonitoringServiceHelper.MonitorCollected(Ctx, new MonitorInfo
            {
                HostId = host, HostType = 1, CollectTime = T0.AddMinutes(minute), CpuUsage = cpu, MemoryUsage = cpu + 10, DiskReadKBPS = cpu * 2, DiskWriteKBPS = cpu * 3, DiskInfo = "C: " + cpu,
                DBServer = "db1", DBName = "AIS", TaskId = 7, TempTableCount = minute, TempTableSpace = minute * 100,
                Tables = { new TableStat { TableName = "T_A", DataKB = 300, IndexKB = 100 }, new TableStat { TableName = "T_B", DataKB = 900, IndexKB = 0 } },
                Sqls = { new SqlStat { TableName = "T_A", Id = "q1", EcpId = "e1", CpuTime = cpu, Reads = 5 }, new SqlStat { TableName = "T_B", Id = "q2", EcpId = "e1", CpuTime = 1, Reads = 7 } }
            }, T0.AddMinutes(minute + 5), dcIds);
        }

        [Fact]
        public void DatabasePerformanceTablesAnswerFromCollectedSamples()
        {
            // Two samples for h1, at minute 0 with cpu 40 and at minute 10 with cpu 60.
            Collect("h1", 0, 40);
            Collect("h1", 10, 60);

            // The window runs from minute 5 to minute 20, so only the minute-10 sample falls in it
            // and its temp-table count is 10.
            var temp = DBPerformanceServiceHelper.GetTempTableDetectionResult(Ctx, "db1", "AIS", T0.AddMinutes(5), T0.AddMinutes(20));
            Assert.Equal(10, temp.Rows.Cast<System.Data.DataRow>().Single()["TempTableCount"]);
            Assert.Equal(0, DBPerformanceServiceHelper.GetTempTableDetectionResult(Ctx, "db2", "AIS", T0, T0.AddHours(1)).Rows.Count);
            // T_B is larger than T_A in every sample, 900 KB against 400 KB, and comes first.
            Assert.Equal("T_B", DBPerformanceServiceHelper.GetDiskUsingDetectionResult(Ctx, "db1", "AIS", T0, T0.AddHours(1)).Rows[0]["TableName"]);
            // 100 is q1's CpuTime summed over both samples, 40 + 60.
            Assert.Equal(100L, DBPerformanceServiceHelper.GetSqlCuptTimeResult(Ctx, 7, 1).Rows[0]["CpuTime"]);
            Assert.Equal(102L, DBPerformanceServiceHelper.GetSqlCuptTimeResult(Ctx, 7, 3).Rows[0]["CpuTime"]);
            Assert.Equal(24L, DBPerformanceServiceHelper.GetSqlIoStatsResult(Ctx, 7, 1).Rows[0]["Reads"]);
            Assert.Equal(2, DBPerformanceServiceHelper.GetSqlIoStatsResult(Ctx, 7, 2).Rows.Count);
            Assert.Equal(100L, DBPerformanceServiceHelper.GetTableDiskSpaceUsingResult(Ctx, 7).Rows[0]["IndexKB"]);
            // 25.0 is T_A's index share: 100 KB index over its 300 + 100 KB total, times 100.
            Assert.Equal(25.0, DBPerformanceServiceHelper.GetTableIndexPercentResult(Ctx, 7).Rows[0]["IndexPercent"]);
            // No sample was collected with task id 8, so no rows are returned.
            Assert.Equal(0, DBPerformanceServiceHelper.GetTableIndexPercentResult(Ctx, 8).Rows.Count);
        }

        [Fact]
        public void DccHoldsSentDataUntilTheCacheIsRefreshed()
        {
            // A sent id counts as connected, as the string "True", until RefreshCache clears what
            // was held.
            Assert.True(DCCConnectorServiceHelper.SendToDCC(Ctx, new CollectedData { Id = "c1", Content = "cpu=3" }).Successful);
            Assert.Equal("True", DCCConnectorServiceHelper.IsConnectToDCC(Ctx, "c1"));
            Assert.Equal("False", DCCConnectorServiceHelper.IsConnectToDCC(Ctx, "c2"));
            DCCConnectorServiceHelper.RefreshCache(Ctx);
            Assert.Equal("False", DCCConnectorServiceHelper.IsConnectToDCC(Ctx, "c1"));
        }

        [Fact]
        public void EnvironmentRepairSetsRightWhatDetectFoundWrong()
        {
            // The stored data centre has ReadCommittedSnapshot OFF, which the detection below must
            // report as failed; the list passes only the id.
            ManagementCenterServiceHelper.SaveBizDataCenter(Ctx, new DataCenter { Id = "a", ReadCommittedSnapshot = "OFF" });
            var dcs = new List<IDataCenterInfo> { new DataCenter { Id = "a" } };

            Assert.Equal(2, EnvironmentDetectServiceHelper.GetDataCenterDetectionItems(Ctx, dcs[0]).Count);
            // A null item list runs every detection item, here the two counted above.
            var found = EnvironmentDetectServiceHelper.Detect(Ctx, dcs, null).ToDictionary(r => r.ItemCode, r => r.Passed);
            Assert.False(found["ReadCommittedSnapshot"]);
            Assert.True(found["SitesRunning"]);
            // The asynchronous repair returns a job id, whose result and progress are read below.
            string job = EnvironmentDetectServiceHelper.AsyncRepair(Ctx, dcs, new List<string> { "ReadCommittedSnapshot" });
            Assert.True(EnvironmentDetectServiceHelper.GetDetectionAnsycResult(Ctx, job).RepairResults.Single().Repaired);
            Assert.Equal(100, EnvironmentDetectServiceHelper.GetAsyncProgressBarRate(Ctx, job, "ReadCommittedSnapshot"));
            // SitesRunning was not in the repair list, so its progress stays 0.
            Assert.Equal(0, EnvironmentDetectServiceHelper.GetAsyncProgressBarRate(Ctx, job, "SitesRunning"));
            // Once the repair has run, a synchronous repair of all items finds nothing left to
            // repair.
            Assert.False(EnvironmentDetectServiceHelper.Repair(Ctx, dcs, null).Any(r => r.Repaired));
            string check = EnvironmentDetectServiceHelper.AsyncDetect(Ctx, dcs, null);
            Assert.True(EnvironmentDetectServiceHelper.GetDetectionAnsycResult(Ctx, check).DetectResults.All(r => r.Passed));
            // An unknown job id gives a null result.
            Assert.Null(EnvironmentDetectServiceHelper.GetDetectionAnsycResult(Ctx, "nope"));
        }

        [Fact]
        public void HostViewAnswersFromTheLastSampleAndTheWarnings()
        {
            // h1 has two samples and h2 one; the per-host figures below come from each host's
            // latest sample.
            Collect("h1", 0, 40);
            Collect("h1", 10, 60);
            Collect("h2", 5, 20);
            MonitorWarnMessageServiceHelper.AddAppHOSTMessag(Ctx, "h1", 2, "disk full", 1);
            MonitorWarnMessageServiceHelper.AddMessag(Ctx, 1, "slow", 1, 9);

            Assert.Equal(new[] { "h1", "h2" }, DeployViewServiceHelper.GetAppHostNodes(Ctx).Select(n => n.HostId));
            // 70 is h1's latest cpu 60 plus 10; the disk write 180 below is 60 × 3.
            Assert.Equal(70, DeployViewServiceHelper.GetMemoryUsageByHostID(Ctx, "h1"));
            Assert.Equal(60, DeployViewServiceHelper.GetCPUUsageByHostID(Ctx, "h1"));
            Assert.Equal(180, DeployViewServiceHelper.GetDiskWriteKBPS(Ctx, "h1"));
            // h2's single sample has cpu 20, so disk read is 20 × 2 = 40.
            Assert.Equal(40, DeployViewServiceHelper.GetDiskReadKBPS(Ctx, "h2"));
            Assert.Equal("C: 60", DeployViewServiceHelper.GetDiskInfo(Ctx, "h1"));
            // A host with no samples gives 0, not an error.
            Assert.Equal(0, DeployViewServiceHelper.GetCPUUsageByHostID(Ctx, "h3"));
            // One warning was added with each of the integer codes 2 and 1, so each key has a
            // count of 1.
            Assert.Equal(new Dictionary<int, int> { { 2, 1 }, { 1, 1 } }, DeployViewServiceHelper.GetWaringCount(Ctx));
            Assert.Equal("slow", ((JSONObject)DeployViewServiceHelper.GetWarnMsg(Ctx, 1).Single())["Content"]);
            Assert.Equal(1, DeployViewServiceHelper.GetNodeHeadData(Ctx, "h1", 1)["WarnCount"]);
            Assert.Empty(DeployViewServiceHelper.GetNodeHeadData(Ctx, "h1", 2));
        }

        [Fact]
        public void ReportsKeepTheirFilesContentAndStatus()
        {
            // Each report gets its own id; the async job creates another report, whose id is read
            // later from the job status.
            string rpt = HealthCenterReportServiceHelper.CreateReport(Ctx, new Dictionary<string, object> { { "dc", "a" } });
            string job = HealthCenterReportServiceHelper.AsyncCreateReportInJob(Ctx, new Dictionary<string, object>());
            HealthCenterReportServiceHelper.AddReportFiles(Ctx, rpt, "m.zip", new List<string> { "p1.zip", "p2.zip" });
            HealthCenterReportServiceHelper.AddRptDataContent(Ctx, rpt, new JSONObject { { "cpu", 5 }, { "mem", 7 } });
            HealthCenterReportServiceHelper.UpdateRptStatus(Ctx, rpt, 2);
            HealthCenterReportServiceHelper.UpdateUplaodStatus(Ctx, rpt, "cloud9");

            // The job's status Value is that job's report id, which must differ from the report
            // created directly.
            string jobRpt = HealthCenterReportServiceHelper.GetReportJobStatus(Ctx, job).Value;
            Assert.NotEqual(rpt, jobRpt);
            // Report file ids follow creation order: the direct report has 1 and the job's report
            // 2.
            Assert.Equal(2, HealthCenterReportServiceHelper.GetReportFileId(Ctx, jobRpt));
            Assert.False(HealthCenterReportServiceHelper.GetReportJobStatus(Ctx, "job0").Successful);
            // The boolean chooses between the main file and the part files added with it.
            Assert.Equal(new[] { "m.zip" }, HealthCenterReportServiceHelper.GetReportFiles(Ctx, rpt, true));
            Assert.Equal(new[] { "p1.zip", "p2.zip" }, HealthCenterReportServiceHelper.GetReportFiles(Ctx, rpt, false));
            Assert.Equal(7, HealthCenterReportServiceHelper.GetRptDataContent(Ctx, rpt)["mem"]);
            Assert.Equal(1, HealthCenterReportServiceHelper.GetReportFileId(Ctx, rpt));
            // The dictionary's keys filter the returned Content, so only "cpu" of the stored cpu
            // and mem is kept.
            var online = JObject.Parse(HealthCenterReportServiceHelper.GetOnlieRpt(Ctx, rpt, new Dictionary<string, string> { { "cpu", "" } }).Value);
            Assert.Equal(2, (int)online["Status"]);
            Assert.Equal("cloud9", (string)online["CloudId"]);
            Assert.Equal(new[] { "cpu" }, ((JObject)online["Content"]).Properties().Select(p => p.Name));
            // The job's report had no content, status or upload calls made for it, and fetching it
            // online is unsuccessful.
            Assert.False(HealthCenterReportServiceHelper.GetOnlieRpt(Ctx, jobRpt).Successful);
        }

        [Fact]
        public void ReportUploadChecksRefuse()
        {
            string rpt = HealthCenterReportServiceHelper.CreateReport(Ctx, new Dictionary<string, object>());
            // The general upload check, the per-report check and the background upload are each
            // expected to fail with the licence refusal message.
            foreach (var result in new[] { HealthCenterReportServiceHelper.CheckCanUpLoadReport(Ctx), HealthCenterReportServiceHelper.CheckReportIdCanUpLoad(Ctx, rpt), HealthCenterReportServiceHelper.UploadReortToCloudInBackgroud(Ctx, rpt) })
            {
                Assert.False(result.Successful);
                Assert.Contains("licence server refuses", result.Message);
            }
        }

        [Fact]
        public void WarningMessagesNewestFirstPerHost()
        {
            // Each add returns a new message id, so the two ids must differ.
            int first = MonitorWarnMessageServiceHelper.AddMessag(Ctx, 1, "a", 1, 9);
            int second = MonitorWarnMessageServiceHelper.AddAppHOSTMessag(Ctx, "h1", 2, "b", 1);
            MonitorWarnMessageServiceHelper.AddAppHOSTMessag(Ctx, "h1", 3, "c", 1);

            Assert.NotEqual(first, second);
            // Messages come back newest first: of a, b and c, the latest two are c then b.
            Assert.Equal(new object[] { "c", "b" }, MonitorWarnMessageServiceHelper.GetTopMessags(Ctx, 2, 0).Select(m => m["Content"]));
            Assert.Equal(new object[] { "c" }, MonitorWarnMessageServiceHelper.GetHOSTTopMessags(Ctx, "h1", 1, 0).Select(m => m["Content"]));
            // Only three messages exist; passing 1 rather than 0 as the last argument returns
            // none, though five are allowed.
            Assert.Empty(MonitorWarnMessageServiceHelper.GetTopMessags(Ctx, 5, 1));
        }

        [Fact]
        public void ParametersAreGlobalOrPerHost()
        {
            // Saves global parameters; the list below adds a host-specific Interval for h1 only.
            MonitoringParameterServiceHelper.Save(Ctx, new Dictionary<string, string> { { "Interval", "30" }, { "Mode", "abc" } });
            MonitoringParameterServiceHelper.Save(Ctx, new List<ParameterInfo> { new ParameterInfo { HostId = "h1", Key = "Interval", Value = "10" } });

            Assert.Equal("30", MonitoringParameterServiceHelper.GetParameters(Ctx)["Interval"]);
            // h1's own Interval, 10, takes precedence over the global 30, while Mode, set only
            // globally, still reads "abc" for h1.
            Assert.Equal("10", MonitoringParameterServiceHelper.GetParameters(Ctx, "h1")["Interval"]);
            Assert.Equal("abc", MonitoringParameterServiceHelper.GetParameters(Ctx, "h1")["Mode"]);
            Assert.Equal("10", MonitoringParameterServiceHelper.GetParameterEntiys(Ctx, "h1", new[] { "Interval" }).Single().Value);
            // h2 has no parameters of its own, so it gets both global entries.
            Assert.Equal(2, MonitoringParameterServiceHelper.GetParameterEntiys(Ctx, "h2").Count);
            Assert.Equal(30, MonitoringParameterServiceHelper.GetValue<int>(Ctx, "Interval"));
            Assert.Equal(0, MonitoringParameterServiceHelper.GetValue<int>(Ctx, "Missing"));
            // GetValue converts the stored string, so "abc" cannot become an int and throws
            // FormatException; a missing key gives 0.
            Assert.Throws<FormatException>(() => MonitoringParameterServiceHelper.GetValue<int>(Ctx, "Mode"));
            // None of the parameter calls above should have opened a service through
            // ServiceFactory.
            Assert.Equal(0, ServiceFactory.OpenCount);
        }

        [Fact]
        public void SchedulesRunWhenTheirHostIsTriggered()
        {
            var schedule = new Schedule { Id = "s1", HostId = "h1", Name = "collect" };
            // The helper keeps this Schedule instance; RunCount and LastFinishTime are later read
            // from the same object.
            Assert.True(MonitoringScheduleServiceHelper.UpdateScheduleRunOut(Ctx, schedule));
            // Before h1 signs in under tag1, the timer trigger fails and the tag has no schedules
            // ("[]").
            Assert.False(MonitoringScheduleServiceHelper.TimerTriggerMC(Ctx, "h1", "tag1").Successful);
            Assert.Equal("[]", MonitoringScheduleServiceHelper.GetScheduleInfoListJSONByTag(Ctx, "tag1", "h1"));
            MonitoringScheduleServiceHelper.AppHostSign(Ctx, "h1", "tag1");

            Assert.True(MonitoringScheduleServiceHelper.SignedIsEnabled(Ctx, "h1", "tag1").Successful);
            // The extra argument 2 makes the same signed-in check fail.
            Assert.False(MonitoringScheduleServiceHelper.SignedIsEnabled(Ctx, "h1", "tag1", 2).Successful);
            Assert.Equal("collect", (string)JArray.Parse(MonitoringScheduleServiceHelper.GetScheduleInfoListJSONByTag(Ctx, "tag1", "h1"))[0]["Name"]);
            Assert.Equal("s1", (string)JArray.Parse(MonitoringScheduleServiceHelper.GetScheduleListJson(Ctx, "h1"))[0]["Id"]);
            Assert.Empty(MonitoringScheduleServiceHelper.GetScheduleList(Ctx, "h2"));
            Assert.Equal("1 schedules due", MonitoringScheduleServiceHelper.TimerTriggerMC(Ctx, "h1", "tag1").Message);
            Assert.Equal("1 schedules ran", MonitoringScheduleServiceHelper.TimerTaskSchedulerRun(Ctx).Message);
            // A second scheduler run finds no schedule due, because the first run handled the one
            // schedule.
            Assert.Equal("0 schedules ran", MonitoringScheduleServiceHelper.TimerTaskSchedulerRun(Ctx).Message);
            Assert.Equal("Ran collect x", MonitoringScheduleServiceHelper.Run(Ctx, "{\"Id\":\"s1\"}", new[] { "x" }).Message);
            // An id with no schedule, s9, fails to run.
            Assert.False(MonitoringScheduleServiceHelper.Run(Ctx, "{\"Id\":\"s9\"}", null).Successful);
            Assert.True(MonitoringScheduleServiceHelper.UpdateScheduleRunFinish(Ctx, "{\"Id\":\"s1\",\"LastFinishTime\":\"2026-03-01T09:00:00\"}"));
            // 2 counts the scheduler run and the direct Run above; LastFinishTime is parsed from
            // the JSON.
            Assert.Equal(2, schedule.RunCount);
            Assert.Equal(new DateTime(2026, 3, 1, 9, 0, 0), schedule.LastFinishTime);
            // h1 is an MC app host only once a site with IsMC true and HostNumber h1 is
            // registered.
            Assert.False(MonitoringScheduleServiceHelper.IsMcAppHost(Ctx, "h1").Successful);
            ManagementCenterServiceHelper.RegistBusinessAppServer(Ctx, new KDSite { IsMC = true, HostNumber = "h1" });
            Assert.True(MonitoringScheduleServiceHelper.IsMcAppHost(Ctx, "h1").Successful);
        }

        [Fact]
        public void MonitoringSchemesSwitchAndJob()
        {
            ManagementCenterServiceHelper.SaveBizDataCenter(Ctx, new DataCenter { Id = "a" });
            // The scheme names "a" and "zz", but only "a" has been saved, so only "a" comes back
            // from GetDataCenterInfos.
            McStore.Data.Schemes.Add(new MonitoringSchemeInfo { Name = "db", Category = 1, TagId = "tag1", DataCenterIds = { "a", "zz" }, Parameters = { new ParameterInfo { Key = "k", Value = "v" } } });
            // A sample at minute 3 tied to "a" gives it a temp-table count of 3, read back below
            // as the string "3".
            Collect("h1", 3, 10, "a");

            Assert.Equal("db", MonitoringServiceHelper.GetAllSchemeInfo(Ctx, 1, "tag1").Single().Name);
            Assert.Empty(MonitoringServiceHelper.GetAllSchemeInfo(Ctx, 2, "tag1"));
            Assert.Equal(new[] { "a" }, MonitoringServiceHelper.GetDataCenterInfos(Ctx, 1, "tag1").Select(d => d.Id));
            Assert.Equal("v", MonitoringServiceHelper.GetParameterInfos(Ctx, 1, "tag1")["db"].Single().Value);
            // The tag's schemes are not returned for h1 until h1 signs in under that tag.
            Assert.Empty(MonitoringServiceHelper.GetAllSchemeInfoByTag(Ctx, "tag1", 1, "h1"));
            Assert.Equal("tag1", MonitoringServiceHelper.AppHostSign(Ctx, "h1", "tag1").Value);
            Assert.Single(MonitoringServiceHelper.GetAllSchemeInfoByTag(Ctx, "tag1", 1, "h1"));
            Assert.Equal("3", ManagementCenterServiceHelper.GetTempTableCount(new DataCenter { Id = "a" }));

            Assert.False(MonitoringServiceHelper.IsEnabled(Ctx));
            MonitoringServiceHelper.SetEnable(Ctx, null);
            Assert.Equal("Enabled", MonitoringServiceHelper.GetEnableStatus(Ctx).Value);
            MonitoringServiceHelper.SetUnEnable(Ctx, null);
            Assert.False(MonitoringServiceHelper.IsEnabled(Ctx));
            // Stopping fails when no job is running; starting with data-centre ids succeeds, and
            // then stopping succeeds.
            Assert.False(MonitoringServiceHelper.TryStopJob(Ctx).Successful);
            Assert.True(MonitoringServiceHelper.TryStartJob(Ctx, new[] { "a" }).Successful);
            Assert.False(MonitoringServiceHelper.TryStartJob(Ctx, null).Successful);
            Assert.True(MonitoringServiceHelper.TryStopJob(Ctx).Successful);
        }

        [Fact]
        public void UploadQueueHandsLockedEntriesOutOnce()
        {
            // Queues three entries from a JSON array; the returned ids follow the input order, two
            // for h1 and one for h2.
            var ids = JArray.Parse(UploadDataServiceHelper.SendUpCloudData(Ctx, "[{\"HostId\":\"h1\",\"Plugin\":\"cpu\"},{\"HostId\":\"h1\",\"Plugin\":\"disk\"},{\"HostId\":\"h2\",\"Plugin\":\"cpu\"}]")).Select(i => (string)i).ToArray();
            // The task key is the three arguments joined with colons.
            Assert.Equal("dc1:web1:/k3", UploadDataServiceHelper.StartSendCloudDataTask(Ctx, new[] { "dc1", "web1", "/k3" }));
            Assert.Equal(new[] { "cpu", "disk" }, UploadDataServiceHelper.GetAllPluginInfos(Ctx, "h1").Select(p => p.PluginName));

            // Each call locks and returns at most two unlocked entries: the first two, then the
            // remaining one, then none.
            var first = JArray.Parse(UploadDataServiceHelper.GetUpCloudDatasAndLock(Ctx, 2));
            var second = JArray.Parse(UploadDataServiceHelper.GetUpCloudDatasAndLock(Ctx, 2));
            Assert.Equal(ids.Take(2), first.Select(e => (string)e["Id"]));
            Assert.Equal(new[] { ids[2] }, second.Select(e => (string)e["Id"]));
            Assert.Empty(JArray.Parse(UploadDataServiceHelper.GetUpCloudDatasAndLock(Ctx, 2)));
            // ids[0] is finished and ids[1] unlocked, while ids[2] stays locked, so the next call
            // returns ids[1] alone.
            Assert.True(UploadDataServiceHelper.UpdateSendDataFinish(Ctx, new[] { ids[0] }).Successful);
            UploadDataServiceHelper.UpdateSendDataUnLock(Ctx, new[] { ids[1] });
            Assert.Equal(new[] { ids[1] }, JArray.Parse(UploadDataServiceHelper.GetUpCloudDatasAndLock(Ctx, 5)).Select(e => (string)e["Id"]));
        }
    }
}
