using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Drawing.Imaging;
using System.Drawing.Printing;

using DotNetRoots.DatabaseAccess;
using DotNetRoots.Db.Entities;

using DSCROOTSCOMLib;
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.Export.Pdf;
using DataDynamics.ActiveReports.Export.Rtf;
using DataDynamics.ActiveReports.Export.Tiff;
using DataDynamics.ActiveReports.Export.Text;
using DataDynamics.ActiveReports.Export.Html;
using DataDynamics.ActiveReports.Export.Xls;
using DataDynamics.ActiveReports.Document;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Viewer;
using TextBox = DataDynamics.ActiveReports.TextBox;


namespace TorviTo
{
    /// <summary>
    /// Disposal releases only the ActiveReport held in rpt, and only when Dispose is called
    /// explicitly; the finalizer path leaves it alone.
    /// </summary>
    public class BomTemplate : IDisposable
    {

        /// <summary>
        /// Database key of the template; passed to loadTemplate, stamped on the update-request
        /// object and used in the text-export file name.
        /// </summary>
        private int m_nTemplateKey;
        private string m_strTemplateRunName;
        /// <summary>
        /// Filled by loadTemplate and exposed unchanged through AvailableInQuickDocMan.
        /// </summary>
        private int m_nAvailableInQDM;
        private string m_strExamplePicture;
        private string m_strHelpText;

        /// <summary>
        /// Target path for the RDF save and the DSTV text file; after a viewer dialog closes it is
        /// replaced by the form's SavedFileFullPath.
        /// </summary>
        private string m_SavedFilePath;

        /// <summary>
        /// Model name with any ".dwg" suffix removed in the constructor; combined with
        /// m_strModelDirectory to build the Extracts and BOM folder paths.
        /// </summary>
        private string m_strModelName;
        private string m_strModelDirectory;

        /// <summary>
        /// Created only for DSTV templates in readReportTypeInfo; writeDstv receives it by
        /// reference and its Extension replaces ".rdf" when the DSTV text is saved.
        /// </summary>
        public BomDstvTemplate m_DstvTemplate;
        /// <summary>
        /// Text produced by writeDstv for DSTV templates; written to disk for kRdf, otherwise shown
        /// through the viewer form.
        /// </summary>
        public string m_strDstvResult = "";

        /// <summary>
        /// Storage location of the template; together with BomDbAccess.DSCMode it decides
        /// IsReadOnly and is stamped on the update-request object as an int.
        /// </summary>
        private eReportLocation m_Location;

        /// <summary>
        /// Replaced by a new ActiveReport at the start of every ShowBom, so event handlers and
        /// layout from a previous run are not carried over.
        /// </summary>
        private DataDynamics.ActiveReports.ActiveReport rpt = new ActiveReport();
        /// <summary>
        /// Units read from the ReportType node; Section_Format uses them to reformat numeric text,
        /// and EditUnits writes them back into the definition.
        /// </summary>
        private BomUnits m_BomUnits = new BomUnits();
        /// <summary>
        /// Defaults to 1; a StartLevel of 2 on a structured or main-parts list clears
        /// m_bAssemblyLevelPresent.
        /// </summary>
        private int m_nStartLevel = 1;
        private int m_nModelExtractKey;

        /// <summary>
        /// Set when any NodesD/Key element reads IPNUM (any letter case); passed to
        /// FillModelExtractRepr.
        /// </summary>
        private bool m_bUseIPNumFromMp = false;
        /// <summary>
        /// Bit mask of eDrawingItems values; read from VisibleItems, or set to a fixed set of item
        /// kinds for DSTV templates.
        /// </summary>
        private int m_nPresentItemMask;

        /// <summary>
        /// Root of the logic group tree returned by WriteXml or writeDstv; findAllUsedTokens walks
        /// it to learn each printed object's main part.
        /// </summary>
        public BomLogicGroupTop m_LogicGroupTop;

        /// <summary>
        /// Stays kNormal unless the ReportType node carries a Type child, or the template is DSTV.
        /// </summary>
        private eTemplateType m_nTemplateType = eTemplateType.kNormal;
        private bool m_bAssemblyLevelPresent = true;

        /// <summary>
        /// Raw definition text from the database; when empty, m_ReportDefinitionXml stays null and
        /// isValid is false.
        /// </summary>
        private string m_strOriginalTemplateDefinition;

        /// <summary>
        /// Summary-name patterns for beams, plates and gratings, overridden by SumBeam, SumPlate
        /// and SumGrating elements in the definition.
        /// </summary>
        private string m_strSumBeam = "%IName";
        private string m_strSumPlate = BomDbAccess.DefaultSumPlate;
        private string m_strSumGrating = "%IName";

        /// <summary>
        /// XSL file name relative to BOM_XSLTPath; TransformXSL applies it only when that file
        /// exists.
        /// </summary>
        private string m_strXSL = "";
        private string m_strTag = "";

        /// <summary>
        /// Parsed template definition; null when the stored text is empty or not well-formed XML.
        /// </summary>
        private XmlDocument m_ReportDefinitionXml;

        /// <summary>
        /// Mapping strings keyed by the running index as text ("0", "1", ...), each with "#" in
        /// place of "XXX"; filled by readTemplateMappings and passed by reference to
        /// FillModelExtractRepr.
        /// </summary>
        Dictionary<string, object> m_TemplateMappings = new Dictionary<string, object>();

        private bool disposed;

        /// <summary>
        /// Collects selection objects and used objects with their tokens; recreated at the start of
        /// every ShowBom so registrations from earlier runs do not pile up.
        /// </summary>
        private UpdReqDerivedObject m_UpdDerivedObject = new UpdReqDerivedObjectClass();

        /// <summary>
        /// One entry per section that holds token text boxes: element 0 is the section name, the
        /// rest are DataField strings of those boxes.
        /// </summary>
        private ArrayList[] m_SectionTokens;
        /// <summary>
        /// One entry per printed object id, grown one slot at a time by Section_Format and
        /// addTokensForItemsInAssembly, each holding the data fields printed for that object.
        /// </summary>
        private UpdReqUsedObjData[] m_UpdReqObjData;

        /// <summary>
        /// Category from the template record; IsDstvTemplate compares it with
        /// eReportCategory.kDstv.
        /// </summary>
        private int m_nReportTypeKey;
        private int m_nReportCategory;


        // ===============================================================================================
        // Public accessors.
        public int TemplateKey { get { return m_nTemplateKey; } }
        public string TemplateRunName { get { return m_strTemplateRunName; } }
        public int AvailableInQuickDocMan
        {
            get { return m_nAvailableInQDM; }
            set { m_nAvailableInQDM = value; }
        }
        public string ExamplePicture
        {
            get { return m_strExamplePicture; }
            set { m_strExamplePicture = value; }
        }
        public string HelpText
        {
            get { return m_strHelpText; }
            set { m_strHelpText = value; }
        }

