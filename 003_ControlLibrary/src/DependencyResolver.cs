using System;
using System.Collections;
using System.IO;
using System.Reflection;


namespace ControlLibrary
{
    /// <summary>
    /// Resolves assemblies that live outside the application folder: the licensing library from the
    /// common program files folder and the Steel helper from the paths listed in the registry.
    /// </summary>
    public class DependencyResolver
    {
        /// <summary>
        /// CastorDependencyPath is used inside ResolveCastorDependency and is actually the %_17_ENVADDPATH% env variable from registry
        /// </summary>
        private static string CastorDependencyPath = string.Empty;
        /// <summary>
        /// Represents the entire registry path - SOFTWARE/Welvidex/Environment
        /// </summary>
        private static string CastorRegistryPath = Properties.Settings.Default._Reg_Steel_HKLM_Environment;
        /// <summary>
        /// Represents the _17_ENVADDPATH registry key
        /// </summary>
        private static string CastorRegistryKey = Properties.Settings.Default._Reg_Steel_HKLM_AddPath;
        /// <summary>
        /// Represents the dll name that needs to be found in order to register the dependency
        /// </summary>
        private static string CastorDLLHelper = "DotNetHelper111.dll";
        public static bool CastorDLLHelperLoaded = false;
        
        /// <summary>
        /// Represents the name of the dll containing the full implementation of LicenseTools
        /// </summary>
        private static string LicenseToolsNetLib_x86 = "LicenseToolsNetLib9x86.dll";
        /// <summary>
        /// Represents the name of the dll containing the full implementation of LicenseTools
        /// </summary>
        private static string LicenseToolsNetLib_x64 = "LicenseToolsNetLib9x64.dll";


        #region "New LicenseTools API Usage (mainly for the LicControl)"
        /// <summary>
        /// Loads the dependency for the at the AppDomain level of each component that uses CADLicControl
        /// </summary>
        public static void LoadLicenceDependency()
        {
            // Each call adds another handler, so calling this more than once queues duplicates
            // until one of them loads the assembly and unhooks itself.
            System.AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(LicenseToolsAssemblyResolve);
        }

        /// <summary>
        /// Eventhandler used to actually resolve the Licensing Tools assembly dependency independety of the running bitness
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        private static Assembly LicenseToolsAssemblyResolve(object sender, ResolveEventArgs args)
        {
            string name = args.Name;
            // The requested name may be a full display name such as "Name, Version=...,
            // Culture=..."; only the simple name before the first comma is compared.
            if (args.Name.IndexOf(",") > -1)
            {
                name = args.Name.Substring(0, args.Name.IndexOf(","));
            }
            name = name + ".dll";
            // Both bitness names are accepted, but the file loaded is picked by the current
            // runtime, so a request for the x86 name from a 64-bit process loads the x64 file.
            if (name == LicenseToolsNetLib_x64 || name == LicenseToolsNetLib_x86)
            {
                String path = String.Empty;
                path = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                path = path + @"\Welvidex\";
                if(Utilities.IsX64Runtime())
                {
                    path = path + LicenseToolsNetLib_x64;
                }
                else
                {
                    path = path + LicenseToolsNetLib_x86;
                }
                if (File.Exists(path))
                {
                    // The handler unhooks itself just before the load, so the licensing library is
                    // resolved at most once per AppDomain; if the file is missing, the handler
                    // stays and is tried again on the next failed resolve.
                    AppDomain.CurrentDomain.AssemblyResolve -= LicenseToolsAssemblyResolve;
                    return Assembly.LoadFile(path);
                }
            }
            // Returning null lets other handlers or the default probing continue for every other
            // assembly.
            return null;
        }
        #endregion

