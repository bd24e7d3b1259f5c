// Stands in for the licence service's .NET library (LicenseToolsNetLib): there is no licence service here, so
// every call is refused: it changes nothing, records the refusal as the last error, and returns the failure value.
using System.Collections;

namespace LicenseToolsNetLib
{
    public class LicTools
    {
        public const string Refusal = "The licence service is not available: no licence can be read, activated, borrowed, returned or repaired.";
        public const int ErrorConnectionFailed = 50041;

        private static string s_lastError = Refusal;

        public enum eAction
        {
            eActionActivate,
            eActionReturn,
            eActionRepair
        }

        private static int Refuse()
        {
            s_lastError = Refusal;
            return 0;
        }

        public static string getLastError() { return s_lastError; }
        public static void resetLastError() { s_lastError = string.Empty; }
        public static int getMajorErrorNo() { return string.IsNullOrEmpty(s_lastError) ? 0 : ErrorConnectionFailed; }
        public static int getOpsError() { return 0; }
        public static int checkActivationAndSN(string sn, string activation) { return Refuse(); }
        public static void getLastSNAC(ref string sn, ref string ac) { sn = string.Empty; ac = string.Empty; }

        public static void getLastLicServerInfo(ref string server, ref string port, ref string sn, ref string ac)
        {
            server = port = sn = ac = string.Empty;
        }

        public static int registerAsClientToAServer(string server, string port, int overrideSettings, string proxyMessage) { return Refuse(); }

        public static int kill2009License(string productName, int id, string clientName, string companyName, string ap,
            ref string killCode, ref string e, ref string md, ref string cn)
        {
            killCode = string.Empty;
            return Refuse();
        }

        public int readTSLicenses() { return Refuse(); }
        public ArrayList getLicensesOK() { return new ArrayList(); }
        public ArrayList getLicensesBorrowed() { return new ArrayList(); }
        public ArrayList getLicensesRepair() { return new ArrayList(); }
        public int installApplicationLicense(int id) { return Refuse(); }
        public int activateApplicationLicense(int id, string requestFile) { return Refuse(); }
        public int returnApplicationLicense(LicFulfillment licence, int numReturned, int local, string requestFile) { return Refuse(); }
        public int returnBorrowedLicense(LicFulfillment licence, string server, string port) { return Refuse(); }
        public int repairApplicationTS(LicFulfillment licence, int local, string requestFile) { return Refuse(); }
        public int processManuallyApplicationLicense(string responseFile, ref int count, ref eAction action) { return Refuse(); }

        /// <summary>Its caller reads a value other than 0 as the failure here.</summary>
        public int borrowLicenseFromAServer(string server, string port, string sn, string ac, SYSTIME skipUsageUntil)
        {
            Refuse();
            return ErrorConnectionFailed;
        }
    }
}
