// Stand-in for the platform's health-centre, monitoring, environment-check, message-centre and
// cloud-ops types that src/ imports; not the real platform. Only the members that src/ and the
// stand-in server use.

namespace Kingdee.BOS.BusinessEntity.CloudHealthCenter
{
    public class CollectedData
    {
    }

    public class UploadPluginInfo
    {
    }

    public enum HealthServerCodeEnum
    {
        Diagnose = 1,
        SandboxReport = 2
    }

    public class MonitoringSchemeInfo
    {
    }

    public class ParameterInfo
    {
    }

    public class AppHostNode
    {
    }
}

namespace Kingdee.BOS.Util
{
    /// <summary>
    /// What a monitoring agent collected on a host.
    /// </summary>
    public class MonitorInfo
    {
    }
}

namespace Kingdee.BOS.Core
{
    /// <summary>
    /// A scheduled monitoring task.
    /// </summary>
    public class Schedule
    {
    }
}

namespace Kingdee.BOS.BusinessEntity.EnvironmentDetect
{
    public class DetectionResult
    {
    }

    public class DetectionRepariResult
    {
    }

    public class DetectionItemInfo
    {
    }

    public class DetectionAnsycResult
    {
    }
}

namespace Kingdee.BOS.BizTipsInfo
{
    public interface IBizTipsInfos
    {
    }

    public class KDBizTipsQueryParameter
    {
    }

    public class KDBatchUpdateParameter
    {
    }

    public class KDBizTipsInvestigate
    {
    }

    public class KDBizTipInvestigateQueryParameter
    {
    }
}

namespace Kingdee.BOS.MC.DataEntity
{
    public class ReportResult
    {
    }

    public class FileUploadProgress
    {
    }
}
