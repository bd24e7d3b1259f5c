using System;
using System.Data;
using System.Data.Odbc;
using System.IO;
using System.Reflection;
using Program.Tests;

namespace ControlLibrary.Tests
{
    /// <summary>
    /// Gives the tests their own copies of the product's databases and registry, so that what the editors write stays
    /// out of the ones the build made: the ODBC data sources and the registry are pointed at copies in a new folder
    /// before any test reads them.
    /// </summary>
    internal static class TestData
    {
        private static readonly object s_lock = new object();
        private static string s_folder;

        public static string Folder
        {
            get
            {
                lock (s_lock)
                {
                    if (s_folder == null)
                        s_folder = MakeCopies();
                    return s_folder;
                }
            }
        }

        private static string MakeCopies()
        {
            string folder = TestEnvironment.NewFolder();
            string databases = Path.Combine(TestEnvironment.RepoRoot, "data", "Databases");
            using (var ini = new StreamWriter(Path.Combine(folder, "odbc.ini")))
            {
                foreach (string db in Directory.GetFiles(databases, "*.db"))
                {
                    string copy = Path.Combine(folder, Path.GetFileName(db));
                    File.Copy(db, copy);
                    ini.WriteLine("[" + Path.GetFileNameWithoutExtension(db) + "]");
                    ini.WriteLine("Driver = SQLite3");
                    ini.WriteLine("Database = " + copy);
                    ini.WriteLine();
                }
            }
            CopyFolder(Path.Combine(TestEnvironment.RepoRoot, ".local", "registry"), Path.Combine(folder, "registry"));
            Environment.SetEnvironmentVariable("ODBCINI", Path.Combine(folder, "odbc.ini"));
            Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(folder, "registry"));
            // The user's settings file and registry keys (which Mono keeps under the home it read at start) go there too.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
            typeof(Microsoft.Win32.RegistryKey).Assembly.GetType("Microsoft.Win32.KeyHandler")?
                .GetField("user_store", BindingFlags.NonPublic | BindingFlags.Static)?.SetValue(null, Path.Combine(folder, "user-registry"));
            return folder;
        }

        private static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            foreach (string dir in Directory.GetDirectories(from))
                CopyFolder(dir, Path.Combine(to, Path.GetFileName(dir)));
        }

        /// <summary>The prompts, read once for all tests (the reader's caches only grow).</summary>
        public static void InitializePrompts()
        {
            lock (s_lock)
            {
                if (s_promptsRead)
                    return;
                string unused = Folder;
                OleDbReader.Initialize();
                s_promptsRead = true;
            }
        }

        private static bool s_promptsRead;

        /// <summary>Rows of a query on a database file of its own (as the studs export writes).</summary>
        public static DataTable QueryFile(string file, string sql)
        {
            using (var connection = new OdbcConnection("Driver=SQLite3;Database=" + file))
            using (var adapter = new OdbcDataAdapter(sql, connection))
            {
                var table = new DataTable();
                adapter.Fill(table);
                return table;
            }
        }
    }
}
