// Stand-in for the platform's data-centre, install and package types that src/ imports; not the
// real platform. Only the members that src/ and the stand-in server use.
using System;
using System.Collections.Generic;
using System.IO;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.Package.ProductModel;

namespace Kingdee.BOS.DataCenterInfo
{
    /// <summary>
    /// A data centre as the MC records it.
    /// </summary>
    public interface IDataCenterInfo
    {
        string Id { get; set; }
    }

    /// <summary>
    /// Base of the data-centre records: what the caller tells the MC of a data centre.
    /// </summary>
    public abstract class AbstarctDataCenterInfo : IDataCenterInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public Context.DataBaseCategory Category { get; set; }

        public string TenantId { get; set; }

        /// <summary>
        /// Edition of the data centre (all, abb, gz).
        /// </summary>
        public string Edition { get; set; }

        public string DBServerIp { get; set; }

        public string DataBaseName { get; set; }

        public string DataBaseVersion { get; set; }

        public string ReadCommittedSnapshot { get; set; }

        public List<int> LocaleIds { get; set; } = new List<int>();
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

    /// <summary>
    /// An application site that registers with the MC.
    /// </summary>
    public class KDSite
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string HostNumber { get; set; }

        /// <summary>
        /// True for a site of the MC itself, false for a business site.
        /// </summary>
        public bool IsMC { get; set; }
    }

    public class DCVersionInfo
    {
        public string DataCenterId { get; set; }

        public string PatchNo { get; set; }

        public List<string> PkgIds { get; set; }
    }

    public class UploadFullDCInfo
    {
        public string DataCenterId { get; set; }

        public string PatchNo { get; set; }

        public DateTime? UploadDate { get; set; }
    }

    public class DataCenterEncryptionInfo
    {
        public string DataCenterId { get; set; }

        public string EncryptionType { get; set; }
    }

    /// <summary>
    /// A tenant of a data centre as an application client sees it.
    /// </summary>
    public class ClientMcInfo
    {
        public string DataCenterId { get; set; }

        public string TenantId { get; set; }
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
        public OpeResult Result { get; set; }

        public Dictionary<MsgType, string> Messages { get; } = new Dictionary<MsgType, string>();

        public string GetMsg(MsgType type)
        {
            string message;
            return Messages.TryGetValue(type, out message) ? message : "";
        }
    }

    /// <summary>
    /// A package as the MC lists it.
    /// </summary>
    public class StartPkgInfo
    {
        public string PkgId { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// The site that holds the package, in a site's package set.
        /// </summary>
        public string SiteId { get; set; }
    }

    public class ValidateInstallParam
    {
    }

    public class ValidateInstallResult
    {
        public bool Successful { get; set; }

        public string Message { get; set; }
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

    /// <summary>
    /// A package to install and the packages it requires.
    /// </summary>
    public class Manifest
    {
        public string PkgId { get; set; }

        public List<string> Requires { get; set; }
    }

    /// <summary>
    /// Packages that an import replaced, or that a removal did not find.
    /// </summary>
    public class ConflictInfo
    {
        public List<string> PkgIds { get; set; }
    }

    public class FTPFileServer
    {
        public string Host { get; set; }

        public int Port { get; set; }

        public string User { get; set; }
    }

    /// <summary>
    /// Package files to import, by file name.
    /// </summary>
    public class ImportArg
    {
        public Dictionary<string, Stream> PackageFiles { get; set; }
    }

    public class ImportResult
    {
        public bool Successful { get; set; }

        public List<string> PkgIds { get; set; }

        public string Message { get; set; }
    }

    /// <summary>
    /// A site whose environment is checked; Ready when it is registered and running.
    /// </summary>
    public class DynInitParams
    {
        public string SiteId { get; set; }

        public bool Ready { get; set; }
    }

    public class EnvVersion
    {
        public string Component { get; set; }

        public string Version { get; set; }
    }

    public class EnvVersionParam
    {
        public List<string> Components { get; set; }
    }

    /// <summary>
    /// A data centre and the packages it still needs.
    /// </summary>
    public class RequairPackageState
    {
        public string DataCenterId { get; set; }

        public List<string> PkgIds { get; set; }
    }

    /// <summary>
    /// Limits the packages asked for, when set.
    /// </summary>
    public class PatchRequestParam
    {
        public List<string> PkgIds { get; set; }
    }
}
