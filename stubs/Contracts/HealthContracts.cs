// Stand-in for the platform's health-centre, monitoring and cloud service contracts that src/
// calls; not the real platform. Each interface holds exactly the methods that src/ calls.
using System;
using System.Collections.Generic;
using System.Data;
using Kingdee.BOS.BizTipsInfo;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.BusinessEntity.EnvironmentDetect;
using Kingdee.BOS.Core;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.JSON;
using Kingdee.BOS.MC.DataEntity;
using Kingdee.BOS.Orm.DataEntity;
using Kingdee.BOS.Util;

namespace Kingdee.BOS.MC.Contracts.HealthCenter
{
    public interface IHealthCenterComnadService
    {
        ResultInfo<string> SendCommadToExcute(string hostid, string command, Dictionary<string, string> parameters);
    }

    public interface IDeployViewService
    {
        List<AppHostNode> GetAppHostNodes();
        int GetMemoryUsageByHostID(string hostID);
        int GetCPUUsageByHostID(string hostID);
        double GetDiskWriteKBPS(string hostID);
        double GetDiskReadKBPS(string hostID);
        string GetDiskInfo(string hostID);
        Dictionary<int, int> GetWaringCount();
        JSONArray GetWarnMsg(Context mgCtx, int count);
        Dictionary<string, object> GetNodeHeadData(string hostId, int hostType);
    }

    public interface IHealthCenterReportService
    {
        string CreateReport(Context ctx, Dictionary<string, object> args);
        void AddReportFiles(Context ctx, string rptId, string masterFile, List<string> files);
        List<string> GetReportFiles(Context ctx, string rptId, bool isMaster);
        void AddRptDataContent(Context ctx, string rptId, JSONObject jsObj);
        void UpdateUplaodStatus(Context ctx, string rptId, string cloudRptid);
        void UpdateRptStatus(Context ctx, string rptId, int rptStatus);
        JSONObject GetRptDataContent(Context ctx, string rptId);
        string AsyncCreateReportInJob(Context ctx, Dictionary<string, object> args);
        ResultInfo<string> UploadReortToCloudInBackgroud(Context ctx, string rptId);
        ResultInfo<string> CheckCanUpLoadReport(Context ctx);
        ResultInfo<string> CheckReportIdCanUpLoad(Context ctx, string rptId);
        ResultInfo<string> GetOnlieRpt(Context ctx, string rptId, Dictionary<string, string> parameters);
        ResultInfo<string> GetReportJobStatus(Context ctx, string id);
        bool ExistsJob(Context ctx);
        int GetReportFileId(Context ctx, string rptId);
    }

    public interface IServiceLicenseValidService
    {
        bool IsExpired(string signature);
        bool ChekcInService(Context ctx);
        bool IsServiceValid(Context ctx);
        bool IsServiceValid(Context ctx, HealthServerCodeEnum type);
        ResultInfo<int> ValiadateCloudShieldServiceValid(Context mgCtx, HealthServerCodeEnum type);
    }
}

namespace Kingdee.BOS.MC.Contracts
{
    public interface IMonitoringService
    {
        List<MonitoringSchemeInfo> GetAllSchemeInfo(int category, string tagId);
        List<AbstarctDataCenterInfo> GetDataCenterInfos(int category, string tagId);
        Dictionary<string, List<ParameterInfo>> GetParameterInfos(int category, string tagId);
        ResultInfo<string> AppHostSign(string hostId, string sign, int level);
        List<MonitoringSchemeInfo> GetAllSchemeInfoByTag(string sign, int category, string hostId);
        void MonitorCollected(MonitorInfo monitorInfo, DateTime nextTime, string[] dataCenterIds);
        ResultInfo SetUnEnable(object[] args);
        ResultInfo SetEnable(object[] args);
        ResultInfo<string> GetEnableStatus();
        bool IsEnabled();
        ResultInfo TryStartJob(string[] args);
        ResultInfo TryStopJob();
    }

    public interface IMonitoringScheduleService
    {
        bool UpdateScheduleRunOut(Schedule schedule);
        List<Schedule> GetScheduleList(string hostId);
        string GetScheduleListJson(string hostId);
        bool UpdateScheduleRunFinish(string scheduleInfoJson);
        ResultInfo Run(string scheduleInfoJson, string[] args);
        ResultInfo<string> AppHostSign(string hostId, string sign, int level);
        string GetScheduleInfoListJSONByTag(string sign, string hostId);
        ResultInfo IsMcAppHost(string hostId);
        ResultInfo<string> SignedIsEnabled(string hostId, string sign, int level);
        ResultInfo TimerTriggerMC(string hostId, string sign);
        ResultInfo TimerTaskSchedulerRun();
    }

