// Stand-in for the platform's management-centre entity types that src/ imports; not the real
// platform. Only the members that src/ and the stand-in server use.
using System.Collections.Generic;

namespace Kingdee.BOS.BusinessEntity
{
    /// <summary>
    /// An independent software vendor known to the MC.
    /// </summary>
    public class ISV
    {
        public string Id { get; set; }

        public string Name { get; set; }
    }

    public class CRMServiceCustInfo
    {
        public string ProductCode { get; set; }

        public string CustName { get; set; }
    }

    /// <summary>
    /// The MC as a client that holds a token sees it.
    /// </summary>
    public class MCInfo
    {
        public string ClientToken { get; set; }

        public List<string> DataCenterIds { get; set; }
    }

    public enum Enu_FlowCrlType
    {
        Flow,
        Storage
    }

    /// <summary>
    /// A tenant's flow or storage limit and what it has used.
    /// </summary>
    public class FlowControlInfo
    {
        public string TenantId { get; set; }

        public Enu_FlowCrlType Type { get; set; }

        public long Limit { get; set; }

        public long Used { get; set; }
    }

    public class FlowStorageUsedModel
    {
        public string TenantId { get; set; }

        public Enu_FlowCrlType Type { get; set; }

        public long Used { get; set; }
    }

    public class FlowStorageUpdateInfo
    {
        public string TenantId { get; set; }

        public Enu_FlowCrlType Type { get; set; }

        public long Limit { get; set; }
    }
}

namespace Kingdee.BOS.DataEntity
{
    /// <summary>
    /// A named value for a performance-log call.
    /// </summary>
    public class SqlParam
    {
        public SqlParam(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; set; }

        public object Value { get; set; }
    }
}

namespace Kingdee.BOS.BusinessEntity.ManageCenter
{
    /// <summary>
    /// A cloud-space account the MC keeps: type 1 personal, 2 team.
    /// </summary>
    public class CloudStorageAccountInfo
    {
        public int Type { get; set; }

        public string Account { get; set; }

        public string Password { get; set; }

        public string TeamName { get; set; }
    }

    public class CloudStorageToken
    {
        public string Token { get; set; }

        public string Account { get; set; }
    }

    public class CloudStorageTeamInfo
    {
        public string TeamId { get; set; }

        public string TeamName { get; set; }
    }

    public class CloudStorageFileInfo
    {
        public string FileId { get; set; }

        public string FileName { get; set; }

        public string FolderId { get; set; }

        public long Size { get; set; }
    }

    public class CloudStorageFolerInfo
    {
        public string FolderId { get; set; }

        public string ParentId { get; set; }
    }

    public class CloudStorageInfo
    {
        public int FileCount { get; set; }

        public long UsedSize { get; set; }
    }

    public class CloudStorageOperationRecordInfo
    {
        public string Id { get; set; }

        public string FileName { get; set; }

        public string Operation { get; set; }
    }

    public class MCDataCenterState
    {
        public string McUrl { get; set; }

        public bool Reachable { get; set; }

        public bool OffLine { get; set; }

        public int DataCenterCount { get; set; }
    }

    public class AsyncExecuteResult
    {
        public string Id { get; set; }

        public bool Successful { get; set; }

        public string Message { get; set; }
    }

    public class DeployNodeStateInfo
    {
        public string SiteId { get; set; }

        public string Name { get; set; }

        public string HostNumber { get; set; }

        public bool Running { get; set; }
    }

    public class MCHighAvailabilitySetting
    {
        public string MasterNode { get; set; }

        public string BackupNode { get; set; }

        public bool Enabled { get; set; }
    }

    public class MCHAMonitorSetting
    {
        public bool SendMail { get; set; }

        public string MonitoringCycle { get; set; }

        public string MailAddress { get; set; }

        public string MailSubject { get; set; }

        public string MailContent { get; set; }
    }

    public class AppServerHost
    {
        public string HostId { get; set; }

        public List<string> SiteIds { get; set; }
    }

    public class McUpdateCacheItem
    {
        public string Key { get; set; }
    }
}
