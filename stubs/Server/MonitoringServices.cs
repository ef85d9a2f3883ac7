// Stand-in MC server classes for monitoring (IMonitoringService, IMonitoringScheduleService,
// IMonitoringParameterService, IMonitorWarnMessageService, IDeployViewService and
// IDBPerformanceService), not the real server: host metrics and database statistics answer from
// the MonitorInfo samples that agents reported through MonitorCollected.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.Core;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.Contracts.HealthCenter;
using Kingdee.BOS.Orm.DataEntity;
using Kingdee.BOS.Util;
using Newtonsoft.Json;

namespace StandIn.Server
{
    public class MonitoringService : IMonitoringService
    {
        private static McStore Data
        {
            get { return McStore.Data; }
        }

        public static ResultInfo<string> Sign(string hostId, string sign, int level)
        {
            Data.HostSigns[hostId] = Tuple.Create(sign, level);
            return new ResultInfo<string>("", sign, true);
        }

        public static bool IsSigned(string hostId, string sign)
        {
            return sign != null && Data.HostSigns.Get(hostId)?.Item1 == sign;
        }

        private static IEnumerable<MonitoringSchemeInfo> Schemes(int category, string tagId)
        {
            return Data.Schemes.Where(s => s.Category == category && s.TagId == tagId);
        }

        public List<MonitoringSchemeInfo> GetAllSchemeInfo(int category, string tagId)
        {
            return Schemes(category, tagId).ToList();
        }

        public List<AbstarctDataCenterInfo> GetDataCenterInfos(int category, string tagId)
        {
            return Schemes(category, tagId).SelectMany(s => s.DataCenterIds).Distinct().Select(id => Data.Dc(id)?.Info).Where(i => i != null).ToList();
        }

        public Dictionary<string, List<ParameterInfo>> GetParameterInfos(int category, string tagId)
        {
            return Schemes(category, tagId).ToDictionary(s => s.Name, s => s.Parameters);
        }

        public ResultInfo<string> AppHostSign(string hostId, string sign, int level)
        {
            return Sign(hostId, sign, level);
        }

        public List<MonitoringSchemeInfo> GetAllSchemeInfoByTag(string sign, int category, string hostId)
        {
            return IsSigned(hostId, sign) ? GetAllSchemeInfo(category, sign) : new List<MonitoringSchemeInfo>();
        }

        public void MonitorCollected(MonitorInfo monitorInfo, DateTime nextTime, string[] dataCenterIds)
        {
            Data.Samples.Add(monitorInfo);
            Data.NextCollectTimes[monitorInfo.HostId] = nextTime;
            foreach (DcRecord record in (dataCenterIds ?? new string[0]).Select(Data.Dc).Where(r => r != null))
            {
                record.TempTableCount = monitorInfo.TempTableCount;
                record.TempTableSpace = monitorInfo.TempTableSpace;
            }
        }

        public ResultInfo SetUnEnable(object[] args)
        {
            Data.MonitoringEnabled = false;
            return Answer.Ok("Disabled");
        }

        public ResultInfo SetEnable(object[] args)
        {
            Data.MonitoringEnabled = true;
            return Answer.Ok("Enabled");
        }

        public ResultInfo<string> GetEnableStatus()
        {
            return new ResultInfo<string>("", Data.MonitoringEnabled ? "Enabled" : "Disabled", true);
        }

        public bool IsEnabled()
        {
            return Data.MonitoringEnabled;
        }

        public ResultInfo TryStartJob(string[] args)
        {
            if (Data.MonitoringJob != null)
            {
                return Answer.Fail("The monitoring job is running already");
            }
            Data.MonitoringJob = args ?? new string[0];
            return Answer.Ok("Started");
        }

        public ResultInfo TryStopJob()
        {
            if (Data.MonitoringJob == null)
            {
                return Answer.Fail("The monitoring job is not running");
            }
            Data.MonitoringJob = null;
            return Answer.Ok("Stopped");
        }
    }

    public class MonitoringScheduleService : IMonitoringScheduleService
    {
        private static McStore Data
        {
            get { return McStore.Data; }
        }

