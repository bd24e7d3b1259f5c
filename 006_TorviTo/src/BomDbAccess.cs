/*
 * A static access layer over three report databases: an advance (default) store, a user store and
 * the currently registered project store, picked per call through eReportLocation. Init must run
 * first; it registers the project path and creates the advance and user access objects once, and
 * methods that use m_advanceProject, m_userProject or m_project depend on it. Listing methods read
 * DataTables from the matching singleton accessor and turn rows into key/name pairs. Save, load
 * and delete methods work on ReportType, Template and Report objects. Settings and token tables
 * are read lazily and kept in static fields that every caller shares.
 */
using System;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

using DotNetRoots.DatabaseAccess;
using DSCROOTSCOMLib;

namespace TorviTo
{
    /// <summary>
    /// Every member is static, so the cached settings, token collections and connections are shared
    /// across the whole process. A location maps to its accessor the same way throughout: kAdvance
    /// to AstorProject, kUser to AstorCurrentAddIn, and kProject or anything else to
    /// AstorCurrentProject.
    /// </summary>
    public static class BomDbAccess
    {
        private static AdvanceProjectAccess m_advanceProject;       // access to default astor connection string
        private static UserProjectAccess m_userProject;             // access to user astor.mdb
        /// <summary>
        /// Stays null until Init gets a path to an existing file, and goes back to null when Init
        /// gets a path that does not exist.
        /// </summary>
        private static Project m_project;                           // access to project database

        /// <summary>
        /// Filled once by Init with 28 slots, where slot key-1 holds the name for object key. Slots
        /// whose key never appears stay null.
        /// </summary>
        public static string[] SteelObjectNames;                    //the objects will be written here

        /// <summary>get property that informs the caller if a valid project is set</summary>
        public static bool IsProjectDbAvailable { get { return (null != m_project); } }

        /// <summary>
        /// Once set, LoadTokens hands back this same collection and never reloads it. Any rows
        /// added on the first load stay for the rest of the run.
        /// </summary>
        public static DataRowCollection m_TokensCollection;                // stores all available tokens for normal parts text output
        public static DataRowCollection m_HeaderTokensCollection;          // store all available tokens for report header text output
        public static DataRowCollection m_PictureTokensCollection;          // store all available tokens for picture output

        private static string m_strDefaultSumPlate = "";   // default summary plate
        /// <summary>
        /// Unlike the other caches, this one is tested against null rather than empty. An empty
        /// setting is therefore read only once.
        /// </summary>
        private static string m_DSCMode = null;
        private static string m_strC40_MainpartMarkSeparator = "";
        private static string m_strDstvDrawingNo = "";

        /// <summary>get property that classifies DSC or MI</summary>
        public static bool DSCMode
        {
            get
            {
                // The owner key is read on first access only. A null result from the settings
                // leaves the field null, so the read is tried again next time.
                if (null == m_DSCMode)
                {
                    m_DSCMode = AstorSettings.Instance.GetDefaultString("ODBC_OwnerKey");
                }

                // The comparison ignores case, so "dsc" also means DSC mode. Any other value, null
                // included, gives false.
                return (0 == String.Compare(m_DSCMode, "DSC", StringComparison.InvariantCultureIgnoreCase));
            }
        }

        /// <summary>get property that returns the default C40 bom part separator</summary>
        public static string C40_MainpartMarkSeparator
        {
            get
            {
                // An empty value counts as not loaded, so an empty setting is read again on every
                // access.
                if (String.IsNullOrEmpty(m_strC40_MainpartMarkSeparator))
                {
                    m_strC40_MainpartMarkSeparator = AstorSettings.Instance.GetDefaultString(40, "MainpartMarkSeparator");
                }

                return m_strC40_MainpartMarkSeparator;
            }
        }

        /// <summary>get property that return the extern profile type(s) as typestring</summary>
        public static string C300_TypeExtern
        {
            get
            {
                // Not cached; every access reads the settings again.
                return AstorSettings.Instance.GetDefaultString(300, "TypeExtern");
            }
        }
        /// <summary>get property that returns the default sum attribute addition for steel members</summary>
        public static string DefaultSumPlate
        {
            get
            {
                // Built once. The result is the text of TypeExtern up to its first '%', followed
                // by "%IThick". For example, "AB%xyz" gives "AB%IThick", while a null value or one
                // without '%' leaves "%IThick".
                if (String.IsNullOrEmpty(m_strDefaultSumPlate))
                {
                    m_strDefaultSumPlate = "%IThick";

                    string profileTypeExtern = C300_TypeExtern;
                    if (null != profileTypeExtern)
                    {
                        if (-1 < profileTypeExtern.IndexOf('%'))
                        {
                            profileTypeExtern = profileTypeExtern.Substring(0, profileTypeExtern.IndexOf('%'));
                            m_strDefaultSumPlate = profileTypeExtern + "%IThick";
                        }
                    }
                }

                return m_strDefaultSumPlate;
            }
        }

        /// <summary>get property that returns the default drawing number for project info onf dstv output</summary>
        public static string DSTVDrawingNo
        {
            get 
            {
                // An empty cache triggers a reload, so setting this property to null or "" makes
                // the next read fetch the stored default again.
                if (String.IsNullOrEmpty(m_strDstvDrawingNo))
                {
                    m_strDstvDrawingNo = AstorSettings.Instance.GetDefaultString(0, "DSTVDrawingNo");
                }
                return m_strDstvDrawingNo; 
            }
            // A non-empty value set here replaces the stored default until it is set back to
            // empty.
            set { m_strDstvDrawingNo = value; }
        }

        /// <summary>get property that returns the number of zeros required after dimensions</summary>
        public static int C0_BOMSuppressLastZeros
        {
            // Read from the settings on every access; the value is not cached.
            get { return AstorSettings.Instance.GetDefaultInt(0, "BOMSuppressLastZeros"); }
        }

        /// <summary>get property for a collection of available tokens used in a dstv report.</summary>
        public static DataRowCollection DstvObjects
        {
            get
            {
                DataTable dt = AstorProject.Instance.getTemplateDStVObjectsTable();
                return dt.Rows;
            }
        }

