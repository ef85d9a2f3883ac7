/*
 * Checks four small helpers against McStore: version files read from a tag folder, per-key file
 * server config counters, command recording by host, and that a helper closes its service after a
 * failing call. Each test starts from the store reset by ServerTest and sets up only what it
 * reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Kingdee.BOS.MC.Contracts;
using Kingdee.BOS.MC.ServiceHelper;
using Kingdee.BOS.MC.ServiceHelper.HealthCenter;
using StandIn.Server;
using Xunit;

namespace Tests
{
    public class SmallServicesTests : ServerTest
    {
        [Fact]
        public void GetAllVerInfosAnswersTheVersionFilesOfTheTag()
        {
            // This test alone sets a fresh data folder, because the versions are read from
            // dataver/<tag> beneath it.
            McStore.DataFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(McStore.DataFolder, "dataver", "tag1"));
            File.WriteAllText(Path.Combine(McStore.DataFolder, "dataver", "tag1", "style.ver"), "v7");

            Assert.Equal(new Dictionary<string, string> { { "style.ver", "v7" } }, DataVerServiceHelper.GetAllVerInfos(Ctx, "tag1"));
            // A tag without a folder is expected to give an empty dictionary rather than throw.
            Assert.Empty(DataVerServiceHelper.GetAllVerInfos(Ctx, "tag2"));
        }

        [Fact]
        public void FileServerConfigVersionStartsAtZeroAndRisesByOne()
        {
            Assert.Equal(0, FileServerCacheServiceHelper.GetFileServerConfigVersion(Ctx, "FSSETTING_t_i"));
            Assert.Equal(1, FileServerCacheServiceHelper.UpdateFileServerConfigVersion(Ctx, "FSSETTING_t_i"));
            Assert.Equal(2, FileServerCacheServiceHelper.UpdateFileServerConfigVersion(Ctx, "FSSETTING_t_i"));
            Assert.Equal(2, FileServerCacheServiceHelper.GetFileServerConfigVersion(Ctx, "FSSETTING_t_i"));
            // Counters are kept per key, so incrementing one key leaves another at 0.
            Assert.Equal(0, FileServerCacheServiceHelper.GetFileServerConfigVersion(Ctx, "ATTACHSETTING_t_i"));
        }

        [Fact]
        public void CommandIsRecordedAgainstItsHostAndAcknowledged()
        {
            var ack = ComnadServiceHelper.SendCommadToExcute(Ctx, "host1", "restart", new Dictionary<string, string> { { "site", "a" } });

            Assert.True(ack.Successful);
            // The acknowledgement value is expected to be the command followed by each argument
            // written as key=value.
            Assert.Equal("restart site=a", ack.Value);
            Assert.Equal(new[] { "restart site=a" }, McStore.Data.HostCommands["host1"]);
        }

        [Fact]
        public void HelperClosesTheServiceWhenTheCallThrows()
        {
            Assert.Throws<ArgumentNullException>(() => DataVerServiceHelper.GetAllVerInfos(Ctx, null));
            // An OpenCount of 0 after the throw shows the service was closed on the failure path.
            Assert.Equal(0, ServiceFactory.OpenCount);
        }
    }
}
