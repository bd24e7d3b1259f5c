/*
 * Wraps the licensing library's LicTools object and its static calls, and caches three lists of
 * licence fulfillments (OK, borrowed and needing repair) that UpdateInfo fills from trusted
 * storage. Every construction publishes the new object through Instance, and the lists are loaded
 * at once when the library reports no pending error. Most operations first clear both the local
 * and the library error, then call the library. On a failing result, which is usually 0, they copy
 * the library's last error into LastError. Methods taking an index rely on the lists as UpdateInfo
 * last loaded them.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using System.Windows.Controls;

namespace ControlLibrary
{
    internal class LicenceWrapper
    {
        /// <summary>
        /// Holds the most recently constructed wrapper. Instance is null until the constructor has
        /// run once, and a later construction replaces the earlier one.
        /// </summary>
        private static LicenceWrapper InstanceThis = null;
        public static LicenceWrapper Instance
        {
            get
            {
                return LicenceWrapper.InstanceThis;
            }
        }

        /// <summary>
        /// Starts null. The constructor overwrites it with the library's pending error, and
        /// ResetErr sets it to empty before most operations.
        /// </summary>
        private string errorStatus = null;
        public string LastError
        {
            get
            {
                return errorStatus;
            }
        }

        private LicenseToolsNetLib.LicTools licTools = new LicenseToolsNetLib.LicTools();
        /// <summary>
        /// Replaced wholesale by UpdateInfo after a successful read. Until then each list is empty,
        /// so the count properties report 0.
        /// </summary>
        private ArrayList licencesOk = new ArrayList();
        private ArrayList licencesBorrowed = new ArrayList();
        private ArrayList licencesRepair = new ArrayList();

        public ArrayList Licenses(LicenceSelection.LicenseType type)
        {
            switch (type)
            {
                case LicenceSelection.LicenseType.LicenseOK:
                    return licencesOk;
                case LicenceSelection.LicenseType.LicenseBorrow:
                    return licencesBorrowed;
                case LicenceSelection.LicenseType.LicenseRepair:
                    return licencesRepair;
                // Any other type value falls back to the OK list.
                default:
                    return licencesOk;
            }
        }
        public int LicencesOk
        {
            get
            {
                return licencesOk.Count;
            }
        }
        public int LicencesBorrowed
        {
            get
            {
                return licencesBorrowed.Count;
            }
        }
        public int LicencesRepair
        {
            get
            {
                return licencesRepair.Count;
            }
        }

        public enum LicStatus : int
        {
            /// <summary>
            /// Returned by UpdateWithSerialAndSN. Success is 1 rather than 0, and the negative
            /// values separate connection failures, wrong serials and everything else.
            /// </summary>
            LIC_ERR_NO_ERROR = 1,
            LIC_ERR_CONNECTION_FAIL = -1,
            LIC_ERR_GENERAL = -2,
            LIC_ERR_WRONGSERIAL = -5
        }

        private enum FlxActError : int
        {
            /// <summary>
            /// UpdateWithSerialAndSN compares getMajorErrorNo against 50040 and 50041, the values
            /// of LM_TS_OPERATIONS and LM_TS_CONNECTION_FAILED, as literal ints.
            /// </summary>
            LM_TS_BASE_ERROR = 50000,
            LM_TS_BADPARAM = 50001,
            LM_TS_CANTMALLOC = 50002,
            LM_TS_OPEN_ERROR = 50003,
            LM_TS_CLOSE_ERROR = 50004,
            LM_TS_INIT = 50005,
            LM_TS_ACT_GEN_REQ = 50006,
            LM_TS_RETURN_GEN_REQ = 50007,
            LM_TS_REPAIR_GEN_REQ = 50008,
            LM_TS_RESERVED_9 = 50009,
            LM_TS_DELETE = 50010,
            LM_TS_CANT_FIND = 50011,
            LM_TS_INTERNAL_ERROR = 50012,
            LM_TS_RESERVED_13 = 50013,
            LM_TS_INVALID_INDEX = 50014,
            LM_TS_RESERVED_15 = 50015,
            LM_TS_NO_ASR_FOUND = 50016,
            LM_TS_UPDATING_TS = 50017,
            LM_TS_SEND_RECEIVE = 50018,
            LM_TS_PROCESS_RESP = 50019,
            LM_TS_UNKNOWN_RESP = 50020,
            LM_TS_ASR_LOAD_ONCE = 50021,
            LM_TS_RESERVED_22 = 50022,
            LM_TS_SHORT_CODE_PENDING = 50023,
            LM_TS_SHORT_CODE_ACT_CREATE = 50024,
            LM_TS_SHORT_CODE_REPAIR_CREATE = 50025,
            LM_TS_SHORT_CODE_RETURN_CREATE = 50026,
            LM_TS_SHORT_CODE_CANCEL = 50027,
            LM_TS_SHORT_CODE_PROCESS = 50028,
            LM_TS_SHORT_CODE_UNSUPPORTED = 50029,
            LM_TS_LOAD = 50030,
            LM_TS_FR_DISABLE = 50031,
            LM_TS_TIMEDOUT = 50032,
            LM_TS_INSUFFICIENT_RESOURCE = 50033,
            LM_TS_INVALID_REQUEST_TYPE = 50034,
            LM_TS_NO_MATCHING_FULFILLMENT = 50035,
            LM_TS_INVALID_REQUEST = 50036,
            LM_TS_RETURN_OUT_OF_CHAIN = 50037,
            LM_TS_MAX_COUNT_EXCEEDED = 50038,
            LM_TS_INSUFFICIENT_REPAIR_COUNT = 50039,
            LM_TS_OPERATIONS = 50040,
            LM_TS_CONNECTION_FAILED = 50041,
            LM_TS_SSL_ERROR = 50042,
            LM_TS_RETURN_INCOMPLETE = 50043,
            LM_TS_LOCAL_REPAIR = 50044,
            LM_TS_UNSUPPORTED_REQUEST_VERSION = 50045,
            LM_TS_UNSUPPORTED = 50046,
            LM_TS_CONFIGURATION = 50047,
            LM_TS_NO_PRODUCT_SET = 50048,
            LM_TS_TRIALPACKS_ASR_ENTRY = 50049,
        }

        public LicenceWrapper()
        {
            InstanceThis = this;
            errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            // When the library already has an error pending, the lists stay empty and LastError
            // carries that message.
            if (!string.IsNullOrEmpty(errorStatus))
                return;
            UpdateInfo();
        }

        private void ResetErr()
        {
            errorStatus = string.Empty;
            // Clearing the library error as well keeps an error left over from an earlier call
            // from being read as this call's failure.
            LicenseToolsNetLib.LicTools.resetLastError();
        }

        public LicenceWrapper.LicStatus UpdateWithSerialAndSN(string activation, string sn)
        {
            this.ResetErr();
            // A result of 0 means the pair was rejected, and that returns LIC_ERR_WRONGSERIAL with
            // no install attempted. Any other value is passed on to installApplicationLicense.
            int num = LicenseToolsNetLib.LicTools.checkActivationAndSN(sn, activation);
            if (num != 0)
                num = this.licTools.installApplicationLicense(num);
            else
                return LicenceWrapper.LicStatus.LIC_ERR_WRONGSERIAL;
            // On install failure, major error 50040 with ops error 0, or major error 50041, maps
            // to LIC_ERR_CONNECTION_FAIL. Major error 50040 with a nonzero ops error, and every
            // other code, fall through to LIC_ERR_GENERAL. LastError is captured in every failure
            // case.
            if (num == 0)
            {
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
                if (LicenseToolsNetLib.LicTools.getMajorErrorNo() == 50040)
                {
                    if (LicenseToolsNetLib.LicTools.getOpsError() == 0)
                        return LicenceWrapper.LicStatus.LIC_ERR_CONNECTION_FAIL;
                }
                else if (LicenseToolsNetLib.LicTools.getMajorErrorNo() == 50041)
                
                    return LicenceWrapper.LicStatus.LIC_ERR_CONNECTION_FAIL;
                
                return LicenceWrapper.LicStatus.LIC_ERR_GENERAL;
            }
            return LicenceWrapper.LicStatus.LIC_ERR_NO_ERROR;
        }

        public int RetryUpdateWithSerial()
        {
            this.ResetErr();
            // Passes the fixed value 1 in place of a checkActivationAndSN result and returns the
            // raw library result; LastError stays as ResetErr left it.
            return this.licTools.installApplicationLicense(1);
        }

        public void GetLastSNAndAC(ref string sn, ref string ac)
        {
            this.ResetErr();
            LicenseToolsNetLib.LicTools.getLastSNAC(ref sn, ref ac);
        }

        public void UpdateInfo()
        {
            this.ResetErr();
            // A 0 from readTSLicenses means failure, and the three lists then keep their previous
            // contents.
            if (this.licTools.readTSLicenses() == 0)
            {
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            }
            else
            {
                this.licencesOk = this.licTools.getLicensesOK();
                this.licencesBorrowed = this.licTools.getLicensesBorrowed();
                this.licencesRepair = this.licTools.getLicensesRepair();
            }
        }

        public int ReturnApplicationLicence(object licence)
        {
            new System.Windows.Controls.UserControl();
            this.ResetErr();
            LicenseToolsNetLib.LicFulfillment lic = licence as LicenseToolsNetLib.LicFulfillment;
            int num = 0;
            // Membership is decided by ArrayList.Contains, so the object must equal an entry of
            // the borrowed list. A borrowed licence goes back to the server and port from the last
            // recorded server info. Anything else is returned as an application licence with count
            // 0, local 0 and no file.
            if (this.licencesBorrowed.Contains((object)lic))
            {
                string server = string.Empty;
                string port = string.Empty;
                string sn = string.Empty;
                string ac = string.Empty;
                LicenseToolsNetLib.LicTools.getLastLicServerInfo(ref server, ref port, ref sn, ref ac);
                num = this.licTools.returnBorrowedLicense(lic, server, port);
            }
            else
            {
                int numReturned = 0;
                int local = 0;
                num = this.licTools.returnApplicationLicense(lic, numReturned, local, string.Empty);
            }
            if (num == 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

        public void GetApplicationLicenceInfo(object license, ref string product, ref string version, ref string expiry, ref string number, ref string serial, ref string activation)
        {
            this.ResetErr();
            LicenseToolsNetLib.LicFulfillment licFulfillment = license as LicenseToolsNetLib.LicFulfillment;
            string str = licFulfillment.getProductID();
            int length = str.IndexOf(";");
            // Product is the text between index 5 and the first ';', and version is everything
            // from 9 characters past that ';'. With ';' at index 12, product spans indices 5 to 11
            // and version starts at 21. A string without ';' gives IndexOf -1, and Substring then
            // throws.
            product = str.Substring(5, length - 5);
            version = str.Substring(length + 9, str.Length - (length + 9));
            expiry = licFulfillment.getExpirationDate();
            number = licFulfillment.getCount().ToString();
            serial = licFulfillment.getSN();
            activation = licFulfillment.getEntlID();
        }

        public int GenerateActivationOfflineFile(string licenceFile)
        {
            this.ResetErr();
            int num = this.licTools.activateApplicationLicense(1, licenceFile);
            if (num == 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

        public int GenerateReturnOfflineFile(int licenceNumber, string licenceFile)
        {
            this.ResetErr();
            // licenceNumber indexes licencesOk as UpdateInfo last loaded it, and an out-of-range
            // index throws from the ArrayList indexer. Unlike ReturnApplicationLicence, this
            // passes 1 for the local argument, together with the file.
            LicenseToolsNetLib.LicFulfillment lic = this.licencesOk[licenceNumber] as LicenseToolsNetLib.LicFulfillment;
            int num = this.licTools.returnApplicationLicense(lic, 0, 1, licenceFile);
            if (num == 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

        public int RepairLicense(int licenseNumber, string licenseFile)
        {
            this.ResetErr();
            // Takes the licence from licencesOk by index and passes 1 with the file.
            // RepairTrustedStorage, by contrast, walks licencesRepair and passes 0 with no file.
            LicenseToolsNetLib.LicFulfillment lic = this.licencesOk[licenseNumber] as LicenseToolsNetLib.LicFulfillment;
            int num = this.licTools.repairApplicationTS(lic, 1, licenseFile);
            if (num == 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

        public int NetworkServerLicence(string server, string port, bool overrideSettings)
        {
            this.ResetErr();
            // true becomes 1 and false becomes 0 for the library. The IDS_ERROR_SERVER_1 prompt,
            // or OleDbReader's fallback text when that prompt is missing, is passed along as the
            // message.
            int numOverrideSettings = Convert.ToInt32(overrideSettings);
            string messageProxy = OleDbReader.ReadPrompt("IDS_ERROR_SERVER_1", OleDbReader.PromptClass.BridetraLicence);
            int num = LicenseToolsNetLib.LicTools.registerAsClientToAServer(server, port, numOverrideSettings, messageProxy);
            if (num == 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

        public void GetLastServerActivation(ref string server, ref string port)
        {
            // Does not reset errors. The serial and activation values the library fills in are
            // discarded.
            string empty1 = string.Empty;
            string empty2 = string.Empty;
            LicenseToolsNetLib.LicTools.getLastLicServerInfo(ref server, ref port, ref empty1, ref empty2);
        }

        public void GetLastServerBorrow(ref string server, ref string port, ref string sn, ref string ac)
        {
            LicenseToolsNetLib.LicTools.getLastLicServerInfo(ref server, ref port, ref sn, ref ac);
        }

        public int BorrowFromServerLicense(string server, string port, string sn, string ac, DateTime date)
        {
            this.ResetErr();
            LicenseToolsNetLib.SYSTIME skipUsageUntil = new LicenseToolsNetLib.SYSTIME();
            // Only hour, day, month and year are copied, so minutes and seconds are dropped: 14:45
            // on a given day becomes hour 14 of that day. In this method LastError is set when the
            // result is nonzero.
            skipUsageUntil.wHour = date.Hour;
            skipUsageUntil.wDay = date.Day;
            skipUsageUntil.wMonth = date.Month;
            skipUsageUntil.wYear = date.Year;
            int num = this.licTools.borrowLicenseFromAServer(server, port, sn, ac, skipUsageUntil);
            if (num != 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

        public int ReturnServerLicense(int licenseId)
        {
            this.ResetErr();
            // licenseId indexes licencesBorrowed. The licence is returned through
            // returnApplicationLicense with count 0, local 0 and no file.
            LicenseToolsNetLib.LicFulfillment lic = this.licencesBorrowed[licenseId] as LicenseToolsNetLib.LicFulfillment;
            int numReturned = 0;
            int local = 0;
            int num = this.licTools.returnApplicationLicense(lic, numReturned, local, string.Empty);
            if (num == 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

        public int ActivateOfflineFile(string xmlFile)
        {
            this.ResetErr();
            int count = 0;
      		// count and action are passed by reference, starting at 0 and eActionActivate, and
      		// whatever the library writes back into them is discarded.
      		LicenseToolsNetLib.LicTools.eAction action = LicenseToolsNetLib.LicTools.eAction.eActionActivate;
            int num =  this.licTools.processManuallyApplicationLicense(xmlFile, ref count, ref action);
            if (num == 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

        public int RepairTrustedStorage()
        {
            this.ResetErr();
            // Stops at the first licence whose repair returns 0, leaving the rest of the list
            // unrepaired. An empty list makes no calls and reports 1.
            foreach (LicenseToolsNetLib.LicFulfillment current in this.licencesRepair)
            {
                int num = this.licTools.repairApplicationTS(current, 0, string.Empty);
                if (num == 0)
                {
                    this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
                    return num;
                }
            }
            return 1;
        }

        public int KillOldLicence(string companyName, string clientName, string productName, int id, ref string killCode)
        {
            this.ResetErr();
            string e, md, cn;
            // killCode starts empty and is passed by reference so the library can write into it.
            // The e, md and cn values are discarded, and an empty string is passed as the fifth
            // argument.
            string ap = e = md = cn = string.Empty;
            killCode = ap;
            int num = LicenseToolsNetLib.LicTools.kill2009License(productName, id, clientName, companyName, string.Empty, ref killCode, ref e, ref md, ref cn);
            if (num == 0)
                this.errorStatus = LicenseToolsNetLib.LicTools.getLastError();
            return num;
        }

    }
}
