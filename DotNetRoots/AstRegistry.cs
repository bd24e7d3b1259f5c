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

        /// <summary>The key of the list generator's own settings (last template, XSL folder, viewer file), beside the environment key.</summary>
        public const string BomKey = @"HKEY_LOCAL_MACHINE\SOFTWARE\Welvidex\AdvanceSteel\2012\BOM";

        /// <summary>The template the designer showed last, as "location/key".</summary>
        public static string BOM_LastOpenTemplate
        {
            get { return Convert.ToString(Registry.GetValue(BomKey, "LastOpenTemplate", "") ?? ""); }
            set { Registry.SetValue(BomKey, "LastOpenTemplate", value ?? ""); }
        }

        /// <summary>The folder of the XSL transformations a list template may name; the data folder's Bom\XSL by default.</summary>
        public static string BOM_XSLTPath
        {
            get
            {
                string path = Convert.ToString(Registry.GetValue(BomKey, "XSLTPath", "") ?? "");
                return path.Length > 0 ? path : AdvanceSteelDataPath + "\\Bom\\XSL";
            }
        }

        /// <summary>The report document file the embedded viewer control loads.</summary>
        public static string BOM_RdfViewerFileName
        {
            get { return Convert.ToString(Registry.GetValue(BomKey, "RdfViewerFileName", "") ?? ""); }
            set { Registry.SetValue(BomKey, "RdfViewerFileName", value ?? ""); }
        }
    }
}