        /// <summary>get the name of a dstv part folder</summary>
        public static string getDstvPartName(eDstvPart _part)
        {
            // The enum value serves as a zero-based row index into the part table. If the table
            // has too few rows, the method returns "".
            int nPart = (int)_part;
            string partName = "";

            DataTable dt = AstorProject.Instance.getTemplateDStVPartTable();
            DataRowCollection partCollection = dt.Rows;
            if (null != partCollection && partCollection.Count > nPart)
            {
                // A DataRow gives DBNull for a missing value, not null, and DBNull's ToString
                // yields "". So an empty RunName also comes back as "".
                if (null != partCollection[nPart]["RunName"])
                {
                    partName = partCollection[nPart]["RunName"].ToString();
                }
            }

            return partName;
        }

        //the managed list of available dstv tags - each part has his own tags
        static private DstvTag[][] m_arrDstvTags;
        /// <summary>
        /// Builds seven tag arrays: slot i holds the rows whose Part column equals i+1. For
        /// example, slot 0 gets the Part = 1 rows. Rows with other Part values are not loaded, and
        /// a part with no rows gets an empty array.
        /// </summary>
        static private void readTemplateDStVTagTable()
        {
            DataTable dt = AstorProject.Instance.getTemplateDStVTagTable();
            // The size 7 fixes the valid range of indexes that getDstvTagsAt can use.
            m_arrDstvTags = new DstvTag[7][];
            for (int i = 0; i < 7; ++i)
            {
                string filter = "Part = " + ((int)(i + 1)).ToString();

                DataRow[] rows = dt.Select(filter);
                DstvTag[] dstvTags = new DstvTag[rows.Length];
                for (int j = 0; j < rows.Length; ++j)
                {
                    dstvTags[j] = new DstvTag(rows[j]);
                }

                m_arrDstvTags[i] = dstvTags;
            }
        }

        /// <summary>Get an array of availabe dstv tags for the desired part</summary>
        public static DstvTag[] getDstvTagsAt(eDstvPart _part)
        {
            // The tag table is read on first use only, and the cached arrays are kept after that.
            if (null == m_arrDstvTags)
            {
                readTemplateDStVTagTable();
            }

            // The enum value indexes the seven cached arrays directly, so an enum value of 0 gives
            // the Part = 1 tags. A value outside 0..6 throws IndexOutOfRangeException.
            DstvTag[] origTags = m_arrDstvTags[(int)_part];
            // Each element returned is a new DstvTag built from the cached one, so the cached
            // array and its objects are not handed to the caller.
            DstvTag[] retTags = new DstvTag[origTags.Length];
            for (int i = 0; i < origTags.Length; i++)
            {
                retTags[i] = new DstvTag(origTags[i]);
            }

            return retTags;
        }

        /// <summary>
        /// Writes the embedded example XML into the temp folder, under the file name held in the
        /// settings, and returns that path. If the file already exists it is not rewritten. Any
        /// failure is swallowed and the path is still returned, so the file may not exist
        /// afterwards.
        /// </summary>
        public static string saveExtractExample()
        {
            // Path.GetTempPath returns a path that ends with a directory separator, so plain
            // concatenation gives a valid file path.
            string extractfile = Path.GetTempPath() + TorviTo.Properties.Settings.Default.XmlExtractExample;

            if (!File.Exists(extractfile))
            {
                try
                {
                    // If the resource name is not found this returns null, and the StreamReader
                    // constructor then throws. The catch below absorbs that.
                    Stream inputStream = Assembly.GetExecutingAssembly().GetManifestResourceStream("TorviTo.Resources.ExtractExample.xml");
                    using (StreamReader reader = new StreamReader(inputStream))
                    {
                        using (StreamWriter writer = new StreamWriter(extractfile))
                        {
                            writer.Write(reader.ReadToEnd());
                        }
                    }
                }
                catch
                {
                    // ignore exceptions
                }
            }

            return extractfile;
        }

        /// <summary>
        /// load the collection of available tokens.
        /// </summary>
        public static void LoadTokens(eTokenType _type, ref DataRowCollection collection)
        {
            // Fills the ref argument from a per-type cache, loading the matching table on the
            // first request. The kDstvSpecial type and unknown types leave the argument unchanged.
            switch(_type)
            {
                case eTokenType.kTxtDetail:
	            {
		            if (null != m_TokensCollection)
		            {
		                collection = m_TokensCollection;
		                // This break sits inside the case block, so it leaves the switch with the
		                // cached collection already returned.
		                break;
		            }

		            DataTable tokenlist = AstorKernelEnvironment.Instance.getTemplateFieldTable();
		            // Rows is the table's live collection, so the BOM-specific rows added below go
		            // into tokenlist itself.
		            m_TokensCollection = tokenlist.Rows;

		            collection = m_TokensCollection;

		            // The BOM-specific tokens are appended only if the template type is kNormal at
		            // the time of this first load. A later change of template type does not change
		            // the cached set.
		            if (BomModelExtractRepr.m_BomTemplateType == eTemplateType.kNormal)
		            {
		                DataTable bomtokenlist = AstorKernelEnvironment.Instance.getTemplateField_BomSpecificTable();
		                for (int i = 0; i < bomtokenlist.Rows.Count; ++i)
		                {
		                    // NewRow gives the new row tokenlist's schema. Only Key, RunName and
		                    // DataField are copied, and the other columns keep their defaults.
		                    DataRow row = tokenlist.NewRow();
		                    // A BOM row that lacks any of the three values is skipped. The row
		                    // just created for it is never added.
		                    if (!(bomtokenlist.Rows[i].IsNull("Key") || bomtokenlist.Rows[i].IsNull("RunName") || bomtokenlist.Rows[i].IsNull("DataField")))
		                    {
		                        row["Key"] = bomtokenlist.Rows[i]["Key"];
		                        row["RunName"] = bomtokenlist.Rows[i]["RunName"];
		                        row["DataField"] = bomtokenlist.Rows[i]["DataField"];
		                        m_TokensCollection.Add(row);
		                    }
		                }
		                collection = m_TokensCollection;
		            }
	            }
                break;

                case eTokenType.kTxtHeader:
	            {
		            if (null != m_HeaderTokensCollection)
		            {
		                collection = m_HeaderTokensCollection;
		                break;
		            }

		            DataTable tokenlist = AstorKernelEnvironment.Instance.getTemplateFieldHeaderTable();
		            m_HeaderTokensCollection = tokenlist.Rows;

		            collection = m_HeaderTokensCollection;
	            }
                break;

                case eTokenType.kPicture:
	            {
		            if (null != m_PictureTokensCollection)
		            {
		                collection = m_PictureTokensCollection;
		                break;
		            }

		            DataTable tokenlist = AstorKernelEnvironment.Instance.getTemplateFieldPictureTable();
		            m_PictureTokensCollection = tokenlist.Rows;

		            collection = m_PictureTokensCollection;
	            }
                break;

                case eTokenType.kDstvSpecial:
                // in this case we must return the special tokens via the DstvTag(kName) member! So we may refuse a request
                // that asks for DstvSpecial tokens.
                return;

                default:
                break;
            }
        }

