/*
 * Runs the plug-in the way a user does and checks what it reports and writes. One test starts
 * Example.exe under mono in a new temporary directory and checks the patch summary, the load line
 * and the config file. The other edits the host's config file, restarts the host, checks the new
 * value, then puts the file back.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

namespace Tweaks.Tests
{
    public class LoadTests : PluginTest
    {
        public LoadTests(PluginHost host) : base(host) { }

        /// <summary>The start as a user runs it: example/ in a new directory.</summary>
        [Fact]
        public void StartPatchesEveryClassAndWritesEveryEntry()
        {
            // A new directory on each run means the config file is written from defaults and never
            // read from an earlier run.
            string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "tweaks-" + Guid.NewGuid().ToString("N"))).FullName;
            var start = new ProcessStartInfo("mono", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Example.exe"))
            {
                WorkingDirectory = dir,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                StandardOutputEncoding = Encoding.UTF8,
            };
            string log;
            using (Process example = Process.Start(start))
            {
                // Output is read to the end before WaitForExit, so a full output pipe cannot stall
                // the child while the test waits for it.
                log = example.StandardOutput.ReadToEnd();
                example.WaitForExit();
            }
            Assert.Contains("대상 클래스 34개 — 성공 34개 / 실패 0개", log);
            Assert.Contains("Tweaks v1.1.3 loaded.", log);
            string cfg = File.ReadAllText(Path.Combine(dir, "BepInEx", "config", "TELVIVEL.Tweaks.cfg"));
            // Counts lines that start with a word followed by " = ", which is one line per entry.
            Assert.Equal(43, Regex.Matches(cfg, @"^\w+ = ", RegexOptions.Multiline).Count);
            string[] sections = Regex.Matches(cfg, @"^\[(\w+)\]", RegexOptions.Multiline).Cast<Match>().Select(m => m.Groups[1].Value).ToArray();
            Assert.Equal(17, sections.Length);
            // Section names carry a number prefix, so checking the first and the seventeenth also
            // checks their order.
            Assert.Equal("01_Light", sections[0]);
            Assert.Equal("17_BulkInsert", sections[16]);
            Assert.Contains("Shortcut = E + LeftShift", cfg);
        }

        [Fact]
        public void ValueEditedInTheFileIsReadAtTheNextStart()
        {
            string cfg = File.ReadAllText(PluginHost.ConfigPath);
            try
            {
                // With a multiplier of 2 the ore limit is 10 × 2 = 20, where the default of 3
                // gives 30. If the file has no "OreMultiplier = 3", Replace changes nothing and
                // the asserts fail.
                File.WriteAllText(PluginHost.ConfigPath, cfg.Replace("OreMultiplier = 3", "OreMultiplier = 2"));
                PluginHost.Restart();
                Assert.Equal(2f, PluginHost.Entry<float>("SmelterOreMultiplier").Value);
                var smelter = Make("smelter", typeof(Smelter)).GetComponent<Smelter>();
                Assert.Equal(20, smelter.m_maxOre);
            }
            finally
            {
                // Restoring the file and restarting here runs even after a failed assert, so later
                // tests on the shared host read 3 again.
                File.WriteAllText(PluginHost.ConfigPath, cfg);
                PluginHost.Restart();
            }
            Assert.Equal(3f, PluginHost.Entry<float>("SmelterOreMultiplier").Value);
        }
    }
}
