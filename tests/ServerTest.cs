using Kingdee.BOS;
using StandIn.Server;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts with an empty stand-in server.
    /// </summary>
    public abstract class ServerTest
    {
        protected readonly Context Ctx = new Context();

        protected ServerTest()
        {
            McStore.Reset();
        }
    }
}
