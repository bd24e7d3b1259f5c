using System;
using Microsoft.Win32;

namespace DotNetRoots
{
    /// <summary>
    /// The product's settings in the registry: the environment key that holds the data path.
    /// </summary>
    public static class AstRegistry
    {
        public const string EnvironmentKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Welvidex\AdvanceSteel\2012\Environment";

        /// <summary>The product's data folder, with no trailing separator.</summary>
        public static string AdvanceSteelDataPath
        {
            get { return Convert.ToString(Registry.GetValue(EnvironmentKey, "DataPath", "")).TrimEnd('\\', '/'); }
        }
    }
}
