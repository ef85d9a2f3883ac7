// Stand-in for the platform's data-centre, install and package types that src/ imports; not the
// real platform. Only the members that src/ and the stand-in server use.
using System.Collections.Generic;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.Package.ProductModel;

namespace Kingdee.BOS.DataCenterInfo
{
    /// <summary>
    /// A data centre as the MC records it.
    /// </summary>
    public interface IDataCenterInfo
    {
    }

    /// <summary>
    /// Base of the data-centre records.
    /// </summary>
    public abstract class AbstarctDataCenterInfo : IDataCenterInfo
    {
    }

    /// <summary>
    /// A data centre to create.
    /// </summary>
    public interface ICreateDataCenter : IDataCenterInfo
    {
        DataCenterOperationType OperationType { get; set; }

        List<DCRefSiteInfo> Sites { get; set; }
    }

    /// <summary>
    /// A data centre to upgrade.
    /// </summary>
    public interface IUpgradeDataCenter : IDataCenterInfo
    {
        DataCenterOperationType OperationType { get; set; }

        List<DCRefSiteInfo> Sites { get; set; }
    }

    /// <summary>
    /// A data centre of the MC: created, upgraded, listed.
    /// </summary>
    public class DataCenter : AbstarctDataCenterInfo, ICreateDataCenter, IUpgradeDataCenter
    {
        public DataCenterOperationType OperationType { get; set; }

        public List<DCRefSiteInfo> Sites { get; set; }
    }

    public enum DataCenterOperationType
    {
        Create,
        Upgrade
    }

    /// <summary>
    /// A site that a data centre refers to.
    /// </summary>
    public class DCRefSiteInfo
    {
        public string Id { get; set; }

        public string DisplayName { get; set; }
    }

    public class KDSite
    {
    }

    public class DCVersionInfo
    {
    }

    public class UploadFullDCInfo
    {
    }

    public class DataCenterEncryptionInfo
    {
    }

    public class ClientMcInfo
    {
    }
}

namespace Kingdee.BOS.Install.Core
{
    /// <summary>
    /// What to install: packages, into which data centres.
    /// </summary>
    public class StartArg
    {
        public string BatchNum { get; set; }

        public bool IgnoreWarning { get; set; }

        public InstallItem InstallItem { get; set; }

        public List<StartPkgInfo> PkgIds { get; set; }
    }

    public class InstallItem
    {
        public List<string> DataCenterIds { get; set; }
    }

    public enum OpeResult
    {
        Success,
        Failure
    }

    public enum MsgType
    {
        CHN
    }

    /// <summary>
    /// Outcome of an install, with its messages per language.
    /// </summary>
    public class StartResult
    {
        private readonly Dictionary<MsgType, string> messages = new Dictionary<MsgType, string>();

        public OpeResult Result { get; set; }

        public string GetMsg(MsgType type)
        {
            string message;
            return messages.TryGetValue(type, out message) ? message : "";
        }
    }

    /// <summary>
    /// A package as the MC lists it.
    /// </summary>
    public class StartPkgInfo
    {
        public string PkgId { get; set; }
    }

    public class ValidateInstallParam
    {
    }

    public class ValidateInstallResult
    {
    }
}

namespace Kingdee.BOS.Package.ProductModel
{
    /// <summary>
    /// A site of the MC or of a data centre.
    /// </summary>
    public class SiteInfo
    {
        public string Id { get; set; }

        public DeployItem DeploySite { get; set; }
    }

    /// <summary>
    /// Where a site is deployed.
    /// </summary>
    public class DeployItem
    {
        public string DisplayName { get; set; }
    }

    public enum SiteInfoType
    {
        MC,
        Biz
    }

    public class Manifest
    {
    }

    public class ConflictInfo
    {
    }

    public class FTPFileServer
    {
    }

    public class ImportArg
    {
    }

    public class ImportResult
    {
    }

    public class DynInitParams
    {
    }

    public class EnvVersion
    {
    }

    public class EnvVersionParam
    {
    }

    public class RequairPackageState
    {
    }

    public class PatchRequestParam
    {
    }
}