        private static Schedule Named(string scheduleInfoJson)
        {
            return Data.Schedules.Get(JsonConvert.DeserializeObject<Schedule>(scheduleInfoJson).Id);
        }

        public bool UpdateScheduleRunOut(Schedule schedule)
        {
            Data.Schedules[schedule.Id] = schedule;
            return true;
        }

        public List<Schedule> GetScheduleList(string hostId)
        {
            return Data.Schedules.Values.Where(s => s.HostId == hostId).ToList();
        }

        public string GetScheduleListJson(string hostId)
        {
            return JsonConvert.SerializeObject(GetScheduleList(hostId));
        }

        public bool UpdateScheduleRunFinish(string scheduleInfoJson)
        {
            Schedule schedule = Named(scheduleInfoJson);
            if (schedule != null)
            {
                schedule.LastFinishTime = JsonConvert.DeserializeObject<Schedule>(scheduleInfoJson).LastFinishTime;
            }
            return schedule != null;
        }

        public ResultInfo Run(string scheduleInfoJson, string[] args)
        {
            Schedule schedule = Named(scheduleInfoJson);
            if (schedule == null)
            {
                return Answer.Fail("No such schedule: " + scheduleInfoJson);
            }
            schedule.RunCount++;
            return Answer.Ok(("Ran " + schedule.Name + " " + string.Join(" ", args ?? new string[0])).Trim());
        }

        public ResultInfo<string> AppHostSign(string hostId, string sign, int level)
        {
            return MonitoringService.Sign(hostId, sign, level);
        }

        public string GetScheduleInfoListJSONByTag(string sign, string hostId)
        {
            return MonitoringService.IsSigned(hostId, sign) ? GetScheduleListJson(hostId) : "[]";
        }

        public ResultInfo IsMcAppHost(string hostId)
        {
            return McAppHost(hostId);
        }

        /// <summary>
        /// Whether a site of the MC itself runs on the host.
        /// </summary>
        public static ResultInfo McAppHost(string hostId)
        {
            bool mc = Data.Sites.Values.Any(s => s.Site.IsMC && s.Site.HostNumber == hostId);
            return mc ? Answer.Ok() : Answer.Fail("Host " + hostId + " runs no MC site");
        }

        public ResultInfo<string> SignedIsEnabled(string hostId, string sign, int level)
        {
            bool enabled = MonitoringService.IsSigned(hostId, sign) && Data.HostSigns[hostId].Item2 == level;
            return new ResultInfo<string>(enabled ? "" : "Host " + hostId + " is not signed " + sign + " at level " + level, sign, enabled);
        }

        public ResultInfo TimerTriggerMC(string hostId, string sign)
        {
            if (!MonitoringService.IsSigned(hostId, sign))
            {
                return Answer.Fail("Host " + hostId + " is not signed " + sign);
            }
            var due = GetScheduleList(hostId);
            due.ForEach(s => s.Due = true);
            return Answer.Ok(due.Count + " schedules due");
        }

        public ResultInfo TimerTaskSchedulerRun()
        {
            var due = Data.Schedules.Values.Where(s => s.Due).ToList();
            due.ForEach(s =>
            {
                s.Due = false;
                s.RunCount++;
            });
            return Answer.Ok(due.Count + " schedules ran");
        }
    }

    public class MonitoringParameterService : IMonitoringParameterService
    {
        private static McStore Data
        {
            get { return McStore.Data; }
        }

        public Dictionary<string, string> GetParameters(Context ctx)
        {
            return new Dictionary<string, string>(Data.GlobalParameters);
        }

        /// <summary>
        /// The global parameters, overridden by the host's own.
        /// </summary>
        public Dictionary<string, string> GetParameters(Context ctx, string hostid)
        {
            var parameters = GetParameters(ctx);
            foreach (var own in Data.HostParameters.Get(hostid) ?? new Dictionary<string, string>())
            {
                parameters[own.Key] = own.Value;
            }
            return parameters;
        }

