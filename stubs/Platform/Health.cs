// Stand-in for the platform's health-centre, monitoring, environment-check, message-centre and
// cloud-ops types that src/ imports; not the real platform. Only the members that src/ and the
// stand-in server use.
using System;
using System.Collections.Generic;

namespace Kingdee.BOS.BusinessEntity.CloudHealthCenter
{
    /// <summary>
    /// Data collected for the data collection centre.
    /// </summary>
    public class CollectedData
    {
        public string Id { get; set; }

        public string Content { get; set; }
    }

    public class UploadPluginInfo
    {
        public string HostId { get; set; }

        public string PluginName { get; set; }
    }

    public enum HealthServerCodeEnum
    {
        Diagnose = 1,
        SandboxReport = 2
    }

    /// <summary>
    /// A monitoring scheme of a category and tag: the data centres it covers and its parameters.
    /// </summary>
    public class MonitoringSchemeInfo
    {
        public string Name { get; set; }

        public int Category { get; set; }

        public string TagId { get; set; }

        public List<string> DataCenterIds { get; set; } = new List<string>();

        public List<ParameterInfo> Parameters { get; set; } = new List<ParameterInfo>();
    }

    /// <summary>
    /// A monitoring parameter, global when HostId is null.
    /// </summary>
    public class ParameterInfo
    {
        public string HostId { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }

    /// <summary>
    /// A host that monitoring has collected from.
    /// </summary>
    public class AppHostNode
    {
        public string HostId { get; set; }

        public int HostType { get; set; }

        public DateTime LastCollectTime { get; set; }
    }
}

namespace Kingdee.BOS.Util
{
    /// <summary>
    /// What a monitoring agent collected on a host.
    /// </summary>
    public class MonitorInfo
    {
        public string HostId { get; set; }

        public int HostType { get; set; }

        public DateTime CollectTime { get; set; }

        public int CpuUsage { get; set; }

        public int MemoryUsage { get; set; }

        public double DiskReadKBPS { get; set; }

        public double DiskWriteKBPS { get; set; }

        public string DiskInfo { get; set; }

        /// <summary>
        /// The database sampled, and the detection task the sample belongs to.
        /// </summary>
        public string DBServer { get; set; }

        public string DBName { get; set; }

        public int TaskId { get; set; }

        public int TempTableCount { get; set; }

        public long TempTableSpace { get; set; }

        public List<TableStat> Tables { get; set; } = new List<TableStat>();

        public List<SqlStat> Sqls { get; set; } = new List<SqlStat>();
    }

    /// <summary>
    /// Disk use of one table.
    /// </summary>
    public class TableStat
    {
        public string TableName { get; set; }

        public long DataKB { get; set; }

        public long IndexKB { get; set; }
    }

    /// <summary>
    /// Time and IO of the SQL run on one table.
    /// </summary>
    public class SqlStat
    {
        public string TableName { get; set; }

        public string Id { get; set; }

        public string EcpId { get; set; }

        public long CpuTime { get; set; }

        public long Reads { get; set; }
    }
}

namespace Kingdee.BOS.Core
{
    /// <summary>
    /// A scheduled monitoring task.
    /// </summary>
    public class Schedule
    {
        public string Id { get; set; }

        public string HostId { get; set; }

        public string Name { get; set; }

        public string RunOut { get; set; }

        public DateTime? LastFinishTime { get; set; }

        public int RunCount { get; set; }

        /// <summary>
        /// Set by a timer trigger; the scheduler's next run runs the schedule.
        /// </summary>
        public bool Due { get; set; }
    }
}

namespace Kingdee.BOS.BusinessEntity.EnvironmentDetect
{
    public class DetectionResult
    {
        public string DataCenterId { get; set; }

        public string ItemCode { get; set; }

        public bool Passed { get; set; }
    }

    public class DetectionRepariResult
    {
        public string DataCenterId { get; set; }

        public string ItemCode { get; set; }

        public bool Repaired { get; set; }
    }

    public class DetectionItemInfo
    {
        public string DataCenterId { get; set; }

        public string Code { get; set; }
    }

    /// <summary>
    /// The outcome of an asynchronous check or repair.
    /// </summary>
    public class DetectionAnsycResult
    {
        public string Id { get; set; }

        public List<DetectionResult> DetectResults { get; set; }

        public List<DetectionRepariResult> RepairResults { get; set; }
    }
}

namespace Kingdee.BOS.BizTipsInfo
{
    /// <summary>
    /// A message of the cloud message centre.
    /// </summary>
    public interface IBizTipsInfos
    {
        string Id { get; set; }

        string Title { get; set; }

        bool IsRead { get; set; }
    }

    public class KDBizTipsInfos : IBizTipsInfos
    {
        public string Id { get; set; }

        public string Title { get; set; }

        public bool IsRead { get; set; }
    }

    public class KDBizTipsQueryParameter
    {
        public bool? IsRead { get; set; }
    }

    /// <summary>
    /// Sets one field of the messages named.
    /// </summary>
    public class KDBatchUpdateParameter
    {
        public List<string> Ids { get; set; }

        public string FieldName { get; set; }

        public object Value { get; set; }
    }

    public class KDBizTipsInvestigate
    {
        public string Id { get; set; }

        public string Subject { get; set; }

        public string Result { get; set; }
    }

    public class KDBizTipInvestigateQueryParameter
    {
        public List<string> Ids { get; set; }
    }
}

namespace Kingdee.BOS.MC.DataEntity
{
    public class ReportResult
    {
        public bool Completed { get; set; }

        public string FileId { get; set; }

        public int Percent { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// How much of a local file has been uploaded to a cloud disk.
    /// </summary>
    public class FileUploadProgress
    {
        public string Token { get; set; }

        public string FilePath { get; set; }

        public string Folder { get; set; }

        public long Uploaded { get; set; }

        public long Total { get; set; }
    }
}