        /// <summary>
        /// True only for templates stored at kAdvance while DSC mode is off; EditUnits then leaves
        /// the definition untouched.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return Location == eReportLocation.kAdvance &&
                    (!BomDbAccess.DSCMode);
            }
        }
        public string SavedFilePath
        {
            get { return m_SavedFilePath; }
            set { m_SavedFilePath = value; }
        }

        public string ModelName { get { return m_strModelName; } }
        public string ModelDirectory { get { return m_strModelDirectory; } }
        public bool IsDstvTemplate { get { return (m_nReportCategory == (int)eReportCategory.kDstv); } }

        public DataDynamics.ActiveReports.Document.Document ARDocument { get { return rpt.Document; } }

        public eReportLocation Location
        {
            get { return m_Location; }
            set { m_Location = value; }
        }
        /// <summary>
        /// XPath for the report records: structured and main-parts lists use SItem elements, all
        /// other types use item elements. ShowBom picks its own pattern from
        /// BomModelExtractRepr.isTemplateStructured instead of reading this property.
        /// </summary>
        public string RecordsetPattern
        {
            get
            {
                if (m_nTemplateType == eTemplateType.kStructuredList || m_nTemplateType == eTemplateType.kMainPartsList)
                    return "//SItem";
                return "//item";
            }
        } // end RecordsetPattern

        /// <summary>
        /// False both when loading left the document null and when it has no root element;
        /// readTemplateMappings and readReportTypeInfo return early in that case.
        /// </summary>
        public bool isValid { get { return ((m_ReportDefinitionXml != null) && (!(null == m_ReportDefinitionXml.DocumentElement))); } }
        public XmlNode ReportTypeNode { get { return m_ReportDefinitionXml.SelectSingleNode("//ActiveReportsLayout/ReportType"); } }
        public XmlDocument ReportDefinitionXml { get { return m_ReportDefinitionXml; } }
        /// <summary>
        /// Each get clones the definition and removes the ReportType node from the copy, so only
        /// the layout reaches LoadLayout while m_ReportDefinitionXml keeps its settings. The copy
        /// is encoded as UTF-16 bytes in a new stream that the caller must close.
        /// </summary>
        public MemoryStream ReportStream
        {
            get
            {
                XmlDocument myReportDefinitionXml = (XmlDocument)m_ReportDefinitionXml.Clone();
                XmlNode ReportTypeNode = myReportDefinitionXml.SelectSingleNode("//ActiveReportsLayout/ReportType");
                if (ReportTypeNode != null)
                {
                    ReportTypeNode.ParentNode.RemoveChild(ReportTypeNode);
                }
                return new MemoryStream(System.Text.Encoding.Unicode.GetBytes(myReportDefinitionXml.InnerXml));
            }
        }

        /// <summary>
        /// The setter stores the mask and mirrors it into the definition as decimal text, creating
        /// a VisibleItems element under ReportType when none exists; the lookup uses
        /// "//VisibleItems", which searches the whole document.
        /// </summary>
        public int PresentItemMask
        {
            get { return m_nPresentItemMask; }
            set
            {
                m_nPresentItemMask = value;
                XmlNode present = ReportTypeNode.SelectSingleNode("//VisibleItems");
                if (present == null)
                {
                    present = ReportDefinitionXml.CreateNode("element", "VisibleItems", "");
                    ReportTypeNode.AppendChild(present);
                }
                present.InnerXml = m_nPresentItemMask.ToString();
            }
        }
        public int ModelExtractKey { get { return m_nModelExtractKey; } }
        public int ReportTypeKey { get { return m_nReportTypeKey; } }
        public int ReportCategory { get { return m_nReportCategory; } }
        // ===============================================================================================

        // ===============================================================================================
        // Constructors.
        public BomTemplate(int nTemplateKey, eReportLocation _Location, int nExtractKey, string strDirectory, string strName)
        {
            // Resets the static token collection shared through BomDbAccess before this template
            // is read.
            BomDbAccess.m_TokensCollection = null;
            m_SectionTokens = new ArrayList[0];
            m_UpdReqObjData = new UpdReqUsedObjData[0];
            // Case-insensitive suffix strip: "Frame.DWG" becomes "Frame"; names without the suffix
            // stay as given.
            if (strName.EndsWith(".dwg", StringComparison.InvariantCultureIgnoreCase))
                strName = strName.Remove(strName.Length - 4);

            m_strModelName = strName;
            m_strModelDirectory = strDirectory;

            m_Location = _Location;
            m_nTemplateKey = nTemplateKey;
            m_nModelExtractKey = nExtractKey;

            // Every out value comes from the template record; the definition text is parsed next,
            // and readReportTypeInfo depends on the result.
            BomDbAccess.loadTemplate(_Location, m_nTemplateKey, out m_strTemplateRunName, out m_nReportTypeKey, out m_strOriginalTemplateDefinition,
                                        out m_nReportCategory, out m_nAvailableInQDM, out m_strExamplePicture, out m_strHelpText);

            // An empty definition skips parsing, so m_ReportDefinitionXml stays null and
            // readReportTypeInfo returns without setting type, units or sorting.
            if (m_strOriginalTemplateDefinition.Length > 0)
            {
                m_ReportDefinitionXml = new XmlDocument();
                try
                {
                    m_ReportDefinitionXml.LoadXml(m_strOriginalTemplateDefinition);
                }
                catch (XmlException )
                {
                    // A malformed definition is dropped instead of thrown, which again makes
                    // isValid false.
                    m_ReportDefinitionXml = null;
                }
            }

            // Must run after the definition is parsed because every setting it reads comes from
            // m_ReportDefinitionXml.
            readReportTypeInfo();
        }
        // ===============================================================================================

        public bool ProcessModelExtract(string _extractFilePath)
        {
            // Returns false only when the extract file does not exist; every later step runs
            // regardless of how well the load went.
            bool bResult = false;
            if (System.IO.File.Exists(_extractFilePath))
            {
                XmlDocument modelExtractXML = new XmlDocument();
                // May return a temporary transformed copy; the copy is deleted at the end of the
                // method once processing is finished.
                String fileFullPath = TransformXSL(_extractFilePath);
                try
                {
                    // Load errors are swallowed, so an unreadable file leaves modelExtractXML
                    // empty and it is still handed on.
                    modelExtractXML.Load(fileFullPath);
                }
                catch (Exception ) { }

                // Hands over the settings read by readReportTypeInfo; m_TemplateMappings goes by
                // reference, so readTemplateMappings must have filled it beforehand.
                BomModelExtractRepr.FillModelExtractRepr(_extractFilePath, modelExtractXML, this.m_nPresentItemMask, m_nTemplateType,
                    this.m_bAssemblyLevelPresent, this.m_bUseIPNumFromMp,
                    m_strSumBeam, m_strSumPlate, m_strSumGrating,
                    ref m_TemplateMappings, m_strTag);

                // Selection object names gathered from the extract are registered on the
                // update-request object created in ShowBom.
                foreach (string selName in BomModelExtractRepr.m_SelectionObjs)
                    m_UpdDerivedObject.AddSelectionObj(selName);
                BomModelExtractRepr.SetTemplateName(m_strTemplateRunName);
                // For DSTV, the static trackers are cleared before writeDstv so
                // findAllDstvUsedTokens later sees only objects from this extract.
                if (IsDstvTemplate)
                {
                    BomDstvGlobalItemTracker.resetAll();
                    BomUpdReqUsedObjDataTracker.resetAll();
                    m_LogicGroupTop = BomModelExtractRepr.writeDstv(ref m_BomUnits, ref m_DstvTemplate, out m_strDstvResult);
                }
                else
                {
                    // Non-DSTV path: summary names are filled in before WriteXml builds the logic
                    // group tree that findAllUsedTokens walks later.
                    BomModelExtractRepr.FillSummaryNameForGlobalObjects(ref m_BomUnits);
                    m_LogicGroupTop = BomModelExtractRepr.WriteXml(ref m_BomUnits);
                }

                bResult = true;
                // The path differs only when TransformXSL produced a temporary file; the caller's
                // own extract is never deleted here.
                if (fileFullPath != _extractFilePath)
                    System.IO.File.Delete(fileFullPath);

            }
            return bResult;

        } // end ProcessModelExtract

        /// <summary>
        /// Reads the settings stored in the definition. When isValid is false nothing is set,
        /// including units and sorting. DSTV templates get a fixed visible-item mask; other
        /// templates read StartLevel, Type, summary patterns, object names, IPNUM usage, XSL, Tag
        /// and VisibleItems from the ReportType node. Units and sort orders are read last, from
        /// that node or from null for DSTV.
        /// </summary>
        private void readReportTypeInfo()
        {
            if (!isValid) return;

            XmlNode typeNode = null;

            if (IsDstvTemplate)
            {
                m_DstvTemplate = new BomDstvTemplate(m_ReportDefinitionXml);
                m_nTemplateType = eTemplateType.kDstv;
                // DSTV output always includes the top, bottom, web, both sides, virtual and lean
                // items; the exploded-bolt setting may add bolt assemblies (kSingle) or
                // subassemblies (kAll), and any other value adds nothing.
                m_nPresentItemMask = (int)eDrawingItems.kTop | (int)eDrawingItems.kBottom | (int)eDrawingItems.kWeb
                                    | (int)eDrawingItems.kLeftSide | (int)eDrawingItems.kRightSide | (int)eDrawingItems.kVirtual | (int)eDrawingItems.kLean;
                switch (m_DstvTemplate.UseExplodedBoltAssemblies)
                {
                    case (int)eUseExplodedBoltAssemblies.kSingle:
                        m_nPresentItemMask = m_nPresentItemMask | (int)eDrawingItems.kBoltAssemblies;
                        break;
                    case (int)eUseExplodedBoltAssemblies.kAll:
                        m_nPresentItemMask = m_nPresentItemMask | (int)eDrawingItems.kSubAssemblies;
                        break;
                }
            }
            else
            {
                typeNode = this.ReportTypeNode;
                if (typeNode != null)
                {
                    // The leading "//" makes this search the whole definition rather than only
                    // ReportType, as does the lookup for each summary pattern below. int.Parse
                    // throws on non-numeric text.
                    XmlNode sl = typeNode.SelectSingleNode("//StartLevel");
                    if (sl != null)
                        m_nStartLevel = int.Parse(sl.InnerXml);

                    {
                        // Relative path: only a direct Type child of ReportType is read, and its
                        // integer is cast straight to eTemplateType.
                        sl = typeNode.SelectSingleNode("Type");
                        if (sl != null)
                            m_nTemplateType = (eTemplateType)int.Parse(sl.InnerXml);

                        // Start level 2 on a structured or main-parts list means the assembly
                        // level is left out of the extract processing.
                        if (m_nTemplateType == eTemplateType.kStructuredList || m_nTemplateType == eTemplateType.kMainPartsList)
                        {
                            if (m_nStartLevel == 2)
                                m_bAssemblyLevelPresent = false;
                        }

                        sl = typeNode.SelectSingleNode("//SumBeam");
                        if (sl != null)
                            m_strSumBeam = sl.InnerXml;

                        sl = typeNode.SelectSingleNode("//SumPlate");
                        if (sl != null)
                            m_strSumPlate = sl.InnerXml;

                        sl = typeNode.SelectSingleNode("//SumGrating");
                        if (sl != null)
                            m_strSumGrating = sl.InnerXml;

                        XmlNodeList ll;
                        int i;

                        // SteelObjectNames is static, so it is filled only by the first template
                        // that finds it empty; an Object element without a name attribute leaves a
                        // null slot.
                        if (BomDbAccess.SteelObjectNames.Length == 0)
                        {
                            ll = typeNode.SelectNodes("//ObjectNames/Object");
                            BomDbAccess.SteelObjectNames = new string[ll.Count];
                            for (i = 0; i < ll.Count; i++)
                            {
                                XmlAttribute attr = BomUtils.FindAttributeByName(ll[i].Attributes, "name");
                                if (attr != null)
                                    BomDbAccess.SteelObjectNames[i] = attr.InnerXml;
                            }
                        }

                        // Stops at the first Key whose text upper-cases to IPNUM; the flag is
                        // never cleared here, only initialised false per instance.
                        ll = typeNode.SelectNodes("//NodesD");
                        foreach(XmlNode field in ll)
                        {
                            XmlNodeList keyFields = field.SelectNodes("Key");
                            foreach(XmlNode keyField in keyFields)
                            {
                                if (keyField.InnerXml.Length > 0 && keyField.InnerXml.ToUpper() == "IPNUM")
                                {
                                    m_bUseIPNumFromMp = true;
                                    break;
                                }
                            }
                            if (m_bUseIPNumFromMp)
                                break;
                        }
                        // XSL, Tag and VisibleItems are read as direct children of ReportType; a
                        // VisibleItems value replaces the default mask.
                        sl = typeNode.SelectSingleNode("XSL");
                        if (null != sl)
                        {
                            m_strXSL = sl.InnerXml;
                        }
                        sl = typeNode.SelectSingleNode("Tag");
                        if (null != sl)
                        {
                            m_strTag = sl.InnerXml;
                        }

                        sl = typeNode.SelectSingleNode("VisibleItems");
                        if (sl != null)
                            m_nPresentItemMask = int.Parse(sl.InnerXml);
                    }
                }
            }


            // typeNode is null for DSTV templates or when no ReportType node exists; ReadUnits
            // receives that null as well.
            m_BomUnits.ReadUnits(typeNode);

            // Replaces static sort settings shared by every BomItem and BomMainPart, so the most
            // recently constructed template decides the sorting.
            BomItem.SPSorting = new BomSorting(typeNode, false);
            BomItem.DSorting = new BomSorting(typeNode, true);
            BomMainPart.MPSorting = new BomSorting(typeNode, true);
        }

        /// <summary>
        /// Returns the path the rest of processing should read: the original extract when the XSL
        /// file is missing or the transform throws, otherwise a temporary output file.
        /// </summary>
        private string TransformXSL(string modelExtractPath)
        {

            string modelExtractPath2 = modelExtractPath;
            string strXSLFullPath = DotNetRoots.AstRegistry.BOM_XSLTPath + "\\" + m_strXSL;
            bool bXSLExists = System.IO.File.Exists(strXSLFullPath);
            if (bXSLExists)
            {
                XsltUtils xslt = new XsltUtilsClass();
                xslt.searchPath = DotNetRoots.AstRegistry.BOM_XSLTPath;
                // Temporary file sits beside the extract and is named after the process id, e.g.
                // process 4120 gives "TemporaryXML4120.xml".
                modelExtractPath2 = Path.GetDirectoryName(modelExtractPath) + "\\TemporaryXML" +
                                    Process.GetCurrentProcess().Id.ToString() + ".xml";
                try
                {
                    xslt.transform(modelExtractPath, m_strXSL, modelExtractPath2);
                }
                catch (Exception)
                {
                    // On failure the caller gets the original path back and therefore deletes
                    // nothing.
                    modelExtractPath2 = modelExtractPath;
                }

                // The COM wrapper is released whether or not the transform succeeded.
                Marshal.ReleaseComObject(xslt);
            }
            return modelExtractPath2;
        }

        /// <summary>
        /// Adapts the loaded layout to the processed data before the report runs. Empty sections
        /// are collapsed for every template; non-normal templates also drop a nested group when the
        /// assembly level is absent, then rebind the first group header and the controls' relative
        /// DataField paths to match the resulting depth.
        /// </summary>
        private void makeNecessaryTemplateAdjustemens()
        {
            foreach (Section sec in rpt.Sections)
            {
                // A section with no controls gets zero height so it prints no blank space.
                if (sec.Controls.Count == 0)
                    sec.Height = 0;
            }
            if (this.m_nTemplateType == eTemplateType.kNormal)
                return;
            // Without an assembly level and with at least two group headers, the second group
            // header is removed along with the first group footer found from that position onward.
            if (!BomModelExtractRepr.isAssemblyLevelPresent())
            {
                int groupHeaderAppearanceCount = 0;
                foreach (Section sec in rpt.Sections)
                {
                    if (sec.Type == SectionType.GroupHeader)
                        groupHeaderAppearanceCount++;
                }
                if (groupHeaderAppearanceCount > 1)
                {
                    bool bGroupHeaderAppeared = false;
                    int i = 0;
                    for (i = 0; i < rpt.Sections.Count; i++)
                    {
                        if (rpt.Sections[i].Type == SectionType.GroupHeader)
                        {
                            if (bGroupHeaderAppeared)
                            {
                                // After RemoveAt, index i already points at the section that
                                // followed the removed header, so the footer search starts there.
                                rpt.Sections.RemoveAt(i);
                                break;
                            }
                            else
                                bGroupHeaderAppeared = true;
                        }
                    }

                    for (int j = i; j < rpt.Sections.Count; j++)
                    {
                        if (rpt.Sections[j].Type == SectionType.GroupFooter)
                        {
                            rpt.Sections.RemoveAt(j);
                            break;
                        }
                    }
                }
            }
            // nGHStatus ends as the index of the first group header, GhCount as the number of
            // headers left.
            int nGHStatus = -1;
            int GhCount = 0;
            for (int i = 0; i < rpt.Sections.Count; i++)
            {
                if (rpt.Sections[i].Type == SectionType.GroupHeader)
                {
                    GhCount++;
                    if (nGHStatus == -1)
                        nGHStatus = i;
                }
            }
            // Several headers with an assembly level: the outer header groups by MAssembly, and
            // its controls with a single-level relative path get two more levels, e.g. "../MName"
            // becomes "../../../MName".
            if (GhCount > 1 && nGHStatus >= 0)
            {
                GroupHeader gh = (GroupHeader)rpt.Sections[nGHStatus];
                string strDataFeild = gh.DataField;
                if (strDataFeild != null && BomModelExtractRepr.isAssemblyLevelPresent())
                {
                    gh.DataField = "../../../MAssembly";
                    foreach (ARControl arc in rpt.Sections[nGHStatus].Controls)
                    {
                        string strArcFeild = arc.DataField;
                        if (strArcFeild != null && -1 == strArcFeild.IndexOf("../../") && -1 != strArcFeild.IndexOf(".."))
                        {
                            arc.DataField = "../../" + arc.DataField;
                        }
                    }
                }
            }
            // A single header groups by MGroup; fields containing "../../../" lose their first six
            // characters, e.g. "../../../MName" becomes "../MName", in the header and in every
            // group footer.
            if (GhCount == 1 && nGHStatus >= 0)
            {
                GroupHeader gh = (GroupHeader)rpt.Sections[nGHStatus];
                string strDataFeild = gh.DataField;
                if (strDataFeild != null)
                {
                    gh.DataField = "../MGroup";
                    foreach (ARControl arc in rpt.Sections[nGHStatus].Controls)
                    {
                        string strArcFeild = arc.DataField;
                        if (strArcFeild != null && -1 != strArcFeild.IndexOf("../../../"))
                        {
                            arc.DataField = arc.DataField.Substring(6);
                        }

                    }
                }
                for (int i = 0; i < rpt.Sections.Count; i++)
                {
                    if (rpt.Sections[i].Type == SectionType.GroupFooter)
                    {
                        foreach (ARControl arc in rpt.Sections[i].Controls)
                        {
                            string strArcFeild = arc.DataField;
                            if (strArcFeild != null && -1 != strArcFeild.IndexOf("../../../"))
                            {
                                arc.DataField = arc.DataField.Substring(6);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs a full report cycle for one extract source and one output kind. The order matters:
        /// the layout loads first, then mappings are read from it, then the extract is processed,
        /// then the report is bound, adjusted, scanned for tokens and run. Used tokens are
        /// collected last because Section_Format records them during the run and in the viewer.
        /// </summary>
        public void ShowBom(eModelExtractOptions _option, eOperation _operation)
        {
            string _extractFilePath = null;
            // kUseFromDb builds ModelDirectory\ModelName\Extracts\ plus the file name stored for
            // m_nModelExtractKey; an unlisted option leaves the path null, for which File.Exists
            // returns false and no extract is processed.
            switch (_option)
            {
                case eModelExtractOptions.kUseFromDb:
                    string modelExtractFileName = BomDbAccess.getModelExtractFileName(m_nModelExtractKey);
                    _extractFilePath = ModelDirectory + "\\" + ModelName + "\\Extracts\\" + modelExtractFileName;
                    break;
                case eModelExtractOptions.kUseDetailDwg:
                    _extractFilePath = ModelDirectory + "\\" + ModelName + "\\Extracts\\DetailDwgExtract.xml";
                    break;
                case eModelExtractOptions.kUseExtractExample:
                    _extractFilePath = BomDbAccess.saveExtractExample();
                    break;
            }

            m_UpdDerivedObject = new UpdReqDerivedObjectClass();
 
            // The stream is closed at the end of the method and on the early returns after a
            // layout or run failure.
            MemoryStream memoryStream = this.ReportStream;
            rpt = new ActiveReport();
            try
            {
                using (XmlReader writer = XmlReader.Create(memoryStream))
                {
                    // Any SystemException while loading the layout ends ShowBom without a message.
                    rpt.LoadLayout(writer);
                }
            }
            catch (SystemException)
            {
                memoryStream.Close();
                return;
            }

            // Needs the freshly loaded sections of rpt and must come before ProcessModelExtract,
            // which consumes the mappings.
            readTemplateMappings();
                    
            ProcessModelExtract(_extractFilePath);

            // DSTV templates never run the ActiveReport: the text is either saved next to
            // SavedFilePath with ".rdf" replaced by the template's extension, or shown in the
            // viewer, and used tokens come from the DSTV trackers instead.
            if (IsDstvTemplate)  // dstv report!
            {
                if (_operation == eOperation.kRdf)
                {
                    if (!string.IsNullOrEmpty(SavedFilePath))
                    {
                        string strSavedFilePath = SavedFilePath.Replace(".rdf", "." + this.m_DstvTemplate.Extension);
                        StreamWriter outStreamWriter;
                        try
                        {
                            // Write errors are ignored; the token collection still follows.
                            outStreamWriter = new StreamWriter(strSavedFilePath);
                            outStreamWriter.Write(m_strDstvResult);
                            outStreamWriter.Close();
                        }
                        catch (System.Exception) { }
                    }
                }
                else
                {
                    frmViewerForm f = new frmViewerForm(this);
                    f.ShowDialog();
                    m_SavedFilePath = f.SavedFileFullPath;
                }
                findAllDstvUsedTokens();
                return;
            }

            // Default width used only in the WMF comment; for kWmf it becomes the real paper width
            // in millimetres.
            double nWmfPageWidth = 10.0;
            try
            {
                // Record pattern follows the processed data rather than the template type,
                // mirroring RecordsetPattern.
                string strRecordsetPattern = "//item";
                if (BomModelExtractRepr.isTemplateStructured())
                    strRecordsetPattern = "//SItem";
                XMLDataSource xmlDS = new XMLDataSource();
                xmlDS.FileURL = BomUtils.GetProcessXMLFullPath();
                xmlDS.RecordsetPattern = strRecordsetPattern;
                rpt.DataSource = xmlDS;
                // Adjustments run after binding and before the token scan, so the scan sees the
                // sections as they will be printed.
                makeNecessaryTemplateAdjustemens();
                
                // Appends to the array created in the constructor; Section_Format matches sections
                // against these entries by name.
                getTokens4EachSection(ref rpt, ref m_SectionTokens);

                rpt.Document.Printer.PrinterName = "";

                if (_operation == eOperation.kWmf)
                {
                    // Paper sizes are in inches and 25.4 converts to millimetres: portrait A4 at
                    // 8.27 inches gives about 210.06. The report is then laid out on a 100 by 100
                    // inch page (PaperSize counts hundredths of an inch) with a print width of 100
                    // minus the side margins.
                    if (rpt.PageSettings.Orientation == PageOrientation.Landscape)
                        nWmfPageWidth = 25.4 * rpt.PageSettings.PaperHeight;
                    else
                        nWmfPageWidth = 25.4 * rpt.PageSettings.PaperWidth;
                    rpt.PageSettings.PaperKind = PaperKind.Custom;
                    this.rpt.Document.Printer.PaperSize = new PaperSize("VeryBigPageSize", 10000, 10000);
                    rpt.PageSettings.PaperHeight = 100;
                    rpt.PageSettings.PaperWidth = 100;
                    rpt.PrintWidth = 100 - rpt.PageSettings.Margins.Left - rpt.PageSettings.Margins.Right;
                }

                // Educational licences get a diagonal text watermark over every section.
                if (LicenseUtility.IsEducational)
                    AddWatermark();

                // Handlers must be attached before Run, otherwise Section_Format never records
                // used tokens.
                AddEvents();
                rpt.Run(false);
                // Both flags are cleared after the run so the next run formats its page header and
                // footer again.
                PageFooterWasFormatted = false;
                PageHeaderWasFormatted = false;
            }
            catch (DataDynamics.ActiveReports.ReportException e)
            {
                System.Windows.Forms.MessageBox.Show(e.Message);
                memoryStream.Close();
                return;
            }


            switch (_operation)
            {
                // First deletes the consecutive temp metafiles from index 0 up to the first
                // missing one (at most 100). Then it writes one metafile per page, sized against
                // the screen device context of a hidden form.
                case eOperation.kWmf:
                    Form form = new Form();
                    Graphics g = form.CreateGraphics();
                    IntPtr hdc = g.GetHdc();
                    for (int i = 0; i < 100; i++)
                    {
                        String strWmfFormFilePath = BomUtils.GetGrWmfTempFullPath(i);
                        if (File.Exists(strWmfFormFilePath))
                            File.Delete(strWmfFormFilePath);
                        else
                            break;
                    }

                    for (int i = 0; i < rpt.Document.Pages.Count; i++)
                    {
                        String strWmfFormFilePath = BomUtils.GetGrWmfTempFullPath(i);
                        Metafile mf = new Metafile(strWmfFormFilePath, hdc);
                        Graphics tg = Graphics.FromImage(mf);
                        RectangleF r = new RectangleF(0, 0, rpt.Document.Pages[i].Width * 1000, rpt.Document.Pages[i].Height * 1000);
                        // Comment bytes are "GRTC" plus the integer page width padded to four
                        // digits with leading zeros, e.g. 210 becomes "GRTC0210".
                        int nLengthLimit = 4;
                        string strTempWidth = ((int)nWmfPageWidth).ToString();
                        for (; strTempWidth.Length < nLengthLimit; strTempWidth = strTempWidth.Insert(0, "0")) ;
                        strTempWidth = strTempWidth.Insert(0, "GRTC");
                        char[] charArray = strTempWidth.ToCharArray();
                        byte[] byteArray = new ASCIIEncoding().GetBytes(charArray);
                        tg.AddMetafileComment(byteArray);
                        rpt.Document.Pages[i].Draw(tg, r);
                        tg.Dispose();
                        mf.Dispose();
                    }
                    g.ReleaseHdc(hdc);
                    g.Dispose();
                    form.Dispose();
                    break;
                // The RDF document is saved only when a target path was set beforehand.
                case eOperation.kRdf:
                    if (!string.IsNullOrEmpty(SavedFilePath))
                        rpt.Document.Save(SavedFilePath, RdfFormat.AR20);
                    break;
                // Export path is ModelDirectory\<name up to first dot>\BOM\XlsExport<n>.xls with
                // the lowest n from 1 to 999 that is free; if all are taken, ShowBom returns
                // without exporting. Any export exception is reported as the file already being
                // open.
                case eOperation.kExcel:
                    {
                        string strTemp = this.m_strModelDirectory + "\\";
                        if (m_strModelName.IndexOf(".") > -1)
                            strTemp += m_strModelName.Substring(0, m_strModelName.IndexOf('.'));
                        else
                            strTemp += m_strModelName;
                        strTemp += "\\BOM\\";
                        string strPath = strTemp + "XlsExport";
                        int i = 0;
                        for (i = 1; i < 1000; i++)
                        {
                            strPath = strTemp + "XlsExport" + i.ToString() + ".xls";
                            if (!File.Exists(strPath))
                                break;
                        }
                        if (i == 1000)
                            return;
                        try
                        {
                            XlsExport xls = new XlsExport();
                            xls.Export(ARDocument, strPath);
                            // Message text and caption are read from the GUI text table by numeric
                            // id.
                            string strShowingIsFinished = AstCrtlDb.Instance.readGUI_PRP(27111);
                            string strCaption = AstCrtlDb.Instance.readGUI_PRP(27099);
                            System.Windows.Forms.MessageBox.Show(strShowingIsFinished + " " + strPath, strCaption, System.Windows.Forms.MessageBoxButtons.OK);

                        }
                        catch
                        {
                            System.Windows.Forms.MessageBox.Show(strPath + " is already open !", "Error", System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Hand);
                        }
                    }
                    break;
                // Same free-name search for HtmlExport<n>.html, but export errors are not caught
                // here.
                case eOperation.kHtml:
                    {
                        string strTemp = this.m_strModelDirectory + "\\";
                        if (m_strModelName.IndexOf(".") > -1)
                            strTemp += m_strModelName.Substring(0, m_strModelName.IndexOf('.'));
                        else
                            strTemp += m_strModelName;
                        strTemp += "\\BOM\\";
                        string strPath = strTemp + "HtmlExport";
                        int i = 0;
                        for (i = 1; i < 1000; i++)
                        {
                            strPath = strTemp + "HtmlExport" + i.ToString() + ".html";
                            if (!File.Exists(strPath))
                                break;
                        }
                        if (i == 1000)
                            return;

                        HtmlExport html = new HtmlExport();
                        html.Export(ARDocument, strPath);
                    }
                    break;
                // Text export names include the template key, e.g. key 12 gives
                // TextExport_12_1.txt for the first free slot.
                case eOperation.kTxt:
                    {
                        string strTemp = this.m_strModelDirectory + "\\";
                        if (m_strModelName.IndexOf(".") > -1)
                            strTemp += m_strModelName.Substring(0, m_strModelName.IndexOf('.'));
                        else
                            strTemp += m_strModelName;
                        strTemp += "\\BOM\\";
                        string strPath = strTemp + "TextExport_" + this.TemplateKey.ToString();
                        int i = 0;
                        for (i = 1; i < 1000; i++)
                        {
                            strPath = strTemp + "TextExport_" + this.TemplateKey.ToString() + "_" + i.ToString() + ".txt";
                            if (!File.Exists(strPath))
                                break;
                        }
                        if (i == 1000)
                            return;

                        TextExport text = new TextExport();
                        text.Export(ARDocument, strPath);
                    }
                    break;
                // Any other operation shows the viewer; the path the user saved to there becomes
                // SavedFilePath.
                default:
                    frmViewerForm f = new frmViewerForm(this);
                    f.ShowDialog();
                    m_SavedFilePath = f.SavedFileFullPath;
                    break;
            }

            memoryStream.Close();
            // Runs after rendering and viewing because m_UpdReqObjData is filled by Section_Format
            // during the report run.
            findAllUsedTokens(ref this.m_LogicGroupTop);
        } // end ShowBom

        /// <summary>
        /// Builds a 1500 by 1500 transparent bitmap covered in rows of the word drawn at -45
        /// degrees and sets it as the report watermark. Sections and text boxes are made
        /// transparent afterwards so the watermark shows through them.
        /// </summary>
        private void AddWatermark()
        {
            Bitmap bitmap = null;
            string watermarkText = "Educational";

            bitmap = new Bitmap(1500, 1500);
            Graphics f = Graphics.FromImage(bitmap);

            SolidBrush blackBrush = new SolidBrush(Color.Transparent);
            f.FillRectangle(blackBrush, new Rectangle(new Point(0, 0), bitmap.Size));

            // Rotating by -45 degrees and shifting left by the bitmap width lets the diagonal rows
            // cover the whole square.
            f.RotateTransform(-45);
            f.TranslateTransform(-bitmap.Width, 0);
            f.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Each word is drawn twice: first offset by 2 pixels in faint red (alpha 50), then in
            // semi-transparent white (alpha 153).
            SolidBrush shadowBrush = new SolidBrush(Color.FromArgb(50, 255, 0, 0));
            SolidBrush redBrush = new SolidBrush(Color.FromArgb(153, 255, 255, 255));

            Font drawFont = new Font("arial", 32, FontStyle.Bold);
            SizeF measureSize = f.MeasureString(watermarkText, drawFont);
            StringFormat format = new StringFormat();
            format.Alignment = StringAlignment.Center;
            float x = 0;
            float y = 0;
            float spaceBetweenWords = measureSize.Width / 10;

            int iScreenWidth = 0;

            // Each row starts a further tenth of a word width to the right, staggering the rows;
            // the loops stop once half of x or y reaches the bitmap size, i.e. at about 3000 units
            // in rotated space.
            do
            {
                x = (float)(spaceBetweenWords * (iScreenWidth++));
                do
                {
                    f.DrawString(watermarkText, drawFont, shadowBrush, new PointF(x + 2, y + 2), format);
                    f.DrawString(watermarkText, drawFont, redBrush, new PointF(x, y), format);
                    x += measureSize.Width;
                } while (((x / (double)2) < (double)bitmap.Width));
                y += measureSize.Height;
            } while (((y / (double)2) < (double)bitmap.Height));

            f.ResetTransform();
            blackBrush.Dispose();

            rpt.Watermark = bitmap;
            rpt.WatermarkAlignment = DataDynamics.ActiveReports.PictureAlignment.Center;
            rpt.WatermarkSizeMode = SizeModes.Clip;
            foreach (Section section in rpt.Sections)
            {
                section.BackColor = Color.Transparent;
                foreach (ARControl arc in section.Controls)
                {
                    // The exact type name is compared, so only plain ActiveReports TextBox
                    // controls are changed, not subclasses.
                    if ("DataDynamics.ActiveReports.TextBox" == arc.GetType().ToString()) 
                        ((TextBox)arc).BackColor = Color.Transparent;
                }
            }   
        }

        /// <summary>
        /// ReportStart handler. Landscape pages swap paper width and height; other pages set the
        /// print width to paper width minus both margins, e.g. 8.5 inches with 0.5-inch margins
        /// gives 7.5.
        /// </summary>
        private void ReportStartFnc(object sender, System.EventArgs eArgs)
        {

            if (rpt.PageSettings.Orientation == PageOrientation.Landscape)
            {
                float fTmp = rpt.PageSettings.PaperWidth;
                rpt.PageSettings.PaperWidth = rpt.PageSettings.PaperHeight;
                rpt.PageSettings.PaperHeight = fTmp;
            }
            else
                rpt.PrintWidth = rpt.PageSettings.PaperWidth - (rpt.PageSettings.Margins.Left + rpt.PageSettings.Margins.Right);
        }

        // ===============================================================================================
        public void EditUnits()
        {
            // typeNode stays null unless the units are written back; read-only templates may still
            // change units in the dialog but the definition is left unchanged.
            XmlNode typeNode = null;
            // The dialog caption comes from the GUI text table by numeric id.
            m_BomUnits.astUnitsManager.doModalWithCaption(AstCrtlDb.Instance.readGUI_PRP(27062));
            if (!IsReadOnly)
            {
                typeNode = ReportTypeNode;
                m_BomUnits.writeUnits(typeNode);
            }
        }

        /// <summary>
        /// Collects mapping strings from data fields that contain "XXX" in any letter case. The
        /// part from "XXX" onward is kept with the upper-case "XXX" replaced by "#", e.g.
        /// "../IXXXColor" gives "#Color". It is stored only when TemplateMapping.FindMappingValue
        /// returns non-empty text and the value is not already present. Keys restart at "0" on each
        /// call.
        /// </summary>
        public void readTemplateMappings()
        {
            if (!isValid) return;
            if (IsDstvTemplate) return;
            int nNumSections = 0, nNumMappings = 0;
            nNumSections = rpt.Sections.Count;
            for (int i = 0; i < nNumSections; i++)
            {
                for (int j = 0; j < rpt.Sections[i].Controls.Count; j++)
                {
                    ARControl arc = rpt.Sections[i].Controls[j];
                    if (arc.DataField != null)
                    {
                        // Search ignores case but the Replace below does not, so a lower-case
                        // "xxx" stays in the stored value.
                        int nXXXPosition = arc.DataField.IndexOf("XXX", StringComparison.InvariantCultureIgnoreCase);
                        if (-1 != nXXXPosition)
                        {
                            string strMappingValue = arc.DataField.Substring(nXXXPosition);
                            strMappingValue = strMappingValue.Replace("XXX", "#");
                            string str = TemplateMapping.FindMappingValue(strMappingValue, 0);
                            if (str.Length > 0)
                                if (!m_TemplateMappings.ContainsValue(strMappingValue))
                                {
                                    m_TemplateMappings.Add(nNumMappings.ToString(), strMappingValue);
                                    nNumMappings++;

                                }
                        }
                    }
                }
            }
        }

        // ===============================================================================================
        // Interface IDisposable:
        public void Dispose()
        {
            // Suppressing finalisation after an explicit dispose keeps the finalizer from running
            // Dispose(false) again.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        private void Dispose(bool disposing)
        {
            // The disposed flag makes repeated calls harmless; only an explicit Dispose releases
            // rpt, since the finalizer passes false.
            if (!this.disposed)
            {
                if (disposing)
                {
                    rpt.Dispose();
                }
                // Note disposing has been done.
                disposed = true;
            }
        }
        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method does not get called.
        ~BomTemplate()
        {
            // Do not re-create Dispose clean-up code here.
            // Calling Dispose(false) is optimal in terms of
            // readability and maintainability.
            Dispose(false);
        }
        // ===============================================================================================



        // ===============================================================================================
        // Main Updreq events handling.
        public UpdReqDerivedObject UpdDerivedObject()
        {
            // Returns the object filled by ProcessModelExtract and the token collection of the
            // latest ShowBom run.
            return m_UpdDerivedObject;
        }
        /// <summary>
        /// Turns the data fields printed per object into update-request tokens and registers them.
        /// The logic tree supplies each object's main part and quantity flag, the printed objects
        /// come from m_UpdReqObjData, and getUpdReqToken splits each field's tokens between the
        /// object and its main part. Returns false only when LogicGroupTop is null.
        /// </summary>
        public bool findAllUsedTokens(ref BomLogicGroupTop LogicGroupTop)
        {
            bool result = true;

            // objsInfo maps object id to tree information; resultObjInfo maps object id to the
            // tokens it finally registers.
            Dictionary<string, UpdReqUsedObjData> resultObjInfo = new Dictionary<string, UpdReqUsedObjData>();
            Dictionary<string, UpdReqUsedObjData> objsInfo = new Dictionary<string, UpdReqUsedObjData>();
            {
                BomLogicGroup current = LogicGroupTop;
                result &= getObjectsInfo(ref current, ref objsInfo);
            }
            // For assembly lists other than compound-beam and general-parts lists, a printed part
            // whose main part is not printed itself is re-keyed to that main part. For example
            // part "P7" with main part "M3" becomes "M3". Without a main-part level the tree
            // entry's main part is set to the part itself, so the id stays.
            if (this.isAssemblyList &&
                m_nTemplateType != eTemplateType.kCompoundBeamsList &&
                m_nTemplateType != eTemplateType.kGeneralPartsList)
            {
                ArrayList addedMP = new ArrayList();
                foreach (UpdReqUsedObjData realObj in m_UpdReqObjData)
                {
                    UpdReqUsedObjData data;
                    if (objsInfo.TryGetValue(realObj.id, out data))
                    {
                        bool hasMp = !String.IsNullOrEmpty(data.MainPartId);
                        if (!BomModelExtractRepr.isMainPartLevelPresent())
                            hasMp = true;
                        if (realObj.id != data.MainPartId && hasMp)
                        {
                            bool isPartMp = false;
                            // A main part already re-keyed once is not searched again, so later
                            // parts of the same main part are re-keyed to it as well.
                            if (!addedMP.Contains(data.MainPartId))
                            {
                                for (int i = 0; i < m_UpdReqObjData.Length; i++)
                                {
                                    if (data.MainPartId == m_UpdReqObjData[i].id)
                                    {
                                        isPartMp = true;
                                        break;
                                    }
                                }
                            }
                            if (!isPartMp)
                            {
                                if (!BomModelExtractRepr.isMainPartLevelPresent())
                                    data.MainPartId = realObj.id;
                                addedMP.Add(data.MainPartId);
                                realObj.id = data.MainPartId;
                            }

                        }
                    }
                }
            }

            // Normalises token paths and spreads header and group tokens to every object before
            // they are mapped below.
            processTokensFromUpdReqObjData();
          
            m_UpdDerivedObject.TemplateKey = this.TemplateKey;
            m_UpdDerivedObject.TemplateLocation = (int)this.Location;
            {
                bool isMainPart = false;
                {
                    // Objects absent from the logic tree are skipped. Existing result entries are
                    // reused so tokens from several objects sharing an id or main part merge, and
                    // a new entry is added only when its id is non-empty and it holds tokens or
                    // geometry.
                    foreach (UpdReqUsedObjData objectInfo in m_UpdReqObjData)
                    {
                        UpdReqUsedObjData objInfo, resObjInfo, MPResObjInfo;
                        if (objsInfo.TryGetValue(objectInfo.id, out objInfo))
                        {
                            bool bHasResObj = true, bHasMPResObj = true;
                            if (!resultObjInfo.TryGetValue(objectInfo.id, out resObjInfo))
                            {
                                resObjInfo = new UpdReqUsedObjData();
                                bHasResObj = false;
                            }
                            if (!resultObjInfo.TryGetValue(objInfo.MainPartId, out MPResObjInfo))
                            {
                                MPResObjInfo = new UpdReqUsedObjData();
                                bHasMPResObj = false;
                            }

                            // Decides whether main-part fields stay on this object or move to its
                            // main part in getUpdReqToken.
                            isMainPart = objectInfo.id == objInfo.MainPartId;

                            // The geometry flags are passed by reference and only ever set true,
                            // so they accumulate over all fields of this object.
                            bool bHasGeometryTokens = false;
                            bool bMainElementHasGeometryTokens = false;
                            for (int i = 0; i < objectInfo.tokens.Count; i++)
                            {
                                ArrayList tokensForMainElement1 = new ArrayList();
                                ArrayList tokensForObj = getUpdReqToken((string)objectInfo.tokens[i], isMainPart,
                                    objInfo.m_bQuantityIsUsedAsSPQuantInModel, tokensForMainElement1,
                                    ref bHasGeometryTokens, ref bMainElementHasGeometryTokens);

                                for (int j = 0; j < tokensForObj.Count; j++)
                                {
                                    if (!resObjInfo.tokens.Contains((string)tokensForObj[j]))
                                        resObjInfo.tokens.Add((string)tokensForObj[j]);
                                }
                                for (int j = 0; j < tokensForMainElement1.Count; j++)
                                {
                                    if (!MPResObjInfo.tokens.Contains((string)tokensForMainElement1[j]))
                                        MPResObjInfo.tokens.Add((string)tokensForMainElement1[j]);
                                }
                                if (bHasGeometryTokens) resObjInfo.m_bHasGeometryTokens = bHasGeometryTokens;
                                if (bMainElementHasGeometryTokens) MPResObjInfo.m_bHasGeometryTokens = bMainElementHasGeometryTokens;
                            }
                            addNeccessaryLotTokens(resObjInfo);
                            addNeccessaryLotTokens(MPResObjInfo);
                            if (!bHasResObj && !String.IsNullOrEmpty(objectInfo.id))
                            {
                                if (resObjInfo.tokens.Count != 0 || resObjInfo.m_bHasGeometryTokens)
                                    resultObjInfo.Add(objectInfo.id, resObjInfo);
                            }

                            // A separate main-part entry is created only for objects that are not
                            // their own main part.
                            if (!bHasMPResObj && !isMainPart && !String.IsNullOrEmpty(objInfo.MainPartId))
                            {
                                if (MPResObjInfo.tokens.Count != 0 || MPResObjInfo.m_bHasGeometryTokens)
                                    resultObjInfo.Add(objInfo.MainPartId, MPResObjInfo);
                            }
                        }
                    }
                    // Each result becomes a COM used-object with HasGeometryTokens as 1 or 0 and
                    // its unique token list.
                    foreach (KeyValuePair<string, UpdReqUsedObjData> resultElement in resultObjInfo)
                    {
                        var usedObj = new UpdReqUsedObjClass();
                        usedObj.ObjectId = resultElement.Key;
                        if (resultElement.Value.m_bHasGeometryTokens)
                            usedObj.HasGeometryTokens = 1;
                        else
                            usedObj.HasGeometryTokens = 0;
                        foreach (string resultToken in resultElement.Value.tokens)
                            usedObj.addToken(resultToken);
                        m_UpdDerivedObject.AddUsedObj(usedObj);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// DSTV counterpart of findAllUsedTokens: objects come from BomUpdReqUsedObjDataTracker,
        /// filled during writeDstv, instead of the report run, and no main-part re-keying takes
        /// place.
        /// </summary>
        public void findAllDstvUsedTokens()
        {
            Dictionary<string, UpdReqUsedObjData> resultObjInfo = new Dictionary<string, UpdReqUsedObjData>();

            bool isMainPart = false;
            foreach (UpdReqUsedObjData objectInfo in BomUpdReqUsedObjDataTracker.m_ObjsInfo.Values)
            {
                // Header tokens are appended to every tracked object's own list without a
                // duplicate check, so the tracker data is changed in place.
                objectInfo.tokens.AddRange(BomUpdReqUsedObjDataTracker.m_UsedHeaderTokens);

                bool bHasResObj = true, bHasMPResObj = true;
                UpdReqUsedObjData resObjInfo, MPResObjInfo;
                if (!resultObjInfo.TryGetValue(objectInfo.id, out resObjInfo))
                {
                    resObjInfo = new UpdReqUsedObjData();
                    bHasResObj = false;
                }
                if (!resultObjInfo.TryGetValue(objectInfo.MainPartId, out MPResObjInfo))
                {
                    MPResObjInfo = new UpdReqUsedObjData();
                    bHasMPResObj = false;
                }

                isMainPart = objectInfo.id == objectInfo.MainPartId;

                bool bHasGeometryTokens = false;
                bool bMainElementHasGeometryTokens = false;
                for (int i = 0; i < objectInfo.tokens.Count; i++)
                {
                    ArrayList tokensForMainElement = new ArrayList();
                    ArrayList tokensForObj = getUpdReqToken((string)objectInfo.tokens[i], isMainPart,
                        objectInfo.m_bQuantityIsUsedAsSPQuantInModel, tokensForMainElement,
                        ref bHasGeometryTokens, ref bMainElementHasGeometryTokens);

                    for (int j = 0; j < tokensForObj.Count; j++)
                    {
                        if (!resObjInfo.tokens.Contains((string)tokensForObj[j]))
                            resObjInfo.tokens.Add((string)tokensForObj[j]);
                    }
                    for (int j = 0; j < tokensForMainElement.Count; j++)
                    {
                        if (!MPResObjInfo.tokens.Contains((string)tokensForMainElement[j]))
                            MPResObjInfo.tokens.Add((string)tokensForMainElement[j]);
                    }
                    if (bHasGeometryTokens) resObjInfo.m_bHasGeometryTokens = bHasGeometryTokens;
                    if (bMainElementHasGeometryTokens) MPResObjInfo.m_bHasGeometryTokens = bMainElementHasGeometryTokens;
                }
                addNeccessaryLotTokens(resObjInfo);
                addNeccessaryLotTokens(MPResObjInfo);
                if (!bHasResObj && !String.IsNullOrEmpty(objectInfo.id))
                {
                    if (resObjInfo.tokens.Count != 0 || resObjInfo.m_bHasGeometryTokens)
                        resultObjInfo.Add(objectInfo.id, resObjInfo);
                }

                if (!bHasMPResObj && !isMainPart && !String.IsNullOrEmpty(objectInfo.MainPartId))
                {
                    if (MPResObjInfo.tokens.Count != 0 || MPResObjInfo.m_bHasGeometryTokens)
                        resultObjInfo.Add(objectInfo.MainPartId, MPResObjInfo);
                }
            }
            UpdReqUsedObj UObj;
            foreach (KeyValuePair<string, UpdReqUsedObjData> resultElement in resultObjInfo)
            {
                UObj = new UpdReqUsedObjClass();
                UObj.ObjectId = resultElement.Key;
                if (resultElement.Value.m_bHasGeometryTokens)
                    UObj.HasGeometryTokens = 1;
                else
                    UObj.HasGeometryTokens = 0;
                foreach (string resultToken in resultElement.Value.tokens)
                    UObj.addToken(resultToken);

                m_UpdDerivedObject.AddUsedObj(UObj);
            }
        }
        /// <summary>
        /// When a lot token is present, adds the in-lot quantity matching each in-model quantity,
        /// e.g. {kLot, kSPQuantInModel} gains kSPQuantInLot; without kLot nothing changes.
        /// </summary>
        static private void addNeccessaryLotTokens(UpdReqUsedObjData objInfo)
        {
            if (objInfo.tokens.Contains("kLot"))
            {
                if (objInfo.tokens.Contains("kSPQuantInModel") &&
                    !objInfo.tokens.Contains("kSPQuantInLot"))
                    objInfo.tokens.Add("kSPQuantInLot");
                if (objInfo.tokens.Contains("kMPQuantInModel") &&
                    !objInfo.tokens.Contains("kMPQuantInLot"))
                    objInfo.tokens.Add("kMPQuantInLot");
            }

        }

        /// <summary>
        /// For assembly lists, gives every attached part of every main part an entry in
        /// m_UpdReqObjData with MainPartId set to the main part's BasePart, and appends the general
        /// tokens to it. Tokens are appended without a duplicate check. Other template types add
        /// nothing.
        /// </summary>
        private void addTokensForItemsInAssembly(ArrayList generalTokens)
        {
            int nId = -1;
            if (this.isAssemblyList)
            {
                foreach (BomMainPart mp in BomModelExtractRepr.MainParts)
                {
                    if (mp.m_strAttachedPartsIDs != null)
                        foreach (string _id in mp.m_strAttachedPartsIDs)
                        {
                            nId = -1;
                            for (int i = 0; i < m_UpdReqObjData.Length; i++)
                            {
                                if (m_UpdReqObjData[i].id == _id)
                                {
                                    nId = i;
                                    break;
                                }
                            }
                            if (nId == -1)
                            {
                                Array.Resize(ref m_UpdReqObjData, m_UpdReqObjData.Length + 1);
                                m_UpdReqObjData[m_UpdReqObjData.Length - 1] = new UpdReqUsedObjData();
                                nId = m_UpdReqObjData.Length - 1;
                            }
                            m_UpdReqObjData[nId].id = _id;
                            m_UpdReqObjData[nId].MainPartId = mp.BasePart;
                            m_UpdReqObjData[nId].tokens.AddRange(generalTokens);
                        }
                }
            }
        }



        /// <summary>
        /// Finds token text boxes, whose Text starts with "_ " and ends with " _", and appends one
        /// entry per section holding them: the section name followed by each box's DataField.
        /// Returns true when any box was found. The control type is recognised by comparing
        /// arc.ToString() with the full TextBox type name.
        /// </summary>
        static public bool getTokens4EachSection(ref DataDynamics.ActiveReports.ActiveReport report, ref ArrayList[] sectionTokens)
        {
            bool bTokensWasFound = false;
            bool bSectionTokenAdded = false;
            for (int numSections = report.Sections.Count, i = 0; i < numSections; i++)
            {
                bSectionTokenAdded = false;
                for (int j = 0; j < report.Sections[i].Controls.Count; j++)
                {
                    ARControl arc = report.Sections[i].Controls[j];
                    if (arc.ToString() == "DataDynamics.ActiveReports.TextBox")
                    {
                        TextBox tb = (TextBox)arc;
                        string strTbText = tb.Text;
                        string strTbPattern = "_ ";
                        if (!string.IsNullOrEmpty(strTbText) && strTbText.StartsWith(strTbPattern, StringComparison.CurrentCulture) && strTbText.EndsWith(" _", StringComparison.CurrentCulture))
                        {
                            if (!bSectionTokenAdded)
                            {
                                Array.Resize(ref sectionTokens, (sectionTokens.Length + 1));
                                sectionTokens[sectionTokens.Length - 1] = new ArrayList();
                                sectionTokens[sectionTokens.Length - 1].Add(report.Sections[i].Name);
                                bSectionTokenAdded = true;
                            }
                            sectionTokens[sectionTokens.Length - 1].Add(arc.DataField);
                            bTokensWasFound = true;
                        }
                    }
                }
            }
            return bTokensWasFound;
        }

        /// <summary>
        /// Looser test than getTokens4EachSection: any text box whose Text starts with '_' counts,
        /// and its whole text is appended to foundTokens, growing the array by one per hit.
        /// </summary>
        static public bool getTokens(ref DataDynamics.ActiveReports.ActiveReport report, ref string[] foundTokens)
        {
            bool bTokensWasFound = false;
            for (int numSections = report.Sections.Count, i = 0; i < numSections; i++)
            {
                for (int j = 0; j < report.Sections[i].Controls.Count; j++)
                {
                    ARControl arc = report.Sections[i].Controls[j];
                    if (arc.ToString() == "DataDynamics.ActiveReports.TextBox")
                    {
                        TextBox tb = (TextBox)arc;
                        string strTbText = tb.Text;
                        if (!string.IsNullOrEmpty(strTbText) && '_' == strTbText[0])
                        {
                            Array.Resize(ref foundTokens, (foundTokens.Length + 1));
                            foundTokens[foundTokens.Length - 1] = strTbText;
                            bTokensWasFound = true;
                        }
                    }
                }
            }
            return bTokensWasFound;
        }

        /// <summary>
        /// Only Detail sections are searched; the two-character markers are stripped from both
        /// ends, e.g. "_ IName _" becomes "IName".
        /// </summary>
        public bool getTokensFromDetailSection(ref string[] detailTokens)
        {
            bool bTokensWasFound = false;
            for (int numSections = rpt.Sections.Count, i = 0; i < numSections; i++)
            {
                if (rpt.Sections[i].Type == SectionType.Detail)
                {
                    for (int j = 0; j < rpt.Sections[i].Controls.Count; j++)
                    {
                        ARControl arc = rpt.Sections[i].Controls[j];
                        if (arc.ToString() == "DataDynamics.ActiveReports.TextBox")
                        {
                            TextBox tb = (TextBox)arc;
                            string strTbText = tb.Text;
                            string strTbPattern = "_ ";
                            if (!string.IsNullOrEmpty(strTbText) && strTbText.StartsWith(strTbPattern, StringComparison.CurrentCulture) &&
                                strTbText.EndsWith(" _", StringComparison.CurrentCulture))
                            {
                                Array.Resize(ref detailTokens, (detailTokens.Length + 1));
                                detailTokens[detailTokens.Length - 1] = strTbText.Substring(strTbPattern.Length, strTbText.Length - 2 * strTbPattern.Length);
                                bTokensWasFound = true;
                            }
                        }
                    }
                }
            }
            return bTokensWasFound;
        }

        /// <summary>
        /// Recursively walks a logic group and its subgroups, adding one entry per comma-separated
        /// id in each item's UpdReqUsedIds. For example "A1,A2" gives two entries sharing the
        /// item's main part and quantity flag. The first item to mention an id wins; returns false
        /// only for a null group.
        /// </summary>
        static public bool getObjectsInfo(ref BomLogicGroup LogicGroupTop, ref Dictionary<string, UpdReqUsedObjData> objsInfo)
        {

            int i = 0;
            if (LogicGroupTop == null)
                return false;
            ArrayList _mItems = LogicGroupTop.getItems();

            // check items only
            for (i = 0; i < _mItems.Count; i++)
            {
                BomLogicItem li = (BomLogicItem)_mItems[i];
                BomItem pItem = li.getItem() as BomItem;
                string[] substr = pItem.UpdReqUsedIds.Split(',');
                foreach (string s in substr)
                {
                    UpdReqUsedObjData objInfo = new UpdReqUsedObjData();
                    objInfo.id = s;
                    objInfo.MainPartId = pItem.MainPartId;
                    objInfo.m_bQuantityIsUsedAsSPQuantInModel = pItem.m_bQuantityIsUsedAsSPQuantInModel;
                    if (!(objsInfo.ContainsKey(s)))
                        objsInfo.Add(s, objInfo);
                }
            }
            { // group items
                ArrayList _mGroups = LogicGroupTop.getGroups();
                for (i = 0; i < _mGroups.Count; i++)
                {
                    BomLogicGroup li = (BomLogicGroup)_mGroups[i];
                    getObjectsInfo(ref li, ref objsInfo);
                }
            }
            return true;
        }
        // ===============================================================================================


        private void Section_Format(object sender, System.EventArgs eArgs)
        {
            // Format handler for every section. It first rewrites numeric text in unit-bearing
            // fields into display units, then records which object ids the current record printed
            // with the section's token fields. Page header and footer are handled only on their
            // first format per run, via the flags set at the end.
            Section sec = (Section)sender;

            if (PageHeaderWasFormatted && sec.Type == SectionType.PageHeader ||
                PageFooterWasFormatted && sec.Type == SectionType.PageFooter)
                return;

            // Only text boxes that have both text and a DataField are considered; the field name
            // is the last path segment, e.g. "../../IWeight" gives "IWeight".
            foreach (ARControl arc in sec.Controls)
            {
                if ("DataDynamics.ActiveReports.TextBox" == arc.GetType().ToString())
                {
                    TextBox tb = (TextBox)arc;
                    if (!string.IsNullOrEmpty(tb.Text) && !string.IsNullOrEmpty(arc.DataField))
                    {
                        string field = arc.DataField;
                        int nLast = arc.DataField.LastIndexOf('/');
                        if (-1 < nLast)
                            field = arc.DataField.Remove(0, nLast + 1);
                        if ("Weight" == field ||
                            "ExactWeight" == field ||
                            "IWeightMetre" == field ||
                            "IWeight" == field ||
                            "IExactWeight" == field ||
                            "ITotalWeight" == field ||
                            "ITotalExactWeight" == field ||
                            "IUnitWeight" == field ||
                            "IUnitExactWeight" == field ||
                            "IGlobalWeight" == field ||
                            "IGlobalExactWeight" == field ||
                            "MUnitWeight" == field ||
                            "MUnitExactWeight" == field ||
                            "MTotalWeight" == field ||
                            "MTotalExactWeight" == field ||
                            "MAWeight" == field ||
                            "MAExactWeight" == field ||
                            "IMUnitWeight" == field ||
                            "IMAExactWeight" == field ||
                            "IMAWeight" == field ||
                            "IMTotalExactWeight" == field ||
                            "IMTotalWeight" == field)
                        {
                            double vUnit = 0;
                            // Text that does not parse as a number in the current culture is left
                            // as it is; parsed values are redrawn in the weight, area, distance or
                            // angle unit chosen in m_BomUnits.
                            bool isUnit = Double.TryParse(tb.Text, out vUnit);
                            if (isUnit)
                            {
                                tb.Text = m_BomUnits.astUnitOfWeight.getDisplayString(vUnit, m_BomUnits.TrimLastZeros);
                            }
                        }
                        if ("Paint" == field ||
                            "IPaint" == field ||
                            "IGlobalPaint" == field ||
                            "IArea1" == field ||
                            "IArea2" == field ||
                            "ITotalPaint" == field ||
                            "IPaintMetre" == field ||
                            "IUnitPaint" == field ||
                            "MUnitPaint" == field ||
                            "MTotalPaint" == field ||
                            "MTotalPaint" == field ||
                            "MAPaint" == field ||
                            "SArea" == field ||
                            "IMUnitPaint" == field ||
                            "IMAPaint" == field ||
                            "IMTotalPaint" == field
                            )
                        {
                            double vUnit = 0;
                            bool isUnit = Double.TryParse(tb.Text, out vUnit);
                            if (isUnit)
                            {
                                tb.Text = m_BomUnits.astUnitOfArea.getDisplayString(vUnit, m_BomUnits.TrimLastZeros);
                            }
                        }
                        if ("ISysLength" == field ||
                            "ISawLength" == field ||
                            "IRadius" == field ||
                            "IEf" == field ||
                            "IDf" == field ||
                            "IEw" == field ||
                            "IDw" == field ||
                            "IBf" == field ||
                            "ICf" == field ||
                            "IBw" == field ||
                            "ICw" == field ||
                            "IDiameter" == field ||
                            "ILength" == field ||
                            "IThick" == field ||
                            "IThickness" == field ||
                            "IWidth" == field ||
                            "ContourLength" == field ||
                            "SLength" == field ||
                            "SSawLength" == field ||
                            "MX" == field ||
                            "MY" == field ||
                            "MZ" == field ||
                            "IMX" == field ||
                            "IMY" == field ||
                            "IMZ" == field
                            )
                        {
                            double vUnit = 0;
                            bool isUnit = Double.TryParse(tb.Text, out vUnit);
                            if (isUnit)
                            {
                                tb.Text = m_BomUnits.astUnitOfDistance.getDisplayString(vUnit, m_BomUnits.TrimLastZeros);
                            }
                        }
                        if ("IAngleX1" == field ||
                            "IAngleY1" == field ||
                            "IAngleX2" == field ||
                            "IAngleY2" == field)
                        {
                            double vUnit = 0;
                            bool isUnit = Double.TryParse(tb.Text, out vUnit);
                            if (isUnit)
                            {
                                tb.Text = m_BomUnits.astUnitOfAngle.getDisplayString(vUnit, m_BomUnits.TrimLastZeros);
                            }
                        }
                    }
                }
            } // end foreach (ARControl arc in sec.Controls)


            // Token recording needs the XML data source; without UpdReqUsedIds on the current
            // record nothing is recorded and the page flags below are not set either.
            if (!(rpt.DataSource is XMLDataSource)) return;
            XMLDataSource data = (XMLDataSource)rpt.DataSource;
            XmlNodeList ups = data.Field("UpdReqUsedIds", true) as XmlNodeList;
            if (ups == null) return;
            if (0 < ups.Count)
            {
                foreach (System.Collections.ArrayList tokens in m_SectionTokens)
                {
                    if (((Section)sender).Name == (string)tokens[0])
                    {
                        char _delimiter = ',';
                        // Assembly lists record only the first id of the comma-separated list,
                        // other lists record every id; e.g. "A1,A2" adds the section's fields to
                        // both A1 and A2 in a non-assembly list.
                        string[] substr = ups.Item(0).InnerXml.Split(_delimiter);
                        int numberOfElements = 1;
                        if (!isAssemblyList)
                            numberOfElements = substr.Length;
                        for (int numSubstrs = 0; numSubstrs < numberOfElements; numSubstrs++)
                        {
                            int objIndex = -1;
                            for (int j = 0; j < m_UpdReqObjData.Length; j++)
                            {
                                if (m_UpdReqObjData[j].id == substr[numSubstrs])
                                {
                                    objIndex = j;
                                    break;
                                }
                            }
                            if (objIndex == -1)
                            {
                                Array.Resize(ref m_UpdReqObjData, m_UpdReqObjData.Length + 1);
                                m_UpdReqObjData[m_UpdReqObjData.Length - 1] = new UpdReqUsedObjData();
                                objIndex = m_UpdReqObjData.Length - 1;
                            }
                            m_UpdReqObjData[objIndex].id = substr[numSubstrs];
                            // Index 0 of a section-token entry is the section name, so copying
                            // starts at 1, skipping fields the object already has.
                            for (int i = 1; i < tokens.Count; i++)
                            {
                                if (!m_UpdReqObjData[objIndex].tokens.Contains(tokens[i]))
                                    m_UpdReqObjData[objIndex].tokens.Add(tokens[i]);
                            }
                        }
                    }

                }
            }

            // Set at the end so the first header and footer of a run are still processed.
            if (sec.Type == SectionType.PageFooter)
                PageFooterWasFormatted = true;
            if (sec.Type == SectionType.PageHeader)
                PageHeaderWasFormatted = true;
        }

        private bool PageHeaderWasFormatted { get; set; }

        private bool PageFooterWasFormatted { get; set; }

        // ===============================================================================================
        // Auxiliary functions:
        private void processTokensFromUpdReqObjData()
        {
            // Strips the "//report/header/" prefix from every token and removes empty tokens in
            // place, stepping i back so the next item is not skipped. Header and group tokens,
            // detected on the original string, are then copied to every object and finally to the
            // attached parts of assemblies. For example "//report/header/DDrawingName" becomes
            // "DDrawingName" on every object.
            ArrayList allTokens = new ArrayList();
            foreach (UpdReqUsedObjData data in m_UpdReqObjData)
            {
                for (int i = 0; i < data.tokens.Count; i++)
                {
                    string strToken = (string)data.tokens[i];
                    if (!string.IsNullOrEmpty(strToken))
                    {
                        string strFullSectionPath = "//report/header/";
                        string strTokenWoutPath = strToken;
                        if (strToken.StartsWith(strFullSectionPath, StringComparison.CurrentCulture))
                        {
                            strTokenWoutPath = strToken.Substring(strFullSectionPath.Length);
                        }
                        data.tokens[i] = strTokenWoutPath;
                        if (IsNotTokenDetail(strToken))
                            allTokens.Add(strTokenWoutPath);
                    }
                    else
                    {
                        data.tokens.RemoveAt(i);
                        i--;
                    }
                }
            }
            foreach (string strTokenWoutPath in allTokens)
                foreach (UpdReqUsedObjData data in m_UpdReqObjData)
                    if (!data.tokens.Contains(strTokenWoutPath))
                        data.tokens.Add(strTokenWoutPath);
            addTokensForItemsInAssembly(allTokens);
        }

        /// <summary>
        /// True for group-level paths starting "../" and for header paths; detail fields without
        /// either prefix return false.
        /// </summary>
        static private bool IsNotTokenDetail(string token)
        {
            bool result = false;
            if (token.StartsWith("../", StringComparison.CurrentCulture) ||
                token.StartsWith("//report/header/", StringComparison.CurrentCulture))
                result = true;
            return result;
        }

        /// <summary>
        /// Maps one data field to update-request tokens. Tokens for the object itself are returned;
        /// those belonging to its main part go into tokensForMainElement. Geometry-related fields
        /// set the ref flags instead of adding tokens, and an unrecognised field adds nothing. The
        /// ref flags are only ever set true, never reset here.
        /// </summary>
        ArrayList getUpdReqToken(string strDataField, bool bIsMainElement, bool bQuantityIsUsedAsSPQuantInModel,
                                    ArrayList tokensForMainElement, ref bool bHasGeometryTokens, ref bool bMainElementHasGeometryTokens)
        {
            ArrayList bomTokens = new ArrayList();

            // Path prefixes and "%" are removed before matching, e.g. "../../../MName" loses
            // "../../" to become "../MName" and then "MName".
            while (strDataField.Contains("../../"))
                strDataField = strDataField.Replace("../../", "");
            strDataField = strDataField.Replace("../", "");
            strDataField = strDataField.Replace("%", "");

            switch (strDataField)
            {
                case "IJointName": bomTokens.Add("kJointName"); break;

                case "IDStV":
                case "IExternal1":
                case "IExternal2":
                case "IExternal3":
                case "IExternal4":
                case "IName": bomTokens.Add("kName"); break;

                // Sub-part quantity within its main part when the item is not counted as a
                // model-wide quantity and a main-part level exists; otherwise the model-wide
                // quantity.
                case "IQuantity":
                    {
                        if (!bQuantityIsUsedAsSPQuantInModel && BomModelExtractRepr.isMainPartLevelPresent())
                            bomTokens.Add("kSPQuantInMP");
                        else
                            bomTokens.Add("kSPQuantInModel");
                    }
                    break;
                case "INum": bomTokens.Add("kSPNum"); break;
                case "IPreliminaryNum": bomTokens.Add("kPreliminaryPNum"); break;
                case "IPNum": bomTokens.Add("kPosNum"); break;
                case "IMaterial": bomTokens.Add("kMaterial"); break;
                case "ICoatingInside":
                case "ICoatingOutside": bomTokens.Add("kItemNumber"); break;
                case "ICoating": bomTokens.Add("kCoating"); break;
                // In assembly lists a model-wide quantity is tied to the main part: all current
                // main parts for general parts lists, the main part's sub-part count otherwise,
                // placed on the main part unless this object is it.
                case "IGlobalQuantity": // can be used as SubPart quantiny
                    {
                        if (isAssemblyList)
                        {
                            if (!bQuantityIsUsedAsSPQuantInModel)
                                bomTokens.Add("kSPQuantInMP");
                            else
                            {
                                if (m_nTemplateType == eTemplateType.kGeneralPartsList)
                                {
                                    if (bIsMainElement)
                                        bomTokens.Add("kSPQuantInAllCurrMPs");
                                    else
                                        tokensForMainElement.Add("kSPQuantInAllCurrMPs");
                                }
                                else
                                {
                                    if (bIsMainElement)
                                        bomTokens.Add("kMP_SPPartsNr");
                                    else
                                        tokensForMainElement.Add("kMP_SPPartsNr");
                                }
                            }
                        }
                        else
                        {
                            if (!bQuantityIsUsedAsSPQuantInModel)
                                bomTokens.Add("kSPQuantInMP");
                            else
                                bomTokens.Add("kSPQuantInModel");
                        }
                    }
                    break;
                case "ISet": bomTokens.Add("kSet"); break;
                case "IStandard": bomTokens.Add("kNorm"); break;
                case "ICommodity": bomTokens.Add("kItemNumber"); break;
                case "IDenotation": bomTokens.Add("kDenotation"); break;
                case "IAnnotation": bomTokens.Add("kAnnot"); break;
                case "IRole": bomTokens.Add("kRole"); break;

                // Derived-document list types keep the main-part name on the object itself even
                // when it is not a main part.
                case "MName":
                case "IMName":
                    {
                        if (bIsMainElement || m_nTemplateType == eTemplateType.kDerivedDocumentsList ||
                            m_nTemplateType == eTemplateType.kDerivedDocumentsSectionsList ||
                            m_nTemplateType == eTemplateType.kDerivedDocumentsStructuredList ||
                            m_nTemplateType == eTemplateType.kDerivedDocumentsObjectsList)
                            bomTokens.Add("kName");
                        else
                            tokensForMainElement.Add("kName");
                    }
                    break;
                // Compound beams lists number main elements with the sub-part number token instead
                // of the main-part number.
                case "MNum":
                case "IMNum":
                    {
                        if (m_nTemplateType == eTemplateType.kCompoundBeamsList)
                        {
                            if (bIsMainElement)
                                bomTokens.Add("kSPNum");
                            else
                                tokensForMainElement.Add("kSPNum");
                        }
                        else
                        {
                            if (bIsMainElement)
                                bomTokens.Add("kMPNum");
                            else
                                tokensForMainElement.Add("kMPNum");
                        }
                    }
                    break;
                case "MQuantity":
                case "IMQuantity":
                    if (bIsMainElement)
                        bomTokens.Add("kMPQuantInModel");
                    else
                        tokensForMainElement.Add("kMPQuantInModel");
                    break;
                // Assembly lists always use the quantity within the main part; other lists follow
                // the quantity flag.
                case "MUnitAmount":
                case "IMUnitAmount":
                    {
                        if (isAssemblyList)
                            bomTokens.Add("kSPQuantInMP");
                        else
                        {
                            if (!bQuantityIsUsedAsSPQuantInModel)
                            {
                                if (bIsMainElement)
                                    bomTokens.Add("kSPQuantInMP");
                                else
                                    tokensForMainElement.Add("kSPQuantInMP");
                            }
                            else
                                bomTokens.Add("kSPQuantInModel");
                        }
                    }
                    break;
                // Total amounts need both the quantity within the main part and the main part's
                // model quantity, or only the model-wide quantity when the flag is set.
                case "MTotalAmount":
                case "IMTotalAmount":
                    {
                        if (!bQuantityIsUsedAsSPQuantInModel)
                        {
                            if (bIsMainElement)
                            {
                                bomTokens.Add("kSPQuantInMP");
                                bomTokens.Add("kMPQuantInModel");
                            }
                            else
                            {
                                tokensForMainElement.Add("kSPQuantInMP");
                                tokensForMainElement.Add("kMPQuantInModel");
                            }
                        }
                        else
                            bomTokens.Add("kSPQuantInModel");
                    }
                    break;

                // Assembly fields produce kLot, which makes addNeccessaryLotTokens add the in-lot
                // quantities later.
                case "MAssembly":
                case "IMAssembly":
                    {
                        if (bIsMainElement)
                            bomTokens.Add("kLot");
                        else
                            tokensForMainElement.Add("kLot");
                    }
                    break;
                case "MAAmount":
                case "IMAAmount":
                    {
                        if (!bQuantityIsUsedAsSPQuantInModel)
                        {
                            if (bIsMainElement)
                            {
                                bomTokens.Add("kSPQuantInMP");
                                bomTokens.Add("kMPQuantInModel");
                            }
                            else
                            {
                                tokensForMainElement.Add("kSPQuantInMP");
                                tokensForMainElement.Add("kMPQuantInModel");
                            }
                        }
                        else
                            bomTokens.Add("kSPQuantInModel");
                    }
                    break;
                case "MAMainAmount":
                case "IMAMainAmount":
                    {
                        if (!bQuantityIsUsedAsSPQuantInModel)
                        {
                            if (bIsMainElement)
                                bomTokens.Add("kMPQuantInModel");
                            else
                                tokensForMainElement.Add("kMPQuantInModel");
                        }
                        else
                            bomTokens.Add("kSPQuantInModel");
                    }
                    break;
                case "MNote":
                case "IMNote":
                    {
                        if (bIsMainElement)
                            bomTokens.Add("kNote");
                        else
                            tokensForMainElement.Add("kNote");
                    }
                    break;
                case "MAttachedParts":
                case "IMAttachedParts":
                    {
                        if (bIsMainElement)
                            bomTokens.Add("kMPGroupSPs");
                        else
                            tokensForMainElement.Add("kMPGroupSPs");
                    }
                    break;
                case "IMainPartNum":
                    {
                        if (bIsMainElement)
                            bomTokens.Add("kMPNum");
                        else
                            tokensForMainElement.Add("kMPNum");
                    }
                    break;
                case "IElementID": bomTokens.Add("kElemId"); break;
                case "IUserAttr1":
                case "IUserAttr2":
                case "IUserAttr3":
                case "IUserAttr4":
                case "IUserAttr5":
                case "IUserAttr6":
                case "IUserAttr7":
                case "IUserAttr8":
                case "IUserAttr9":
                case "IUserAttr10": bomTokens.Add("kUserAttr"); break;

                case "Amount":
                    {
                        if (isAssemblyList)
                            bomTokens.Add("kSPQuantInMP");
                        else
                            bomTokens.Add("kSPQuantInModel");
                    }
                    break;
                case "MainAmount":
                    {
                        if (bIsMainElement)
                            bomTokens.Add("kMPQuantInModel");
                        else
                            tokensForMainElement.Add("kMPQuantInModel");
                    }
                    break;
                // The connection-on-site number goes to both the object and its main part.
                case "IMNumConnOnSite":
                    bomTokens.Add("kMPNum");
                    tokensForMainElement.Add("kMPNum");
                    break;
                // Dimension, weight, paint and angle fields add no tokens and only mark the object
                // as needing geometry.
                case "ILength":
                case "ISawLength":
                case "ISysLength":
                case "IWidth":
                case "IThick":
                case "IWeight":
                case "IPaint":
                case "IWeightMetre":
                case "IPaintMetre":
                case "IArea1":
                case "IArea2":
                case "IContour":
                case "IDiameter":
                case "IRadius":
                case "IAngleX1":
                case "IAngleX2":
                case "IAngleY1":
                case "IAngleY2":
                case "IB":
                case "IC":
                case "ID":
                case "IE":
                case "IExactWeight":
                case "IGlobalWeight":
                case "IGlobalPaint":
                case "IGlobalExactWeight":
                case "SLength":
                case "SSawLength":
                case "SArea":
                    bHasGeometryTokens = true;
                    break;
                case "ITotalWeight":
                case "ITotalPaint":
                case "IBevelledNote":
                    bHasGeometryTokens = true;
                    break;
                // Main-part geometry marks the main part when this object is the main part, and
                // otherwise marks the object itself.
                case "MUnitWeight":
                case "MUnitPaint":
                case "MTotalWeight":
                case "MTotalPaint":
                case "MX":
                case "MY":
                case "MZ":
                case "MAWeight":
                case "MAPaint":
                case "MUnitExactWeight":
                case "MTotalExactWeight":
                case "MAExactWeight":
                    {
                        if (bIsMainElement)
                            bMainElementHasGeometryTokens = true;
                        else
                            bHasGeometryTokens = true;
                    }
                    break;
                // Drawing file information tokens:
                case "DDrawingDate": bomTokens.Add("kDDrawingDate"); break;
                case "DDrawingIssueDate": bomTokens.Add("kDDrawingIssueDate"); break;
                case "DDrawingMPs": bomTokens.Add("kDDrawingMPs"); break;
                case "DDrawingName": bomTokens.Add("kDDrawingName"); break;
                case "DDrawingNumber": bomTokens.Add("kDDrawingNumber"); break;
                case "DDrawingPath": bomTokens.Add("kDDrawingPath"); break;
                case "DDrawingSPs": bomTokens.Add("kDDrawingSPs"); break;
                case "DDrawingType": bomTokens.Add("kDDrawingType"); break;
                case "DDrawingUpdateStatus": bomTokens.Add("kDDrawingUpdateStatus"); break;
                case "DPrototypeName": bomTokens.Add("kDPrototypeName"); break;
                case "DRevisionAuthor": bomTokens.Add("kDRevisionAuthor"); break;
                case "DRevisionDate": bomTokens.Add("kDRevisionDate"); break;
                case "DRevisionDescription": bomTokens.Add("kDRevisionDescription"); break;
                case "DRevisionMark": bomTokens.Add("kDRevisionMark"); break;
                // Sketches
                case "DDetailChangedOn": bomTokens.Add("kDDetailChangedOn"); break;
                case "DDetailedObject": bomTokens.Add("kDDetailedObject"); break;
                case "DDetailedObjectType": bomTokens.Add("kDDetailedObjectType"); break;
                case "DDetailMP": bomTokens.Add("kDDetailMP"); break;
                case "DDetailScale": bomTokens.Add("kDDetailScale"); break;
                case "DDetailSP": bomTokens.Add("kDDetailSP"); break;
                case "DDetailStatus": bomTokens.Add("kDDetailStatus"); break;
                case "DDetailStyle": bomTokens.Add("kDDetailStyle"); break;
                case "DDetailTitle": bomTokens.Add("kDDetailTitle"); break;
                case "DDetailType": bomTokens.Add("kDDetailType"); break;
                case "DDwgList": bomTokens.Add("kDDwgList"); break;
                case "DProcessName":
                    bomTokens.Add("kDProcessName");
                    break;
            } //switch(strDataField)

            // Second pass: numbering fields in assembly lists with a main-part level, other than
            // general parts lists, also need the main part's group of sub-parts.
            switch (strDataField)
            {
                case "IMainPartNum":
                case "MNum":
                case "IMNum":
                case "INum":
                case "IPNum":
                    {
                        if (isAssemblyList && BomModelExtractRepr.isMainPartLevelPresent() &&
                            m_nTemplateType != eTemplateType.kGeneralPartsList)
                        {
                            if (bIsMainElement)
                                bomTokens.Add("kMPGroupSPs");
                            else
                                tokensForMainElement.Add("kMPGroupSPs");
                        }
                        break;
                    }
            }
            return bomTokens;

        } // end getUpdReqToken

        /// <summary>
        /// Updates the file name used by TransformXSL and the first XSL element found anywhere in
        /// the definition; when no XSL element exists, the definition is left unchanged.
        /// </summary>
        public void setNewXSLFile(string strXSLFileName)
        {
            m_strXSL = strXSLFileName;
            XmlNode ndTmp = ReportTypeNode.SelectSingleNode("//XSL");
            if (ndTmp != null)
            {
                ndTmp.InnerXml = this.m_strXSL;
            }
        }
        public string XSLFileName
        {
            get { return m_strXSL; }
        }
        /// <summary>
        /// Six template types count as assembly lists; this changes token mapping, the re-keying in
        /// findAllUsedTokens and how many ids Section_Format records.
        /// </summary>
        public bool isAssemblyList
        {
            get
            {
                return this.m_nTemplateType == eTemplateType.kGeneralList ||
                        this.m_nTemplateType == eTemplateType.kStructuredList ||
                        this.m_nTemplateType == eTemplateType.kMainPartsList ||
                        this.m_nTemplateType == eTemplateType.kCompoundBeamsList ||
                        this.m_nTemplateType == eTemplateType.kGeneralPartsList ||
                        this.m_nTemplateType == eTemplateType.kDerivedDocumentsStructuredList;
            }
        }

        /// <summary>
        /// FetchData handler for saw lists. For beam and polybeam records it fills SawCutFlange
        /// from the X angles and SawCutWeb from the Y angles with bitmaps from BeamSawBitmaps;
        /// records of other classes return at once. An angle pair that does not parse leaves that
        /// field unchanged.
        /// </summary>
        private void SawList_FetchData(object sender, ActiveReport.FetchEventArgs eArgs)
        {
            try
            {
                XMLDataSource xmlDS = (XMLDataSource)rpt.DataSource;

                object objClass = xmlDS.Field("IClass", false);
                object objName = xmlDS.Field("IName", false);
                if (objClass.ToString() != "Beam" && objClass.ToString() != "PolyBeam")
                    return;

                DataDynamics.ActiveReports.Field objFieldWeb = rpt.Fields["SawCutWeb"];
                DataDynamics.ActiveReports.Field objFieldFlange = rpt.Fields["SawCutFlange"];
                double fAngle_x1 = 0;
                double fAngle_x2 = 0;
                double fAngle_y1 = 0;
                double fAngle_y2 = 0;
                string strAngle_x1 = ((object)xmlDS.Field("IAngleX1", false)).ToString();
                string strAngle_x2 = ((object)xmlDS.Field("IAngleX2", false)).ToString();
                BeamSawBitmaps beamSawBitmaps = new BeamSawBitmaps(objName.ToString());
                if (Double.TryParse(strAngle_x1, out fAngle_x1) && Double.TryParse(strAngle_x2, out fAngle_x2))
                {
                    System.Drawing.Bitmap _bitmap = beamSawBitmaps.getBitmap(true, fAngle_x1, fAngle_x2);
                    objFieldFlange.Value = _bitmap;
                }
                string strAngle_y1 = ((object)xmlDS.Field("IAngleY1", false)).ToString();
                string strAngle_y2 = ((object)xmlDS.Field("IAngleY2", false)).ToString();
                if (Double.TryParse(strAngle_y1, out fAngle_y1) && Double.TryParse(strAngle_y2, out fAngle_y2))
                {
                    System.Drawing.Bitmap _bitmap = beamSawBitmaps.getBitmap(false, fAngle_y1, fAngle_y2);
                    objFieldWeb.Value = _bitmap;
                }
            }
            catch
            {
                // Any exception sets eArgs.EOF to true, telling ActiveReports there is no more
                // data, so the report ends at this record.
                eArgs.EOF = true;
            }
        }

        /// <summary>
        /// Adds the two unbound fields that SawList_FetchData fills per record; registered only for
        /// reports detected as saw lists.
        /// </summary>
        private void SawList_DataInitialize(object sender, System.EventArgs eArgs)
        {
            // Initialize the field.
            rpt.Fields.Add("SawCutWeb");
            rpt.Fields.Add("SawCutFlange");
        }




        /// <summary>
        /// Attaches the page-size and section-format handlers to the current rpt. A report counts
        /// as a saw list when a Detail section contains a picture bound to SawCutWeb or
        /// SawCutFlange, and only then are the data handlers added. Because ShowBom creates a new
        /// rpt first, each handler is attached once per run.
        /// </summary>
        private void AddEvents()
        {
            rpt.ReportStart += new EventHandler(this.ReportStartFnc);
            int i;
            for ( i = 0; i < rpt.Sections.Count; i++)
            {
                rpt.Sections[i].Format+=new EventHandler(this.Section_Format);
            }
            bool bIsSawList = false;
            // The outer loop ends as soon as a matching picture is found, and the inner break
            // leaves the control scan.
            for (int numSections = rpt.Sections.Count, j = 0; j < numSections && !bIsSawList; j++)
            {
                if (rpt.Sections[j].Type == SectionType.Detail)
                {
                    for (int k = 0; k < rpt.Sections[j].Controls.Count; k++)
                    {
                        ARControl arc = rpt.Sections[j].Controls[k];
                        if (arc.ToString() == "DataDynamics.ActiveReports.Picture")
                        {
                            Picture Pic = (Picture)arc;
                            if (Pic.DataField == "SawCutWeb" || Pic.DataField == "SawCutFlange")
                            {
                                bIsSawList = true;
                                break;
                            }
                        }

                    }
                }
            }
            if (bIsSawList)
            {
                rpt.DataInitialize+=new EventHandler(this.SawList_DataInitialize);
                rpt.FetchData+=new ActiveReport.FetchEventHandler(this.SawList_FetchData);
            }

        }


    } // end BomTemplate class
}
