using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.Odbc;
using System.Windows.Forms;

namespace ControlLibrary
{
    /// <summary>
    /// Used for getting the correct string prompt based on a given id and a prompt class
    /// </summary>
    public class OleDbReader
    {
        /// <summary>
        /// Initializes the _dataConnection based in the current environment
        /// </summary>
        private static void InitializeDataConnection()
        {
            // The driver part of the connection string depends on process bitness, since 32-bit
            // and 64-bit ODBC drivers are registered separately.
            if (Utilities.IsX64Runtime())
                _dataConnection = Properties.Settings.Default._SQL_Driver_x64;
            else
                _dataConnection = Properties.Settings.Default._SQL_Driver_x86;
        }

        /// <summary>
        /// Finds the correct prompt database
        /// </summary>
        private static string FindPromptDatabase()
        {
            string sy = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKLM_Key, Properties.Settings.Default._Reg_Bridetra_HKLM_Language) as string;
            // The registry language id selects the prompt column; an id missing from _idToLanguage
            // throws here, and Initialize fails.
            _dbColumn = _idToLanguage[sy];

            string sx = Utilities.ReadRegistryEntry(Properties.Settings.Default._Reg_Bridetra_HKLM_Key, Properties.Settings.Default._Reg_Bridetra_HKLM_DataPath) as string;
            if (!sx.EndsWith("\\"))
                sx = sx + "\\";
            sx = sx + _dataSource;
            // Falls back to the database next to the application when the registered data folder
            // has none; that fallback is not checked for existence.
            if (!System.IO.File.Exists(sx))
            {
                sx = Application.StartupPath + "\\" + _dataSource;
            }
            return sx;
        }

        /// <summary>
        /// Does database integrity check, not done at the moment
        /// </summary>
        /// <param name="connectionToDatabase"></param>
        private static void IntegrityCheck(OdbcConnection connectionToDatabase)
        {

        }

        /// <summary>
        /// Initializes prompt database and reads in all the data.
        /// </summary>
        public static void Initialize()
        {
            // The thread culture is changed to use '.' as decimal separator and ',' as group
            // separator, probably for numbers read back from the database; this stays in effect
            // for the rest of the thread.
            System.Globalization.CultureInfo cultureInfo = (System.Globalization.CultureInfo)System.Threading.Thread.CurrentThread.CurrentCulture.Clone();
            cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
            cultureInfo.NumberFormat.CurrencyDecimalSeparator = ".";
            cultureInfo.NumberFormat.NumberGroupSeparator = ",";
            cultureInfo.NumberFormat.CurrencyGroupSeparator = ",";
            System.Threading.Thread.CurrentThread.CurrentCulture = cultureInfo;

            // The connection string is built only once; later calls reuse it.
            if (String.IsNullOrEmpty(_dataConnection))
            {
                InitializeDataConnection();
            }
            OdbcConnection connectionToDatabase = new OdbcConnection(_dataConnection + FindPromptDatabase());
            IntegrityCheck(connectionToDatabase);
            connectionToDatabase.Open();
            // Both caches only grow, so calling Initialize a second time adds duplicate ids and
            // throws in InitializePrompts.
            InitializePrompts(connectionToDatabase);
            InitializeProducts(connectionToDatabase);
            connectionToDatabase.Close();
        }

