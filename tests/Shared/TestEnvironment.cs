using System;
using System.IO;

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Program.Tests
{
    /// <summary>
    /// Points each test run at the registry and ODBC data sources that the build makes in .local/,
    /// as the start command does (tools/env.sh).
    /// </summary>
    internal static class TestEnvironment
    {
        public static string RepoRoot { get; private set; }

        // Mono doesn't always run the module initializer before the first test: the first use of this class does too.
        static TestEnvironment()
        {
            Init();
        }

        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Init()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(dir, "Program.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
            RepoRoot = dir;
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(dir, ".local", "registry"));
            Environment.SetEnvironmentVariable("ODBCINI", Path.Combine(dir, ".local", "odbc.ini"));
            Environment.SetEnvironmentVariable("MONO_IOMAP", "all");
        }

        /// <summary>A new empty folder for one test's files.</summary>
        public static string NewFolder()
        {
            string dir = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
