// Stand-in MC server classes for diagnostic reports, environment checks, the data collection
// centre and the cloud upload queue (IHealthCenterReportService, IEnvironmentDetectService,
// IDCCConnectorService, IUploadDataService), not the real server. The report-upload checks are
// the licence server's and always refuse.
using System;
using System.Collections.Generic;
using System.Linq;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.BusinessEntity.EnvironmentDetect;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.Contracts.HealthCenter;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    public class HealthCenterReportService : IHealthCenterReportService
    {
        private static ReportRecord Report(string rptId)
        {
            return McStore.Data.Reports.Get(rptId);
        }

        public string CreateReport(Context ctx, Dictionary<string, object> args)
        {
            string id = McStore.Data.NextId("rpt");
            McStore.Data.Reports[id] = new ReportRecord { FileId = McStore.Data.Reports.Count + 1, Args = args };
            return id;
        }

        public void AddReportFiles(Context ctx, string rptId, string masterFile, List<string> files)
        {
            McStore.Data.Reports.Update(rptId, r =>
            {
                r.MasterFile = masterFile;
                r.Files = files.ToList();
            });
        }

        public List<string> GetReportFiles(Context ctx, string rptId, bool isMaster)
        {
            ReportRecord report = Report(rptId);
            return report == null ? new List<string>() : isMaster ? new[] { report.MasterFile }.Where(f => f != null).ToList() : report.Files.ToList();
        }

        public void AddRptDataContent(Context ctx, string rptId, JSONObject jsObj)
        {
            McStore.Data.Reports.Update(rptId, r => r.Content = jsObj);
        }

        public void UpdateUplaodStatus(Context ctx, string rptId, string cloudRptid)
        {
            McStore.Data.Reports.Update(rptId, r => r.CloudId = cloudRptid);
        }

        public void UpdateRptStatus(Context ctx, string rptId, int rptStatus)
        {
            McStore.Data.Reports.Update(rptId, r => r.Status = rptStatus);
        }

        public JSONObject GetRptDataContent(Context ctx, string rptId)
        {
            return Report(rptId)?.Content;
        }

        public string AsyncCreateReportInJob(Context ctx, Dictionary<string, object> args)
        {
            string job = McStore.Data.NextId("job");
            McStore.Data.ReportJobs[job] = CreateReport(ctx, args);
            return job;
        }

        public ResultInfo<string> UploadReortToCloudInBackgroud(Context ctx, string rptId)
        {
            return Refusal.Result<string>();
        }

        public ResultInfo<string> CheckCanUpLoadReport(Context ctx)
        {
            return Refusal.Result<string>();
        }

        public ResultInfo<string> CheckReportIdCanUpLoad(Context ctx, string rptId)
        {
            return Refusal.Result<string>();
        }

        /// <summary>
        /// The report's status, cloud id and content, the content limited to the keys given.
        /// </summary>
        public ResultInfo<string> GetOnlieRpt(Context ctx, string rptId, Dictionary<string, string> parameters)
        {
            ReportRecord report = Report(rptId);
            if (report?.Content == null)
            {
                return new ResultInfo<string>("Report " + rptId + " has no content", null, false);
            }
            var content = report.Content.Where(f => parameters == null || parameters.ContainsKey(f.Key)).ToDictionary(f => f.Key, f => f.Value);
            return new ResultInfo<string>("", JsonConvert.SerializeObject(new { report.Status, report.CloudId, Content = content }), true);
        }

        public ResultInfo<string> GetReportJobStatus(Context ctx, string id)
        {
            string rptId = McStore.Data.ReportJobs.Get(id);
            return new ResultInfo<string>(rptId == null ? "No report job " + id : "Report created", rptId, rptId != null);
        }

        public bool ExistsJob(Context ctx)
        {
            return McStore.Data.ReportJobs.Count > 0;
        }

        public int GetReportFileId(Context ctx, string rptId)
        {
            return Report(rptId)?.FileId ?? 0;
        }
    }

    public class EnvironmentDetectService : IEnvironmentDetectService
    {
        /// <summary>
        /// The check items: each tests a data centre's records and sets them right.
        /// </summary>
        private static readonly Dictionary<string, Tuple<Func<DcRecord, bool>, Action<DcRecord>>> Items = new Dictionary<string, Tuple<Func<DcRecord, bool>, Action<DcRecord>>>
        {
            { "SitesRunning", Tuple.Create<Func<DcRecord, bool>, Action<DcRecord>>(r => r.Sites().All(s => s.Running), r => r.Sites().ToList().ForEach(s => s.Running = true)) },
            { "ReadCommittedSnapshot", Tuple.Create<Func<DcRecord, bool>, Action<DcRecord>>(r => r.Info.ReadCommittedSnapshot == "ON", r => r.Info.ReadCommittedSnapshot = "ON") }
        };

        private static IEnumerable<Tuple<DcRecord, string>> Checked(List<IDataCenterInfo> datas, List<string> itemCodes)
        {
            return datas.Select(d => McStore.Data.Dc(d.Id)).Where(r => r != null)
                .SelectMany(r => Items.Keys.Where(c => itemCodes == null || itemCodes.Contains(c)).Select(c => Tuple.Create(r, c)));
        }

        public List<DetectionResult> Detect(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, Dictionary<string, object> paramters)
        {
            return Checked(datas, itemCodes).Select(i => new DetectionResult { DataCenterId = i.Item1.Info.Id, ItemCode = i.Item2, Passed = Items[i.Item2].Item1(i.Item1) }).ToList();
        }

        public List<DetectionRepariResult> Repair(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, Dictionary<string, object> paramters)
        {
            return Checked(datas, itemCodes).Select(i =>
            {
                bool wrong = !Items[i.Item2].Item1(i.Item1);
                if (wrong)
                {
                    Items[i.Item2].Item2(i.Item1);
                }
                return new DetectionRepariResult { DataCenterId = i.Item1.Info.Id, ItemCode = i.Item2, Repaired = wrong };
            }).ToList();
        }

        public List<DetectionItemInfo> GetDataCenterDetectionItems(Context ctx, IDataCenterInfo dataCenter)
        {
            return McStore.Data.Dc(dataCenter.Id) == null ? new List<DetectionItemInfo>() : Items.Keys.Select(c => new DetectionItemInfo { DataCenterId = dataCenter.Id, Code = c }).ToList();
        }

        private static string Async(DetectionAnsycResult result)
        {
            result.Id = McStore.Data.NextId("detect");
            McStore.Data.AsyncDetections[result.Id] = result;
            return result.Id;
        }

        public string AsyncRepair(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, bool isProgressBar, Dictionary<string, object> paramters)
        {
            return Async(new DetectionAnsycResult { RepairResults = Repair(ctx, datas, itemCodes, paramters) });
        }

        public string AsyncDetect(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, bool isProgressBar, Dictionary<string, object> paramters)
        {
            return Async(new DetectionAnsycResult { DetectResults = Detect(ctx, datas, itemCodes, paramters) });
        }

        /// <summary>
        /// 100 once the task has checked the item (any item when itemCode is null), else 0.
        /// </summary>
        public int GetAsyncProgressBarRate(Context ctx, string id, string itemCode)
        {
            DetectionAnsycResult result = McStore.Data.AsyncDetections.Get(id);
            var codes = result == null ? new string[0] : (result.DetectResults?.Select(r => r.ItemCode) ?? result.RepairResults.Select(r => r.ItemCode)).ToArray();
            return codes.Any(c => itemCode == null || c == itemCode) ? 100 : 0;
        }

        public DetectionAnsycResult GetDetectionAnsycResult(Context ctx, string id)
        {
            return McStore.Data.AsyncDetections.Get(id);
        }
    }

    public class DCCConnectorService : IDCCConnectorService
    {
        public ResultInfo SendToDCC(CollectedData data)
        {
            McStore.Data.DccCache[data.Id] = data;
            return Answer.Ok(data.Id);
        }

        public string IsConnectToDCC(string id)
        {
            return (id != null && McStore.Data.DccCache.ContainsKey(id)).ToString();
        }

        public void RefreshCache()
        {
            McStore.Data.DccCache.Clear();
        }
    }

    public class UploadDataService : IUploadDataService
    {
        /// <summary>
        /// Queues each element of the JSON array and answers their ids as a JSON array.
        /// </summary>
        public string SendUpCloudData(string dataArrayJson)
        {
            var entries = JArray.Parse(dataArrayJson).Select(d => new UploadEntry { Id = McStore.Data.NextId("up"), Data = d }).ToList();
            McStore.Data.UploadQueue.AddRange(entries);
            return JsonConvert.SerializeObject(entries.Select(e => e.Id));
        }

        public string StartSendCloudDataTask(string[] args)
        {
            string sender = string.Join(":", args);
            McStore.Data.UploadSenders[sender] = DateTime.Now;
            return sender;
        }

        public List<UploadPluginInfo> GetAllPluginInfos(string hostId)
        {
            return McStore.Data.UploadQueue.Select(e => e.Data as JObject).Where(d => d != null && (string)d["HostId"] == hostId && d["Plugin"] != null)
                .Select(d => (string)d["Plugin"]).Distinct().Select(p => new UploadPluginInfo { HostId = hostId, PluginName = p }).ToList();
        }

        public string GetUpCloudDatasAndLock(int maxCount)
        {
            var taken = McStore.Data.UploadQueue.Where(e => !e.Locked).Take(maxCount).ToList();
            taken.ForEach(e => e.Locked = true);
            return new JArray(taken.Select(e => new JObject { { "Id", e.Id }, { "Data", e.Data } })).ToString(Formatting.None);
        }

        public ResultInfo UpdateSendDataFinish(string[] dataIds)
        {
            int sent = McStore.Data.UploadQueue.RemoveAll(e => dataIds.Contains(e.Id));
            return Answer.Ok(sent + " sent");
        }

        public ResultInfo UpdateSendDataUnLock(string[] dataIds)
        {
            var unlocked = McStore.Data.UploadQueue.Where(e => dataIds.Contains(e.Id)).ToList();
            unlocked.ForEach(e => e.Locked = false);
            return Answer.Ok(unlocked.Count + " unlocked");
        }
    }
}
