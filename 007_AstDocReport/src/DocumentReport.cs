#pragma warning disable 1591

namespace AstDocReport {
    using System;
    using System.IO;
    using DotNetRoots.DatabaseAccess;

    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
    public class DocumentReport {
        
        /// <remarks/>
        public string m_sFailedVerifications = AstCrtlDb.Instance.readUPS_PRP(89199);
        /// <remarks/>
        public string m_sNoFailedVerifications = AstCrtlDb.Instance.readUPS_PRP(96823);
        public string m_sStatusMsg = AstCrtlDb.Instance.readUPS_PRP(31111);
        public string m_sWorkRatioMsg = AstCrtlDb.Instance.readUPS_PRP(96833);
        /// <remarks/>
        private string nameField;
        
        private string subTitleField;
        
        private DocumentDescription[] descriptionField;

        private LoadCase[] loadCaseField;
        /// <remarks/>

        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public string SubTitle {
            get {
                return this.subTitleField;
            }
            set {
                this.subTitleField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Description")]
        public DocumentDescription[] Description {
            get {
                return this.descriptionField;
            }
            set {
                this.descriptionField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("LoadCase")]
        public LoadCase[] LoadCase {
            get {
                return this.loadCaseField;
            }
            set {
                this.loadCaseField = value;
            }
        }

        public bool AddDescription(String DescriptionName) {
            bool functionReturnValue = true;


            DocumentDescription newDescription = new DocumentDescription();
            newDescription.Name = DescriptionName;
            if (this.descriptionField == null) {
                this.descriptionField = new DocumentDescription[0];
            }
            Array.Resize(ref this.descriptionField, this.Description.Length + 1);
            this.Description[this.Description.Length - 1] = newDescription;
            return functionReturnValue;
        }
        
        public bool AddLoadCase(string CaseName) {
            bool functionReturnValue = true;
            LoadCase newLoadCase = new LoadCase();
            newLoadCase.Name = CaseName;
            if (this.loadCaseField == null) {
                this.loadCaseField = new LoadCase[0];
            }
            Array.Resize(ref this.loadCaseField, this.LoadCase.Length + 1);
            this.LoadCase[this.LoadCase.Length - 1] = newLoadCase;
            return functionReturnValue;
        }

        public bool AddChapter(string ChapterName) {

            bool rc = false;
            if ( CurrentLoadCase != null )
            {
                rc = CurrentLoadCase.AddChapter(ChapterName);
            }//if (loadCase != null)
            return rc;
        }//AddChapter

        public bool AddSection(string SectionName) {
            bool rc = false;
            if ( CurrentChapter != null )
            {
                rc = CurrentChapter.AddSection(SectionName);
            }
            return rc;
        }//AddSection

        public bool AddSubSection(string SectionName) 
        {
            bool rc = false;
            if (CurrentSection != null)
            {
                rc = CurrentSection.AddSubSection(SectionName);
            } 
            else if (CurrentDescription != null)
            {
                rc = CurrentDescription.AddSubSection(SectionName);
            }
            return rc;
        }//AddSubSection

        public bool AddParagraph(String txt) 
        {
            bool rc = false;

            if (CurrentSubSection != null)
            {
                rc = CurrentSubSection.AddParagraph(txt, ParagraphStatus.kNone);
            }
            else if (CurrentSection != null)
            {
                rc = CurrentSection.AddParagraph(txt, ParagraphStatus.kNone);
            }
            else if (CurrentSubSectionFromDescription != null)
            {
                rc = CurrentSubSectionFromDescription.AddParagraph(txt, ParagraphStatus.kNone);
            } 
            else if (CurrentDescription != null)
            {
                rc = CurrentDescription.AddParagraph(txt, ParagraphStatus.kNone);
            }
            return rc;
        }//Add Paragraph
        public bool AddParagraph(String txt, ParagraphStatus status) 
        {
            bool rc = false;

            if (CurrentSubSection != null)
            {
                rc = CurrentSubSection.AddParagraph(txt, status);
            }
            else if (CurrentSection != null)
            {
                rc = CurrentSection.AddParagraph(txt, status);
            }
            else if (CurrentSubSectionFromDescription != null)
            {
                rc = CurrentSubSectionFromDescription.AddParagraph(txt, status);
            }
            else if (CurrentDescription != null)
            {
                rc = CurrentDescription.AddParagraph(txt, status);
            }
            return rc;
        }//Add Paragraph
        public string m_strExistingXML = "";
        public eDisplayOptions DisplayOptions = eDisplayOptions.ForAllLoadcases;
        MemoryStream m_SerializedStream;
        public bool m_bSupportMathMl;
        public bool m_bMakeGreekSubstitutions;
        public bool m_bUseExistingXML;
        
        private System.Xml.XmlReader GetReport(string strXMLFileName) 
        {
            if (m_SerializedStream == null)
            {
                if ( m_bUseExistingXML && System.IO.File.Exists(m_strExistingXML)) {
                    System.IO.StreamReader reader = new System.IO.StreamReader(m_strExistingXML, System.Text.UTF8Encoding.UTF8);
                    byte[] inboundBytes = new byte[reader.BaseStream.Length];
                    reader.BaseStream.Read(inboundBytes,0, inboundBytes.Length);
                    this.m_SerializedStream = new System.IO.MemoryStream();
                    this.m_SerializedStream.Write(inboundBytes, 0, inboundBytes.Length);
                }
                else {
                    System.Xml.Serialization.XmlSerializer ser = new
                        System.Xml.Serialization.XmlSerializer(typeof(DocumentReport));

                    this.m_SerializedStream = new System.IO.MemoryStream();

                    System.Xml.Serialization.XmlSerializerNamespaces ns = new
                        System.Xml.Serialization.XmlSerializerNamespaces();
                    // Add an empty namespace and empty value
                    ns.Add("", "");

                    ser.Serialize(this.m_SerializedStream, this, ns);
                    this.m_SerializedStream.Capacity = (System.Int32)this.m_SerializedStream.Length;
                }
            }

            this.m_SerializedStream.Position = 0;

            if ( !this.m_bUseExistingXML )
            {
                System.IO.StreamWriter writer = new System.IO.StreamWriter(strXMLFileName + ".xml", false, System.Text.UTF8Encoding.UTF8);
                writer.Write(System.Text.UTF8Encoding.UTF8.GetString(this.m_SerializedStream.GetBuffer()));
                writer.Flush();
                writer.Close();
                writer.Dispose();
            }


            if ( m_bSupportMathMl )
            {
                System.IO.MemoryStream modifedStream;
                MakeSubstitutions(this.m_SerializedStream, out modifedStream);
                modifedStream.Capacity = (Int32)modifedStream.Length;
                modifedStream.Position = 0;
                return System.Xml.XmlReader.Create(modifedStream);
            }
            else
            {
                this.m_SerializedStream.Position = 0;
                return System.Xml.XmlReader.Create(this.m_SerializedStream);
            }
        }

        private void MakeSubstitutions(MemoryStream strIn, out MemoryStream strOut)
        {
            byte[] buffer = strIn.GetBuffer();
            String outString = System.Text.UTF8Encoding.UTF8.GetString(buffer);

            outString = outString.Replace("&lt;", "<");
            outString = outString.Replace("&gt;", ">");

            outString = outString.Replace("\\<", "&lt;");
            outString = outString.Replace("\\>", "&gt;");

            outString = outString.Replace(" < ", " &lt; ");

            if ( m_bMakeGreekSubstitutions )
            {
                outString = outString.Replace("alpha", "&#945;");
                outString = outString.Replace("beta", "&#946;");
                outString = outString.Replace("gamma", "&#947;");
                outString = outString.Replace("delta", "&#948;");
                outString = outString.Replace("epsilon", "&#949;");
                outString = outString.Replace("Phi", "&#966;");
                outString = outString.Replace("PHI", "&#934;");
                outString = outString.Replace("omega", "&#969;");
                outString = outString.Replace("rho", "&#961;");
                outString = outString.Replace("tau", "&#964;");
                outString = outString.Replace("PI", "&#960;");
                outString = outString.Replace("SUM", "&#931;");
                outString = outString.Replace("sigma", "&#963;");
                outString = outString.Replace("miu", "&#956;");
                outString = outString.Replace("Zxi", "&#967;");
            }
            
            byte[] converted = System.Text.UTF8Encoding.UTF8.GetBytes(outString);
            int iLen = converted.Length;

            strOut = new System.IO.MemoryStream();

            for (int i = 0; i < iLen; i++)
            {
                if (converted[i] == 0)
                    break;
                strOut.WriteByte(converted[i]);
            }
        }

        private string GetTransformationsPath()
        {
            string strReportsPath = DotNetRoots.AstRegistry.AdvanceSteelDataPath + "\\Shared\\Support\\Transformations\\";
            return strReportsPath;
        }
        public System.Xml.XmlReader GetDetailedTransformation()
        {
            string strTransformationsPath = GetTransformationsPath() + Settings.AstDocReport.Default.JointCalculationDetailedReportTransformation;
            return System.Xml.XmlReader.Create(strTransformationsPath);
        }

        public System.Xml.XmlReader GetShortTransformation()
        {
            string strTransformationsPath = GetTransformationsPath() + Settings.AstDocReport.Default.JointCalculationShortReportTransformation;
            return System.Xml.XmlReader.Create(strTransformationsPath);
        }

        public System.Xml.XmlReader GetConclusionTransformation()
        {
            string strTransformationsPath = GetTransformationsPath() + Settings.AstDocReport.Default.JointCalculationConclusionTransformation;
            return System.Xml.XmlReader.Create(strTransformationsPath);
        }

        public bool GenerateConclusionReport(string ReportPath)
        {
            bool rc = false;
            try
            {
                bool bRestorePreference = m_bMakeGreekSubstitutions;
                m_bMakeGreekSubstitutions = false;

                rc = GenerateReport(GetConclusionTransformation(), ReportPath);

                m_bMakeGreekSubstitutions = bRestorePreference;
            }
            catch (Exception )
            {
            }
            return rc;
        }//GenerateConclusionReport
        
        public bool GenerateDetailedReport(string ReportPath)
        {
            bool rc = false;
            try
            {
                rc = GenerateReport(GetDetailedTransformation(), ReportPath);
            }
            catch (Exception )
            {
            }
            return rc;
        }//GenerateDetailedReport

        public bool GenerateDetailedRTFReport(string ReportPath)
        {
            bool rc = false;
            try
            {
                bool bRestorePreference = m_bMakeGreekSubstitutions;
                m_bMakeGreekSubstitutions = false;
                
                int iIndex = ReportPath.LastIndexOf(".");
                string strPartialFilePath = ReportPath.Substring(0, iIndex);

                GetReport(strPartialFilePath);
                m_bMakeGreekSubstitutions = bRestorePreference;

                RTFDocumentReport UMReport = new RTFDocumentReport(m_SerializedStream, ReportPath);
                UMReport.SupportMathMlAndGreekLetters = m_bMakeGreekSubstitutions && m_bSupportMathMl;
                rc = UMReport.ParseXML();

            }
            catch (Exception )
            {
            }
            return rc;
        }//GenerateDetailedRTFReport

        public bool GenerateShortReport(string ReportPath)
        {
            bool rc = false;
            try
            {
                bool bRestorePreference = m_bMakeGreekSubstitutions;
                m_bMakeGreekSubstitutions = false;

                rc = GenerateReport(GetShortTransformation(), ReportPath);

                m_bMakeGreekSubstitutions = bRestorePreference;
            }
            catch (Exception )
            {
            }
            return rc;
        }//GenerateShortReport

        private bool GenerateReport(System.Xml.XmlReader tranformationXml, string ReportPath) 
        {
            bool bRet = true;

            string strPath;
            try
            {
                strPath = ReportPath.Substring(0, ReportPath.Length - Path.GetFileName(ReportPath).Length);
                Directory.CreateDirectory(strPath);
            }
            catch (Exception )
            {
            }

            int iIndex = ReportPath.LastIndexOf(".");
            string strPartialFilePath = ReportPath.Substring(0, iIndex);
            System.Xml.XmlReader reader = GetReport(strPartialFilePath);

            System.Xml.Xsl.XslCompiledTransform transformation = new System.Xml.Xsl.XslCompiledTransform();
            transformation.Load(tranformationXml);
            
            System.IO.StreamWriter oWriter = new System.IO.StreamWriter(ReportPath, false, System.Text.UTF8Encoding.UTF8);

            try {
                transformation.Transform(reader, new System.Xml.Xsl.XsltArgumentList(), oWriter);
            }
            catch (Exception ) {
                bRet = false;
            }

            tranformationXml.Close();
            oWriter.Close();
            if (!bRet)
                File.Delete(ReportPath);
            return bRet;
        }
         public DocumentDescription CurrentDescription
        {
            get
            {
                DocumentDescription oCurrentDesc = null;

                if (Description != null)
                {
                    int iLoadCaseSize = Description.Length - 1;
                    if (iLoadCaseSize >= 0)
                    {
                        oCurrentDesc = Description[iLoadCaseSize];
                    }
                }
                return oCurrentDesc;
            }
        }
         //Non serializable Convenience Methods
        public LoadCase CurrentLoadCase
        {
            get
            {
                LoadCase oCurrentLoadCase = null;

                if (this.loadCaseField != null)
                {
                    int iLoadCaseSize = this.LoadCase.Length - 1;
                    if (iLoadCaseSize >= 0)
                    {
                        oCurrentLoadCase = this.LoadCase[iLoadCaseSize];
                    }
                }
                return oCurrentLoadCase;
            }
        }

        public DocumentChapter CurrentChapter 
        {
            get
            {
                DocumentChapter oCurrentChapter = null;

                if (CurrentLoadCase != null && CurrentLoadCase.Chapter != null)
                {
                    int iChapterSize = CurrentLoadCase.Chapter.Length - 1;
                    if (iChapterSize >= 0)
                    {
                        oCurrentChapter = CurrentLoadCase.Chapter[iChapterSize];
                    }
                }
                return oCurrentChapter;
            }
        }

        public DocumentSection CurrentSection {
            get {
                DocumentSection oCurrentSection = null;

                if (CurrentChapter != null && CurrentChapter.Section != null)
                    {
                        int iSectionSize = CurrentChapter.Section.Length - 1;
                        if (iSectionSize >= 0)
                        {
                            oCurrentSection = CurrentChapter.Section[iSectionSize];
                        }
                }
                return oCurrentSection;
            }
        }

        public DocumentSubSection CurrentSubSection
        {
            get
            {
                DocumentSubSection oCurrentSubSection = null;
                if ( CurrentSection != null && CurrentSection.SubSection != null)
                    {
                        int iSubSectionSize = CurrentSection.SubSection.Length - 1;
                        if (iSubSectionSize >= 0)
                        {
                            oCurrentSubSection = CurrentSection.SubSection[iSubSectionSize];
                        }
                }
                return oCurrentSubSection;
            }
        }

        public DocumentSubSection CurrentSubSectionFromDescription 
        {
            get 
            {
                DocumentSubSection oCurrentSubSection = null;
                if (CurrentDescription != null && CurrentDescription.SubSection != null)
                {
                    int iSubSectionSize = CurrentDescription.SubSection.Length - 1;
                    if (iSubSectionSize >= 0)
                    {
                        oCurrentSubSection = CurrentDescription.SubSection[iSubSectionSize];
                    }
                }
                return oCurrentSubSection;
            }
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentDescription
    {
        private string nameField;
    
        private DocumentParagraph[] paragraphField;
        
        private DocumentSubSection[] subSectionField;
        private DocumentTable[] documentTableField;
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Paragraph")]
        public DocumentParagraph[] Paragraph {
            get {
                return this.paragraphField;
            }
            set {
                this.paragraphField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SubSection")]
        public DocumentSubSection[] SubSection {
            get {
                return this.subSectionField;
            }
            set {
                this.subSectionField = value;
            }
        }
        [System.Xml.Serialization.XmlElementAttribute("DocumentTable")]
        public DocumentTable[] DocumentTable {
            get {
                return this.documentTableField;
            }
            set {
                this.documentTableField = value;
            }
        }
        public bool AddParagraph(string txt, ParagraphStatus status) {
            bool functionReturnValue = true;

            DocumentParagraph newParagraph = new DocumentParagraph();
            newParagraph.Text = txt;

            if (status == ParagraphStatus.kPicture) // if its a picture we want to send a path and make it a math ML thing so the path doesnt change in the conversion.
            {
                newParagraph.Text = "<MathMl><img src = \"" + txt + "\"></img></MathMl>";
            }

            newParagraph.ParagraphStatusSpecified = true;
            newParagraph.ParagraphStatus = (int)status;

            if (this.paragraphField == null) {
                this.paragraphField = new DocumentParagraph[0];
            }
            
            Array.Resize(ref this.paragraphField, this.Paragraph.Length + 1);
            this.Paragraph[this.Paragraph.Length - 1] = newParagraph;
            return functionReturnValue;
        }
        
        public bool AddSubSection(string SubSectionName) {
            bool functionReturnValue = true;

            DocumentSubSection newSubSection = new DocumentSubSection();
            newSubSection.Name = SubSectionName;
            if (this.subSectionField == null) {
                this.subSectionField = new DocumentSubSection[0];
            }
            
            Array.Resize(ref this.subSectionField, this.SubSection.Length + 1);
            this.SubSection[this.SubSection.Length - 1] = newSubSection;
            return functionReturnValue;
        }
        public bool AddTable(DocumentTable table)
        {
            bool rc = true;
            if (this.documentTableField == null)
            {
                this.documentTableField = new DocumentTable[0];
            }

            Array.Resize(ref this.documentTableField, this.DocumentTable.Length + 1);
            this.DocumentTable[this.DocumentTable.Length - 1] = table;
            return rc;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentParagraph {
        
        private string textField;
        
        private int paragraphStatusField;
        
        private bool paragraphStatusFieldSpecified;
        
        /// <remarks/>
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlAttributeAttribute()]
        public int ParagraphStatus {
            get {
                return this.paragraphStatusField;
            }
            set {
                this.paragraphStatusField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlIgnoreAttribute()]
        public bool ParagraphStatusSpecified {
            get {
                return this.paragraphStatusFieldSpecified;
            }
            set {
                this.paragraphStatusFieldSpecified = value;
            }
        }
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentSection {
        
        private string nameField;
        
        private DocumentParagraph[] paragraphField;
        
        private DocumentSubSection[] subSectionField;

        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Paragraph")]
        public DocumentParagraph[] Paragraph {
            get {
                return this.paragraphField;
            }
            set {
                this.paragraphField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("SubSection")]
        public DocumentSubSection[] SubSection {
            get {
                return this.subSectionField;
            }
            set {
                this.subSectionField = value;
            }
        }
        
        public bool AddParagraph(string txt, ParagraphStatus status) {
            bool functionReturnValue = true;

            DocumentParagraph newParagraph = new DocumentParagraph();
            newParagraph.Text = txt;

            if (status == ParagraphStatus.kPicture) // if its a picture we want to send a path and make it a math ML thing so the path doesnt change in the conversion.
            {
                newParagraph.Text = "<MathMl><img src = \"" + txt + "\"></img></MathMl>";
            }

            newParagraph.ParagraphStatusSpecified = true;
            newParagraph.ParagraphStatus = (int)status;

            if (this.paragraphField == null) {
                this.paragraphField = new DocumentParagraph[0];
            }
            
            Array.Resize(ref this.paragraphField, this.Paragraph.Length + 1);
            this.Paragraph[this.Paragraph.Length - 1] = newParagraph;
            return functionReturnValue;
        }
        
        public bool AddSubSection(string SubSectionName) {
            bool functionReturnValue = true;
            DocumentSubSection newSubSection = new DocumentSubSection();
            newSubSection.Name = SubSectionName;
            if (this.subSectionField == null) {
                this.subSectionField = new DocumentSubSection[0];
            }
            
            Array.Resize(ref this.subSectionField, this.SubSection.Length + 1);
            this.SubSection[this.SubSection.Length - 1] = newSubSection;
            return functionReturnValue;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentSubSection
    {
     
        private string nameField;
        
        private DocumentParagraph[] paragraphField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Paragraph")]
        public DocumentParagraph[] Paragraph {
            get {
                return this.paragraphField;
            }
            set {
                this.paragraphField = value;
            }
        }
        
        public bool AddParagraph(string txt, ParagraphStatus status) {
            bool functionReturnValue = true;
            DocumentParagraph newParagraph = new DocumentParagraph();
            newParagraph.Text = txt;

            if (status == ParagraphStatus.kPicture) // if its a picture we want to send a path and make it a math ML thing so the path doesnt change in the conversion.
            {
                newParagraph.Text = "<MathMl><img src = \"" + txt + "\"></img></MathMl>";
            }

            newParagraph.ParagraphStatusSpecified = true;
            newParagraph.ParagraphStatus = (int)status;

            if (this.paragraphField == null) {
                this.paragraphField = new DocumentParagraph[0];
            }
            
            Array.Resize(ref this.paragraphField, this.Paragraph.Length + 1);
            this.Paragraph[this.Paragraph.Length - 1] = newParagraph;
            return functionReturnValue;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentChapter {
        
        private string nameField;
        
        private DocumentSection[] sectionField;

        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Section")]
        public DocumentSection[] Section {
            get {
                return this.sectionField;
            }
            set {
                this.sectionField = value;
            }
        }
        
        public bool AddSection(string SectionName) 
        {
            bool functionReturnValue = true;
            DocumentSection newSection = new DocumentSection();
            newSection.Name = SectionName;
            if (this.sectionField == null) {
                this.sectionField = new DocumentSection[0];
            }
            
            Array.Resize(ref this.sectionField, this.Section.Length + 1);
            this.Section[this.Section.Length - 1] = newSection;
            return functionReturnValue;
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class LoadCase
    {
        
        private string nameField;
        
        private DocumentChapter[] chapterField;
        
        /// <remarks/>
        public string Name {
            get {
                return this.nameField;
            }
            set {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Chapter")]
        public DocumentChapter[] Chapter {
            get {
                return this.chapterField;
            }
            set {
                this.chapterField = value;
            }
        }
        
        public bool AddChapter(string ChapterName) {
            bool functionReturnValue = true;
            DocumentChapter newChapter = new DocumentChapter();
            newChapter.Name = ChapterName;
            if (this.chapterField == null) {
                this.chapterField = new DocumentChapter[0];
            }
            
            Array.Resize(ref this.chapterField, this.Chapter.Length + 1);
            this.Chapter[this.Chapter.Length - 1] = newChapter;
            return functionReturnValue;
        }
    }
    #region tables implementtion
    public class Row
    {
        public Row() { }
    }

    public class DocTable
    {
        public enum eTableAlignment
        {
            kLeft,
            kRight,
            kCenter
        }

        public int Border { get; set; }
        public int Width { get; set; }
        public eTableAlignment Align { get; set; }

        public DocTable() { }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TableColumn
    {
        
        private TableAlignment alignField;
        
        private string textField;

        public TableColumn() {
            this.alignField = TableAlignment.center;
        }
        
        /// <remarks/>
        public TableAlignment Align {
            get {
                return this.alignField;
            }
            set {
                this.alignField = value;
            }
        }
        
        /// <remarks/>
        public string Text {
            get {
                return this.textField;
            }
            set {
                this.textField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class TableRow
    {
        
        private TableColumn[] columnField;

        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Column")]
        public TableColumn[] Column {
            get {
                return this.columnField;
            }
            set {
                this.columnField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    public class DocumentTable
    {

        private string nameField;
        private int widthField;
        private TableAlignment alignField;
        private TableRow[] rowField;
        /// <remarks/>
        public DocumentTable()
        {
            this.widthField = 800;
            this.alignField = TableAlignment.center;
        }
        
        /// <remarks/>
        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
        
        /// <remarks/>
        public int Width
        {
            get
            {
                return this.widthField;
            }
            set
            {
                this.widthField = value;
            }
        }
        
        /// <remarks/>
        public TableAlignment Align
        {
            get
            {
                return this.alignField;
            }
            set
            {
                this.alignField = value;
            }
        }
        
        /// <remarks/>
        [System.Xml.Serialization.XmlElementAttribute("Row")]
        public TableRow[] Row
        {
            get
            {
                return this.rowField;
            }
            set
            {
                this.rowField = value;
            }
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.1")]
    [System.SerializableAttribute()]
    public enum TableAlignment
    {
        
        /// <remarks/>
        left,
        
        /// <remarks/>
        center,
        
        /// <remarks/>
        right,
        [System.Xml.Serialization.XmlIgnore] Left = left,
    }
    #endregion //tables
    #region Define enumerations
    public enum ParagraphStatus
    { kNone,
        kCheckOK,
        kCheckFailed,
        kWarning,
        kNoneBold,
        kPicture,
        kWorkRatio,
        kFormulaOrSimpleText,
        // names the joint-design reports use for kFormulaOrSimpleText
        [System.Xml.Serialization.XmlIgnore] HL_ITALIC = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kNormal = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kText = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kPSValues = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kMath = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kInequality = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kValue = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kJustify = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kPSInfo = kFormulaOrSimpleText, [System.Xml.Serialization.XmlIgnore] kOkWithPoints = kFormulaOrSimpleText,
        // names the joint-design reports use for kCheckOK
        [System.Xml.Serialization.XmlIgnore] HL_OK = kCheckOK, [System.Xml.Serialization.XmlIgnore] kSatisfactory = kCheckOK,
        // names the joint-design reports use for kCheckFailed
        [System.Xml.Serialization.XmlIgnore] HL_FAILED = kCheckFailed, [System.Xml.Serialization.XmlIgnore] kStatusFailed = kCheckFailed, [System.Xml.Serialization.XmlIgnore] kStatusError = kCheckFailed, [System.Xml.Serialization.XmlIgnore] kError = kCheckFailed, [System.Xml.Serialization.XmlIgnore] kAlert = kCheckFailed, [System.Xml.Serialization.XmlIgnore] Error = kCheckFailed,
        // names the joint-design reports use for kWarning
        [System.Xml.Serialization.XmlIgnore] HL_WARNING = kWarning, [System.Xml.Serialization.XmlIgnore] kOverwarning = kWarning,
        // names the joint-design reports use for kNoneBold
        [System.Xml.Serialization.XmlIgnore] HL_BOLD = kNoneBold,
        // names the joint-design reports use for kPicture
        [System.Xml.Serialization.XmlIgnore] HL_PICTURE = kPicture,
        // names the joint-design reports use for kWorkRatio
        [System.Xml.Serialization.XmlIgnore] HL_UNDERLINE = kWorkRatio,
        // names the joint-design reports use for kNone
        [System.Xml.Serialization.XmlIgnore] kEmpty = kNone}
    #endregion

}

#pragma warning restore 1591
