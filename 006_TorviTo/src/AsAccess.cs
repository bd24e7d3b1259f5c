/*
 * Runs the report (BOM) designer, the previewer and report creation for a model directory and
 * name, reporting back through return codes, a ref communication code, the last saved file path
 * and the last derived-object result. The constructor sets up the thread culture once, and then
 * callers use DesignBomAs, CreateBomAs or PreviewRdf. Each of these first calls BomDbAccess.Init
 * with the model path before building a BomTemplate. After a successful run, the saved path, run
 * name and derived object are kept in fields, so callers read them through the properties and
 * UpdDerivedObject.
 */
using System;
using System.IO;

using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;

using DSCROOTSCOMLib;
using DotNetRoots;
using DotNetRoots.DatabaseAccess;



namespace TorviTo
{
    [Guid("8191CCA7-AB0A-3DA0-B952-457ED1BD1D0A")]
    [ComVisible(true)]

    public class AsAccess : AstAccessInterface
    {
        #region Properties

        public string SavedFilePath
        {
            get { return m_SavedFilePath; }
            set { m_SavedFilePath = value; }
        }

        public string TemplateRunName
        {
            get { return m_templateRunName; }
            set { m_templateRunName = value; }
        }



        #endregion

        #region Constructor
        /// <summary>
        /// Sets the UI culture from the installation language and makes this thread format numbers
        /// with "." as the decimal separator and "," as the group separator. The culture's original
        /// number format is kept first in BomUtils.m_OriginalNumberFormat so other code can still
        /// reach it.
        /// </summary>
        public AsAccess(bool bAutomaticTests)
        {
            BomUtils.AutomaticTests = bAutomaticTests;

            int lLng = 127; // invariant culture

            // If AdvanceInfo cannot be created or gives an unusable language id, the exception is
            // swallowed and the thread's UI culture stays as it was.
            try
            {
                m_UpdDerivedObject = new UpdReqDerivedObject();
                IAdvanceInfo m_oAdvanceInfo = new AdvanceInfo();
                lLng = m_oAdvanceInfo.InstallationLangId;

                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(lLng);
            }
            catch (COMException)
            {// no need to do anything - since there is a default.
            }
            catch (Exception)
            {
                // no need to do anything - since there is a default.
            }

            // The current culture is cloned because the thread's own culture object may be
            // read-only. The number format is cloned again before it is changed, so the saved copy
            // keeps the user's separators.
            System.Globalization.CultureInfo cultureInfo =
                (System.Globalization.CultureInfo)Thread.CurrentThread.CurrentCulture.Clone();
            BomUtils.m_OriginalNumberFormat = (System.Globalization.NumberFormatInfo)
                cultureInfo.NumberFormat.Clone();
            cultureInfo.NumberFormat.NumberDecimalSeparator = ".";
            cultureInfo.NumberFormat.CurrencyDecimalSeparator = ".";
            cultureInfo.NumberFormat.NumberGroupSeparator = ",";
            cultureInfo.NumberFormat.CurrencyGroupSeparator = ",";
            Thread.CurrentThread.CurrentCulture = cultureInfo;

        }
        #endregion

        /// <summary>
        /// Removes the process XML data file if it exists; any IO error is ignored.
        /// </summary>
        public void DeleteDataSourceFile()
        {
            try
            {
                string fullPath = BomUtils.GetProcessXMLFullPath();
                if (File.Exists(fullPath))
                    File.Delete(fullPath);
            }
            catch (Exception) { }
        }



        /// <summary>
        /// Application.Run blocks until the viewer form closes. The method returns 1 whether or not
        /// an exception was shown.
        /// </summary>
        public int PreviewRdf(string strFilename)
        {
            BomDbAccess.Init("");
            try
            {
                Form f = new frmViewerForm(strFilename);
                Application.Run(f);


            }
            catch (SystemException e)
            {
                MessageBox.Show(e.ToString(), e.Source);
            }

            return 1;
        }//PreviewRdf