        #region Castor Inside NewProject Dependency (for Steel only)
        /// <summary>
        /// Sets the env variable as required in lib ctor
        /// </summary>
        public static void SetEnvironmentPaths()
        {
            // When Steel is not installed, no path is added and the settings page is told so,
            // which leaves CastorDependencyPath empty and makes ResolveCastorDependency find
            // nothing.
            if(!Utilities.IsProductInstalled(OleDbReader.Products.Steel))
            {
                AstSettingsPage.IsSteelInstalled = false;
                return;
            }
            String Environment_add = Utilities.ReadRegistryEntry(CastorRegistryPath, CastorRegistryKey) as string;
            if (Environment_add != null)
            {
                CastorDependencyPath = Environment_add;
                // The machine PATH is read and the registry entry appended to it; the result is
                // set only for this process, so the machine setting is never changed.
                string env_path = System.Environment.GetEnvironmentVariable("PATH", EnvironmentVariableTarget.Machine);
                if (!env_path.EndsWith(";"))
                    env_path = env_path + ";";
                if (Environment_add.EndsWith(";"))
                    Environment_add = Environment_add + ";";
                // Setting PATH at process level replaces any changes made earlier in this process
                // with the machine value plus the registry entry.
                System.Environment.SetEnvironmentVariable("PATH", env_path + Environment_add, EnvironmentVariableTarget.Process);
            }
            else
            {
                AstSettingsPage.IsSteelInstalled = false;
            }
        }

        /// <summary>
        /// Based on registry information, it will find the required dll and load it at the correct time
        /// </summary>
        public static void ResolveCastorDependency()
        {
            // Once the helper has installed its locator this is a no-op, so it can be called at
            // every point where the dependency might be needed.
            if (CastorDLLHelperLoaded)
                return;
            ArrayList PathEntries = new ArrayList();
            if (!String.IsNullOrEmpty(CastorDependencyPath))
            {
                // Splits CastorDependencyPath on ';' by hand. Example: "C:\A;C:\B" gives "C:\A"
                // and "C:\B"; a trailing ';' adds nothing, and the loop also stops at the first
                // empty entry, as in "C:\A;;C:\B", which yields only "C:\A".
                int StartIndex = 0;
                int length = 0, Llength = CastorDependencyPath.Length;
                length = CastorDependencyPath.IndexOf(';', StartIndex);
                if (length == -1)
                    length = Llength;
                while (length - StartIndex > 0)
                {
                    String item = CastorDependencyPath.Substring(StartIndex, length - StartIndex);
                    PathEntries.Add(item);
                    StartIndex = length + 1;
                    if (StartIndex > Llength - 1)
                        break;
                    length = CastorDependencyPath.IndexOf(';', StartIndex);
                    if (length == -1)
                        length = CastorDependencyPath.Length;
                }
            }
            // Every listed folder is checked even after a helper has been found, so a helper
            // present in several folders is loaded and installed once per folder.
            for (int i = 0, c = PathEntries.Count; i < c; i++)
            {
                String findPath = (PathEntries[i] as String) + "\\" + CastorDLLHelper;
                if (File.Exists(findPath))
                {
                    Assembly LibHelper = Assembly.LoadFrom(findPath);
                    // The helper type and its InstallLocator method are reached by reflection, so
                    // this library needs no compile-time reference to the helper assembly.
                    Type tempType = LibHelper.GetType("DotNetHelper.AstAddinsLocator11");
                    bool isClass = tempType.IsClass;
                    object obj = Activator.CreateInstance(tempType);
                    String bitness = string.Empty;
                    if (Utilities.IsX64Runtime())
                    {
                        bitness = "9x64";
                    }
                    else
                    {
                        bitness = "9x86";
                    }
                    // The bitness tag must match the running process: "9x64" for a 64-bit runtime,
                    // "9x86" otherwise.
                    object[] args = new object[] { Properties.Settings.Default._Reg_Steel_Locator, bitness };
                    tempType.InvokeMember("InstallLocator", BindingFlags.InvokeMethod, null, obj, args);
                    CastorDLLHelperLoaded = true;
                }
            }
        }

        #endregion
    }
}