        /// <summary>add empty tokens to the logic attribute collection for the runtime context</summary>
        public static void FillEmptyTokens(ref BomLogicAttributeSet attrSet, bool bForHeader)
        {
	        // coll starts as the detail cache, but LoadTokens overwrites it with the header or
	        // detail collection chosen by bForHeader.
	        DataRowCollection coll = BomDbAccess.m_TokensCollection;
	        LoadTokens(bForHeader ? eTokenType.kTxtHeader : eTokenType.kTxtDetail, ref coll);
	        foreach (DataRow row in coll)
	        {
		        // Only rows flagged with DStV equal to 1 and holding a Kernel value produce an
		        // attribute. The null checks run first because casting DBNull to Int32 or string
		        // would throw.
		        if  (!row.IsNull("DStV") && !row.IsNull("Kernel") && (Int32)row["DStV"] == 1)
		        {
			        string sKernel = (string)row["Kernel"];
			        // Every '%' is stripped, so a kernel value such as "%Abc%" adds the attribute
			        // "Abc" with an empty value.
			        sKernel = sKernel.Replace("%", "");
			        attrSet.AddAttr(sKernel, "");
		        }
	        }
        }

        /// <summary>save selected report type to astor project and return its key</summary>
        public static int saveReportTypeToProject(eReportLocation location, int templateKey)
        {
            // A kProject template returns -1 right away. For advance and user templates, the
            // template's report type is found and the key that type has in the target store is
            // returned, inserting the type into m_project if its run name is not yet known.
            int returnKey = -1;

            if (eReportLocation.kProject == location)
            {
	            return returnKey;
            }

            int nTypeKey = -1;
            switch (location)
            {
                case eReportLocation.kAdvance:
                // A template key that yields no type leaves nTypeKey at -1, and kUnknown never
                // changes it. In both cases the method returns -1.
                nTypeKey = AstorProject.Instance.getTemplateType(templateKey);
                break;

                case eReportLocation.kUser:
                nTypeKey = AstorCurrentAddIn.Instance.getTemplateType(templateKey);
                break;
            }

            if (-1 != nTypeKey)
            {
	            // get the ReportType definiton first
		        ReportType rt = new ReportTypeClass();
		        if (eReportLocation.kAdvance == location)
		        {
		            m_advanceProject.getReportTypeByKey(ref nTypeKey, rt);
		        }
		        else
		        {
		            m_userProject.getReportTypeByKey(ref nTypeKey, rt);
		        }

		        // get the project key for the report type
		        int projTypeKey = AstorCurrentAddIn.Instance.getReportTypeKey(rt.sRunName);
		        if (-1 == projTypeKey)
		        {
		            // necessary to insert a new report type entry into the project database
		            int dbOperation = 0;
		            // The key is set to -1 before Save, and whatever rt.Key holds after Save is
		            // returned as the new key.
		            rt.Key = -1;
		            rt.Save(m_project, ref dbOperation);
		            returnKey = rt.Key; 
		        }
		        else
		        {
		            returnKey = projTypeKey;
                }
            }

            return returnKey;
        }

        /// <summary>
        /// Returns the key of the report type named typeName, creating a type that has only its run
        /// name set when the lookup gives -1. The name lookup and the save use the same accessors
        /// as the overload above.
        /// </summary>
        public static int saveReportTypeToProject(string typeName)
        {
            int returnKey = -1;

            int nTypeKey = AstorCurrentAddIn.Instance.getReportTypeKey(typeName);
            if (-1 == nTypeKey)
            {
                // necessary to insert a new report type entry into the project database
                ReportType rt = new ReportTypeClass();
                int dbOperation = 0;
                rt.Key = -1;
                rt.sRunName = typeName;
                rt.Save(m_project, ref dbOperation);
                returnKey = rt.Key;
            }
            else
            {
                returnKey = nTypeKey;
            }

            return returnKey;
        }

        /// <summary>get all possible categories for the selected location</summary>
        public static BomDbKeyNamePair[] GetReportCategories(eReportLocation location)
        {
            // kProject and kUnknown both fall to the default branch, which reads the current
            // project's categories.
            DataTable reportCats = null;
            switch (location)
            {
                case eReportLocation.kAdvance:
                reportCats = AstorProject.Instance.getReportCategoriesTable();
                break;

                case eReportLocation.kUser:
                reportCats = AstorCurrentAddIn.Instance.getReportCategoriesTable();
                break;

                default:
                reportCats = AstorCurrentProject.Instance.getReportCategoriesTable();
                break;
            }

            // The array matches the table's row count and order. Column 0 gives the key and column
            // 1 the name, and null cells give -1 and "".
            BomDbKeyNamePair[] arrTypes = new BomDbKeyNamePair[reportCats.Rows.Count];
            int index = 0;
            foreach(DataRow row in reportCats.Rows)
            {
                int key = -1;
                string sName = "";

                if (!row.IsNull(0)) key = (int)row[0];
                if (!row.IsNull(1)) sName = (string)row[1];

                arrTypes[index] = new BomDbKeyNamePair(key, sName);
                ++index;
            }


            return arrTypes;
        }