        /// <summary>
        /// Opens the designer for a template. When commCode comes in as 1001, the key the designer
        /// returns is also used to build and show a new report. Returns 1 only when that report is
        /// shown, and 0 otherwise, with SavedFilePath cleared.
        /// </summary>
        public int DesignBomAs(int nTemplateKey,
            eReportLocation _Location,
            int nExtractKey,
            string strDirectory,
            string strName,
            ref int commCode)
        {


            bool bDesignForCreation = false;

            if (commCode == 1001)
                bDesignForCreation = true;

            try
            {
                //GET and save report path for later use.
                BomDbAccess.Init(strDirectory + "\\" + strName);

                //Check if last used Templates are to be used. nTemplateKey is set to "Use previously used"
                if (nTemplateKey == -1)
                {
                    var rer = DotNetRoots.AstRegistry.BOM_LastOpenTemplate;
                    if (rer != null && rer != "-1")
                    {

                        int nNewTemplate = -1;
                        int n1;
                        int n2 = rer.IndexOf("/");
                        if (n2 != -1)
                        {
                            string p1 = rer.Substring(0, n2);
                            string p2 = rer.Substring(n2 + 1);
                            Int32.TryParse(p1, out n1); _Location = (eReportLocation)n1;
                            Int32.TryParse(p2, out nNewTemplate);
                            nTemplateKey = nNewTemplate;
                        }
                    }

                }

                BomTemplate Template = new BomTemplate(nTemplateKey, _Location, nExtractKey, strDirectory, strName);
                Form bV = new frmDesignerForm(Template);

                try
                {
                    // Stays -1 unless the designer closes with Yes, so -1 means nothing was
                    // chosen.
                    commCode = -1;
                    if (DialogResult.Yes == bV.ShowDialog())
                    {
                        commCode = ((frmDesignerForm)bV).KeyToUse;
                    }
                }
                catch (DataDynamics.ActiveReports.ReportException e)
                {
                    MessageBox.Show(e.Message);
                }

                //If a new template were selected call BomTemplate(ModelExtractKey) and display the new Report.
                if (bDesignForCreation && -1 != commCode)
                {

                    // With no model extracts in the project, a message from GUI property 27021 is
                    // shown and no report is created.
                    if (AstorCurrentProject.Instance.getModelExtractsTable().Rows.Count == 0)
                    {
                        String strMessage = AstCrtlDb.Instance.readGUI_PRP(27021);
                        System.Windows.Forms.MessageBox.Show(strMessage);
                    }
                    else
                    {
                        // The chosen key packs the template key and the location as key*16 +
                        // location; for example 37 gives template 2 and location 5.
                        int rest = 0;
                        int div = -1;
                        div = (commCode / 16);

                        rest = commCode - 16 * (div);

                        Form frmMextract = new TorviTo.frmModelExtractSelection(strDirectory + "\\" + strName);

                        if (DialogResult.OK == frmMextract.ShowDialog())
                        {

                            BomTemplate TemplateNew = new BomTemplate(div, (eReportLocation)rest, ((TorviTo.frmModelExtractSelection)frmMextract).getModelExtractKey(), strDirectory, strName);
                            TemplateNew.ShowBom(eModelExtractOptions.kUseFromDb, (eOperation)commCode);
                            nTemplateKey = div;
                            _Location = (eReportLocation)rest;

                            m_UpdDerivedObject = TemplateNew.UpdDerivedObject();
                            m_SavedFilePath = TemplateNew.SavedFilePath;
                            m_templateRunName = TemplateNew.TemplateRunName;

                            return 1;
                        }
                    }
                }


            }//try
            catch (SystemException e)
            {
                MessageBox.Show(e.ToString(), e.Source);
            }

            m_SavedFilePath = null;
            return 0;
        }

        /// <summary>
        /// Builds and runs a report for the template and extract. lOper is passed to ShowBom as the
        /// operation, and the value 2 also saves to strSavedFileFullPath with an "rdf" extension.
        /// Returns -1, and sets lOper to -1, for an invalid template. Otherwise it returns 1, even
        /// after showing an exception, and in that case the earlier SavedFilePath and derived
        /// object stay in place.
        /// </summary>
        public int CreateBomAs(int nExtractKey, int lTemplate, eReportLocation SourceDSN, string strDirectory,
            string strName, ref int lOper, string strSavedFileFullPath, Int64 lReserved1, Int64 lReserved2)
        {
            try
            {

                BomDbAccess.Init(strDirectory + "\\" + strName);
                string path = BomUtils.GetProcessXMLFullPath();

                //remove the last process file
                if (File.Exists(path)) File.Delete(path);

                BomTemplate bTemplate =
                    new BomTemplate(lTemplate, SourceDSN, nExtractKey, strDirectory, strName);


                if (!bTemplate.isValid)
                {
                    lOper = -1;
                    return lOper;
                }

                if (lOper == 2)
                    bTemplate.SavedFilePath = Path.ChangeExtension(strSavedFileFullPath, "rdf");

                // An extract key of -1 means the data comes from the detail drawing instead of a
                // stored model extract.
                eModelExtractOptions extractOption = eModelExtractOptions.kUseDetailDwg;
                if (nExtractKey != -1)
                    extractOption = eModelExtractOptions.kUseFromDb;
                bTemplate.ShowBom(extractOption, (eOperation)lOper);

                m_UpdDerivedObject = bTemplate.UpdDerivedObject();
                m_SavedFilePath =  bTemplate.SavedFilePath;
                bTemplate.Dispose();
            }
            catch (SystemException e)
            {
                MessageBox.Show(e.ToString(), e.Source);
            }
            return 1;
        }

        private string m_SavedFilePath;
        private string m_templateRunName;

        UpdReqDerivedObject m_UpdDerivedObject;

        public UpdReqDerivedObject UpdDerivedObject()
        {
            return m_UpdDerivedObject;
        }
    }
}
