// Stand-in MC server classes for the small contracts (data-style versions, host commands,
// file-server setting versions), not the real server: they answer from the stand-in's records.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Kingdee.BOS;
using Kingdee.BOS.BusinessEntity;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.Contracts.HealthCenter;

namespace StandIn.Server
{
    public class DataVerService : IDataVerService
    {
        public Dictionary<string, string> GetAllVerInfos(string tagId)
        {
            string folder = Path.Combine(McStore.DataFolder, "dataver", tagId);
            return Directory.Exists(folder) ? Directory.GetFiles(folder).ToDictionary(Path.GetFileName, File.ReadAllText) : new Dictionary<string, string>();
        }
    }

    public class HealthCenterComnadService : IHealthCenterComnadService
    {
        public ResultInfo<string> SendCommadToExcute(string hostid, string command, Dictionary<string, string> parameters)
        {
            string run = command + string.Concat((parameters ?? new Dictionary<string, string>()).Select(p => " " + p.Key + "=" + p.Value));
            McStore.Data.HostCommands.GetOrAdd(hostid).Add(run);
            return new ResultInfo<string>(hostid, run, true);
        }
    }

    public class FileServerCacheService : IFileServerCacheService
    {
        public int GetFileServerConfigVersion(Context ctx, string key)
        {
            return McStore.Data.FileServerVersions.Get(key);
        }

        public int UpdateFileServerConfigVersion(Context ctx, string key)
        {
            return McStore.Data.FileServerVersions.Raise(key);
        }
    }
}