        /// <summary>get all report types, that are member the given category key</summary>
        public static BomDbKeyNamePair[] GetReportTypesByCategory(eReportLocation location, int key)
        {
            // read types depending on location
            DataTable reportTypes = null;
            switch (location)
            {
                case eReportLocation.kAdvance:
                reportTypes = AstorProject.Instance.getReportTypeTable();
                break;

                case eReportLocation.kUser:
                reportTypes = AstorCurrentAddIn.Instance.getReportTypeTable();
                break;

                default:
                reportTypes = AstorCurrentProject.Instance.getReportTypeTable();
                break;
            }

            // select by key
            String filter = "[Category]=" + key.ToString();
            String sortExpression = "[RunName]";
            DataRow[] rows = reportTypes.Select(filter, sortExpression);

            BomDbKeyNamePair[] arrTypes = new BomDbKeyNamePair[rows.Length];
            for (int i = 0; i < rows.Length; i++)
            {
                int rptTypeKey = -1;
                string sName = "";

                if (!rows[i].IsNull(0)) rptTypeKey = (int)rows[i][0];
                if (!rows[i].IsNull(1)) sName = (string)rows[i][1];

                arrTypes[i] = new BomDbKeyNamePair(rptTypeKey, sName);
            }

            return arrTypes;
        }

        /// <summary>get all templates by type key</summary>
        public static BomDbKeyNamePair[] GetTemplatesByType(eReportLocation location, int type)
        {
            // read template list depending on location
            DataTable reportTemps = null;
            switch (location)
            {
                case eReportLocation.kAdvance:
                reportTemps = AstorProject.Instance.getReportTemplatesTable();
                break;

                case eReportLocation.kUser:
                reportTemps = AstorCurrentAddIn.Instance.getReportTemplatesTable();
                break;

                default:
                reportTemps = AstorCurrentProject.Instance.getReportTemplatesTable();
                break;
            }

            // select by key
            String filter = "[Type]="+type.ToString();
            String sortExpression = "[RunName]";
            DataRow[] rows = reportTemps.Select(filter, sortExpression);

            // The array starts empty and grows by one for each template kept, so its length equals
            // the number of kept rows.
            BomDbKeyNamePair[] arrTemplates = new BomDbKeyNamePair[0];
            for (int i = 0; i < rows.Length; i++)
            {
                int templateKey = -1;
                string sName = "";

                if (!rows[i].IsNull(0)) templateKey = (int)rows[i][0];
                if (!rows[i].IsNull(1)) sName = (string)rows[i][1];

                // A template is left out when another row in the same table names it in Data with
                // ReportHeader -1. For example, with rows A (key 5) and B (Data 5, ReportHeader
                // -1), A is dropped and B is kept.
                filter = "[Data]=" + templateKey.ToString() + " AND [ReportHeader]=-1";
                // Each row runs its own Select over the whole table, so the work grows with the
                // square of the row count.
                DataRow[] reportHeaderRows = reportTemps.Select(filter);
                if (0 >= reportHeaderRows.Length)
                {
                    Array.Resize<BomDbKeyNamePair>(ref arrTemplates, arrTemplates.Length + 1);
                    arrTemplates[arrTemplates.Length - 1] = new BomDbKeyNamePair(templateKey, sName);
                }
            }

            return arrTemplates;
        }

        /// <summary>Get the template list. Template headers are not shown</summary>
        public static BomDbKeyNamePair[] GetTemplatesList(eReportLocation location)
        {
            // read template list depending on location
            DataTable reportTemps = null;
            switch (location)
            {
                case eReportLocation.kAdvance:
                reportTemps = AstorProject.Instance.getReportTemplatesTable();
                break;

                case eReportLocation.kUser:
                reportTemps = AstorCurrentAddIn.Instance.getReportTemplatesTable();
                break;

                default:
                reportTemps = AstorCurrentProject.Instance.getReportTemplatesTable();
                break;
            }

            // Applies the same header rule as GetTemplatesByType, but to every template in the
            // table, with no type filter and in table order.
            BomDbKeyNamePair[] arrTemplates = new BomDbKeyNamePair[0];
            int counter = 0;
            foreach (DataRow row in reportTemps.Rows)
            {
                int templateKey = -1;
                string sName = "";

                if (!row.IsNull(0)) templateKey = (int)row[0];
                if (!row.IsNull(1)) sName = (string)row[1];

                string filter = "[Data]=" + templateKey.ToString() + " AND [ReportHeader]=-1";
                DataRow[] reportHeaderRows = reportTemps.Select(filter);
                if (0 >= reportHeaderRows.Length)
                {
                    Array.Resize<BomDbKeyNamePair>(ref arrTemplates, arrTemplates.Length + 1);
                    arrTemplates[arrTemplates.Length - 1] = new BomDbKeyNamePair(templateKey, sName);
                    ++counter;
                }
            }

            return arrTemplates;
        }

        /// <summary>get the template by its key</summary>
        static private void getTemplateByKey(eReportLocation location, Int32 nKey, ref Template template)
        {
            // A negative key, a kUnknown location, or kProject without a registered project leaves
            // the template object unchanged.
            if (nKey < 0) return;

            // read template list depending on location
            switch (location)
            {
                case eReportLocation.kAdvance:
                // The advance and user access objects take the key by ref, while the project
                // object takes it by value.
                m_advanceProject.getTemplateByKey(ref nKey, template);
                break;

                case eReportLocation.kUser:
                m_userProject.getTemplateByKey(ref nKey, template);
                break;

                case eReportLocation.kProject:
                if (null != m_project) m_project.getTemplateByKey(nKey, template);
                break;
            }
        }

