using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using System.Xml.Linq;
using Microsoft.Win32;

namespace ControlLibrary
{
    /// <summary>
    /// The library's shared helpers: the registry, the log file, the settings "filer" (a key/value file in the
    /// user's application data), image resources and the installed-product check.
    /// </summary>
    public static class Utilities
    {
        private static readonly object s_lock = new object();

        /// <summary>The filer: the user's settings of the manager, one element per key.</summary>
        public static string FilerFile
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                    "Welvidex", "AdvanceManager", "Settings.xml");
            }
        }

        /// <summary>A name as a WPF element's Name takes it: non-word characters removed, and an underscore before a
        /// leading digit ("Hollow Sections" gives "HollowSections", "[DB Err]" gives "DBErr").</summary>
        public static string ElementName(string name)
        {
            return Regex.Replace(Regex.Replace(name, @"\W", ""), @"^(?=\d)", "_");
        }

        #region Registry

        /// <summary>The value under a full key path (hive included), or null where the key or value is missing.</summary>
        public static object ReadRegistryEntry(string keyPath, string value)
        {
            try
            {
                return Registry.GetValue(keyPath, value, null);
            }
            catch (Exception ex)
            {
                LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// The value under a path of the given hive as a string, read in this process's registry view, or in the
        /// local machine's other view (32/64 bit) when otherView is set (the callers read the machine's install keys).
        /// Null where it is missing.
        /// </summary>
        public static string ReadRegistryEntry(RegistryKey hive, string path, string key, bool otherView)
        {
            try
            {
                RegistryKey root = otherView
                    ? RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, IsX64Runtime() ? RegistryView.Registry32 : RegistryView.Registry64)
                    : hive;
                using (RegistryKey sub = root.OpenSubKey(path))
                {
                    object value = sub == null ? null : sub.GetValue(key);
                    return value == null ? null : value.ToString();
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
                return null;
            }
        }

        public static void WriteRegistryEntry(string keyPath, string name, object value)
        {
            Registry.SetValue(keyPath, name, value ?? string.Empty);
        }

        public static void WriteRegistryEntry(string keyPath, string name, object value, RegistryValueKind kind)
        {
            if (kind == RegistryValueKind.DWord)
                value = Convert.ToInt32(value ?? 0);
            Registry.SetValue(keyPath, name, value ?? string.Empty, kind);
        }

        #endregion

        #region Log

        public static void LogClear()
        {
            lock (s_lock)
            {
                try
                {
                    File.Delete(DotNetRoots.Utilities.Utilities.LogFile);
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>One log for the library and the shared library it calls: the shared library's.</summary>
        public static void LogException(Exception ex)
        {
            DotNetRoots.Utilities.Utilities.LogException(ex);
        }

        #endregion

        #region Filer

        private static Dictionary<string, string> s_filer;

        /// <summary>The settings a new filer starts with: the news switches on, the rest empty.</summary>
        private static readonly string[][] s_filerDefaults =
        {
            new[] { Properties.Settings.Default._Filer_ConcreteParams, "" },
            new[] { Properties.Settings.Default._Filer_SteelParams, "" },
            new[] { Properties.Settings.Default._Filer_DesignParams, "" },
            new[] { Properties.Settings.Default._Filer_ProxyName, "" },
            new[] { Properties.Settings.Default._Filer_ProxyPass, "" },
            new[] { Properties.Settings.Default._Filer_RSSNews, "True" },
            new[] { Properties.Settings.Default._Filer_RSSRef, "True" },
            new[] { Properties.Settings.Default._Filer_RSSFaq, "True" },
        };

        /// <summary>Reads the filer, or makes it with its defaults where there is none yet.</summary>
        public static void InitializeFiler()
        {
            lock (s_lock)
            {
                var filer = new Dictionary<string, string>();
                foreach (string[] pair in s_filerDefaults)
                    filer[pair[0]] = pair[1];
                if (File.Exists(FilerFile))
                {
                    foreach (XElement e in XDocument.Load(FilerFile).Root.Elements("Setting"))
                        filer[(string)e.Attribute("Key")] = e.Value;
                }
                s_filer = filer;
                WriteFiler();
            }
        }

        /// <summary>The setting's value, or an empty string where the filer has none.</summary>
        public static string ReadSettings(string key)
        {
            lock (s_lock)
            {
                if (s_filer == null)
                    InitializeFiler();
                string value;
                return s_filer.TryGetValue(key, out value) ? value : string.Empty;
            }
        }

        public static void SaveSettings(string key, string value)
        {
            lock (s_lock)
            {
                if (s_filer == null)
                    InitializeFiler();
                s_filer[key] = value ?? string.Empty;
                WriteFiler();
            }
        }

        public static void ClearSettings()
        {
            lock (s_lock)
            {
                s_filer = new Dictionary<string, string>();
                WriteFiler();
            }
        }

        private static void WriteFiler()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilerFile));
            new XDocument(new XElement("Settings",
                s_filer.Select(p => new XElement("Setting", new XAttribute("Key", p.Key), p.Value)))).Save(FilerFile);
        }

        #endregion

        #region Environment

        /// <summary>An image of the application's resources (the resource dictionary), or null.</summary>
        public static ImageSource FindImageResource(string key)
        {
            if (Application.Current == null)
                return null;
            return Application.Current.TryFindResource(key) as ImageSource;
        }

        /// <summary>
        /// Whether one of the product's codes (ProductCodes in the prompt database) is among the installed
        /// programs of the machine (the uninstall keys, in both registry views).
        /// </summary>
        public static bool IsProductInstalled(OleDbReader.Products product)
        {
            try
            {
                List<string> codes = OleDbReader.ReadKeysFor(product);
                const string uninstall = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";
                foreach (RegistryView view in new[] { RegistryView.Registry64, RegistryView.Registry32 })
                {
                    using (RegistryKey machine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, view))
                    using (RegistryKey key = machine.OpenSubKey(uninstall))
                    {
                        if (key == null)
                            continue;
                        foreach (string name in key.GetSubKeyNames())
                            if (codes.Contains(name.ToLower()))
                                return true;
                    }
                }
            }
            catch (Exception ex)
            {
                LogException(ex);
            }
            return false;
        }

        public static bool IsX64Runtime()
        {
            return IntPtr.Size == 8;
        }

        /// <summary>Whether no file can be made in the folder.</summary>
        public static bool IsFolderReadOnly(string path)
        {
            try
            {
                string probe = Path.Combine(path, Guid.NewGuid().ToString("N") + ".tmp");
                File.WriteAllText(probe, string.Empty);
                File.Delete(probe);
                return false;
            }
            catch (Exception)
            {
                return true;
            }
        }

        #endregion
    }
}
