// Stand-in MC server's memory, not the real server: the records that the stand-in server classes
// write and read, kept in memory as a server's database would keep them, and its settings.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Kingdee.BOS.BizTipsInfo;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.BusinessEntity.CloudHealthCenter;
using Kingdee.BOS.BusinessEntity.EnvironmentDetect;
using Kingdee.BOS.BusinessEntity.ManageCenter;
using Kingdee.BOS.Core;
using Kingdee.BOS.DataCenterInfo;
using Kingdee.BOS.Install.Core;
using Kingdee.BOS.JSON;
using Kingdee.BOS.Orm.DataEntity;
using Kingdee.BOS.Package.ProductModel;
using Kingdee.BOS.ProductModel;
using Kingdee.BOS.Util;
using Newtonsoft.Json.Linq;

namespace StandIn.Server
{
    /// <summary>
    /// All state of the stand-in MC server. Reset() gives tests a new, empty server.
    /// </summary>
    public class McStore
    {
        /// <summary>
        /// The stand-in's data folder (setting): version files under dataver/{tagId}, the package
        /// file server under packages/, install logs under installlogs/.
        /// </summary>
        public static string DataFolder { get; set; } = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "mcdata");

        /// <summary>
        /// The stand-in MC's own URL (setting), on this machine; other URLs name MCs that can't be
        /// reached.
        /// </summary>
        public static string McUrl { get; set; } = "http://localhost/mc";

        public static McStore Data { get; private set; } = new McStore();

        public static void Reset()
        {
            Data = new McStore();
        }

        /// <summary>
        /// Id of the MC's own data centre, the one that MCWebProxy creates and upgrades.
        /// </summary>
        public const string McDataCenterId = "999";

        public const string LicenceRefusal = "The licence server refuses: the stand-in grants no licence.";

        private int sequence;

        /// <summary>
        /// A new id that the server hands out.
        /// </summary>
        public string NextId(string prefix)
        {
            return prefix + (++sequence);
        }

        public readonly Dictionary<string, int> FileServerVersions = new Dictionary<string, int>();

        public readonly Dictionary<string, List<string>> HostCommands = new Dictionary<string, List<string>>();

        public readonly Dictionary<string, DcRecord> DataCenters = new Dictionary<string, DcRecord>();

        public readonly Dictionary<string, SiteRecord> Sites = new Dictionary<string, SiteRecord>();

        public readonly Dictionary<string, StartPkgInfo> Packages = new Dictionary<string, StartPkgInfo>();

        public readonly Dictionary<string, int> PermissionVersions = new Dictionary<string, int>();

        public FTPFileServer CommonFileServer;

        public readonly List<string> Initializations = new List<string>();

        public readonly Dictionary<string, ISV> Isvs = new Dictionary<string, ISV>();

        public ISV CurrentIsv;

        public readonly Dictionary<string, object> McSysParameters = new Dictionary<string, object>();

        public readonly Dictionary<string, JObject> Tenants = new Dictionary<string, JObject>();

        public readonly Dictionary<string, CRMServiceCustInfo> CrmCustomers = new Dictionary<string, CRMServiceCustInfo>();

        public readonly DynamicObjectCollection Operations = new DynamicObjectCollection();

        public readonly DynamicObjectCollection MileStones = new DynamicObjectCollection();

        /// <summary>
        /// SMS bought (only SetSMSCount adds to it), sent, and sent as last synced, per tenant.
        /// </summary>
        public readonly Dictionary<string, int> SmsQuota = new Dictionary<string, int>();

        public readonly Dictionary<string, int> SmsSent = new Dictionary<string, int>();

        public readonly Dictionary<string, int> SmsOccurred = new Dictionary<string, int>();

        public string MachineKey;

        public readonly List<JSONObject> AccountApps = new List<JSONObject>();

        public readonly Dictionary<string, long> FlowLimits = new Dictionary<string, long>();

        public readonly List<FlowStorageUsedModel> FlowUsed = new List<FlowStorageUsedModel>();

        public readonly List<LoggedOnUserInfo> DcRegUsers = new List<LoggedOnUserInfo>();

        public string LoginSecurityParameter;

        public readonly List<string> AppNotices = new List<string>();