        /// <summary>get the report category key for a template by its type</summary>
        static public Int32 getTemplateCategory(eReportLocation location, Int32 lReportTypeKey)
        {
            // A negative type key gives -1 without any lookup.
            if (lReportTypeKey < 0) return -1;

            ReportType reportType = new ReportTypeClass();
            // Category is preset to -1 so that a location no branch handles, such as kUnknown,
            // returns -1.
            reportType.Category = -1;

            // read template list depending on location
            switch (location)
            {
                case eReportLocation.kAdvance:
                m_advanceProject.getReportTypeByKey(ref lReportTypeKey, reportType);
                break;

                case eReportLocation.kUser:
                m_userProject.getReportTypeByKey(ref lReportTypeKey, reportType);
                break;

                case eReportLocation.kProject:
                if (null != m_project) m_project.getReportTypeByKey(lReportTypeKey, reportType);
                else m_advanceProject.getReportTypeByKey(ref lReportTypeKey, reportType);
                break;
            }

            return reportType.Category;
        }

        /// <summary>returns the name of the fiole that is associated to the model extract</summary>
        static public string getModelExtractFileName(int keyMExtract)
        {
            // Returns "" when no project is registered or the key is 0 or less. Otherwise it
            // returns the file name or URL stored on the model extract.
            string returnFileName = "";

            if (null != m_project && keyMExtract > 0)
            {
                ModelExtract extract = new ModelExtractClass();
                m_project.getModelExtractByKey(keyMExtract, extract);

                returnFileName = extract.sFilenameOrURL;
            }
            return returnFileName;
        }

