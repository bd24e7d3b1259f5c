/*
 * A COM-visible facade that owns one DocumentReport, passes caller settings into its public fields
 * and selects a report generator by output type. Setting XmlPath makes the report read that XML
 * file instead of serializing itself. GenerateReportFromXML maps each OutputReportType to one
 * DocumentReport generator and discards the boolean it returns.
 */
using System;
using System.Runtime.InteropServices;
using DotNetRoots.DatabaseAccess;

namespace AstDocReport
{
    [ComVisible(true)]
    [Guid("FBE2A68B-7ECF-433a-AA78-004AEFA51E1F")]
    public enum OutputReportType
    {
        kOutputSmallTXT,
        kOutputFullTXT,
        /// <summary>
        /// The numeric values (RTF 2, HTML 3) are what COM clients pass, so reordering members
        /// changes which generator a client gets.
        /// </summary>
        kOutputRTF,
        kOutputHTML
    };
    
    [ComVisible(true)]
    [Guid("1D7100CE-070C-4b8e-82CC-E8BBCBCE4D50")]
    public enum eDisplayOptions
    {
        Detailed,
        Simplified,
        DetailedForFailedChecksOnly,
        None,
        /// <summary>
        /// Value 4; every alias on the next line equals it, so code comparing against any of them
        /// matches ForAllLoadcases.
        /// </summary>
        ForAllLoadcases,
        // names the joint-design modules use for their default
        [System.Xml.Serialization.XmlIgnore] NotDisplayUnit = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] kDispOptionsAll = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] FormulaAndResults = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] DisplayIntermediateFormulas = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] ShowSampleValues = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] eFormulaAttachTurnOff = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] ReferenceAndText = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] Fraction = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] edo_MATHML_FRACTION = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] DisplayAll = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] MATHML = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] UseBothFormats = ForAllLoadcases, [System.Xml.Serialization.XmlIgnore] kWhenNecessary = ForAllLoadcases
    };

    [ComVisible(true)]
    [Guid("5D870DB9-F652-47f4-9873-ED2343AC3070")]
    public interface AstDocReportCOMInterface
    {
        string XmlPath { get; set; }
        bool SupportMathMl { get; set; }
        bool MakeGreekSubstitutions { get; set; }
        void GenerateReportFromXML(string strOutputFileName, OutputReportType reportType);
    }

    [ComVisible(true)]
    [Guid("7BB7CEF8-7B02-442e-9123-A96358E327C0")]
    public class AstDocReportCOM : AstDocReportCOMInterface
    {
        /// <summary>
        /// Created once per COM object and kept for its lifetime. DocumentReport caches the
        /// serialized XML on its first generation, so later XmlPath changes do not alter what
        /// further reports on this object read.
        /// </summary>
        private DocumentReport m_DocReport;
        private string m_strXMLPath;
        
        public AstDocReportCOM()
        {
            m_DocReport = new DocumentReport();
            m_strXMLPath = "";
        }

        public string XmlPath {
            get { return m_strXMLPath; }
            // Any assignment, even an empty string, turns the existing-XML flag on and never back
            // off. If the file is missing, DocumentReport still serializes itself but then skips
            // writing its .xml copy beside the report.
            set { m_strXMLPath = value; m_DocReport.m_bUseExistingXML = true; m_DocReport.m_strExistingXML = value; }
        }

        public bool SupportMathMl {
            get { return m_DocReport.m_bSupportMathMl; }
            set { 
                m_DocReport.m_bSupportMathMl = value; 
            }
        }

        /// <summary>
        /// Greek replacement runs only inside the MathML substitution pass, and the conclusion,
        /// short and RTF generators switch it off while they build their XML.
        /// </summary>
        public bool MakeGreekSubstitutions {
            get { return m_DocReport.m_bMakeGreekSubstitutions; }
            set { 
                m_DocReport.m_bMakeGreekSubstitutions = value; 
            }
        }

        public eDisplayOptions DisplayOptions
        {
            get { return m_DocReport.DisplayOptions; }
            set { m_DocReport.DisplayOptions = value; }
        }

        public string StatusMsg
        {
            get { return m_DocReport.m_sStatusMsg; }
        }

        public string WorkRatioMsg
        {
            get { return m_DocReport.m_sWorkRatioMsg; }
        }

        public void GenerateReportFromXML(string strOutputFileName, OutputReportType reportType)
        {
         
            // Values outside the four members match no case and produce no output.
            switch (reportType)
            {
                case OutputReportType.kOutputSmallTXT:
                    m_DocReport.GenerateConclusionReport(strOutputFileName);
                    break;
                case OutputReportType.kOutputFullTXT:
                    m_DocReport.GenerateShortReport(strOutputFileName);
                    break;
                case OutputReportType.kOutputHTML:
                    m_DocReport.GenerateDetailedReport(strOutputFileName);
                    break;
                case OutputReportType.kOutputRTF:
                    m_DocReport.GenerateDetailedRTFReport(strOutputFileName);
                    break;
            };
        }   
    }
}