        /// <summary>
        /// Cloud-disk accounts and their passwords, the one the MC bound, and the tokens of logins.
        /// </summary>
        public readonly Dictionary<string, string> CloudAccounts = new Dictionary<string, string>();

        public string BoundAccount;

        public string BoundClientId;

        public readonly Dictionary<string, string> CloudTokens = new Dictionary<string, string>();

        /// <summary>
        /// Each account's cloud disk: file id to file.
        /// </summary>
        public readonly Dictionary<string, Dictionary<string, CloudFile>> CloudDisks = new Dictionary<string, Dictionary<string, CloudFile>>();

        /// <summary>
        /// Monitoring: samples collected, host signs (sign and level), schemes, the switch and job.
        /// </summary>
        public readonly List<MonitorInfo> Samples = new List<MonitorInfo>();

        public readonly Dictionary<string, DateTime> NextCollectTimes = new Dictionary<string, DateTime>();

        public readonly Dictionary<string, Tuple<string, int>> HostSigns = new Dictionary<string, Tuple<string, int>>();

        public readonly List<MonitoringSchemeInfo> Schemes = new List<MonitoringSchemeInfo>();

        public bool MonitoringEnabled;

        public string[] MonitoringJob;

        public readonly Dictionary<string, Schedule> Schedules = new Dictionary<string, Schedule>();

        public readonly Dictionary<string, string> GlobalParameters = new Dictionary<string, string>();

        public readonly Dictionary<string, Dictionary<string, string>> HostParameters = new Dictionary<string, Dictionary<string, string>>();

        public readonly DynamicObjectCollection WarnMessages = new DynamicObjectCollection();

        public readonly Dictionary<string, ReportRecord> Reports = new Dictionary<string, ReportRecord>();

        public readonly Dictionary<string, string> ReportJobs = new Dictionary<string, string>();

        public readonly Dictionary<string, DetectionAnsycResult> AsyncDetections = new Dictionary<string, DetectionAnsycResult>();

        public readonly Dictionary<string, CollectedData> DccCache = new Dictionary<string, CollectedData>();

        public readonly List<UploadEntry> UploadQueue = new List<UploadEntry>();

        public readonly Dictionary<string, DateTime> UploadSenders = new Dictionary<string, DateTime>();

        /// <summary>
        /// Deployment: MC URLs set offline, synchronisation log and async results, HA settings.
        /// </summary>
        public readonly List<string> OffLineUrls = new List<string>();

        public readonly List<string> SyncLog = new List<string>();

        public readonly Dictionary<string, AsyncExecuteResult> SyncResults = new Dictionary<string, AsyncExecuteResult>();

        public MCHighAvailabilitySetting HighAvailability;

        public MCHAMonitorSetting HAMonitor;

        public readonly List<McUpdateCacheItem> CacheUpdates = new List<McUpdateCacheItem>();

        public readonly List<string> SchedulerRuns = new List<string>();

        public readonly Dictionary<int, CloudStorageAccountInfo> CloudSpaceAccounts = new Dictionary<int, CloudStorageAccountInfo>();

        public readonly List<CloudStorageOperationRecordInfo> OperationRecords = new List<CloudStorageOperationRecordInfo>();

        public readonly Dictionary<string, Dictionary<string, IBizTipsInfos>> BizTips = new Dictionary<string, Dictionary<string, IBizTipsInfos>>();

        public readonly Dictionary<string, DateTime> BizTipsSaved = new Dictionary<string, DateTime>();

        public readonly Dictionary<string, Dictionary<string, KDBizTipsInvestigate>> Investigates = new Dictionary<string, Dictionary<string, KDBizTipsInvestigate>>();

        public DcRecord Dc(string id)
        {
            return DataCenters.Get(id);
        }