        public List<ParameterInfo> GetParameterEntiys(Context ctx, string hostid, string[] keys)
        {
            return GetParameters(ctx, hostid).Where(p => keys == null || keys.Contains(p.Key)).Select(p => new ParameterInfo { HostId = hostid, Key = p.Key, Value = p.Value }).ToList();
        }

        public void Save(Context ctx, Dictionary<string, string> paramteres)
        {
            foreach (var parameter in paramteres)
            {
                Data.GlobalParameters[parameter.Key] = parameter.Value;
            }
        }

        public void Save(Context ctx, List<ParameterInfo> paramteres)
        {
            foreach (var parameter in paramteres)
            {
                (parameter.HostId == null ? Data.GlobalParameters : Data.HostParameters.GetOrAdd(parameter.HostId))[parameter.Key] = parameter.Value;
            }
        }

        public object GetValue(Context ctx, string key)
        {
            return Data.GlobalParameters.Get(key);
        }
    }

    public class MonitorWarnMessageService : IMonitorWarnMessageService
    {
        public static int Add(string hostId, int warnLevel, string content, int warnTypeId, int programId)
        {
            int id = McStore.Data.WarnMessages.Count + 1;
            McStore.Data.WarnMessages.Add(Answer.Row("Id", id, "HostId", hostId, "WarnLevel", warnLevel, "Content", content, "WarnTypeId", warnTypeId, "ProgramId", programId, "ReadStatus", 0));
            return id;
        }

        /// <summary>
        /// The newest topCount messages with that read status.
        /// </summary>
        public static DynamicObjectCollection Top(IEnumerable<DynamicObject> messages, int topCount, int readStatus)
        {
            return Answer.Rows(messages.Where(m => (int)m["ReadStatus"] == readStatus).Reverse().Take(topCount));
        }

        public int AddMessag(Context ctx, int warnLevel, string content, int warnTypeId, int programId)
        {
            return Add(null, warnLevel, content, warnTypeId, programId);
        }

        public int AddAppHOSTMessag(Context ctx, string hostID, int warnLevel, string content, int warnTypeId)
        {
            return Add(hostID, warnLevel, content, warnTypeId, 0);
        }

        public DynamicObjectCollection GetTopMessags(Context ctx, int topCount, int readStatus)
        {
            return Top(McStore.Data.WarnMessages, topCount, readStatus);
        }

        public DynamicObjectCollection GetHOSTTopMessags(Context ctx, string hostId, int topCount, int readStatus)
        {
            return Top(McStore.Data.WarnMessages.Where(m => (string)m["HostId"] == hostId), topCount, readStatus);
        }
    }

    public class DeployViewService : IDeployViewService
    {
        private static MonitorInfo Last(string hostId)
        {
            return McStore.Data.Samples.LastOrDefault(s => s.HostId == hostId) ?? new MonitorInfo();
        }

        public List<AppHostNode> GetAppHostNodes()
        {
            return McStore.Data.Samples.GroupBy(s => s.HostId).Select(g => new AppHostNode { HostId = g.Key, HostType = g.Last().HostType, LastCollectTime = g.Max(s => s.CollectTime) }).ToList();
        }

        public int GetMemoryUsageByHostID(string hostID)
        {
            return Last(hostID).MemoryUsage;
        }

        public int GetCPUUsageByHostID(string hostID)
        {
            return Last(hostID).CpuUsage;
        }

        public double GetDiskWriteKBPS(string hostID)
        {
            return Last(hostID).DiskWriteKBPS;
        }

        public double GetDiskReadKBPS(string hostID)
        {
            return Last(hostID).DiskReadKBPS;
        }

        public string GetDiskInfo(string hostID)
        {
            return Last(hostID).DiskInfo;
        }

        public Dictionary<int, int> GetWaringCount()
        {
            return McStore.Data.WarnMessages.GroupBy(m => (int)m["WarnLevel"]).ToDictionary(g => g.Key, g => g.Count());
        }

        public JSONArray GetWarnMsg(Context mgCtx, int count)
        {
            var messages = new JSONArray();
            foreach (DynamicObject message in MonitorWarnMessageService.Top(McStore.Data.WarnMessages, count, 0))
            {
                var json = new JSONObject();
                message.ToList().ForEach(f => json.Add(f.Key, f.Value));
                messages.Add(json);
            }
            return messages;
        }

