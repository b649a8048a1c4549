/*
 * Checks RunSnmp against a local agent. By default it answers in v2c with percentages in range and
 * a total size matching the root file system, asking for version 2 answers in v1, and an address
 * without an agent or a non-literal host gives null. The first test also shows RunSnmp leaves no
 * socket open.
 */
using System.IO;
using System.Linq;
using SnmpLib;
using Xunit;

// The socket count below must not see the other class's queries.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SnmpLib.Tests
{
    /// <summary>
    /// RunSnmp against the snmpd that stubs/start-agent.sh starts on 127.0.0.1.
    /// </summary>
    public class SnmpManTests
    {
        [Fact]
        public void RunSnmp_DefaultVersion_ReadsLocalAgentInV2c()
        {
            int nSockets = OpenSockets();
            DeviceSnmpInfo info = new SnmpMan().RunSnmp("127.0.0.1");

            Assert.Equal(nSockets, OpenSockets());
            Assert.NotNull(info);
            Assert.Equal(1, info.nVER);
            Assert.Equal(new DriveInfo("/").TotalSize / 1024, info.nTotalSize);
            Assert.InRange(info.nMemory, 0, 100);
            Assert.InRange(info.nCPU, 0, 100);
            Assert.InRange(info.nHDD, 0, 100);
            // For example, 1000 KB total with 250 KB free must give an nHDD of 75.
            Assert.Equal((info.nTotalSize - info.nFreeSize) * 100.0 / info.nTotalSize, info.nHDD);
        }

        [Fact]
        public void RunSnmp_OtherVersion_AsksV1First()
        {
            DeviceSnmpInfo info = new SnmpMan().RunSnmp("127.0.0.1", 2);

            Assert.NotNull(info);
            Assert.Equal(0, info.nVER);
        }

        [Theory]
        [InlineData("127.0.0.2")]
        [InlineData("localhost")]
        public void RunSnmp_NoAgentOrNoIPv4Literal_GivesNull(string sHost)
        {
            Assert.Null(new SnmpMan().RunSnmp(sHost));
        }

        private static int OpenSockets()
        {
            // Counts entries of Linux's /proc/self/fd whose link target starts with socket:.
            return Directory.GetFiles("/proc/self/fd").Count(fd => new FileInfo(fd).LinkTarget?.StartsWith("socket:") == true);
        }
    }
}