        public Dictionary<string, CloudFile> Disk(string token)
        {
            string account = CloudTokens.Get(token);
            return account == null ? null : CloudDisks.GetOrAdd(account);
        }
    }

    /// <summary>
    /// A data centre and what the MC keeps of it.
    /// </summary>
    public class DcRecord
    {
        public AbstarctDataCenterInfo Info;

        public List<string> SiteIds = new List<string>();

        public List<string> PkgIds = new List<string>();

        public string PatchNo = "";

        public DateTime? UploadDate;

        public string QueryDbId;

        public bool RunTask;

        public string EncryptionType;

        public string GlobalId;

        public int TempTableCount;

        public long TempTableSpace;

        /// <summary>
        /// Applies packages to the data centre and its sites.
        /// </summary>
        public void Apply(IEnumerable<string> pkgIds)
        {
            PkgIds = PkgIds.Union(pkgIds).ToList();
            foreach (SiteRecord site in Sites())
            {
                site.PkgIds = site.PkgIds.Union(PkgIds).ToList();
            }
        }

        public IEnumerable<SiteRecord> Sites()
        {
            return SiteIds.Select(id => McStore.Data.Sites.Get(id)).Where(s => s != null);
        }
    }

    /// <summary>
    /// A registered site, its state and its packages.
    /// </summary>
    public class SiteRecord
    {
        public KDSite Site;

        public bool Running = true;

        public List<string> PkgIds = new List<string>();

        public SiteInfo ToSiteInfo()
        {
            return new SiteInfo { Id = Site.Id, DeploySite = new DeployItem { DisplayName = Site.Name } };
        }
    }

    public class ReportRecord
    {
        public int FileId;

        public Dictionary<string, object> Args;

        public string MasterFile;

        public List<string> Files = new List<string>();

        public JSONObject Content;

        public int Status;

        public string CloudId;
    }

    public class UploadEntry
    {
        public string Id;

        public JToken Data;

        public bool Locked;
    }

    public class CloudFile
    {
        public string Id;

        public string Name;

        public string Folder;

        public byte[] Content;
    }

    /// <summary>
    /// Shapes of the server's answers.
    /// </summary>
    public static class Answer
    {
        public static ResultInfo Ok(string message = "")
        {
            return new ResultInfo { Successful = true, Message = message };
        }

        public static ResultInfo Fail(string message)
        {
            return new ResultInfo { Successful = false, Message = message };
        }

        /// <summary>
        /// An install's outcome: failed with the failure's message, or succeeded with success's.
        /// </summary>
        public static StartResult Started(string failure, string success = "")
        {
            var result = new StartResult { Result = failure == null ? OpeResult.Success : OpeResult.Failure };
            result.Messages[MsgType.CHN] = failure ?? success;
            return result;
        }

        public static DynamicObject Row(params object[] namesAndValues)
        {
            var row = new DynamicObject();
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                row[(string)namesAndValues[i]] = namesAndValues[i + 1];
            }
            return row;
        }

        public static DynamicObjectCollection Rows(IEnumerable<DynamicObject> rows)
        {
            var collection = new DynamicObjectCollection();
            collection.AddRange(rows);
            return collection;
        }

        public static DataTable Table(string[] columns, IEnumerable<object[]> rows)
        {
            var table = new DataTable();
            foreach (string column in columns)
            {
                table.Columns.Add(column, typeof(object));
            }
            foreach (object[] row in rows)
            {
                table.Rows.Add(row);
            }
            return table;
        }
    }

    /// <summary>
    /// Reads of what was never written answer the default.
    /// </summary>
    public static class StoreExtensions
    {
        public static TValue Get<TKey, TValue>(this IDictionary<TKey, TValue> records, TKey key)
        {
            TValue value;
            return key != null && records.TryGetValue(key, out value) ? value : default(TValue);
        }

        /// <summary>
        /// Raises a key's version by one (versions start at 0) and answers the new version.
        /// </summary>
        public static int Raise(this IDictionary<string, int> versions, string key)
        {
            return versions[key] = versions.Get(key) + 1;
        }

        /// <summary>
        /// Writes to a key's record when there is one; a write to an unknown key changes nothing. Answers whether it wrote.
        /// </summary>
        public static bool Update<TKey, TValue>(this IDictionary<TKey, TValue> records, TKey key, Action<TValue> write) where TValue : class
        {
            TValue value = records.Get(key);
            if (value != null)
            {
                write(value);
            }
            return value != null;
        }

        public static TValue GetOrAdd<TKey, TValue>(this IDictionary<TKey, TValue> records, TKey key) where TValue : new()
        {
            TValue value;
            if (!records.TryGetValue(key, out value))
            {
                records[key] = value = new TValue();
            }
            return value;
        }
    }
}