        public Dictionary<string, object> GetNodeHeadData(string hostId, int hostType)
        {
            MonitorInfo sample = McStore.Data.Samples.LastOrDefault(s => s.HostId == hostId && s.HostType == hostType);
            return sample == null ? new Dictionary<string, object>() : new Dictionary<string, object>
            {
                { "HostId", hostId }, { "HostType", hostType }, { "CpuUsage", sample.CpuUsage }, { "MemoryUsage", sample.MemoryUsage },
                { "CollectTime", sample.CollectTime }, { "WarnCount", McStore.Data.WarnMessages.Count(m => (string)m["HostId"] == hostId) }
            };
        }
    }

    public class DBPerformanceService : IDBPerformanceService
    {
        private static IEnumerable<MonitorInfo> Sampled(string server, string dbName, DateTime sTime, DateTime eTime)
        {
            return McStore.Data.Samples.Where(s => s.DBServer == server && s.DBName == dbName && s.CollectTime >= sTime && s.CollectTime <= eTime);
        }

        private static IEnumerable<MonitorInfo> OfTask(int taskId)
        {
            return McStore.Data.Samples.Where(s => s.TaskId == taskId);
        }

        private static IEnumerable<TableStat> LastTables(IEnumerable<MonitorInfo> samples)
        {
            return samples.LastOrDefault()?.Tables ?? new List<TableStat>();
        }

        public DataTable GetTempTableDetectionResult(Context ctx, string server, string dbName, DateTime sTime, DateTime eTime)
        {
            return Answer.Table(new[] { "CollectTime", "TempTableCount", "TempTableSpace" }, Sampled(server, dbName, sTime, eTime).Select(s => new object[] { s.CollectTime, s.TempTableCount, s.TempTableSpace }));
        }

        public DataTable GetDiskUsingDetectionResult(Context ctx, string server, string dbName, DateTime sTime, DateTime eTime)
        {
            var top = LastTables(Sampled(server, dbName, sTime, eTime)).OrderByDescending(t => t.DataKB + t.IndexKB).Take(10);
            return Answer.Table(new[] { "TableName", "SpaceKB" }, top.Select(t => new object[] { t.TableName, t.DataKB + t.IndexKB }));
        }

        /// <summary>
        /// CPU time grouped by table name (type 1), ID (type 2) or EcpID (type 3).
        /// </summary>
        public DataTable GetSqlCuptTimeResult(Context ctx, int taskId, int type)
        {
            var groups = OfTask(taskId).SelectMany(s => s.Sqls).GroupBy(q => type == 2 ? q.Id : type == 3 ? q.EcpId : q.TableName);
            return Answer.Table(new[] { "Key", "CpuTime" }, groups.Select(g => new object[] { g.Key, g.Sum(q => q.CpuTime) }).OrderByDescending(r => (long)r[1]));
        }

        /// <summary>
        /// Total IO (type 1), otherwise IO per table.
        /// </summary>
        public DataTable GetSqlIoStatsResult(Context ctx, int taskId, int type)
        {
            var groups = OfTask(taskId).SelectMany(s => s.Sqls).GroupBy(q => type == 1 ? "Total" : q.TableName);
            return Answer.Table(new[] { "Key", "Reads" }, groups.Select(g => new object[] { g.Key, g.Sum(q => q.Reads) }));
        }

        public DataTable GetTableDiskSpaceUsingResult(Context ctx, int taskId)
        {
            return Answer.Table(new[] { "TableName", "DataKB", "IndexKB" }, LastTables(OfTask(taskId)).Select(t => new object[] { t.TableName, t.DataKB, t.IndexKB }));
        }

        public DataTable GetTableIndexPercentResult(Context ctx, int taskId)
        {
            return Answer.Table(new[] { "TableName", "IndexPercent" }, LastTables(OfTask(taskId)).Select(t => new object[] { t.TableName, t.DataKB + t.IndexKB == 0 ? 0 : 100.0 * t.IndexKB / (t.DataKB + t.IndexKB) }));
        }
    }
}