    public interface IMonitoringParameterService
    {
        Dictionary<string, string> GetParameters(Context ctx);
        Dictionary<string, string> GetParameters(Context ctx, string hostid);
        List<ParameterInfo> GetParameterEntiys(Context ctx, string hostid, string[] keys);
        void Save(Context ctx, Dictionary<string, string> paramteres);
        void Save(Context ctx, List<ParameterInfo> paramteres);
        object GetValue(Context ctx, string key);
    }

    public interface IMonitorWarnMessageService
    {
        int AddMessag(Context ctx, int warnLevel, string content, int warnTypeId, int programId);
        int AddAppHOSTMessag(Context ctx, string hostID, int warnLevel, string content, int warnTypeId);
        DynamicObjectCollection GetTopMessags(Context ctx, int topCount, int readStatus);
        DynamicObjectCollection GetHOSTTopMessags(Context ctx, string hostId, int topCount, int readStatus);
    }

    public interface IEnvironmentDetectService
    {
        List<DetectionResult> Detect(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, Dictionary<string, object> paramters);
        List<DetectionRepariResult> Repair(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, Dictionary<string, object> paramters);
        List<DetectionItemInfo> GetDataCenterDetectionItems(Context ctx, IDataCenterInfo dataCenter);
        string AsyncRepair(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, bool isProgressBar, Dictionary<string, object> paramters);
        string AsyncDetect(Context ctx, List<IDataCenterInfo> datas, List<string> itemCodes, bool isProgressBar, Dictionary<string, object> paramters);
        int GetAsyncProgressBarRate(Context ctx, string id, string itemCode);
        DetectionAnsycResult GetDetectionAnsycResult(Context ctx, string id);
    }

    public interface IDBPerformanceService
    {
        DataTable GetTempTableDetectionResult(Context ctx, string server, string dbName, DateTime sTime, DateTime eTime);
        DataTable GetDiskUsingDetectionResult(Context ctx, string server, string dbName, DateTime sTime, DateTime eTime);
        DataTable GetSqlCuptTimeResult(Context ctx, int taskId, int type);
        DataTable GetSqlIoStatsResult(Context ctx, int taskId, int type);
        DataTable GetTableDiskSpaceUsingResult(Context ctx, int taskId);
        DataTable GetTableIndexPercentResult(Context ctx, int taskId);
    }

    public interface IDCCConnectorService
    {
        ResultInfo SendToDCC(CollectedData data);
        string IsConnectToDCC(string id);
        void RefreshCache();
    }

    public interface IUploadDataService
    {
        string SendUpCloudData(string dataArrayJson);
        string StartSendCloudDataTask(string[] args);
        List<UploadPluginInfo> GetAllPluginInfos(string hostId);
        string GetUpCloudDatasAndLock(int maxCount);
        ResultInfo UpdateSendDataFinish(string[] dataIds);
        ResultInfo UpdateSendDataUnLock(string[] dataIds);
    }

    public interface IBizTipsService
    {
        DateTime GetBizTipsLastDate(Context mgmt, string bizHost);
        IDictionary<string, IBizTipsInfos> GetBizTipsInfos(Context mgmt, string bizHost, KDBizTipsQueryParameter param);
        Dictionary<string, bool> SaveBizTipsInfos(Context mgmt, string bizHost, List<IBizTipsInfos> tips);
        bool UpdateBizTipsInfosField(Context mgmt, string bizHost, KDBatchUpdateParameter param);
        Dictionary<string, bool> SaveInvestigates(Context mgmt, string bizHost, List<KDBizTipsInvestigate> invests);
        Dictionary<string, KDBizTipsInvestigate> GetInvestigates(Context mgmt, string bizHost, KDBizTipInvestigateQueryParameter param);
    }

    public interface ICloudOpeService
    {
        ReportResult ReportUploadProgress(Context mmgt, FileUploadProgress prg);
        string EncryptFile(string file, string pwd, string target);
        string DecryptFile(string file, string pwd, string target);
        bool ValidatePwd(string file, string pwd);
        bool ValidatePwdAtCloudDisk(string uri, string fileName, string token, string pwd);
    }
}
