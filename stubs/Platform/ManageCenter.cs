// Stand-in for the platform's management-centre entity types that src/ imports; not the real
// platform. Only the members that src/ and the stand-in server use.

namespace Kingdee.BOS.BusinessEntity
{
    public class ISV
    {
    }

    public class CRMServiceCustInfo
    {
    }

    public class MCInfo
    {
    }

    public enum Enu_FlowCrlType
    {
        Flow,
        Storage
    }

    public class FlowControlInfo
    {
    }

    public class FlowStorageUsedModel
    {
    }

    public class FlowStorageUpdateInfo
    {
    }
}

namespace Kingdee.BOS.DataEntity
{
    /// <summary>
    /// A named value for a performance-log call.
    /// </summary>
    public class SqlParam
    {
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
