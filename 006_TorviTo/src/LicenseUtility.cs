/*
 * Decides whether the license run mode is educational by calling a native licensing library
 * through P/Invoke, and caches the answer for the process. IsEducational picks the 32-bit or
 * 64-bit wrapper class from the process bitness. It registers a feature, then a command, then an
 * application, and reads the run mode into a static cache only after all three succeed. Until then
 * the cache stays not initialised, so each access repeats the whole sequence.
 * IsRunningInCadProccess decides whether the native session is cleaned up after the check.
 */
using System;
using System.Windows.Forms;


namespace TorviTo
{
    // This class is for generate mode: find out whether we have an educational license
    // (which is only allowed for generating BOMs or DSTVs, not for saving DWGs)
    internal class LicenseUtility
    {
        public static bool IsEducational
        {
            get
            {
                // Runs the native sequence only while the cache is unset; once a run mode is
                // stored, later calls just compare it. Any false return or caught exception leaves
                // kNotInitialised, so the next access tries again.
                if (eLicenseMode.kNotInitialised == m_LicenseMode)
                {
                    try
                    {
                        // IntPtr.Size is 4 in a 32-bit process and 8 in a 64-bit one, and the
                        // native DLL must match the process bitness, so each branch calls only its
                        // own wrapper class.
                        if (4 == IntPtr.Size)
                        {
                            // CheckoutTime is passed by ref, so the native side can overwrite the
                            // static default of 30 and the new value is kept for later calls; the
                            // ten trailing text parameters are left null.
                            if (DSCLicensex86.registerFeatureDemoEnable(FeatureName, FeatVersion, ref CheckoutTime, null, null, null, null, null, null, null, null, null, null))
                            {
                                if (DSCLicensex86.addCommand(AppName, CommandName, FeatureName))
                                {
                                    // On success the native Int64 run mode is cast to eLicenseMode
                                    // and cached; on failure the application registration is
                                    // undone and the cache stays unset.
                                    if (DSCLicensex86.registerApplication(AppName))
                                        m_LicenseMode = (eLicenseMode)DSCLicensex86.getRunMode();
                                    else
                                        DSCLicensex86.removeApplication(AppName);

                                    // Inside the host CAD process the native session is left
                                    // running; a standalone process cleans it up right after the
                                    // check. The flag must be set before the first successful
                                    // check, since it is not consulted again after that.
                                    if (!m_bIsRunningInCadProccess)
                                        DSCLicensex86.cleanupFlex();
                                }
                            }
                        }
                        else
                            if (DSCLicensex64.registerFeatureDemoEnable(FeatureName, FeatVersion, ref CheckoutTime, null, null, null, null, null, null, null, null, null, null))
                            {
                                if (DSCLicensex64.addCommand(AppName, CommandName, FeatureName))
                                {
                                    if (DSCLicensex64.registerApplication(AppName))
                                        m_LicenseMode = (eLicenseMode)DSCLicensex64.getRunMode();
                                    else
                                        DSCLicensex64.removeApplication(AppName);

                                    if (!m_bIsRunningInCadProccess)
                                        DSCLicensex64.cleanupFlex();
                                }
                            }
                    }
                    catch (DllNotFoundException DLLe)
                    {
                        // A missing DLL or entry point only writes to the console; the property
                        // then returns false and the lookup is retried on the next access.
                        Console.WriteLine(DLLe.ToString());
                    }
                    catch (EntryPointNotFoundException EPE)
                    {
                        Console.WriteLine(EPE.ToString());
                    }
                }

                return eLicenseMode.kEducation == m_LicenseMode;
            }
        }

        /// <summary>
        /// Values are compared against the cast native run mode; kNotInitialised is a sentinel
        /// outside the native range, meaning no run mode has been read yet.
        /// </summary>
        private enum eLicenseMode
        {
            kNotInitialised = -1000,
            kNoLic = 0,
            kDemo = 1,
            kEval = 2,
            kEducation = 3,
            kCommercial = 4,
            kReseller = 5,
            kInternal = 6
        }
        private static bool m_bIsRunningInCadProccess = false;
        public static bool IsRunningInCadProccess { get { return m_bIsRunningInCadProccess; } set { m_bIsRunningInCadProccess = value; } }

        // Use these codes as strings!
        // We don't expect them to be changed very often, so we can hard code them.
        private const string AppName = "AdvanceSteel";
        private const string CommandName = "dummyCommand";
        private const string FeatureName = "HSBasis";
        private const string FeatVersion = "11100";
        /// <summary>
        /// Handed by ref to the CheckOutEverySeconds parameter, so the native call may replace this
        /// default.
        /// </summary>
        private static int CheckoutTime = 30; // default!

        /// <summary>
        /// Static cache shared by all callers; holds kNotInitialised until a run mode has been
        /// read.
        /// </summary>
        private static eLicenseMode m_LicenseMode = eLicenseMode.kNotInitialised;
    }
    /// <summary>
    /// P/Invoke bindings for the 32-bit licensing DLL; the runtime loads the DLL only when one of
    /// these methods is first called, so a 64-bit process never touches it.
    /// </summary>
    internal class DSCLicensex86
    {
        private const string DLLName = "DSCLicense9x86.dll";
        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern System.Int64 getRunMode();

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern bool registerFeatureDemoEnable(System.String FeatureName,
                                                    System.String FeatureVersion,
                                                    ref System.Int32 CheckOutEverySeconds,
                                                    System.String DemoFileName,
                                                    System.String DialogTitle,
                                                    System.String StartDemoText,
                                                    System.String DuringDemoText,
                                                    System.String ExpiredDemoText,
                                                    System.String ProductName,
                                                    System.String CopyrightText,
                                                    System.String ExpireDateFormat,
                                                    System.String BitmapID,
                                                    System.String DllName);

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern bool addCommand(System.String AppName,
                                     System.String CommandName,
                                     System.String FeatureName);

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern bool registerApplication(System.String AppName);

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern bool removeApplication(System.String AppName);

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern void cleanupFlex();
    }

    /// <summary>
    /// Same entry points as DSCLicensex86, bound to the 64-bit DLL; the two classes must stay in
    /// step because IsEducational calls them in the same order.
    /// </summary>
    internal class DSCLicensex64
    {
        private const string DLLName = "DSCLicense9x64.dll";
        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern System.Int64 getRunMode();

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern bool registerFeatureDemoEnable(System.String FeatureName,
                                                    System.String FeatureVersion,
                                                    ref System.Int32 CheckOutEverySeconds,
                                                    System.String DemoFileName,
                                                    System.String DialogTitle,
                                                    System.String StartDemoText,
                                                    System.String DuringDemoText,
                                                    System.String ExpiredDemoText,
                                                    System.String ProductName,
                                                    System.String CopyrightText,
                                                    System.String ExpireDateFormat,
                                                    System.String BitmapID,
                                                    System.String DllName);

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern bool addCommand(System.String AppName,
                                     System.String CommandName,
                                     System.String FeatureName);

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern bool registerApplication(System.String AppName);

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern bool removeApplication(System.String AppName);

        [System.Runtime.InteropServices.DllImport(DLLName)]
        public static extern void cleanupFlex();
    }
}
