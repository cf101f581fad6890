/*
 * `FirewallRun` is an xUnit class fixture, built once for all `FirewallTests`. It runs the utility
 * twice on one installation and keeps the first log. It also keeps `HNetCfg.txt` and two settings
 * as they are after each run. `HNETCFG_FOLDER` points to the installation while the fixture lives,
 * so the firewall file lands there, and `Dispose` puts the old value back. The tests only look at
 * the kept results. Share mode and the comms port are each switched on twice, to check that no
 * duplicate entries appear and that the log says so.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Xunit;

namespace DLS.Tests
{
    /// <summary>
    /// One installation with two services, started twice: first with the "on" commands, a patch and
    /// the languages, then with the "off" commands and /updatefilelist twice (so that an old list is
    /// there to leave out). The stand-in firewall keeps its file in the installation folder.
    /// </summary>
    public sealed class FirewallRun : IDisposable
    {
        public readonly Installation Installation = new Installation();
        public readonly string FirstLog, FirewallAfterFirst, FirewallAfterSecond;
        public readonly string ShareModeAfterFirst, ShareModeAfterSecond, WorkgroupModeAfterFirst, WorkgroupModeAfterSecond;
        /// <summary>
        /// May be null; setting the variable back to null in `Dispose` removes it again.
        /// </summary>
        readonly string firewallFolder = Environment.GetEnvironmentVariable("HNETCFG_FOLDER");

        public FirewallRun()
        {
            // Set before either run, so that `HNetCfg.txt` is written in the installation folder
            // read below.
            Environment.SetEnvironmentVariable("HNETCFG_FOLDER", Installation.Folder);
            // Two services, and 8123 as the port that the port test expects to be opened.
            Settings.Write(Installation.Folder, "Services", "DLSComms;DLSData", "CommsServerPort", "8123");
            // The second echo appends, so `ran.txt` holds "one" and "two" only if both lines ran,
            // in order.
            File.WriteAllText(Installation.Path("Patch.cmd"), "echo one > ran.txt\necho two >> ran.txt\n");
            Directory.CreateDirectory(Installation.Path(Path.Combine("Languages", "French")));
            File.WriteAllText(Installation.Path(Path.Combine("Languages", "French", "Strings.xml")), "bonjour");
            // The root `Strings.xml` says "hello", so "bonjour" afterwards shows that the French
            // copy went over it.
            File.WriteAllText(Installation.Path("Strings.xml"), "hello");

            // Klingon has no folder under `Languages`, for the missing-language test.
            FirstLog = Installation.Utility("-quiet", "/serversharemodeon", "/serversharemodeon", "/configmulticommsserver",
                "/configmulticommsserver", "/workgroupmodeon", "/install:Patch", "/installlanguage:French", "/installlanguage:Klingon");
            FirewallAfterFirst = File.ReadAllText(Installation.Path("HNetCfg.txt"));
            ShareModeAfterFirst = Installation.Setting("ServerShareMode");
            WorkgroupModeAfterFirst = Installation.Setting("WorkgroupMode");

            Installation.Utility("-quiet", "/serversharemodeoff", "/workgroupmodeoff", "/updatefilelist", "/updatefilelist");
            FirewallAfterSecond = File.ReadAllText(Installation.Path("HNetCfg.txt"));
            ShareModeAfterSecond = Installation.Setting("ServerShareMode");
            WorkgroupModeAfterSecond = Installation.Setting("WorkgroupMode");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("HNETCFG_FOLDER", firewallFolder);
            Installation.Dispose();
        }
    }

    /// <summary>
    /// The firewall, mode, file list, patch and language commands, as started from the command line.
    /// </summary>
    public class FirewallTests : IClassFixture<FirewallRun>
    {
        readonly FirewallRun run;

        public FirewallTests(FirewallRun run)
        {
            this.run = run;
        }

        /// <summary>
        /// Counts the lines that begin with `part`. Splitting on `'\n'` may leave a trailing
        /// `'\r'`, but `StartsWith` still matches a whole entry.
        /// </summary>
        static int Count(string text, string part)
        {
            return text.Split('\n').Count(line => line.StartsWith(part));
        }

        [Fact]
        public void ServerShareModeLetsEachServiceThroughOnceThenTakesThemOut()
        {
            foreach (string service in new[] { "DLSComms", "DLSData" })
            {
                // An entry's tab-separated fields: kind, program path, name, scope, IP version and
                // enabled.
                string entry = "app\t" + run.Installation.Path(service + ".exe") + "\t" + service + "\tNET_FW_SCOPE_ALL\tNET_FW_IP_VERSION_ANY\tTrue";
                Assert.Equal(1, Count(run.FirewallAfterFirst, entry));
            }
            Assert.Contains("DLSData is already allowed through the firewall", run.FirstLog);
            Assert.Equal("true", run.ShareModeAfterFirst);
            // After share mode is switched off, no application entries are left.
            Assert.Equal(0, Count(run.FirewallAfterSecond, "app\t"));
            Assert.Equal("false", run.ShareModeAfterSecond);
        }

        [Fact]
        public void WorkgroupModeIsSetOnThenOff()
        {
            Assert.Equal("true", run.WorkgroupModeAfterFirst);
            Assert.Equal("false", run.WorkgroupModeAfterSecond);
        }

        [Fact]
        public void ConfigMultiCommsServerOpensTheCommsPortOnce()
        {
            // The key joins port and protocol, as in "8123/NET_FW_IP_PROTOCOL_TCP"; exactly one
            // port line is expected in total.
            Assert.Equal(1, Count(run.FirewallAfterFirst, "port\t8123/NET_FW_IP_PROTOCOL_TCP\tRENBELIX ES Comms Server\tNET_FW_SCOPE_ALL\tNET_FW_IP_VERSION_ANY\tTrue"));
            Assert.Equal(1, Count(run.FirewallAfterFirst, "port\t"));
            Assert.Contains("TCP port 8123 is already open", run.FirstLog);
        }

        [Fact]
        public void UpdateFileListListsEveryFileWithItsSizeAndHash()
        {
            using (BinaryReader reader = new BinaryReader(File.OpenRead(run.Installation.Path("filelist.bin"))))
            using (MD5 md5 = MD5.Create())
            {
                // Every file in the installation, subfolders included; the list is expected to
                // hold one file fewer than this.
                string[] files = Directory.GetFiles(run.Installation.Folder, "*", SearchOption.AllDirectories);
                // Layout: an `Int32` count, then for each file a length-prefixed path, an `Int64`
                // size and the MD5 as a string.
                int count = reader.ReadInt32();
                Assert.Equal(files.Length - 1, count);
                for (int i = 0; i < count; i++)
                {
                    // Each path is taken relative to the installation folder.
                    byte[] content = File.ReadAllBytes(run.Installation.Path(reader.ReadString()));
                    Assert.Equal(content.Length, reader.ReadInt64());
                    // `BitConverter.ToString` gives dash-separated uppercase pairs, such as
                    // "9E-10-7D"; removing the dashes gives "9E107D".
                    Assert.Equal(BitConverter.ToString(md5.ComputeHash(content)).Replace("-", ""), reader.ReadString());
                }
                // No bytes may follow the last entry.
                Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
            }
        }

        [Fact]
        public void InstallRunsEveryLineOfThePatch()
        {
            Assert.Equal(new[] { "one", "two" }, File.ReadAllLines(run.Installation.Path("ran.txt")));
        }

        [Fact]
        public void InstallLanguageCopiesItsFilesOverTheOldOnes()
        {
            Assert.Equal("bonjour", File.ReadAllText(run.Installation.Path("Strings.xml")));
        }

        [Fact]
        public void InstallLanguageOfAMissingLanguageIsReported()
        {
            Assert.Contains("Language Klingon was not found", run.FirstLog);
        }
    }
}
