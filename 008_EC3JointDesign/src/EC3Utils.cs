/*
 * Assembles parts of a joint design report. The tables for connected elements, loading cases and
 * weld thicknesses are each built as a header row plus one row per item, then appended to the last
 * entry of report.Description. Localization, parameter descriptions and the conclusion are added
 * as subsections, sections and paragraphs. addJointDescription splits each stored parameter
 * template into Word tokens with GetWords, tries IsProfile and then IsBolt on them, and otherwise
 * substitutes joint parameter values and evaluates the text with MathEvaluator. Pictures come from
 * a bitmap resource in a DLL loaded as a data file, or from .emf files rendered to bitmaps at a
 * shared scale.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

using AstSTEELAUTOMATIONLib;
using AstDocReport;
using DSCPROFILESACCESSCOMLib;
using DotNetRoots.Utilities;
using DotNetRoots.DatabaseAccess;

using System.Text.RegularExpressions;

namespace EC3JointDesign
{
    // ******************************************************************************************************
    // *** DSC utilities
    // ******************************************************************************************************

    class EC3Utils
    {
        /// <summary>
        /// Flag for LoadLibraryEx that maps the DLL only so its resources can be read;
        /// addJointPicture uses it to pull out a bitmap without running code from the library.
        /// </summary>
        const int LOAD_LIBRARY_AS_DATAFILE = 2;

        /// <summary>
        /// Vertical gap, in pixels, that moveControl leaves between a control and the one placed
        /// beneath it.
        /// </summary>
        public const int SPACE_BTW_CTRLS = 5;

        /// <summary>
        /// Win32 imports: the handle from LoadLibraryEx is passed to Bitmap.FromResource and
        /// released with FreeLibrary once the bitmap has been saved.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern IntPtr LoadLibraryEx(string lpFileName, IntPtr hFile, uint dwFlags);

        [System.Runtime.InteropServices.DllImport("kernel32.dll")]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Puts LBToMove just below initialLB: with initialLB.Bottom at 40 the moved label's Top
        /// becomes 45. Only Top changes, so the horizontal position is kept.
        /// </summary>
        public static void moveControl(Label initialLB, ref Label LBToMove)
        {
            LBToMove.Top = initialLB.Bottom + SPACE_BTW_CTRLS;
        }

        /// <summary>
        /// ComboBox counterpart of the label overload, with the same SPACE_BTW_CTRLS gap.
        /// </summary>
        public static void moveControl(ComboBox initialCTRL, ref ComboBox CTRLToMove)
        {
            CTRLToMove.Top = initialCTRL.Bottom + SPACE_BTW_CTRLS;
        }

        /// <summary>
        /// Builds an 8-column table with one header row and one row per joint input object, then
        /// appends it to the last entry of report.Description, so that array must hold at least one
        /// entry. Elements supplies the first-column label for each input object, in the same order
        /// as pJoint.InputObjects, and must be at least that long.
        /// </summary>
        public static void addConnectedElements(JointDesignReport report, StressModuleJoint pJoint, UnitFormattableString genericString, List<string> Elements)
        {
            #region CONNECTED ELEMENTS

            // Creating the table
            DocumentTable table = new DocumentTable();
            table.Name = AstCrtlDb.Instance.readUPS_PRP(96834);
            table.Width = 800;

            // Row count is the input-object count plus the header: three connected objects give
            // four rows.
            table.Row = new TableRow[((IAstObjectsArr)pJoint.InputObjects).Count + 1 /* 1 row for the titles */];
            for (int i = 0; i < table.Row.Length; i++)
            {
                // Every cell is created up front because plate rows fill only columns 2, 3 and 7;
                // the other cells stay empty rather than null.
                table.Row[i] = new TableRow();
                table.Row[i].Column = new TableColumn[8/* 8 columns */];
                for (int j = 0; j < table.Row[i].Column.Length; j++)
                {
                    table.Row[i].Column[j] = new TableColumn();
                }
            }

            // Setting the titles
            table.Row[0].Column[0].Text = AstCrtlDb.Instance.readUPS_PRP(96835);
            // Header texts are looked up by numeric key through readUPS_PRP.
            table.Row[0].Column[1].Text = AstCrtlDb.Instance.readUPS_PRP(96836);
            table.Row[0].Column[2].Text = AstCrtlDb.Instance.readUPS_PRP(31152);
            table.Row[0].Column[3].Text = AstCrtlDb.Instance.readUPS_PRP(31102);
            table.Row[0].Column[4].Text = AstCrtlDb.Instance.readUPS_PRP(96837);
            table.Row[0].Column[5].Text = AstCrtlDb.Instance.readUPS_PRP(96838);
            table.Row[0].Column[6].Text = AstCrtlDb.Instance.readUPS_PRP(96839);
            table.Row[0].Column[7].Text = AstCrtlDb.Instance.readUPS_PRP(14402);


            for (int i = 0; i < ((IAstObjectsArr)pJoint.InputObjects).Count; i++)
            {
                table.Row[i + 1].Column[0].Text = Elements[i];
                if (pJoint.InputObjects[i].IsKindOf(eClassType.kPlateObject))  // Plate Case
                {
                    // Plate rows show length and width in the Distance unit format and the
                    // material's ToString text; the profile name and section dimension columns
                    // stay blank.
                    table.Row[i + 1].Column[2].Text = genericString.Format("{0:Distance}", ((IPlate)pJoint.InputObjects[i]).Length);
                    table.Row[i + 1].Column[3].Text = genericString.Format("{0:Distance}", ((IPlate)pJoint.InputObjects[i]).Width);
                    table.Row[i + 1].Column[7].Text = ((IPlate)pJoint.InputObjects[i]).Material.ToString();
                }
                else  // Profil Case
                {
                    // ProfileData, built from the beam, supplies height, width, web and flange
                    // thickness, root radius and material for columns 2 to 7, while column 1 takes
                    // the profile run name.
                    ProfileData data = new ProfileData((IBeam)pJoint.InputObjects[i]);

                    table.Row[i + 1].Column[1].Text = ((IBeam)pJoint.InputObjects[i]).getProfType().getRunname();
                    table.Row[i + 1].Column[2].Text = genericString.Format("{0:Distance}", data.H);
                    table.Row[i + 1].Column[3].Text = genericString.Format("{0:Distance}", data.W);
                    table.Row[i + 1].Column[4].Text = genericString.Format("{0:Distance}", data.tw);
                    table.Row[i + 1].Column[5].Text = genericString.Format("{0:Distance}", data.tf);
                    table.Row[i + 1].Column[6].Text = genericString.Format("{0:Distance}", data.R);
                    table.Row[i + 1].Column[7].Text = data.Material.MaterialRunName;
                }
            }

            // Appended to the last entry of report.Description, which must already exist.
            report.Description[report.Description.Length - 1].AddTable(table);
            #endregion CONNECTED ELEMENTS
        }

        public static void addForcesAtEdges()
        {
        }

        /// <summary>
        /// Reports where the joint sits. Non-plate input objects are collected into a fresh array
        /// and handed to Utils.getIntersectionPoint, and the resulting point's coordinates fill the
        /// JCheckLocalization prompt, which becomes a new subsection.
        /// </summary>
        public static void addJointLocalization(JointDesignReport report, StressModuleJoint pJoint, UnitFormattableString genericString)
        {
            #region LOCALIZATION
            AstObjectsArr tab = pJoint.CreateObjectsArray();
            for (int i = 0; i < ((IAstObjectsArr)pJoint.InputObjects).Count; i++)
            {
                if (!pJoint.InputObjects[i].IsKindOf(eClassType.kPlateObject))
                    tab.Add(pJoint.InputObjects[i]);
            }
            IPoint3d pt;
            // With exactly one input object, the creator's UCS origin is passed as the reference
            // point. With more, no reference is given and the point comes from the collected
            // objects alone.
            if (((IAstObjectsArr)pJoint.InputObjects).Count == 1) // Plates are OUT of the computing
                Utils.getIntersectionPoint(tab, out pt, ((IAstCreator)pJoint.GetCreator()).GetUCS().Origin);
            else	// Plates are IN the computing
                Utils.getIntersectionPoint(tab, out pt, null);
            // The prompt template receives x, y and z as its first three format arguments, each
            // formatted by genericString.
            report.AddSubSection(genericString.Format(Prompts.Instance["JCheckLocalization"], pt.x, pt.y, pt.z));
            #endregion LOCALIZATION
        }

        /// <summary>
        /// Loading-case table with a header plus one row per entry of caseName, holding moment,
        /// axial and shear columns. dfM, dfN and dfV are indexed by the same i, so each must be at
        /// least as long as caseName. An empty caseName yields a header-only table.
        /// </summary>
        public static void addLoadingCases(JointDesignReport report, UnitFormattableString genericString, double[] dfM, double[] dfN, double[] dfV, string[] caseName)
        {
            #region Loading Cases
            // Creating the table
            DocumentTable table = new DocumentTable();
            table.Name = AstCrtlDb.Instance.readUPS_PRP(96843);
            table.Width = 400;
            table.Row = new TableRow[caseName.Length + 1 /* for the titles */];
            for (int i = 0; i < table.Row.Length; i++)
            {
                table.Row[i] = new TableRow();
                table.Row[i].Column = new TableColumn[4/* 4 columns */];
                for (int j = 0; j < table.Row[i].Column.Length; j++)
                {
                    table.Row[i].Column[j] = new TableColumn();
                }
            }

            // Setting the titles
            table.Row[0].Column[0].Text = AstCrtlDb.Instance.readUPS_PRP(96844);
            table.Row[0].Column[1].Text = AstCrtlDb.Instance.readUPS_PRP(41200);
            table.Row[0].Column[2].Text = AstCrtlDb.Instance.readUPS_PRP(41201);
            table.Row[0].Column[3].Text = AstCrtlDb.Instance.readUPS_PRP(41202);

            for (int i = 0; i < caseName.Length; i++)
            {
                table.Row[i + 1].Column[0].Text = caseName[i];
                // Case names are left-aligned; numeric columns keep the table's default alignment.
                table.Row[i + 1].Column[0].Align = TableAlignment.Left;
                // dfM uses the Moment unit format; dfN and dfV use the Force format.
                table.Row[i + 1].Column[1].Text = genericString.Format("{0:Moment}", dfM[i]);
                table.Row[i + 1].Column[2].Text = genericString.Format("{0:Force}", dfN[i]);
                table.Row[i + 1].Column[3].Text = genericString.Format("{0:Force}", dfV[i]);
            }


            report.Description[report.Description.Length - 1].AddTable(table);
            #endregion Loading Cases
        }

        /// <summary>
        /// Copies the bitmap resource named bitmapName out of AstJointsAS51Bitmaps.dll into a file
        /// beside the module output file, then adds it to the report by bare file name.
        /// </summary>
        public static void addJointPicture(JointDesignReport report, StressModuleJoint pJoint, INodeStressAppModule NSAModule, eDetailedReportFormat reportFormat, string bitmapName)
        {
            IntPtr lib = LoadLibraryEx("AstJointsAS51Bitmaps.dll", IntPtr.Zero, LOAD_LIBRARY_AS_DATAFILE);

            Bitmap bmp = Bitmap.FromResource(lib, bitmapName);

            // Get the name and path of the file that will be generated
            string filename = pJoint.GetModuleOutputFileName(NSAModule) + "_SP";
            // HTML reports get a JPEG and every other format a BMP: an output name ending in J1
            // becomes J1_SP.jpg or J1_SP.bmp.
            if (reportFormat == eDetailedReportFormat.rfHTML)
            {
                filename += ".jpg";
                bmp.Save(filename, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
            else
            {
                filename += ".bmp";
                bmp.Save(filename, System.Drawing.Imaging.ImageFormat.Bmp);
            }

            string fileName = "";
            // Only the last backslash-separated segment is passed to AddPicture, so a path ending
            // in out\J1_SP.bmp registers J1_SP.bmp.
            string[] list = filename.Split('\\');
            if (list.Length - 1 > -1)
            {
                fileName = list[list.Length - 1];
            }
            if (fileName != null) report.AddPicture(fileName);

            // The library is released only after the bitmap has been read and written to disk.
            FreeLibrary(lib);
        }

        /// <summary>
        /// Looks up every ViewName registered for the module in the JointDesignReportPictures table
        /// and calls addJointDetailPicture for each non-null one. Returns true when at least one
        /// view added a picture. Any exception, from the query or from a picture, ends the scan and
        /// returns what was found so far.
        /// </summary>
        public static bool addJointDetailPictures(JointDesignReport report, StressModuleJoint pJoint, INodeStressAppModule NSAModule, eDetailedReportFormat reportFormat, string designModuleInternalName)
        {
            bool picFound = false;
            try
            {
                // Single quotes are doubled so the name can sit inside the quoted SQL literal; a
                // null name becomes an empty string.
                string safeModuleName = designModuleInternalName == null ? "" : designModuleInternalName.Replace("'", "''");

                //Search all pictures founded on JointDesignReportPictures table for this module with ViewName column
                DataTable dt = AstorJointsCalculation.Instance.ReadTable("JointDesignReportPictures", "SELECT [ViewName] FROM JointDesignReportPictures WHERE [ModuleInternalName]='" + safeModuleName + "'");
                foreach (DataRow row in dt.Rows)
                {
                    if (!row.IsNull(0) && addJointDetailPicture(report, pJoint, NSAModule, reportFormat, row[0].ToString()))
                        picFound = true;
                }
            }
            catch (Exception) {}
            return picFound;
        }
        /// <summary>
        /// Add to specific picture to specific module report
        /// </summary>
        public static bool addJointDetailPicture(JointDesignReport report, StressModuleJoint pJoint, INodeStressAppModule NSAModule, eDetailedReportFormat reportFormat, string pictureType)
        {
            // Renders every .emf in the Images folder whose name contains pictureType, ignoring
            // case, to a bitmap and adds it to the report. A first pass finds one scale factor
            // from the largest width or height relative to 600 pixels. A second pass draws each
            // file at that scale and saves it as the output file name plus _pictureType_page, with
            // .jpg for HTML or .bmp otherwise. Each file is added to the report when it exists.
            // Returns true if any picture was added.
            bool picFound = false;
            string filename = pJoint.GetModuleOutputFileName(NSAModule);

            string directory2 = Path.GetDirectoryName(filename + ".txt");
            string x = "";
            // The Images folder is found by dropping the last three segments of the output file's
            // directory: a\b\c\d\e gives a\b\Images.
            string[] list2 = directory2.Split('\\');
            for (int i = 0; i < list2.Length - 3; i++)
            {
                x = x + list2[i] + "\\";
            }
            string imageDirctory = x + "Images";

            DirectoryInfo oImageFolder = new DirectoryInfo(imageDirctory);
            FileInfo[] imageFiles = oImageFolder.GetFiles("*.emf");

            // The largest dimension among matching files maps to 600 pixels. Widths 1200 and 900
            // with heights 600 give dbBest 2, so the 1200-wide file renders at 600. A largest
            // dimension of 300 gives 0.5 and doubles the size.
            int imageHeightSize = 600;
            double dbBest = 0;
            foreach (FileInfo oFile in imageFiles)
            {
                string imageFileName = "";
                if (oFile.Name.ToUpper().Contains(pictureType.ToUpper()))
                {
                    imageFileName = oFile.Name;

                    Metafile metafile = new Metafile(imageDirctory + "\\" + imageFileName);
                    long metafileWidth = metafile.Width;
                    long metafileHeight = metafile.Height;

                    double db = (double)metafileWidth / imageHeightSize;

                    if (db > dbBest)
                        dbBest = db;

                    db = (double)metafileHeight / imageHeightSize;

                    if (db > dbBest)
                        dbBest = db;
                }
            }
            int page = 1;
            foreach (FileInfo oFile in imageFiles)
            {
                string imageFileName2 = "";
                if (oFile.Name.ToUpper().Contains(pictureType.ToUpper()))
                {
                    imageFileName2 = oFile.Name;

                    Metafile metafile2 = new Metafile(imageDirctory + "\\" + imageFileName2);

                    // Every file is divided by the same dbBest, so matching pictures keep their
                    // relative sizes.
                    int bitmapWidth = (int)(metafile2.Width / dbBest);
                    int bitmapHeight = (int)(metafile2.Height / dbBest);
                    
                    Bitmap bitmap2 = new Bitmap(bitmapWidth, bitmapHeight);
                    Graphics graph = Graphics.FromImage(bitmap2);
                    Rectangle rectangle = new Rectangle(0, 0, bitmapWidth, bitmapHeight);
                    // The bitmap is filled white before the metafile is drawn, so areas the
                    // metafile leaves untouched come out white in the saved image.
                    SolidBrush solidBrush = new SolidBrush(Color.White);
                    graph.FillRectangle(solidBrush, rectangle);
                    graph.DrawImage(metafile2, rectangle);
                    
                    string extens = ".bmp";
                    if (reportFormat == eDetailedReportFormat.rfHTML)
                        extens = ".jpg";

                    string picName = filename  + "_" + pictureType ;
                    string nPage = "";
                    
                    nPage = string.Format("{0}", page);

                    picName = picName + "_" + nPage + extens;

                    if (reportFormat == eDetailedReportFormat.rfHTML)
                        bitmap2.Save(picName, System.Drawing.Imaging.ImageFormat.Jpeg);
                    else
                        bitmap2.Save(picName, System.Drawing.Imaging.ImageFormat.Bmp);

                    // The page number advances only for pictures actually written, so file
                    // suffixes run 1, 2, 3 without gaps.
                    if (File.Exists(picName))   //if we found it, we add it to report
                    {
                        report.AddPicture(Path.GetFileName(picName));
                        page++;
                        picFound = true;
                    }
                }
            }
            return picFound;
        }

        /// <summary>
        /// Add the joint description
        /// <param name="report">Joint report object</param>
        /// <param name="NSAModule">joint NSA module</param>
        /// <param name="genericString">Format string being use to format units</param>
        /// </summary>
        public static void addJointDescription(JointDesignReport report, INodeStressAppModule NSAModule, UnitFormattableString genericString)
        {
            // Builds the module key from the module name prefix, the joint name and _NSAModule,
            // upper-cased: an EC3 module on joint BasePlate gives EC3BASEPLATE_NSAMODULE. Module
            // names starting with neither EC3 nor NA get no prefix.
            string designModuleInternalName = "";
            if (NSAModule.ModuleName.StartsWith("EC3"))
                designModuleInternalName = "EC3";
            else if (NSAModule.ModuleName.StartsWith("NA"))
                designModuleInternalName = "NA";

            designModuleInternalName = designModuleInternalName + NSAModule.Joint.JointName + "_NSAModule";
            designModuleInternalName = designModuleInternalName.ToUpper();

            List<int> listTypes;
            List<string> listDescriptions, listValues; 

            // Fills three parallel lists (descriptions, value templates and unit types) that are
            // indexed together below, so they must have the same length.
            AstorJointsCalculation.Instance.getJointParametersDescription( designModuleInternalName, out listDescriptions, out listValues, out listTypes);

            report.AddSubSection(AstCrtlDb.Instance.readUPS_PRP(83732));

            // Each parameter becomes one paragraph: a profile line, a bolt line, or the
            // description followed by the substituted value. Any exception inside one item, such
            // as an empty description or an empty token list, drops that item and the loop
            // continues.
            for (int i = 0; i < listDescriptions.Count; i++)
            {
                try
                {
                                      
                    string spaceIfNeeded = string.Empty;
                    // A space separates description and value unless the description already ends
                    // in whitespace.
                    if (!char.IsWhiteSpace(listDescriptions[i][listDescriptions[i].Length - 1]))
                        spaceIfNeeded = " ";

                    // Valid tokens are candidate joint parameter keys; the rest are operators or
                    // literal text.
                    List<Word> myWords = GetWords(listValues[i]);

                    // IsBolt runs only when IsProfile fails; each writes its own paragraph when it
                    // succeeds.
                    bool isProfile = IsProfile(report, genericString, NSAModule, listTypes[i], listDescriptions[i], myWords);

                    // If not, is it a bolt ?
                    if (!isProfile)
                        isProfile = IsBolt(report, genericString, NSAModule, listTypes[i], listDescriptions[i], myWords);

                    // No product were found, loading formula words
                    if(!isProfile)
                    {
                        // With several tokens, each valid one whose key resolves is replaced by
                        // its formatted value and all others are copied verbatim. The joined text
                        // is then evaluated as an expression.
                        if (myWords.Count > 1)
                        {
                            // Append new words
                            string newWords = string.Empty;

                            // First compute the numeric than the string
                            for (int j = 0; j < myWords.Count; j++)
                            {
                                if (myWords[j].IsValid)
                                {
                                    // The value is null when the lookup throws or yields null.
                                    // Otherwise it is formatted with the unit that
                                    // getStringFormula picks for this parameter's type.
                                    object jointParameter = Utils.getJointParameter(NSAModule.Joint, myWords[j].word, null);
                                    
                                    if (jointParameter != null)
                                        newWords += genericString.Format(getStringFormula(listTypes[i]), jointParameter);
                                    else
                                        newWords += myWords[j].word;
                                }
                                else
                                    newWords += myWords[j].word;
                            }

                            // Parse, Infix2Postfix and EvaluatePostfix must run in this order. The
                            // evaluated Result replaces the text only when Error stays false;
                            // otherwise the substituted string is printed as is.
                            MathEvaluator e = new MathEvaluator();
                            e.Parse(newWords);
                            e.Infix2Postfix();
                            e.EvaluatePostfix();

                            // Check if there are no errors in parcing the result
                            if(!e.Error)
                                newWords = e.Result.ToString();

                            report.AddParagraph(listDescriptions[i] + spaceIfNeeded + newWords);
                        }
                        // Display only one string
                        else
                        {
                            // A single token is substituted directly without evaluation. When it
                            // is not valid or its key resolves to null, the raw token is appended
                            // right after the description.
                            if( myWords[0].IsValid)
                            {
                                object jointParameter = Utils.getJointParameter(NSAModule.Joint, myWords[0].word, null);
                                if (jointParameter != null)
                                    report.AddParagraph(listDescriptions[i] + spaceIfNeeded + genericString.Format(getStringFormula(listTypes[i]), jointParameter));
                                else
                                    report.AddParagraph(listDescriptions[i] + myWords[0].word);
                            }
                            else
                                report.AddParagraph(listDescriptions[i] + myWords[0].word);
                        }
                    }
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Add welds thickness to the report
        /// </summary>
        /// <param name="report"> EC3 joint design report</param>
        public static void addWeldsThickness(JointDesignReport report, UnitFormattableString genericString, List<WeldInfo> weldsThickness)
        {
            // Writes a two-column table of weld names and thicknesses, in Distance format, into
            // the last description entry; an empty list adds nothing.
            if(weldsThickness.Count != 0)
            {
                // Creating the table
                DocumentTable table = new DocumentTable();
                table.Name = AstCrtlDb.Instance.readUPS_PRP(96840);
                table.Width = 400;

                table.Row = new TableRow[weldsThickness.Count + 1 /* 1 row for the titles */];
                for (int i = 0; i < table.Row.Length; i++)
                {
                    table.Row[i] = new TableRow();
                    table.Row[i].Column = new TableColumn[2/* 2 columns */];
                    for (int j = 0; j < table.Row[i].Column.Length; j++)
                    {
                        table.Row[i].Column[j] = new TableColumn();
                    }
                }

                // Setting the titles
                table.Row[0].Column[0].Text = AstCrtlDb.Instance.readUPS_PRP(96841);
                table.Row[0].Column[1].Text = AstCrtlDb.Instance.readUPS_PRP(87826);


                for (int i = 0; i < weldsThickness.Count; i++)
                {
                    table.Row[i + 1].Column[0].Text = weldsThickness[i].Name;
                    table.Row[i + 1].Column[1].Text = genericString.Format("{0:Distance}", weldsThickness[i].Thickness);
                    table.Row[i + 1].Column[0].Align = TableAlignment.Left;
                }
                report.Description[report.Description.Length - 1].AddTable(table);
            }
        }

        /// <summary>
        /// Add the conclusion about the joint validity
        /// </summary>
        /// <param name="report">Joint report object</param>
        /// <param name="status">Status of the joint validity</param>
        public static void addConclusion(JointDesignReport Report, eJointStatus status)
        {
            #region Conclusion
            // Adds a conclusion chapter with one of two section texts: kValid selects the first,
            // every other status the second. A trailing empty paragraph closes the chapter.
            Report.AddChapter(AstCrtlDb.Instance.readUPS_PRP(96847)); //	"CONCLUSION");
            if (status == eJointStatus.kValid)
            {
                Report.AddSection(AstCrtlDb.Instance.readUPS_PRP(96845)); //	"All the joint is in accord with EC3");
            }
            else
            {
                Report.AddSection(AstCrtlDb.Instance.readUPS_PRP(96846)); //	"Joint rejected the joint is not in accord with EC3");
            }
            Report.AddParagraph("", ParagraphStatus.kEmpty);
            #endregion Conclusion
        }

        /// <summary>
        /// Return a string defining the formatter type to use 
        /// <param name="nVal">type</param>
        /// </summary>
        public static string getStringFormula(int nVal)
        {
            // Maps a parameter unit type to a UnitFormattableString placeholder: 1 gives
            // {0:Distance}, 4 gives {0:Area}. Values outside 0 to 5 leave the unit name empty and
            // yield {0:}.
            string res = "";
            string signType = "";
            switch (nVal)
            {
                case 0: signType = "N"; break;
                case 1: signType = "Distance"; break;
                case 2: signType = "Angle"; break;
                case 3: signType = "Weight"; break;
                case 4: signType = "Area"; break;
                case 5: signType = "Volume"; break;
            }

            res = "{0:" + signType + "}";

            return res;
        }

        public static bool IsBolt(JointDesignReport report, UnitFormattableString genericString, INodeStressAppModule NSAModule, int unitType, string description, List<Word> words)
        {
            // Treats the tokens as a bolt when at least two are valid. The first is the joint
            // parameter key for the diameter and the second the key for the grade; that same
            // second token is also passed as the bolt type to getBoltTensileStressArea. The
            // paragraph shows the diameter in Distance units and the grade, plus the As area when
            // the template contains (as). A failed cast or lookup returns false, so the caller
            // falls back to plain substitution.
            bool isBolt = false;

            // Keep only words who have been validated
            Word[] validatedWords = Array.FindAll(words.ToArray(), delegate (Word d) { return (d.IsValid); });

            // Concatenate the words in order to check of there is 'As' in it
            string joinedWords = string.Empty;
            // GetWords attaches parentheses to neighbouring tokens, so the (as) marker is searched
            // for in the text of all tokens joined.
            for (int i = 0; i < words.Count; i++)
            {
                joinedWords += words[i].word;
            }

            if (validatedWords.Length >= 2)
            {
                try
                {
                    double area = 0;
                    double diameter = (double)Utils.getJointParameter(NSAModule.Joint, validatedWords[0].word, "");
                    string grade = (string)Utils.getJointParameter(NSAModule.Joint, validatedWords[1].word, "");

                    Utils.getBoltTensileStressArea(validatedWords[1].word, diameter, out area);
                    string spaceIfNeeded = string.Empty;
                    if (!char.IsWhiteSpace(description[description.Length - 1]))
                        spaceIfNeeded = " ";
                    string newString = description + spaceIfNeeded + genericString.Format(getStringFormula(1), diameter);
                    newString = newString + " " + grade;
                    // Case-insensitive, because the joined text is lower-cased before the search.
                    if (joinedWords.ToLower().Contains("(as)"))
                        newString = newString + " (As = " + genericString.Format("{0:Area}", area) + ")";

                    report.AddParagraph(newString);

                    isBolt = true;
                } catch (Exception) { }
            }

            return isBolt;
        }

        static bool IsProfile(JointDesignReport report, UnitFormattableString genericString, INodeStressAppModule NSAModule, int unitType, string description, List<Word> words)
        {
            // Treats the tokens as a profile only when exactly two are valid. Their parameter
            // values give the profile type and run name, and ProfType.existsInDatabase must return
            // 1; the paragraph then shows the run name. An exception or an unknown profile returns
            // false.
            bool isProfile = false;

            // Keep only words who have been validated
            Word[] validatedWords = Array.FindAll(words.ToArray(), delegate(Word d) { return (d.IsValid); });

            // Check if we have the same amount of string and value proper for profile
            if(validatedWords.Length == 2)
            {
                try
                {
                    string typeProfil = (string)Utils.getJointParameter(NSAModule.Joint, validatedWords[0].word, "");
                    string runName = (string)Utils.getJointParameter(NSAModule.Joint, validatedWords[1].word, "");

                    ProfType profType = new ProfType();
                    profType.createProfType(typeProfil, runName);

                    if (profType.existsInDatabase() == 1)
                    {
                        string spaceIfNeeded = string.Empty;
                        if (!char.IsWhiteSpace(description[description.Length - 1]))
                            spaceIfNeeded = " ";

                        report.AddParagraph(description + spaceIfNeeded + genericString.Format(getStringFormula(unitType), profType.getRunname()));

                        isProfile = true;
                    }
                } catch (Exception) { }
            }
            return isProfile;
        }

        /// <summary>
        /// Split the description format separating letter fron non letters in words to determine what to modify
        /// </summary>
        private static List<Word> GetWords(string input)
        {
            // Tokenizes a template. Letters, digits and underscores accumulate into a word. At a
            // separator, a word of three or more characters becomes a valid Word followed by the
            // separator as an invalid Word; a shorter word absorbs the separator and stays
            // invalid. For abc+de the result is abc (valid), + (invalid), de (valid): a word
            // ending at the last character is always marked valid. Input of length 0 or 1 returns
            // an empty list.
            string currentWord = string.Empty;
            List<Word> myWords = new List<Word>();

            for(int i = 0; i < input.Length - 1; i++)
            {
                // Letter or digit are added in the currentWord
                if(Char.IsLetterOrDigit(input[i]) || input[i] == '_')
                {
                    // We do not want to delete the sign 'x' when it separates two words
                    if(input[i] == 'x')
                    {
                        // A lower-case x followed by an upper-case letter acts as a separator:
                        // LENxWID yields LEN (valid), x (invalid), WID (valid).
                        if( IsUppercase(input[i + 1].ToString()) )
                            goto Done;
                    }

                    currentWord += input[i];
                    // When the second-to-last character extends a word, control jumps straight to
                    // the last-character handling below.
                    if (i == input.Length - 2)
                        goto LastChar;
                    continue;
                }

                Done:

                // If we are leaving a word, simply add it
                if (currentWord.Length > 0)
                {
                    // Words shorter than 3 characters are not validated
                    if (currentWord.Length < 3)
                    {
                        // In ab+cde the short word ab absorbs the separator and becomes the
                        // invalid token ab+.
                        myWords.Add(new Word(currentWord += input[i], false));
                    }
                    else
                    {
                        myWords.Add(new Word(currentWord, true));
                        myWords.Add(new Word(input[i].ToString(), false));
                    }

                    currentWord = string.Empty;
                }
                // Add the '_' '-' '+' and others
                else
                {
                    // Check if someword have been validated
                    if (myWords.Count > 0)
                    {
                        // Add the non validated string to the last word and keep the boolean result resulted in the logic algorithm
                        Word word = myWords[myWords.Count - 1];
                        // A separator with no open word is appended in place to the previous
                        // token's text, which changes the list entry because Word is a class. With
                        // no previous token the character is dropped.
                        word.word += input[i];
                    }
                }

                // Take care of the last character
                LastChar:
                if (i == input.Length - 2)
                {
                    // The last character joins the current word as a valid token if it is a letter
                    // or digit; an underscore does not count here. Otherwise any open word is
                    // closed as valid and the character is added as its own invalid token.
                    if (Char.IsLetterOrDigit(input[i + 1]))
                    {
                        myWords.Add(new Word(currentWord += input[i + 1], true));
                    }
                    else
                    {
                        if (currentWord.Length > 0)
                            myWords.Add(new Word(currentWord, true));

                        myWords.Add(new Word(input[i + 1].ToString(), false));
                    }
                }
            }

            return myWords;
        }

        /// <summary>
        /// True when the string contains any letter A to Z; GetWords calls it with a single
        /// character.
        /// </summary>
        private static bool IsUppercase(string str)
        {
            // Check validation for whole up character
            string pattern = @"[A-Z]";
            bool isMatch = false;
            try
            {
                Regex reg = new Regex(pattern);
                if (reg.IsMatch(str))
                {
                    isMatch = true;
                }
            }
            catch
            {
                isMatch = false;
            }
            return isMatch;
        }
    }
    #region Word class
    /// <summary>
    /// Token produced by GetWords: its text plus a flag marking it as a candidate parameter key.
    /// Both are settable because GetWords appends separators to the last token.
    /// </summary>
    public class Word
    {
        public string word { get; set; }
        public bool IsValid { get; set; }

        /// <summary>
        /// Class containing words and validation boolean to check if it has been already modified
        /// </summary>
        public Word(string s, bool isValid)
        {
            this.word = s;
            this.IsValid = isValid;
        }
    }
    #endregion // Word class
}