        /// <summary>save the xml definition of a report template to the corresponding database</summary>
        public static Int32 SaveTemplate(eReportLocation location, string templateXml, Int32 reportTypeKey, string templateRunName, Int32 nKey, Int32 nAvailableInQDM, string strExamplePicture, string strHelpText)
        {
            // Returns the saved template's key, or -1 when the save did not report success. The
            // limit of five 60 KiB chunks is 307200, compared against the string's character
            // count. So a 307199-character XML is saved, while a 307200-character one gets an
            // error box and -1.
            Int32 returnKey = -1;

            // in case of local copy save Template to user database
            // first: check the projects limitations concerning the length of the xml
            // we try to improve the access via split and it also helps, but what happens with a job that has to insert a template withoiut split?
            // The only possibillity is to declare limitations or at least be tolerant
            long CHUNK_SIZE = 1024 * 60;                    // BLOB Chunk Size in Bytes
            if (templateXml.Length < (5 * CHUNK_SIZE))
            {
                // Construct the template class and set it in the UserProjectAccess
                Template template = new TemplateClass();
                template.Key = nKey;
                template.Data = -1;
                // The report type key is stored in the template's Category field. loadTemplate
                // reads it back from there as _nReportTypeKey.
                template.Category = reportTypeKey;
                template.PageFooter = -1;           // possibly not used
                template.PageFooter = -1;           // possibly not used
                template.ReportFooter = -1;         // possibly not used
                template.ReportHeader = -1;         // not yet used
                template.sRunName = templateRunName;
                template.Xml = templateXml;
                template.AvailableInQDM = nAvailableInQDM;
                template.sExamplePicture = strExamplePicture;
                template.sHelpText = strHelpText;
                // dbOperation starts at 0 and only 1 counts as success. kUnknown, and kProject
                // without a project, leave it at 0 and return -1.
                int dbOperation = 0;

                switch (location)
                {
                    default:
                    case eReportLocation.kUnknown:
                    // ignore
                    break;
                
                    case eReportLocation.kAdvance:
                    template.SaveToAdvance(m_userProject, out dbOperation);
                    break;

                    case eReportLocation.kUser:
                    template.SaveToUser(m_userProject, out dbOperation);
                    break;

                    case eReportLocation.kProject:
                    if (null != m_project)
                    {
                        int nCategory = template.Category;

                        // get the ReportType definiton first from user.mdb
                        ReportType rt = new ReportTypeClass();
                        // For a project save, the report type is read from the user store by key
                        // and copied into the project's type table if that table lacks it. The
                        // template saved afterwards then refers to a type the project holds.
                        m_userProject.getReportTypeByKey(ref nCategory, rt);

                        // insert ReportType if not existent
                        SaveReportType(rt, location);

                        // insert into the project database
                        template.Save(m_project, ref dbOperation);
                    }
                    break;
                }
                

                // After a successful save the matching accessor's ResetCache is called. These are
                // the same accessors the listing methods read.
                if (1 == dbOperation)
                {
                    returnKey = template.Key;

                    // flush the cache
                    switch (location)
                    {
                        case eReportLocation.kAdvance:
                        AstorProject.Instance.ResetCache();
                        break;

                        case eReportLocation.kUser:
                        AstorCurrentAddIn.Instance.ResetCache();
                        break;

                        case eReportLocation.kProject:
                        AstorCurrentProject.Instance.ResetCache();
                        break;

                        default:
                        break;
                    }
                }
            }
            else
            {
                // The error text is formatted with the template's run name, and a second text
                // serves as the caption.
                string errorNoSpace = String.Format(AstCrtlDb.Instance.readGUI_PRP(27140), templateRunName );
                MessageBox.Show(errorNoSpace, AstCrtlDb.Instance.readGUI_PRP(27060),
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            

            return returnKey;
        }

        /// <summary>
        /// Every output comes from one template object. If getTemplateByKey fills nothing (negative
        /// key, kUnknown, or no project), the outputs are whatever a new TemplateClass holds. The
        /// category is then resolved from the type key at the same location.
        /// </summary>
        public static void loadTemplate(eReportLocation _location, int _nTemplateKey, out string _strTemplateRunName, out int _nReportTypeKey, out string _strReportDefinitionXml, out int _nReportCategory, out int _nAvailableInQuickDocMan, out string _strExamplePicture, out string _strHelpText)
        {
            Template template = new TemplateClass();

            getTemplateByKey(_location, _nTemplateKey, ref template);

            _strTemplateRunName = template.sRunName;
            _strReportDefinitionXml = template.Xml;
            _nAvailableInQuickDocMan = template.AvailableInQDM;
            _strExamplePicture = template.sExamplePicture;
            _strHelpText = template.sHelpText;

            _nReportTypeKey = template.Category;

            _nReportCategory = getTemplateCategory(_location, template.Category);
        }

        /// <summary>a report type might be saved within the kAdvance or kUser database - but if the user is connected to a project that connection is empty. So lets save it</summary>
        private static void SaveReportType(ReportType repType, eReportLocation location)
        {
            // Only project saves do anything here. For the other locations the report type already
            // lives in the store that holds it.
            if (eReportLocation.kProject != location)
            {
                return;
            }

            // the definition of report type might be at kAdvance or kUser location. The selected report parts
            // must be saved somewhere! So lets see, if the project database has an association to the report parts type
            // Open the reporttype table from the current project and check it
            DataTable reportTypes = AstorCurrentProject.Instance.getReportTypeTable();
            // The project table is searched by the key the type has in the user store, and a
            // missing type is added under that same key.
            String filter = "[Key] = " + repType.Key.ToString();
            DataRow[] rows = reportTypes.Select(filter);

            if (0 == rows.Length)
            {
	            // no definition so far, so lets save it
	            String strRunName = repType.sRunName.Replace("'", "''");
                AstorCurrentProject.Instance.addReportType(repType.Key, strRunName, repType.Category);
                // The new row is added through AstorCurrentProject, and the COM project object is
                // reopened afterwards.
                m_project.reopenDatabase();
            }
        }

        /// <summary>
        /// Returns the RunName of the first token whose DataField equals tokenName, or null for an
        /// empty name or no match.
        /// </summary>
        static public string GetTokenDisplayString(string tokenName, ref DataRowCollection tokens)
        {
            String returnString = null;
            if (!String.IsNullOrEmpty(tokenName))
            {
                foreach (DataRow row in tokens)
                {
                    if (row["DataField"] != null)
                    {
                        String field = row["DataField"].ToString();
                        String token = tokenName;

                        //check if we should compare only end of search string (".." signaws, that the part is stored in a file )
                        if (0 <= field.IndexOf(".."))
                        {
                            int pos = field.LastIndexOf("/");
                            if (0 <= pos)
                            {
                                field = field.Substring(pos + 1);
                            }
                        }
                        if (0 <= token.IndexOf(".."))
                        {
                            int pos = token.LastIndexOf("/");
                            if (0 <= pos)
                            {
                                token = token.Substring(pos + 1);
                            }
                        }
                        if (field == token)
                        {
                            returnString = row["RunName"].ToString();
                            break;
                        }
                    }
                }
            }

            return returnString;
        }

        /// <summary>
        /// Does the reverse of GetTokenDisplayString: an exact, case-sensitive match on RunName
        /// returns the first DataField found. An empty name or no match returns null.
        /// </summary>
        static public string GetTokenByDisplayString(string tokenDisplay, ref DataRowCollection tokens)
        {
            String returnString = null;
            if (!String.IsNullOrEmpty(tokenDisplay))
            {
                foreach(DataRow row in tokens)
                {
                    if (null != row["RunName"] && row["RunName"].ToString() == tokenDisplay)
                    {
                        returnString = row["DataField"].ToString();
                        break;
                    }
                }
            }

            return returnString;
        }


        /// <summary>
        /// Returns the key of the first template in the location's table whose run name equals
        /// reportName, or -1 if there is none. Only the three known locations set dbAccess.
        /// </summary>
        static public int templateNameExists(eReportLocation location, string reportName)
        {
            Int32 returnKey = -1;

            DatabaseAccessBasis dbAccess = null;
            switch (location)
            {

                case eReportLocation.kAdvance:
                dbAccess = AstorProject.Instance;
                break;

                case eReportLocation.kUser:
                dbAccess = AstorCurrentAddIn.Instance;
                break;

                case eReportLocation.kProject:
                dbAccess = AstorCurrentProject.Instance;
                break;
            }

            DataTable reportTemps = dbAccess.getReportTemplatesTable();
            // Doubling single quotes escapes them inside the quoted DataTable filter literal, so a
            // name such as O'Neil matches itself.
            String filter = "[Runname] = '" + reportName.Replace("'", "''") + "'";
            DataRow[] rows = reportTemps.Select(filter);

            if (0 < rows.Length)
            {
                returnKey = (Int32)rows[0][0];
            }

            return returnKey;
        }

        /// <summary>
        /// Deletion order matters: first the linked data template named in the Data column, then
        /// the XML definition, then the template row itself. For a project template, each step
        /// first checks whether a report still references it. If one does, a message is shown and
        /// false is returned before anything is deleted.
        /// </summary>
        static public bool RemoveTemplateFromDatabase(eReportLocation location, Int32 templateNewKey)
        {
            bool returnValue = false;

            string errmsgProjectTemplate = AstCrtlDb.Instance.readGUI_PRP(27108);

            DatabaseAccessBasis dbAccess = null;
            switch (location)
            {

                case eReportLocation.kAdvance:
                dbAccess = AstorProject.Instance;
                break;

                case eReportLocation.kUser:
                dbAccess = AstorCurrentAddIn.Instance;
                break;

                case eReportLocation.kProject:
                dbAccess = AstorCurrentProject.Instance;
                break;
            }

            DataTable reportTemps = dbAccess.getReportTemplatesTable();
            String filter = "[Key] = " + templateNewKey;

            DataRow[] rows = reportTemps.Select(filter);
            // No row with the key means nothing is deleted and the method returns false. The casts
            // below expect Data and Xml to hold integers.
            if (0 < rows.Length)
            {
                string templateName = (string)rows[0]["RunName"];
                Int32 templateData = (Int32)rows[0]["Data"];
                Int32 templateXml = (Int32)rows[0]["Xml"];

                if (0 < templateData)
                {
                    if (eReportLocation.kProject == location)
                    {
                        // Both the linked data template and the main template are checked here
                        // before anything is removed. A report that uses either one stops the
                        // whole deletion.
                        if (-1 != AstorCurrentProject.Instance.getReportsKey(templateData) || -1 != AstorCurrentProject.Instance.getReportsKey(templateNewKey))
                        {
                            MessageBox.Show(errmsgProjectTemplate, templateName);
                            return false;
                        }
                    }
                    dbAccess.deleteReportTemplate(templateData);
                }

                if (eReportLocation.kProject == location)
                {
                    // This check matters mainly when there is no linked data template, because the
                    // block above has already tested the main key otherwise.
                    if (-1 != AstorCurrentProject.Instance.getReportsKey(templateNewKey))
                    {
                        MessageBox.Show(errmsgProjectTemplate, templateName);
                        return false;
                    }
                }
                dbAccess.deleteReportTemplateDefinition(templateXml);
                // The result reflects only the deletion of the template row itself.
                returnValue = dbAccess.deleteReportTemplate(templateNewKey);
            }

            return returnValue;
        }

        /// <summary>
        /// Follows the template's Type column to the type table. It returns (-1, "") when the
        /// template is missing, and (type key, "") when the type row is missing or its name comes
        /// back empty.
        /// </summary>
        static public BomDbKeyNamePair getTypeOfTemplate(eReportLocation location, int templateKey)
        {
            Int32 typeKey = -1;
            String typeName = "";

            DatabaseAccessBasis dbAccess = null;
            switch (location)
            {

                case eReportLocation.kAdvance:
                dbAccess = AstorProject.Instance;
                break;

                case eReportLocation.kUser:
                dbAccess = AstorCurrentAddIn.Instance;
                break;

                case eReportLocation.kProject:
                dbAccess = AstorCurrentProject.Instance;
                break;
            }
            DataTable reportTemps = dbAccess.getReportTemplatesTable();
            String filter = "[Key] = " + templateKey;
            DataRow[] rows = reportTemps.Select(filter);

            if (0 < rows.Length)
            {
                typeKey = (Int32)rows[0]["Type"];

                DataTable reportTypes = dbAccess.getReportTypeTable();
                filter = "[Key] = " + typeKey;
                DataRow[] rows2 = reportTypes.Select(filter);

                if (0 < rows2.Length)
                {
                    typeName = (string)rows2[0]["RunName"];
                }
            }

            return new BomDbKeyNamePair(typeKey, typeName);
        }

        /// <summary>
        /// Follows the template's Type to the type row and returns that row's Category. If either
        /// row is missing the result is -1.
        /// </summary>
        static public int getCategoryKeyOfTemplate(eReportLocation location, int templateKey)
        {
            Int32 categoryKey = -1;

            DatabaseAccessBasis dbAccess = null;
            switch (location)
            {

                case eReportLocation.kAdvance:
                dbAccess = AstorProject.Instance;
                break;

                case eReportLocation.kUser:
                dbAccess = AstorCurrentAddIn.Instance;
                break;

                case eReportLocation.kProject:
                dbAccess = AstorCurrentProject.Instance;
                break;
            }

            DataTable reportTemps = dbAccess.getReportTemplatesTable();
            String filter = "[Key] = " + templateKey;
            DataRow[] rows = reportTemps.Select(filter);

            if (0 < rows.Length)
            {
                Int32 reportType = (Int32)rows[0]["Type"];

                DataTable reportTypes = dbAccess.getReportTypeTable();
                filter = "[Key] = " + reportType.ToString();
                DataRow[] rows2 = reportTypes.Select(filter);

                if (0 < rows2.Length)
                {
                    categoryKey = (Int32)rows2[0]["Category"];
                }
            }

            return categoryKey;
        }

        /// <summary>
        /// Looks the report type up by name at the location and creates it only when the lookup
        /// leaves Key at -1. It returns the found key or the key held after saving.
        /// </summary>
        static public int CreateReportType(eReportLocation location, int templateType, string templateTypeName, int templateCategory)
        {
            ReportType reportTypeDefinition = new ReportTypeClass();

            // read template list depending on location
            switch (location)
            {
                case eReportLocation.kAdvance:
                m_advanceProject.getReportTypeByName(ref templateTypeName, reportTypeDefinition);
                break;

                case eReportLocation.kUser:
                m_userProject.getReportTypeByName(ref templateTypeName, reportTypeDefinition);
                break;

                case eReportLocation.kProject:
                m_project.getReportTypeByName(templateTypeName, reportTypeDefinition);
                break;
            }

            // A Key of -1 after the lookup is taken to mean not found. The result of the save is
            // not checked.
            if (-1 == reportTypeDefinition.Key)
            {
	            // not found - create from scratch

	            // set desired properties
	            reportTypeDefinition.Category = templateCategory; ;
	            reportTypeDefinition.sRunName = templateTypeName;

	            // save the type definiton
	            int dbOperation = -1;
	            switch (location)
	            {
	                case eReportLocation.kAdvance:
	                reportTypeDefinition.SaveToAdvance(m_userProject, ref dbOperation);
	                break;

	                case eReportLocation.kUser:
	                reportTypeDefinition.SaveToUser(m_userProject, ref dbOperation);
	                break;

	                case eReportLocation.kProject:
	                reportTypeDefinition.Save(m_project, ref dbOperation);
	                break;
	            }
            }
            return reportTypeDefinition.Key;
        }

        /// <summary>
        /// Each call updates the project connection, while the advance and user connections and
        /// SteelObjectNames are set up on the first call only.
        /// </summary>
        public static void Init(string projectFullPathName)
        {
            // check for multiple calls
            if (File.Exists(projectFullPathName))
            {
                // The path comparison is ordinal and case-sensitive, so the same file named with
                // different casing is registered again.
                if (projectFullPathName != m_strProjectDatabaseName)
                {
                    // first initialise the projectDB connectionstring
                    string strDummy = AstorProject.Instance.ConnectionString;

                    // now create the COM classes
                    m_project = new ProjectClass();

                    // register the dabase - call via Project Class
                    m_project.registProject(projectFullPathName);

                    // remember with whom we are connected
                    m_strProjectDatabaseName = projectFullPathName;
                }
            }
            else
            {
                // A path that does not exist drops the project connection, so IsProjectDbAvailable
                // becomes false. m_strProjectDatabaseName is cleared, so a later Init with an
                // existing path registers the project again.
                m_project = null;
                m_strProjectDatabaseName = "";
            }

            // check for multiple calls
            if (null != m_advanceProject)
            {
                // From the second call on, the method returns here, so the access objects and the
                // name array are never rebuilt.
                return;
            }

            // create default connection to astor database
            m_advanceProject = new AdvanceProjectAccessClass();

            // create connection to user database
            m_userProject = new UserProjectAccessClass();

            // the names of the steel objects must be available without opening the table
            SteelObjectNames = new string[28];
            // Only keys 1 to 28 are stored, at index key-1: key 1 goes to slot 0 and key 28 to
            // slot 27. A key of 0 or below would give a negative index and throw.
            DataTable objectTable = AstorKernelEnvironment.Instance.getTemplateReportObjectsTable();
            foreach (DataRow row in objectTable.Rows)
            {
                int key = (int)row[0];
                string name = "";
                if (!row.IsNull(1))
                {
                    name = (string)row[1];
                }

                // The loop stops at the first key above 28. Any rows that come after it in table
                // order are not read, even if their keys are in range.
                if (key > 28) // the last one we need!
                {
                    break;
                }

                SteelObjectNames[key - 1] = name;                      // now we have all names in an array
            }
        }

        /// <summary>
        /// Returns the profile class for a section name. If the first lookup gives "", the leading
        /// text before the first digit is trimmed and looked up in the class definition table. For
        /// example, "HEA 200" is looked up as "HEA".
        /// </summary>
        static public string getProfileTypeClass(string _sectionName)
        {
            string returnClass = ProfileTypeClass.getClass(_sectionName);

            if (0 == returnClass.Length)
            {
                // the class might not be defined, because the profile has dimensions. Try again without dimensions!
                string sectionName = "";
                for (int i = 0; i < _sectionName.Length; i++)
                {
                    if (Char.IsDigit(_sectionName[i]))
                    {
                        break;
                    }
                    sectionName += _sectionName[i];
                }

                // A name that starts with a digit leaves an empty prefix and returns "".
                if (0 != sectionName.Length)
                {
                    sectionName = sectionName.Trim();

                    // field in database "ProfileTypeClassDefinition"
                    DataTable profTypeTable = AstorProfiles.Instance.getProfileTypeClassDefinitionTable();
                    String filter = "[TypeName] ='" + sectionName.Replace("'", "''") + "'";
                    DataRow[] rows = profTypeTable.Select(filter);

                    if (0 < rows.Length && !rows[0].IsNull(1))
                    {
                        returnClass = (string)rows[0][1];
                    }
                }
            }

            return returnClass;
        }

        /// <summary>
        /// Picks a saw-cut bitmap by the signs of both angles, using the web or flange column. A
        /// row for the exact profile class is tried first, then the '#' wildcard row.
        /// </summary>
        public static string getBeamSawBitmapFileName(bool bWeb, double dAngle1, double dAngle2, string strProfTypeClass)
        {
            string returnFileName = "";

            // database for caching bitmaps of sawcuts has the following columns:
            // AngleSign1 (0, -1, 1), AngleSign2 (0, -1, 1), ProfileTypeClass (BoxClass, ChannelClass, IClass, LClass, TClass, ZClass), WebFileName, FlangeFileName
            DataTable bitmaps = AstorBitmaps.Instance.getSawCutBitmapsTable();
            string remotePartStr = bWeb ? "WebFileName" : "FlangeFileName";

            // look for specific profile type class first
            string filter = "[AngleSign1] = " + Math.Sign(dAngle1).ToString() + " AND [AngleSign2] = " + Math.Sign(dAngle2).ToString() +
                            " AND [ProfileTypeClass]='" + (strProfTypeClass == null ? null : strProfTypeClass.Replace("'", "''")) + "'";
            DataRow[] rowsClass = bitmaps.Select(filter);
            // When an exact class row exists but its file column is null, the result is "" and the
            // wildcard row is not tried.
            if (0 != rowsClass.Length)
            {
                if (!rowsClass[0].IsNull(remotePartStr))
                {
                    returnFileName = (string)rowsClass[0][remotePartStr];
                }
            }
            else
            {

                // another try with wildcard for profiletypeclass
                filter = "[AngleSign1] = " + Math.Sign(dAngle1).ToString() + " AND [AngleSign2] = " + Math.Sign(dAngle2).ToString() +
                         " AND [ProfileTypeClass]='#'";
                DataRow[] rowsDefault = bitmaps.Select(filter);
                if (0 < rowsDefault.Length && !rowsDefault[0].IsNull(remotePartStr))
                {
                    returnFileName = (string)rowsDefault[0][remotePartStr];
                }
            }

            return returnFileName;
        }


        /// <summary>
        /// The path Init last registered, or "" when no project is registered. Init compares
        /// against it to skip registering the same path twice.
        /// </summary>
        private static string m_strProjectDatabaseName = "";

        /// <summary>
        /// Writes a report record to the registered project using the given key. The file name
        /// serves as both path and run name, the status is set to 1, and the date is the current
        /// local time. The outcome in dbOperation is not passed back.
        /// </summary>
        static public void SaveReport(Int32 _Key, Int32 _ModelExtractKey, Int32 _TemplateKey, string _FileName)
        {
            Report report = new ReportClass();

            report.Key = _Key;
            report.ModelExtract = _ModelExtractKey;
            report.Template = _TemplateKey;
            report.sFilenameOrURL = _FileName;
            report.sRunName = _FileName;
            report.Status = 1;
            DateTime dt = DateTime.Now;
            report.Date = dt;


            int dbOperation = 0;
            report.Save(m_project, ref dbOperation);
        }
    };
}