        /// <summary>
        /// Caches data in Prompt table in a internal dictionary
        /// </summary>
        /// <param name="connectionToDatabase"></param>
        private static void InitializePrompts(OdbcConnection connectionToDatabase)
        {
            string strSelect = string.Format(Properties.Settings.Default._SQL_Query_AllData, _dbColumn);
            OdbcCommand command = new OdbcCommand(strSelect, connectionToDatabase);
            OdbcDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                //Cache
                string promptClass = reader.GetString(0);
                string promptId = reader.GetString(1);
                //The data value has changed from REAL to TEXT so we have to support old value aswell
                string promptValue = string.Empty;
                // If column 2 is null the text is taken from column 3; a row where both are null
                // throws.
                if (reader.IsDBNull(2))
                {
                    promptValue = reader.GetString(3);
                }
                else
                {
                    promptValue = reader.GetString(2);
                }

                if (_promptsDataCache.ContainsKey(promptClass))
                {
                    //Add prompt to prompt class.
                    Dictionary<string, string> promptDictionary = _promptsDataCache[promptClass];
                    // A duplicate prompt id within one class throws and ends initialisation
                    // part-way.
                    promptDictionary.Add(promptId, promptValue);
                }
                else
                {
                    //Add prompt to new class.
                    Dictionary<string, string> promptDictionaryNew = new Dictionary<string, string>();
                    promptDictionaryNew.Add(promptId, promptValue);
                    _promptsDataCache.Add(promptClass, promptDictionaryNew);
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Caches the information from Product Codes table in the internal dictionary
        /// </summary>
        /// <param name="connectionToDatabase"></param>
        private static void InitializeProducts(OdbcConnection connectionToDatabase)
        {
            string strSelect = string.Format(Properties.Settings.Default._SQL_Select_Columns, "ProductName, ProductCode", "ProductCodes");
            OdbcCommand command = new OdbcCommand(strSelect, connectionToDatabase);
            OdbcDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                //Cache
                string productPrompt = reader.GetString(0);
                // Product codes are lowercased, so lookups against them should use lowercase
                // codes.
                string productCode = reader.GetString(1).ToLower();

                if (_productCodesCache.ContainsKey(productPrompt))
                {
                    //Add prompt to prompt class.
                    _productCodesCache[productPrompt].Add(productCode);
                }
                else
                {
                    //Add prompt to new class.
                    List<String> list = new List<string>();
                    list.Add(productCode);
                    _productCodesCache.Add(productPrompt, list);
                }
            }
            reader.Close();
        }

        /// <summary>
        /// Translates the PromptClass enum to database names.
        /// </summary>
        /// <param name="promptClass">PromptClass enum</param>
        /// <returns>The correct name of the class in database</returns>
        private static string PromptClassFromEnum(PromptClass promptClass)
        {
            string enumToString = null;
            switch (promptClass)
            {
                case PromptClass.BridetraTips:
                    enumToString = "BRIDETRA-Tips";
                    break;
                case PromptClass.BridetraControl:
                    enumToString = "BRIDETRA-Controls";
                    break;
                case PromptClass.BridetraLicence:
                    enumToString = "BRIDETRA-Licence";
                    break;
                case PromptClass.BridetraOptions:
                    enumToString = "BRIDETRA-Options";
                    break;
                case PromptClass.BridetraApplications:
                    enumToString = "BRIDETRA-Applications";
                    break;
                case PromptClass.BridetraProject:
                    enumToString = "BRIDETRA-Projects";
                    break;
                case PromptClass.BridetraDefaults:
                    enumToString = "BRIDETRA-Defaults";
                    break;
                case PromptClass.BridetraAcadControls:
                    enumToString = "BRIDETRA-AcadControls";
                    break;
                case PromptClass.Tab:
                    enumToString = "BRIDETRA-Tabs";
                    break;
                case PromptClass.General:
                    enumToString = "BRIDETRA-General";
                    break;
                case PromptClass.Crash:
                    enumToString = "BRIDETRA-Crash";
                    break;
            }
            // Unmapped values give null, which makes the ContainsKey in ReadPrompt throw;
            // ReadPrompt logs this and returns the error prompt.
            return enumToString;
        }

        /// <summary>
        /// Allows localized retrieving from the database and read one prompt at a time
        /// </summary>
        /// <param name="promptId"></param>
        /// <param name="promptClass"></param>
        /// <returns></returns>
        public static string ReadPrompt(string promptId, PromptClass promptClass)
        {
            try
            {
                string classEntry = PromptClassFromEnum(promptClass);
                if (_promptsDataCache.ContainsKey(classEntry))
                {
                    Dictionary<string, string> d = _promptsDataCache[classEntry];
                    if (d.ContainsKey(promptId))
                    {
                        string temp = d[promptId];
                        if (!String.IsNullOrEmpty(temp))
                        {
                            return temp;
                        }
                    }
                }
                // Missing classes, missing ids and empty texts all give the visible "[DB Err]"
                // marker rather than an exception.
                return _errorPrompt;
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
                return _errorPrompt;
            }
        }

        /// <summary>
        /// Returns the suported product codes for a given product
        /// </summary>
        /// <param name="product">Product id</param>
        /// <returns>The product codes, empty array when error</returns>
        public static List<string> ReadKeysFor(Products product)
        {
            // The named products must be present in the ProductCodes table, or the lookup throws
            // KeyNotFoundException; only unknown enum values give an empty list.
            switch (product)
            {
                case Products.Concrete:
                    return _productCodesCache["AdvanceConcrete"];
                case Products.Steel:
                    return _productCodesCache["AdvanceSteel"];
                case Products.Design:
                    return _productCodesCache["AdvanceDesign"];
                default: return new List<string>();
            }
        }

        /// <summary>
        /// Specifies the prompt class in Prompt table
        /// </summary>
        public enum PromptClass
        {
            BridetraTips,
            BridetraControl,
            BridetraLicence,
            BridetraOptions,
            BridetraApplications,
            BridetraProject,
            BridetraDefaults,
            BridetraAcadControls,
            Tab,
            General,
            Crash
        }

        /// <summary>
        /// Specifies the current candidated products for RFA
        /// </summary>
        public enum Products
        {
            Concrete = 0,
            Steel = 1,
            Design = 2
        }

        /// <summary>
        /// Map that decides what prompts column to use
        /// </summary>
        private static Dictionary<string, string> _idToLanguage = new Dictionary<string, string>
        {
            {"1029", "Cesky"},
            {"9", "EnglishInternational"},
            {"2057", "English"},
            {"1033", "USEnglish"},
            {"3084", "USFrench"},
            {"1036", "Francais"},
            {"1031", "Deutsch"},
            {"1038", "Hungarian"},
            {"1045", "Polish"},
            {"1048", "Romanian"},
            {"1049", "Russian"},
            {"2052", "Chinese"},
            {"1028", "TraditionalChinese"},
            {"1040", "Italian"}
        };

        /// <summary>
        /// This dictionary will hold as keys the prompt classes and as value another dictionary that will hold the promptId and its corresponding text
        /// </summary>
        private static Dictionary<string, Dictionary<string, string>> _promptsDataCache = new Dictionary<string, Dictionary<string, string>>();
        /// <summary>
        /// This dictionary will hold as keys the product name : AdvanceConcrete
        /// </summary>
        private static Dictionary<string, List<string>> _productCodesCache = new Dictionary<string, List<string>>();
        /// <summary>
        /// Represents the error prompt default string
        /// </summary>
        private static string _errorPrompt = "[DB Err]";
        /// <summary>
        /// Represents the prompt database name
        /// </summary>
        private static string _dataSource = "BRIDETRAPrompts.mdb";
        /// <summary>
        /// Represents the database connection string used to retrieve data
        /// </summary>
        private static string _dataConnection = string.Empty;
        /// <summary>
        /// Represents the language column that holds actual prompt id's
        /// </summary>
        private static string _dbColumn = string.Empty;
    }
}
