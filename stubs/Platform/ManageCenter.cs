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
    public class CloudStorageAccountInfo
    {
    }

    public class CloudStorageToken
    {
    }

    public class CloudStorageTeamInfo
    {
    }

    public class CloudStorageFileInfo
    {
    }

    public class CloudStorageFolerInfo
    {
    }

    public class CloudStorageInfo
    {
    }

    public class CloudStorageOperationRecordInfo
    {
    }

    public class MCDataCenterState
    {
    }

    public class AsyncExecuteResult
    {
    }

    public class DeployNodeStateInfo
    {
    }

    public class MCHighAvailabilitySetting
    {
    }

    public class MCHAMonitorSetting
    {
    }

    public class AppServerHost
    {
    }

    public class McUpdateCacheItem
    {
    }
}
