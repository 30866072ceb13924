/*
 * Starts the Python module script for a test class and points SETUPAPI_PORTS at a fresh temporary
 * folder. The script gets the path Dir/xbee, the local identifier and the three remote identifiers
 * as arguments. The constructor returns once that path exists or the wait runs out.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace ns_zdx32.Tests
{
    /// <summary>
    /// stubs/xbee_module.py を一時フォルダのリンクで起動する（SETUPAPI_PORTS もそのフォルダ）
    /// </summary>
    public class ModuleFixture : IDisposable
    {
        public const string LocalNI = "TESTCOORD";
        public static readonly string[] RemoteNI = { "ROVER-A", "ROVER-B", "ROVER-C" };
        /// <summary>
        /// A new GUID per fixture instance gives each one its own folder.
        /// </summary>
        public readonly string Dir = Path.Combine(Path.GetTempPath(), "xbee-" + Guid.NewGuid().ToString("N"));
        private readonly Process module;

        public ModuleFixture()
        {
            Environment.SetEnvironmentVariable("SETUPAPI_PORTS", Dir);
            module = Start("python3", Path.Combine(Root(), "stubs", "xbee_module.py") + " " + Path.Combine(Dir, "xbee") + " " + LocalNI + " " + string.Join(" ", RemoteNI), Path.Combine(Dir, "xbee"));
        }

        public void Dispose()
        {
            // The process is killed before its folder is deleted.
            module.Kill();
            Directory.Delete(Dir, true);
        }

        /// <summary>プロセスを起動し、links がすべて現れるまで待つ</summary>
        public static Process Start(string file, string args, params string[] links)
        {
            Process p = Process.Start(new ProcessStartInfo(file, args) { UseShellExecute = false });
            // Waits up to 100 × 100 ms, about ten seconds, and returns the process even if some
            // links never appeared.
            for (int i = 0; i < 100 && !Array.TrueForAll(links, File.Exists); i++)
                Thread.Sleep(100);
            return p;
        }

        /// <summary>stubs/ のあるリポジトリのルート</summary>
        public static string Root()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/'));
            return dir;
        }
    }
}
