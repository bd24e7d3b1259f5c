/*
 * Checks a single gusset-plate joint between a column (input object 0) and a diagonal (input
 * object 1), and writes a text report and a detailed report for the host. CheckJoint runs the
 * whole check. setDefaultValues loads the per-load-case diagonal forces and the materials, and
 * readFillerData gathers the joint parameters into one struct. The geometry routines then build
 * the gusset outline and the bolt patterns, and turn the diagonal force into column-side forces,
 * which they store in shared fields. The check methods then append one block per load case to the
 * same report. The remaining public members answer host queries and create or dispose the force
 * and settings dialogs.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DotNetRoots.DatabaseAccess;
using AstDocReport;

namespace EC3JointDesign
{

	/// <summary>
	/// COM-visible module driven by the host. Joint must be assigned before CheckJoint,
	/// GetLastReportFilename or any page method runs, because each of them reads m_joint directly.
	/// </summary>
	[Guid("C8C31C44-DCB5-4566-86A0-55A2BA700D6D"), ComVisible(true)]
	public class SingleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
	{
		/// <summary>
		/// Formatter behind GenericString. CheckJoint builds a new one for each run after
		/// setDefaultValues, so report text can only be formatted after that point in a check.
		/// </summary>
		private UnitFormattableString m_UnitFormattableString;
		/// <summary>
		/// Holds the input objects (index 0 is used as the column and index 1 as the diagonal) and
		/// the created parts, whose role names decide the plate materials.
		/// </summary>
		private StressModuleJoint m_joint;
		private DesignSystem m_DesignSystem;
		private TorsorsDlg m_TorsorsPage;
		private SimpleTorsorsDlg m_SimpleTorsorsPage;
		private SettingsDlg m_SettingsPage;
		/// <summary>
		/// Report and design options. The constructor gives them fixed starting values, and
		/// setDefaultValues replaces them from the module data stored on the joint, with global
		/// defaults as fallback.
		/// </summary>
		private eBoltThreadCondition m_BoltThreadCondition;
		private eDetailedReportFormat m_DetailedReportFormat;
		private eTextReportFormat m_ConclusionReportFormat;
		private eStandardEN m_StandardEN;
		private eDisplayOptions m_DisplayOptions;
		/// <summary>
		/// Value handed back to the host through RecalculateSimpleMaxTorsor. Nothing else in this
		/// class reads it.
		/// </summary>
		private int m_nRecalculateSimpleMaxTorsor;
		/// <summary>
		/// The column and diagonal materials come from the input objects. The plate and end-plate
		/// materials come from created parts during a check, or from the default plate material
		/// otherwise.
		/// </summary>
		private Material m_ColumnMaterial;
		private Material m_DiagonalMaterial;
		private Material m_PlateMaterial;
		private Material m_EndPlateMaterial;
		/// <summary>
		/// Gusset length along the column face, shared by several methods. The column-side geometry
		/// routines write it, and so does ComputeWeldData4Bracing, which runs inside the load-case
		/// loop (from checkWeldOnBracing, and from checkGusset when the pattern has no columns).
		/// Because that happens before the column-side weld checks read the value, call order
		/// decides which length they see.
		/// </summary>
		private double m_dGussetLengthAtColumn;
		/// <summary>
		/// Distance between the first and last intersections of the diagonal with the gusset's
		/// transverse line. It is set only when ComputeWeldData4Bracing finds at least two hits;
		/// otherwise it keeps its earlier value, which is 0.0 on a fresh instance.
		/// </summary>
		private double m_dDiagHeightAtGusset;
		/// <summary>
		/// One name per load case. After setDefaultValues, all six force arrays below have this
		/// array's length, and the loops over cases use it as the bound.
		/// </summary>
		private string[] m_sCaseName;
		/// <summary>
		/// Diagonal moment, axial force and shear per load case, filled by Utils.computeTheEfforts.
		/// The axial force m_dfN drives the bracing, gusset, bracing-bolt and diagonal-weld checks,
		/// and it is the source of the column-side values.
		/// </summary>
		private double[] m_dfM;
		private double[] m_dfN;
		private double[] m_dfV;
		/// <summary>
		/// Column-side moment, normal force and shear per case. The geometry routines derive them
		/// from m_dfN as Nc = N·sinθ, Vc = N·cosθ and Mc = Nc·lever arm/1000, where θ is the acute
		/// angle between the members.
		/// </summary>
		private double[] m_dfMc;
		private double[] m_dfNc;
		private double[] m_dfVc;
		/// <summary>
		/// Weld names and throat sizes for the report summary. Entries are added only while load
		/// case 0 is processed, so each weld appears once per check. Nothing in this class clears
		/// the list between CheckJoint calls on the same instance.
		/// </summary>
		private List<WeldInfo> m_WeldsThickness;

		/// <summary>
		/// Starts with metric units, threaded bolts, an RTF detailed report and a short text
		/// conclusion. One-element force arrays let members index case 0 before setDefaultValues
		/// resizes them to the real number of load cases.
		/// </summary>
		public SingleGussetDesign()
		{

			m_DesignSystem = DesignSystem.Metric;
			m_nRecalculateSimpleMaxTorsor = 0;
			m_BoltThreadCondition = eBoltThreadCondition.Threaded;
			m_DetailedReportFormat = eDetailedReportFormat.RTF;
			m_ConclusionReportFormat = eTextReportFormat.ShortTxt;
			m_StandardEN = eStandardEN.EN_10025;
			m_DisplayOptions = eDisplayOptions.edo_MATHML_FRACTION;

			m_dGussetLengthAtColumn = 0.0;
			m_dDiagHeightAtGusset = 0.0;
			m_dfMc = new double[1];
			m_dfNc = new double[1];
			m_dfVc = new double[1];
			m_dfM = new double[1];
			m_dfN = new double[1];
			m_dfV = new double[1];
			m_sCaseName = new string[1];
			m_WeldsThickness = new List<WeldInfo>();

		}

		/// <summary>
		/// Empty finalizer. The dialogs are released only by FreeUserPages and FreeUserTorsorsPage.
		/// </summary>
		~SingleGussetDesign()
		{

		}


		public StressModuleJoint Joint
		{
			get { return m_joint; }
			set { m_joint = value; }
		}

		public string ModuleName
		{
			get { return "EC3 Design"; }
		}

		/// <summary>
		/// Fixed text. Assignments from the host are accepted but ignored.
		/// </summary>
		public string Standard
		{
			get { return "Standard"; }
			set { }
		}

		public bool DesignEngineAvailable()
		{
			return true;
		}

		/// <summary>
		/// Export, import and presize return the zero status value, matching GetProcessingModes,
		/// which reports those modes as unavailable.
		/// </summary>
		public eJointStatus ExportJoint()
		{
			return 0;
		}

		/// <summary>
		/// Disposes the settings and force dialogs created by GetUserSettingsPages and
		/// GetUserPages. The fields are set to null, so a second call finds nothing to dispose.
		/// </summary>
		public void FreeUserPages()
		{
			if (m_SettingsPage != null)
			{
				m_SettingsPage.Dispose();
				m_SettingsPage = null;
			}


			if (m_TorsorsPage != null)
			{
				m_TorsorsPage.Dispose();
				m_TorsorsPage = null;
			}
		}

		/// <summary>
		/// Counterpart of GetUserTorsorsPage. It disposes the simple force dialog once and clears
		/// the field.
		/// </summary>
		public void FreeUserTorsorsPage()
		{
			if (m_SimpleTorsorsPage != null)
			{
				m_SimpleTorsorsPage.Dispose();
				m_SimpleTorsorsPage = null;
			}
		}

		public bool GetFeatureName(ref string FeatureName)
		{
			FeatureName = "JOINT_DESIGN_EC3";
			return true;
		}

		public void InvalidFeature(int reserved)
		{
		}

		/// <summary>
		/// Empty names tell the host there is no import or export file for this module.
		/// </summary>
		public string GetExportName()
		{
			return "";
		}

		public string GetImportName()
		{
			return "";
		}

		/// <summary>
		/// A quick report is the .txt file that CheckJoint writes. Otherwise the stored
		/// ReportFormat, falling back to the global default, picks .rtf for 0 and .html for any
		/// other value. The choice is also written to m_DetailedReportFormat, so later report
		/// generation follows it.
		/// </summary>
		public string GetLastReportFilename(bool bQuickReportFilename)
		{
			if (bQuickReportFilename)
			{
				return m_joint.GetModuleOutputFileName(this) + ".txt";
			}

			int nFormat = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			if (nFormat == 0)
			{
				m_DetailedReportFormat = eDetailedReportFormat.RTF;
				return m_joint.GetModuleOutputFileName(this) + ".rtf";
			}

			m_DetailedReportFormat = eDetailedReportFormat.HTML;
			return m_joint.GetModuleOutputFileName(this) + ".html";
		}

		/// <summary>
		/// Only the check mode and the use of load cases are offered. Presize, import and export
		/// stay off.
		/// </summary>
		public void GetProcessingModes(out bool bCheckAvailable, out bool bPresizeAvailable, out bool bImportAvailable,
				out bool bExportAvailable, out bool bUseLoadCasesAvailable)
		{
			bCheckAvailable = true;
			bPresizeAvailable = false;
			bImportAvailable = false;
			bExportAvailable = false;
			bUseLoadCasesAvailable = true;
		}

		/// <summary>
		/// Creates a new force dialog on each call, links it back to this module, and gives the
		/// host page the dialog's window handle narrowed to a 32-bit integer. FreeUserPages
		/// disposes it.
		/// </summary>
		public void GetUserPages(RulePageArray pagesRet, PropertySheetData pPropSheetData)
		{
			m_TorsorsPage = new TorsorsDlg(false, false);
			m_TorsorsPage.setJoint(this);
			RulePage pPage = m_joint.CreateRulePage();
			pPage.title = 88136;
			pPage.hWnd = m_TorsorsPage.Handle.ToInt32();
			pagesRet.Add(pPage);
		}

		/// <summary>
		/// Same pattern for the settings dialog. The sheet prompt and the page title take the same
		/// resource id.
		/// </summary>
		public void GetUserSettingsPages(RulePageArray pagesSettingsRet, PropertySheetData pPropSheetData)
		{
			pPropSheetData.SheetPrompt = 88140;
			m_SettingsPage = new SettingsDlg();
			m_SettingsPage.setJoint(this);
			RulePage pPage = m_joint.CreateRulePage();
			pPage.title = 88140;
			pPage.hWnd = m_SettingsPage.Handle.ToInt32();
			pagesSettingsRet.Add(pPage);
		}

		/// <summary>
		/// The host supplies the page object here, and only its window handle is filled from a new
		/// simple force dialog.
		/// </summary>
		public void GetUserTorsorsPage(RulePage pageRet)
		{
			m_SimpleTorsorsPage = new SimpleTorsorsDlg(false);
			m_SimpleTorsorsPage.setJoint(this);
			pageRet.hWnd = m_SimpleTorsorsPage.Handle.ToInt32();
		}

		public eJointStatus ImportJoint()
		{
			return 0;
		}

		public eJointStatus PresizeJoint()
		{
			return 0;
		}

		/// <summary>
		/// Full check of one joint. It loads forces and parameters, derives the geometry and the
		/// column-side forces, checks each load case in turn, and writes the text and detailed
		/// reports to files named by the host.
		/// </summary>
		public eJointStatus CheckJoint()
		{
			// With fewer than two input objects, the method returns the zero status value and
			// writes no report. Otherwise the status starts at OK, and each check ORs its result
			// in, so a warning raised in any case or check stays set to the end.
			eJointStatus nJointStatus = 0;

			// Verify the number of objects associated with this joint
			if (m_joint.InputObjects.Count < 2)
				return nJointStatus;

			nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			// Report values are formatted in the joint's own units.
			JointDesignReport Report = new JointDesignReport(new UnitsManager(m_joint.Units));
			Report.Name = Prompts.Instance["SingleGusset_ReportTitle"];
			bool bShowLoadCaseName = false;
			// Must run before any geometry or check. It loads the per-case forces, resizes the
			// column-side arrays, and sets the materials that the checks read.
			setDefaultValues(true, out bShowLoadCaseName);
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

			// Adds Connection Details
			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["SingleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);

			// Parts whose numbers match these two setting values are left out of the
			// connected-elements list in the report.
			List<string> lstPartNumToIgnore = new List<string>();
			lstPartNumToIgnore.Add(AstCrtlDb.Instance.readUPS_PRP(40102));
			lstPartNumToIgnore.Add(AstCrtlDb.Instance.readUPS_PRP(81385));
			EC3Utils.addConnectedElements(Report, m_joint, m_UnitFormattableString, lstPartNumToIgnore);
			EC3Utils.addForcesAtEdges();
			// Lists the diagonal forces of every load case before the per-case checks start.
			EC3Utils.addLoadingCases(Report, m_UnitFormattableString, m_dfM, m_dfN, m_dfV, m_sCaseName);
			EC3Utils.addJointDescription(Report, this, m_UnitFormattableString);
			EC3Utils.addJointDetailPictures(Report, m_joint, this, m_DetailedReportFormat, "EC3SingleGusset_NSAModule");


			// Get the connection properties
			JointFillerData fillerData = new JointFillerData();
			// All joint parameters are read once here. The helpers receive the struct by value, so
			// they cannot change it for one another.
			readFillerData(ref fillerData);

			// Get Bolt Pattern On Bracing
			RectangularBoltPattern BoltPatternOnBracing;
			// Placeholders with no rows and no columns. They are replaced only on the geometry
			// paths below, and only the checks tied to those connection kinds use them.
			RectangularBoltPattern BoltPatternOnColumn = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);
			RectangularBoltPattern BoltPatternOnEndPlate = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);
			// Bracing bolt pattern built from the GD* parameters. It has no rows when either count
			// is zero, and the later tests read that as a welded diagonal.
			getBoltPattern(fillerData, out BoltPatternOnBracing);

			double dLeftOffset = 0.0;
			double dRightOffset = 0.0;
			double dLeftOffsetForPlate = 0.0;
			double dRightOffsetForPlate = 0.0;
			bool bIsEccentric = false;
			// Bolted column connections (types 2 and 3), or an end plate of kind 2, take the
			// bolted geometry path. All other combinations take the welded path, which also moves
			// the edge mid-point for end-plate height offsets.
			if (fillerData.nBGConnectionType == 2 || fillerData.nBGConnectionType == 3 || fillerData.nCreateEndPlatePg9 == 2)
			{
				getBoltPatternOnColumn_BoltedConnection(fillerData, BoltPatternOnBracing, out BoltPatternOnColumn, out dLeftOffset, out dRightOffset, out bIsEccentric);
				// With an end plate, this runs after the bolted-connection call and overwrites
				// bIsEccentric, m_dfMc, m_dfNc, m_dfVc and m_dGussetLengthAtColumn. The end plate
				// geometry therefore sets the values the later checks use.
				if (fillerData.nCreateEndPlatePg9 != (int)eCreateEndPlate.NoEndPlate)
					getBoltPatternOnColumn_EndPlateConnection(fillerData, BoltPatternOnBracing, out BoltPatternOnEndPlate, out dLeftOffsetForPlate, out dRightOffsetForPlate, out bIsEccentric);
			}
			else
			{
				// Sets the column-side forces, the eccentricity flag and the gusset length when no
				// column bolts are present.
				computeForcesForWeldedConnection(fillerData, BoltPatternOnBracing, out bIsEccentric);
			}

			// Each load case gets its own heading, and every check below indexes the per-case
			// force arrays with i.
			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				Report.AddLoadCase(GenericString.Format(Prompts.Instance["LoadingCaseName"], m_sCaseName[i]));

				// Bracing bolts are checked only when there is no diagonal weld and the pattern
				// has both rows and columns. A non-zero weld location selects the diagonal weld
				// check instead.
				if (fillerData.nWeldLocationDiagonalGusset == 0 && BoltPatternOnBracing.nv != 0 && BoltPatternOnBracing.nh != 0)
					nJointStatus |= checkBolts(Report, BoltPatternOnBracing, fillerData, i);
				else if (fillerData.nWeldLocationDiagonalGusset != 0)
					nJointStatus |= checkWeldOnBracing(Report, BoltPatternOnBracing, fillerData, i);

				// With neither bolts nor a diagonal weld, only the chapter heading is added, so
				// the bracing and gusset checks still appear under it.
				if (BoltPatternOnBracing.nv == 0 && BoltPatternOnBracing.nh == 0 && fillerData.nWeldLocationDiagonalGusset == 0)
					Report.AddChapter(Prompts.Instance["JCheck_BracingGussetConnection"]);

				nJointStatus |= checkBracing(Report, BoltPatternOnBracing, fillerData, i);
				nJointStatus |= checkGusset(Report, BoltPatternOnBracing, fillerData, i);

				// End plate kind 2 is bolted to the column and kind 1 is welded to it. Without an
				// end plate, connection types above 1 bolt the gusset straight to the column, and
				// the gusset is also checked in shear at that edge.
				if (fillerData.nCreateEndPlatePg9 == 2)
				{
					Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EP"]);
					addColumnForcesValues(Report, i);
					nJointStatus |= checkBoltsOnEndPlate(Report, BoltPatternOnEndPlate, fillerData, dLeftOffsetForPlate, dRightOffsetForPlate, i);
					nJointStatus |= checkEndPlate(Report, BoltPatternOnEndPlate, fillerData, i, bIsEccentric);
				}
				else if (fillerData.nCreateEndPlatePg9 == 1)
				{
					Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_EPWeld"]);
					addColumnForcesValues(Report, i);
					nJointStatus |= checkWeldOnEndPlate(Report, fillerData, i);
				}
				else if (fillerData.nBGConnectionType > 1)
				{
					Report.AddChapter(Prompts.Instance["JCheck_ColumnGussConnection_Bolted"]);
					addColumnForcesValues(Report, i);
					nJointStatus |= checkBoltsOnColumn(Report, BoltPatternOnColumn, fillerData, dLeftOffset, dRightOffset, i);
					nJointStatus |= checkGussetAtColumn(Report, BoltPatternOnColumn, fillerData, i);
				}

				// Types 1 and 3 also weld the gusset edge to the column or end plate. This weld is
				// checked in addition to any bolts.
				if (fillerData.nBGConnectionType == 1 || fillerData.nBGConnectionType == 3)
					nJointStatus |= checkWeldOnGusset(Report, fillerData, i);
			}

			// Capacity data for the host is taken from the finished report before the closing
			// sections are added.
			Utils.SetParametersConnectionCapacity(m_joint, this, Report);

			// The weld summary, the conclusion and the formula display settings are added once,
			// after all load cases.
			EC3Utils.addWeldsThickness(Report, m_UnitFormattableString, m_WeldsThickness);
			EC3Utils.addConclusion(Report, nJointStatus);
			Report.SetDisplayFormula(m_DisplayOptions);

			Report.SetSupportMathMl(true);
			Report.SetSupportGreekLetters(true);
			// CompleteTxt writes the conclusion report and any other value writes the short
			// report. Both go to the same .txt name that GetLastReportFilename returns for a quick
			// report.
			if (m_ConclusionReportFormat == eTextReportFormat.CompleteTxt)
			{
				Report.GenerateConclusionReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}
			else
			{
				Report.GenerateShortReport(m_joint.GetModuleOutputFileName(this) + ".txt");
			}

			// The detailed report is RTF or HTML, matching the extension that
			// GetLastReportFilename picks from the same format value.
			if (m_DetailedReportFormat == eDetailedReportFormat.RTF)
			{
				Report.GenerateDetailedRTFReport(m_joint.GetModuleOutputFileName(this) + ".rtf");
			}
			else
			{
				Report.GenerateDetailedReport(m_joint.GetModuleOutputFileName(this) + ".html");
			}

			return nJointStatus;
		}


		/// <summary>
		/// For "Simple Max" load cases specify how often those cases should be recalculated
		/// 0 - every time GetJointNSAModuleLoadingCases called for module
		/// 1 - after first call of GetJointNSAModuleLoadingCases for module
		/// 2 - once for each user loading case - GetJointNSAModuleLoadingCases called for module
		/// </summary>
		public int RecalculateSimpleMaxTorsor
		{
			get { return m_nRecalculateSimpleMaxTorsor; }
			set { m_nRecalculateSimpleMaxTorsor = value; }
		}


		/// <param name="pUsedParams">Array of BSTRs of ParamNames used by the module
		/// Example:
		/// pUsedParams := ("Torsors","FlangeThickness","PlateBoltDist","WidthMultiplier")
		/// GetUsedParameters := S_OK
		/// Returns ("WidthMultiplier", "FlangeThickness")
		/// </param>
		/// <remarks>This functionality is used by GetJointObjectsPotentialValues()</remarks>
		public void GetUsedParameters(ref System.Array pUsedParams)
		{
			// Names of every joint parameter this module declares as used. The caller's array is
			// replaced by this new one.
			string[] sArray = new string[]{"PlateThickness",
				"DistBtwBeams",
				"Chamfer",
				"GussetPlCentered",
				"GDDiameter",
				"GDNoLines",
				"GDNoColumns",
				"DistBoltDiag",
				"IntermedDistLines",
				"DistBoltGusset",
				"EdgeDist",
				"IntermedDistCols",
				"Projection1",
				"Projection2",
				"Projection3",
				"DiagGussetWeldLocation",
				"BeamGussetWeldTh",
				"DiagGussetWeldTh",
				"WeldLength",
				"Thickness",
				"Stiffener",
				"CreateEndPlatePg9",
				"WidthLayoutPg9",
				"WidthPg9",
				"WidthOffset1Pg9",
				"WidthOffset2Pg9",
				"HeightLayoutPg9",
				"HeightPg9",
				"HeightOffset1Pg9",
				"HeightOffset2Pg9",
				"BoltLayout",
				"BoltsOnGaugeLine",
				"Gauge",
				"EdgeDistance1",
				"EdgeDistance2",
				"Offset1",
				"NumberOfBolts_New",
				"IntermediateDistance",
				"EdgeDistance3",
				"EdgeDistance4",
				"Offset2",
				"BoltsDiameter",
				"SlottedParts",
				"SlotDirection",
				"SlotOffset",
				"SlotLength",
				"BGConnectionType",
				"BGDiameter",
				"BoltsInGroup1Along",
				"Dist4Gr1",
				"BoltsInGroup2Along",
				"Dist4Gr2",
				"BoltsPositionAlong",
				"DistBtwGroups",
				"DistGussetBoltAlong",
				"CreateBoltsInside",
				"Trusquinage",
				"NoBoltsAcross",
				"DistBtwBoltsAcross",
				"DistGussetBoltAcross"};

			pUsedParams = sArray;
		}

		/// <summary>
		/// Gusset plate check under the diagonal axial force for one case. Geometry, the distance
		/// between members, the weld length and, in compression, the buckling data are set on the
		/// inspector before Check runs.
		/// </summary>
		private eJointStatus checkGusset(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			GussetStrengthCheck GussetInspector = new GussetStrengthCheck(EC3Joints.SingleGusset,
				eCheckType.kOnGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				BoltPattern,
				m_PlateMaterial,
				fillerData.dPlateThickness);

			// A double gusset counts as two identical plates and shares the force.
			GussetInspector.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered == (int)eGussetPlCentering.GP_CENTERED_DOUBLE) ? 2 : 1;
			bool bRotated;
			// When the diagonal is rotated against the column, its width instead of its height is
			// the depth at the gusset.
			Utils.isMainBeamRotated(m_joint.InputObjects[1], m_joint.InputObjects[0], out bRotated, true);

			// get the height between origin and Point A
			if (bRotated)
			{
				GussetInspector.BracingHeightAtGusset = Utils.getGeometricalData(m_joint.InputObjects[1], eProfCommonData.kcommWidth);
			}
			else
			{
				GussetInspector.BracingHeightAtGusset = Utils.getGeometricalData(m_joint.InputObjects[1], eProfCommonData.kcommHeight);
			}


			// Face plane of the column toward the diagonal, and the diagonal's axis direction
			// taken from a point on that face.
			IPlane plBeamFace;
			Utils.getBeamFacePlane(m_joint.InputObjects[0], m_joint.InputObjects[1], out plBeamFace);
			IVector3d direction;
			Utils.getAxisDirWithRefPoint(plBeamFace.PointOnPlane, m_joint.InputObjects[1], out direction);

			double angle = plBeamFace.Normal.GetAngle(direction);

			// The angle from the face normal to the diagonal axis is turned into the angle between
			// the members. For example, an axis 30° off the normal gives 60°.
			double angleBtwBeams = (Math.PI / 2) - angle;
			double dist = fillerData.dDistBtwBeams;

			// correction of the distance if the gusset has an endplate
			if (fillerData.nCreateEndPlatePg9 != 0)
			{
				// An end plate takes up part of the gap between the members, so its thickness is
				// removed first.
				dist -= fillerData.dThicknessPg9;
			}
			// Distance along the diagonal axis to the gusset origin: the gap over sin plus half
			// the depth over tan. For example, a gap of 20, a depth of 200 and an angle of 60°
			// give 20/0.866 + 200/3.464 ≈ 23.1 + 57.7 = 80.8.
			GussetInspector.DistBtwMembers = (dist) / Math.Sin(angleBtwBeams) + GussetInspector.BracingHeightAtGusset / (2 * Math.Tan(angleBtwBeams));

			double dWeldLengthTop = 0, dWeldLengthBottom = 0, dEdgeDistTop = 0, dEdgeDistBottom = 0;
			// Weld data are computed here only when the bracing pattern has no columns. The
			// inspector then gets the mean of the top and bottom weld lengths.
			if (BoltPattern.nh == 0 || BoltPattern.nh == 0)
			{
				ComputeWeldData4Bracing(fillerData, BoltPattern, out dWeldLengthTop, out dWeldLengthBottom, out dEdgeDistTop, out dEdgeDistBottom);
				GussetInspector.WeldLength = (dWeldLengthTop + dWeldLengthBottom) / 2;
			}

			IPoint3d ptOrig;
			IVector3d vDir;
			IVector3d xAxis;
			double distanceOblong;
			// Gusset outline, origin and axes, shared by both buckling-height passes below.
			IAugPolygon3d poly = CalculateGussetPoly(fillerData, out ptOrig, out xAxis, out vDir, out distanceOblong);

			double dbh;
			// The first pass, with bForCompressionBuckling false, may set UseCalculatedHeight and
			// BucklingHeight on the inspector, and its return value is dropped. The second pass
			// gives the height used for the gyration radius.
			CalculateBuckingHeight(fillerData, BoltPattern, ref GussetInspector, ptOrig, vDir, xAxis, distanceOblong, poly, false);
			dbh = CalculateBuckingHeight(fillerData, BoltPattern, ref GussetInspector, ptOrig, vDir, xAxis, distanceOblong, poly, true);

			// Buckling data are prepared only for compression. An axial force below −1e-6 counts
			// as compressive, so values within that tolerance of zero skip this block.
			if (m_dfN[nTorsorsIndex] < -1.0E-6)
			{
				double dWidth1 = 0.0, dWidth2 = 0.0;
				getStiffenerWidth(fillerData, out dWidth1, out dWidth2);
				bool bRotated2 = false;
				// When the column is rotated relative to the diagonal, the column flange thickness
				// is subtracted from each stiffener width, and no width goes below zero.
				Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bRotated2, true);
				double D;
				if (bRotated2)
				{
					D = m_joint.InputObjects[0].getProfType().getGeometricalData(eProfCommonData.kcommflangethickness);
					dWidth1 = Math.Max(0.0, dWidth1 - D);
					dWidth2 = Math.Max(0.0, dWidth2 - D);
				}

				double buckingDimension;
				// Radius of gyration of the plate, plus any stiffeners, over buckling height dbh.
				// The matching buckling area is returned through the out parameter.
				GussetInspector.GyrationRadius = Utils.getGyrationRadiusAndBucklingArea(dbh,
																						fillerData.dPlateThickness,
																						dWidth1,
																						dWidth2,
																						fillerData.dStiffThickness,
																						out buckingDimension);

				GussetInspector.BucklingArea = buckingDimension;
			}

			// Check returns zero when the gusset passes. Any other value becomes a warning.
			nJointStatus = (GussetInspector.Check(m_dfN[nTorsorsIndex]) == 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;

			return nJointStatus;
		}

		/// <summary>
		/// Buckling height of the gusset as the width over which the bolt or weld force spreads. It
		/// also returns the spread past each outer bolt (dTangentDist) and the span between the
		/// outer bolt columns.
		/// </summary>
		private double getBucklingHeight(JointFillerData fillerData, RectangularBoltPattern BoltPattern, double dDistBtwBeams, double dWeldLength,
										double BracingHeightAtGusset, out double dTangentDist, out double dDistBtwBolts)
		{
			// Without a stiffener, the force spreads at 30° from the bolt group. For example, 3
			// columns at pitch 60 give a span of 120; a gap of 20 and inner rows summing to 70
			// then give a tangent distance of 0.577·(10+70) ≈ 46.2 and a height of 120 + 92.4 =
			// 212.4.
			dDistBtwBolts = 0;
			if (fillerData.nStiffener == (int)eStiffener.STIFF_NO)
			{
				// Span between the outer bolt columns: (length − 2) inner spacings, all taken
				// equal to IntermedDistCols[1]. A single column gives 0.
				dDistBtwBolts = BoltPattern.IntermedDistCols.Length > 2 ? ((BoltPattern.IntermedDistCols.Length - 2) * BoltPattern.IntermedDistCols[1]) : 0;

				double dDistBtwFirstRow = 0;
				if (BoltPattern.nh != 0 && BoltPattern.nv != 0)
				{
					// Only the inner row distances are summed. The first and last entries are end
					// distances, not pitches.
					for (int r = 1; r < BoltPattern.IntermedDistRows.Length - 1; r++)
						dDistBtwFirstRow += BoltPattern.IntermedDistRows[r];
				}
				else
				{
					// For a welded diagonal, the weld length replaces the row span, the bracing
					// depth replaces the bolt span, and the gap is dropped.
					dDistBtwFirstRow = dWeldLength;
					dDistBtwBolts = BracingHeightAtGusset;
					dDistBtwBeams = 0;
				}

				dTangentDist = Math.Tan((30 * Math.PI) / 180) * (dDistBtwBeams / 2.0 + dDistBtwFirstRow);
				return dDistBtwBolts + (2 * Math.Tan((30 * Math.PI) / 180) * ((dDistBtwBeams / 2.0) + dDistBtwFirstRow));
			}
			else
			{
				// With a stiffener, the height depends only on the plate's Fy and the stiffener
				// thickness t: 30·sqrt(235/(1000·Fy)) + t, and half the first term plus t for the
				// tangent distance. When 1000·Fy equals 235 this gives 30 + t and 15 + t.
				dTangentDist = 15 * Math.Sqrt(235 / (1000 * m_PlateMaterial.Fy)) + fillerData.dStiffThickness;
				return 30 * Math.Sqrt(235 / (1000 * m_PlateMaterial.Fy)) + fillerData.dStiffThickness;
			}
		}

		/// <summary>
		/// Checks the diagonal member itself under the case's axial force, with section data chosen
		/// by how the diagonal is rotated at the gusset.
		/// </summary>
		private eJointStatus checkBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			bool bRotated;
			Utils.isMainBeamRotated(m_joint.InputObjects[1], m_joint.InputObjects[0], out bRotated, true);

			ProfileData pfData = new ProfileData(m_joint.InputObjects[1]);
			BracingStrengthCheck BracingInspector = new BracingStrengthCheck(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				BoltPattern,
				pfData,
				m_DiagonalMaterial);

			// Every input object except the column counts as an identical diagonal connected to
			// this gusset.
			BracingInspector.NumberOfIdenticalConnObjs = (int)m_joint.InputObjects.Count - 1;

			if (bRotated)
			{
				// A rotated diagonal uses flange thickness and width; otherwise web thickness and
				// height.
				BracingInspector.BracingThicknessAtGusset = pfData.tf;
				BracingInspector.BracingHeightAtGusset = pfData.W;
			}
			else
			{
				BracingInspector.BracingThicknessAtGusset = pfData.tw;
				BracingInspector.BracingHeightAtGusset = pfData.H;
			}

			nJointStatus = (BracingInspector.Check(m_dfN[nTorsorsIndex]) == 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;
			return nJointStatus;
		}

		/// <summary>
		/// Checks the bolts that fix the gusset straight to the column web. It uses the plate and
		/// web thicknesses with their ultimate strengths and the absolute column-side forces of one
		/// case.
		/// </summary>
		private eJointStatus checkBoltsOnColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern,
										  JointFillerData fillerData, double dLeftOffset, double dRightOffset, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			double[] dPlatesThickness = new double[2];
			double[] dPlatesUltimateResistance = new double[2];

			double dRowsHeightSum = 0.0;
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
				dRowsHeightSum += BoltPattern.IntermedDistRows[i];

			dPlatesThickness[0] = fillerData.dPlateThickness;
			dPlatesThickness[1] = m_joint.InputObjects[0].getProfType().getGeometricalData(eProfCommonData.kcommwebthickness);
			dPlatesUltimateResistance[0] = m_PlateMaterial.Fu;
			dPlatesUltimateResistance[1] = m_ColumnMaterial.Fu;

			BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				BoltPattern,
				dPlatesThickness,
				dPlatesUltimateResistance);

			// Ply 0 (the gusset) has no horizontal offset. Ply 1 (the column) takes the left
			// offset worked out when the column bolt pattern was built.
			BoltInspector.BoltHorizontalLeftOffset[0] = 0.0;
			BoltInspector.BoltHorizontalLeftOffset[1] = dLeftOffset;

			BoltInspector.ThreadCondition = m_BoltThreadCondition;
			BoltInspector.BoltStandard = fillerData.sBGBoltsStandard;
			BoltInspector.BoltMaterial = fillerData.sBGBoltsMaterial;
			BoltInspector.NumberOfIdenticalConnObjs = 1;
			// Gusset position code for the inspector. This class uses 0 for bracing bolts, 1 for
			// gusset-to-column bolts and 2 for end-plate bolts.
			BoltInspector.BoltPositionForGussetJoints = 1;
			BoltInspector.StandardEN = m_StandardEN;

			nJointStatus = (BoltInspector.Check(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex]))
						== 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;

			return nJointStatus;
		}

		/// <summary>
		/// Checks the end-plate bolts into the column. The plies are the end plate and the column
		/// web or flange, chosen by rotation. The offsets describe how far the plate reaches past
		/// the column edges.
		/// </summary>
		private eJointStatus checkBoltsOnEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern,
											JointFillerData fillerData, double dLeftOffset, double dRightOffset, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			double[] dPlatesThickness = new double[2];
			double[] dPlatesUltimateResistance = new double[2];

			// The thickness of the endPlate
			dPlatesThickness[0] = fillerData.dThicknessPg9;

			bool bRotated;
			Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bRotated, true);
			if (bRotated)
				dPlatesThickness[1] = m_joint.InputObjects[0].getProfType().getGeometricalData(eProfCommonData.kcommwebthickness);
			else
				dPlatesThickness[1] = m_joint.InputObjects[0].getProfType().getGeometricalData(eProfCommonData.kcommflangethickness);



			dPlatesUltimateResistance[0] = m_EndPlateMaterial.Fu;
			dPlatesUltimateResistance[1] = m_ColumnMaterial.Fu;

			BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				BoltPattern,
				dPlatesThickness,
				dPlatesUltimateResistance);

			BoltInspector.BoltHorizontalLeftOffset[1] = dLeftOffset;
			BoltInspector.BoltHorizontalRightOffset[1] = dRightOffset;
			BoltInspector.BoltVerticalTopOffset[1] = Double.MaxValue;
			BoltInspector.BoltVerticalTopOffset[2] = BoltPattern.evT;
			BoltInspector.BoltVerticalBottomOffset[1] = Double.MaxValue;
			BoltInspector.BoltVerticalBottomOffset[2] = BoltPattern.evB;

			BoltInspector.ThreadCondition = m_BoltThreadCondition;
			BoltInspector.BoltStandard = fillerData.sBoltsStandard;
			BoltInspector.BoltMaterial = fillerData.sBoltsMaterial;

			// nSlottedParts 2 or 3 slots the plate ply, and 1 or 3 the column ply, so 3 slots
			// both. This matches the hole layout built for the end-plate pattern.
			if (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)
			{
				BoltInspector.SlottedHoles = fillerData.nSlottedParts;
				BoltInspector.SlottedDirection = fillerData.nSlotDirection;
			}
			else
			{
				BoltInspector.SlottedHoles = 0;
				BoltInspector.SlottedDirection = 0;
			}

			if (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)
			{
				BoltInspector.SlottedHolesOnMain = fillerData.nSlottedParts;
				BoltInspector.SlottedDirectionOnMain = fillerData.nSlotDirection;
			}
			else
			{
				BoltInspector.SlottedHolesOnMain = 0;
				BoltInspector.SlottedDirectionOnMain = 0;
			}

			BoltInspector.BoltCheckingOnMain = true;
			BoltInspector.BoltPositionForGussetJoints = 2;
			BoltInspector.StandardEN = m_StandardEN;

			// The moment is passed as zero here, because combined tension and shear with the
			// moment is checked separately below.
			nJointStatus = (BoltInspector.Check(0, Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex]))
			== 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;


			// The shear-and-tension interaction runs only when the column-side normal force is
			// positive. A zero or negative Nc skips it.
			if (m_dfNc[nTorsorsIndex] > 0)
				nJointStatus |= ((BoltInspector.BoltShearAndTensionVerification(m_dfNc[nTorsorsIndex], m_dfVc[nTorsorsIndex], Math.Abs(m_dfMc[nTorsorsIndex])))
				== 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;

			return nJointStatus;
		}

		/// <summary>
		/// Shear checks of the gusset along its bolted column edge. The first runs in the cross
		/// direction with |Nc|; the second runs along the row height with |Vc| and treats the case
		/// as eccentric.
		/// </summary>
		private eJointStatus checkGussetAtColumn(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			double dRowsHeight = 0.0;
			double dColumnsWidth = 0.0;
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
				dRowsHeight += BoltPattern.IntermedDistRows[i];

			for (int i = 0; i < BoltPattern.IntermedDistCols.Length; i++)
				dColumnsWidth += BoltPattern.IntermedDistCols[i];

			ShearVerification ShearInspector = new ShearVerification(EC3Joints.SingleGusset,
																	 new UnitsManager(m_joint.Units),
																	 Report,
																	 m_DesignSystem,
																	 BoltPattern,
																	 dColumnsWidth, // The dimension of the gusset plate is not important here. It is only use to verify the shear area
																	 fillerData.dPlateThickness,
																	 m_PlateMaterial);

			ShearInspector.NumberOfIdenticalConnObjs = 1;
			ShearInspector.ShearCheckingOnMain = true;

			nJointStatus = (ShearInspector.CheckOnOtherDir(Math.Abs(m_dfNc[nTorsorsIndex])) == 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;

			// The object height is set only after the first check, so only the second check uses
			// the row span, with ShearCheckingOnMain switched off.
			ShearInspector.ObjectHeight = dRowsHeight;
			ShearInspector.ShearCheckingOnMain = false;
			ShearInspector.IsEccentric = true;
			nJointStatus |= (ShearInspector.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;

			return nJointStatus;
		}

		/// <summary>
		/// Shear check of the end plate over the total row height of its bolt pattern, with
		/// eccentricity taken from the end-plate geometry routine.
		/// </summary>
		private eJointStatus checkEndPlate(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, bool bIsEccentric)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			double dRowsHeight = 0.0;
			for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
				dRowsHeight += BoltPattern.IntermedDistRows[i];

			ShearVerification ShearInspector = new ShearVerification(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				BoltPattern,
				dRowsHeight,
				fillerData.dThicknessPg9,
				m_EndPlateMaterial);

			ShearInspector.NumberOfIdenticalConnObjs = 1;
			ShearInspector.IsEccentric = bIsEccentric;
			nJointStatus = (ShearInspector.Check(Math.Abs(m_dfVc[nTorsorsIndex])) == 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;
			return nJointStatus;
		}

		/// <summary>
		/// Checks the bolts between the diagonal and the gusset under |N| only. The diagonal ply
		/// thickness depends on the profile type and on rotation.
		/// </summary>
		private eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			double[] dPlatesThickness = new double[2];
			double[] dPlatesUltimateResistance = new double[2];
			dPlatesThickness[0] = fillerData.dPlateThickness;

			bool bRotated;
			Utils.isMainBeamRotated(m_joint.InputObjects[1], m_joint.InputObjects[0], out bRotated, true);

			// For a profile of type "F", the width or height is used as the ply thickness. Other
			// profiles use the web or flange thickness, chosen by rotation.
			if (!bRotated)
			{
				if (Utils.getBeamType(m_joint.InputObjects[1]) == "F")
					dPlatesThickness[1] = m_joint.InputObjects[1].getProfType().getGeometricalData(eProfCommonData.kcommWidth);
				else
					dPlatesThickness[1] = m_joint.InputObjects[1].getProfType().getGeometricalData(eProfCommonData.kcommwebthickness);
			}
			else
			{
				if (Utils.getBeamType(m_joint.InputObjects[1]) == "F")
					dPlatesThickness[1] = m_joint.InputObjects[1].getProfType().getGeometricalData(eProfCommonData.kcommHeight);
				else
					dPlatesThickness[1] = m_joint.InputObjects[1].getProfType().getGeometricalData(eProfCommonData.kcommflangethickness);
			}

			dPlatesUltimateResistance[0] = m_PlateMaterial.Fu;
			dPlatesUltimateResistance[1] = m_DiagonalMaterial.Fu;

			BoltStrengthCheck BoltInspector = new BoltStrengthCheck(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				BoltPattern,
				dPlatesThickness,
				dPlatesUltimateResistance);

			// Number of shear planes: one per diagonal beyond the column, with at least two for a
			// double gusset. For example, two input objects and a double gusset give max(1, 2) =
			// 2.
			BoltInspector.NumberOfShearPlanes = Math.Max((int)m_joint.InputObjects.Count - 1, (fillerData.nGussetPlCentered == (int)eGussetPlCentering.GP_CENTERED_DOUBLE) ? 2 : 1);
			BoltInspector.ThreadCondition = m_BoltThreadCondition;
			BoltInspector.BoltStandard = fillerData.sGDBoltsStandard;
			BoltInspector.BoltMaterial = fillerData.sGDBoltsMaterial;
			BoltInspector.BoltCheckingOnMain = true;
			if (Utils.getBeamType(m_joint.InputObjects[1]) == "F")
			{
				BoltInspector.SecBeamFlange = 0;
				BoltInspector.BeamWebThickness = m_joint.InputObjects[1].getProfType().getGeometricalData(eProfCommonData.kcommWidth);
			}
			else
			{
				BoltInspector.SecBeamFlange = m_joint.InputObjects[1].getProfType().getGeometricalData(eProfCommonData.kcommflangethickness);
				BoltInspector.BeamWebThickness = m_joint.InputObjects[1].getProfType().getGeometricalData(eProfCommonData.kcommwebthickness);
			}

			// Total plate thickness on the gusset side doubles for a double gusset. For example,
			// 10 mm plates give 20.
			BoltInspector.TiSum_OnPlate = ((fillerData.nGussetPlCentered == (int)eGussetPlCentering.GP_CENTERED_DOUBLE) ? 2 : 1) * fillerData.dPlateThickness;

			string strBeamType = Utils.getBeamType(m_joint.InputObjects[1]);
			// Profiles of type "H" or "O" contribute two walls to the thickness on the beam side.
			// All other profiles contribute one.
			if (strBeamType == "H" || strBeamType == "O")
				BoltInspector.TiSum_OnBeam = 2.0 * dPlatesThickness[1];
			else
				BoltInspector.TiSum_OnBeam = dPlatesThickness[1];



			BoltInspector.BoltPositionForGussetJoints = 0;
			BoltInspector.StandardEN = m_StandardEN;

			nJointStatus = (BoltInspector.Check(0, Math.Abs(m_dfN[nTorsorsIndex]), 0) == 0) ? eJointStatus.CEJ_JOINTSTATUS_OK : eJointStatus.CEJ_JOINTSTATUS_WARNING;

			return nJointStatus;
		}

		/// <summary>
		/// Welds between a welded end plate and the column. A top-and-bottom pair across the plate
		/// width carries the moment and normal force, and a side pair along the plate height
		/// carries the shear.
		/// </summary>
		private eJointStatus checkWeldOnEndPlate(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			// Height of the weld
			double dHeight = 0;
			// Plate height: the gusset length for HLayoutTrue, the given height for
			// HLayoutOverall, and the gusset length plus both offsets otherwise. For example, 400
			// with offsets 20 and 30 gives 450.
			if (fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutTrue)
			{
				dHeight = m_dGussetLengthAtColumn;
			}
			else if (fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutOverall)
			{
				dHeight = fillerData.dHeightPg9;
			}
			else
			{
				dHeight = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
			}

			// Width of the weld
			double dWidth = 0;
			double dWidthAvailable = 0;

			bool bRotated;
			Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bRotated, true);
			// Available width is the column width, or the column height when the column is
			// rotated.
			if (!bRotated)
			{
				dWidthAvailable = m_joint.InputObjects[0].getProfType().getGeometricalData(eProfCommonData.kcommWidth);
			}
			else
			{
				dWidthAvailable = m_joint.InputObjects[0].getProfType().getGeometricalData(eProfCommonData.kcommHeight);
			}

			// Plate width: the full available width, the given width, or the available width less
			// both offsets. For example, 200 less 10 and 15 gives 175.
			if (fillerData.nWidthLayoutPg9 == (int)eWidthLayout.WLayoutTrue)
			{
				dWidth = dWidthAvailable;
			}
			else if (fillerData.nWidthLayoutPg9 == (int)eWidthLayout.WLayoutOverall)
			{
				dWidth = fillerData.dWidthPg9;
			}
			else
			{
				dWidth = dWidthAvailable - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
			}

			// Weld plate beam
			WeldInfo WeldFlange = new WeldInfo(1,
				fillerData.dBeamGussetWeldTh,
				dWidth - 2 * fillerData.dBeamGussetWeldTh,
				dWidth - 2 * fillerData.dBeamGussetWeldTh,
				dWidth - 2 * fillerData.dBeamGussetWeldTh,
				new Material[2] { m_ColumnMaterial, m_EndPlateMaterial });

			// The effective weld length is the width less twice the throat. For example, a width
			// of 175 and a throat of 5 give 165.
			WeldStrengthCheckNew WeldInspectorFlange = new WeldStrengthCheckNew(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				WeldFlange);
			Report.AddSection(Prompts.Instance["JCheck_WeldTopAndBottom"]);
			Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
			nJointStatus |= WeldInspectorFlange.CheckConditions();
			Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
			nJointStatus |= WeldInspectorFlange.CheckWeldFormula3(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), dHeight);

			// The weld is listed in the summary once, while case 0 is processed.
			if (nTorsorsIndex == 0)
			{
				WeldInfo wi = new WeldInfo();
				wi.Name = AstorJointsCalculation.Instance.getWeldName((int)eWelds.kEPlateColumnFlangeW);
				wi.Thickness = fillerData.dBeamGussetWeldTh;
				m_WeldsThickness.Add(wi);
			}

			// Weld on each size of the plate
			WeldInfo WeldSide = new WeldInfo(2,
				fillerData.dBeamGussetWeldTh,
				dHeight - 2 * fillerData.dBeamGussetWeldTh,
				dHeight - 2 * fillerData.dBeamGussetWeldTh,
				dHeight - 2 * fillerData.dBeamGussetWeldTh,
				new Material[2] { m_ColumnMaterial, m_EndPlateMaterial });

			// Side welds use the plate height less twice the throat and are checked for shear
			// only.
			WeldStrengthCheckNew WeldInspectorSide = new WeldStrengthCheckNew(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				WeldSide);
			Report.AddSection(Prompts.Instance["JCheck_WeldSides"]);
			Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
			nJointStatus |= WeldInspectorSide.CheckConditions();
			Report.AddSubSection(Prompts.Instance["JCheck_WeldVer2"]);
			nJointStatus |= WeldInspectorSide.CheckWeldFormula4(Math.Abs(m_dfVc[nTorsorsIndex]));

			return nJointStatus;
		}

		/// <summary>
		/// Weld of the gusset edge to the column flange or to the end plate. Its length is the
		/// shared gusset length less twice the throat, and it is checked under moment, normal force
		/// and shear together.
		/// </summary>
		private eJointStatus checkWeldOnGusset(JointDesignReport Report, JointFillerData fillerData, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			// The parent material is the end plate when there is one, otherwise the column.
			Material[] objsMaterialMouth = new Material[2];
			if (fillerData.nCreateEndPlatePg9 == (int)eCreateEndPlate.NoEndPlate)
				objsMaterialMouth[0] = m_ColumnMaterial;
			else
				objsMaterialMouth[0] = m_EndPlateMaterial;
			objsMaterialMouth[1] = m_PlateMaterial;

			WeldInfo Weld = new WeldInfo(2,
				fillerData.dBeamGussetWeldTh,
				m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh,
				m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh,
				m_dGussetLengthAtColumn - 2 * fillerData.dBeamGussetWeldTh,
				objsMaterialMouth);

			WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				Weld);

			if (fillerData.nCreateEndPlatePg9 == (int)eCreateEndPlate.NoEndPlate)
				Report.AddChapter(Prompts.Instance["JCheck_GussetColumnConnection"]);
			else
				Report.AddChapter(Prompts.Instance["JCheck_GussetEndPlateConnection"]);
			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			nJointStatus |= WeldInspector.CheckConditions();
			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);
			nJointStatus |= WeldInspector.CheckWeldFormula11(Math.Abs(m_dfMc[nTorsorsIndex]), Math.Abs(m_dfNc[nTorsorsIndex]), Math.Abs(m_dfVc[nTorsorsIndex]));
			if (nTorsorsIndex == 0)
			{
				WeldInfo wi = new WeldInfo();
				if (fillerData.nCreateEndPlatePg9 == (int)eCreateEndPlate.NoEndPlate)
					wi.Name = AstorJointsCalculation.Instance.getWeldName((int)eWelds.kDiagMouthColumnFlange);
				else
					wi.Name = AstorJointsCalculation.Instance.getWeldName((int)eWelds.kDiagMouthEndplate);
				wi.Thickness = fillerData.dBeamGussetWeldTh;
				m_WeldsThickness.Add(wi);
			}

			return nJointStatus;
		}

		/// <summary>
		/// Weld between the diagonal and the gusset under |N|. Lengths and edge distances come from
		/// ComputeWeldData4Bracing, which also refreshes the shared gusset length.
		/// </summary>
		private eJointStatus checkWeldOnBracing(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex)
		{
			eJointStatus nJointStatus = eJointStatus.CEJ_JOINTSTATUS_OK;

			double dWeldLengthTop = 0, dWeldLengthBottom = 0, dEdgeDistTop = 0, dEdgeDistBottom = 0;
			ComputeWeldData4Bracing(fillerData, BoltPattern, out dWeldLengthTop, out dWeldLengthBottom, out dEdgeDistTop, out dEdgeDistBottom);

			// A single centred gusset doubles each weld length. For example, top 150 and bottom
			// 100 become 300 and 200.
			if (fillerData.nGussetPlCentered == (int)eGussetPlCentering.GP_CENTERED_SINGLE)
			{
				dWeldLengthTop = 2 * dWeldLengthTop;
				dWeldLengthBottom = 2 * dWeldLengthBottom;
			}

			// One throat is removed at each weld end. With a throat of 5, lengths 300 and 200
			// become 290 and 190, so 480 in total.
			double dTempDiagWeldLengthTop = dWeldLengthTop - 2.0 * fillerData.dDiagGussetWeldTh;
			double dTempDiagWeldLengthBottom = dWeldLengthBottom - 2.0 * fillerData.dDiagGussetWeldTh;

			WeldInfo Weld = new WeldInfo(2,
				fillerData.dDiagGussetWeldTh,
				dTempDiagWeldLengthTop + dTempDiagWeldLengthBottom,
				Math.Min(dTempDiagWeldLengthTop, dTempDiagWeldLengthBottom),
				Math.Max(dTempDiagWeldLengthTop, dTempDiagWeldLengthBottom),
				new Material[2] { m_DiagonalMaterial, m_PlateMaterial });

			WeldStrengthCheckNew WeldInspector = new WeldStrengthCheckNew(EC3Joints.SingleGusset,
				new UnitsManager(m_joint.Units),
				Report,
				m_DesignSystem,
				Weld);

			// Two identical welds are counted for any centring value from GP_CENTERED_SINGLE
			// upward.
			WeldInspector.NumberOfIdenticalConnObjs = (fillerData.nGussetPlCentered >= (int)eGussetPlCentering.GP_CENTERED_SINGLE) ? 2 : 1;

			Report.AddChapter(Prompts.Instance["JCheck_BracingGussetConnection"]);
			Report.AddSection(Prompts.Instance["JCheckWeld_Conditions"]);
			nJointStatus |= WeldInspector.CheckConditions();
			Report.AddSection(Prompts.Instance["JCheck_WeldVer"]);

			// For a profile type other than "W", unless the centring value is 1, one weld line
			// carries the combined length. Otherwise index 0 takes the bottom length and index 1
			// the top; the top edge distance stays at index 0.
			bool bRotatedProfile = (Utils.getBeamType(m_joint.InputObjects[1]) != "W" && !(fillerData.nGussetPlCentered == 1));

			double[] BracingHeightAtGusset = new double[2];
			double[] lengthWeld = new double[2];
			double[] thicknessWeld = new double[2];
			BracingHeightAtGusset[0] = dEdgeDistTop;
			lengthWeld[0] = dTempDiagWeldLengthTop + dTempDiagWeldLengthBottom;
			thicknessWeld[0] = fillerData.dDiagGussetWeldTh;

			if (!bRotatedProfile)
			{
				BracingHeightAtGusset[1] = dEdgeDistBottom;
				lengthWeld[0] = dTempDiagWeldLengthBottom;
				lengthWeld[1] = dTempDiagWeldLengthTop;
				thicknessWeld[1] = fillerData.dDiagGussetWeldTh;
			}

			// Both weld lines are weighted 1. The diagonal depth measured at the gusset is passed
			// as the last argument.
			nJointStatus |= WeldInspector.CheckWeldFormula10(Math.Abs(m_dfN[nTorsorsIndex]), thicknessWeld, lengthWeld, BracingHeightAtGusset, new int[2] { 1, 1 }, m_dDiagHeightAtGusset);

			if (nTorsorsIndex == 0)
			{
				WeldInfo wi = new WeldInfo();
				wi.Name = AstorJointsCalculation.Instance.getWeldName((int)eWelds.kDiagGusset);
				wi.Thickness = fillerData.dDiagGussetWeldTh;
				m_WeldsThickness.Add(wi);
			}
			return nJointStatus;
		}

		/// <summary>
		/// Measures where the diagonal meets the gusset outline. It returns the top and bottom weld
		/// lengths and their distances from the diagonal's start-point reference, and it stores the
		/// diagonal depth at the gusset and the gusset length at the column face.
		/// </summary>
		private void ComputeWeldData4Bracing(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dWeldLengthTop, out double dWeldLengthBottom, out double dEdgeDistTop, out double dEdgeDistBottom)
		{
			dWeldLengthTop = 0;
			dWeldLengthBottom = 0;
			dEdgeDistTop = 0;
			dEdgeDistBottom = 0;

			IPoint3d ptOrig;
			IVector3d vDir, xAxis;
			double distanceOblong;
			IAugPolygon3d poly = CalculateGussetPoly(fillerData, out ptOrig, out xAxis, out vDir, out distanceOblong);

			StraightBeam beam1 = (StraightBeam)m_joint.InputObjects[0];
			StraightBeam beam2 = (StraightBeam)m_joint.InputObjects[1];

			IPoint3dArray pointsArray;
			// Intersects the diagonal body with the transverse line through the gusset origin. If
			// the modeler throws, the profile outline is projected onto a plane through the origin
			// and intersected instead.
			try
			{
				IAstModeler myMod = beam2.getAstModeler(eBodyContext.kContextBodyPhysical);
				ILine3d line = new Line3dClass();
				line.CreateFromVectorAndPoint(ptOrig, vDir);
				pointsArray = myMod.intersectWithLine(line);
			}
			catch (Exception)
			{
				IAugPolygon3d poly2 = beam2.getProfType().getOuterAugPolygon(true, 1.0E-6, false, false);
				IPlane pl = new planeClass();
				pl.CreateFromPointAndNormal(ptOrig, poly2.Normal());
				poly2.Project(pl, poly2.Normal());
				ILine3d line = new Line3dClass();
				line.CreateFromVectorAndPoint(ptOrig, vDir);
				pointsArray = poly2.IntersectWithCurve(line);
			}

			// With fewer than two hits, two points half the diagonal depth either side of the
			// origin are appended. The lengths and edge distances stay zero, and
			// m_dDiagHeightAtGusset keeps its previous value.
			if (pointsArray.Count == 0 || pointsArray.Count == 1)
			{
				// just calculate the weld length
				bool bRotated;
				Utils.isMainBeamRotated(beam2, beam1, out bRotated, true);
				double height = 0.0;
				if (!bRotated)
					height = Utils.getGeometricalData(beam2, eProfCommonData.kcommHeight);
				else
					height = Utils.getGeometricalData(beam2, eProfCommonData.kcommWidth);
				IPoint3d pointA, PointB;
				Utils.movePoint(ptOrig, vDir, height / 2.0, out pointA);
				Utils.movePoint(ptOrig, vDir, -height / 2.0, out PointB);

				pointsArray.Add(pointA);
				pointsArray.Add(PointB);
			}
			else
			{
				// Once sorted along vDir, the first and last hits are the two edges of the
				// diagonal.
				Utils.SortPoints(ref pointsArray, vDir);

				// calculate length top
				ILine3d line = new Line3dClass();
				line.CreateFromVectorAndPoint(pointsArray[0], xAxis);
				IPoint3dArray topPtArray = poly.IntersectWithCurve(line);
				Utils.SortPoints(ref topPtArray, xAxis);
				// The top weld runs from the first outline hit along xAxis to the top edge point.
				// The bottom weld is measured the same way from the bottom edge.
				dWeldLengthTop = topPtArray[0].DistanceTo(pointsArray[0]);
				// calculate the length bottom
				line.CreateFromVectorAndPoint(pointsArray[pointsArray.Count - 1], xAxis);
				IPoint3dArray bottomPtArray = poly.IntersectWithCurve(line);
				Utils.SortPoints(ref bottomPtArray, xAxis);
				dWeldLengthBottom = bottomPtArray[0].DistanceTo(pointsArray[pointsArray.Count - 1]);

				// Calculate the distance to Top and bottom
				IPoint3d ptXOnBeam2 = new Point3dClass();
				// The diagonal's start point is projected along xAxis onto the plane through the
				// origin, then onto the plane spanned by xAxis and vDir. This gives one reference
				// point for both edge distances.
				ptXOnBeam2.setFrom(beam2.StartPoint);
				IPlane plTempXonBeam2 = new planeClass();
				plTempXonBeam2.CreateFromPointAndNormal(ptOrig, xAxis);
				ptXOnBeam2.Project(plTempXonBeam2, xAxis);

				plTempXonBeam2.CreateFromPointAndNormal(ptOrig, xAxis.CrossProduct(vDir));
				ptXOnBeam2.orthoProject(plTempXonBeam2);

				dEdgeDistTop = ptXOnBeam2.DistanceTo(pointsArray[0]);
				dEdgeDistBottom = ptXOnBeam2.DistanceTo(pointsArray[pointsArray.Count - 1]);

				m_dDiagHeightAtGusset = pointsArray[0].DistanceTo(pointsArray[pointsArray.Count - 1]);
			}

			// The gusset length at the column becomes the distance between the two outline
			// vertices nearest the column face plane. Using <= lets the later of two equally near
			// vertices win, and the second search skips the first vertex's index.
			IPlane plBeamFace;
			Utils.getBeamFacePlane(beam1, beam2, out plBeamFace);

			int index1 = 0;
			int index2 = 0;
			double dDistCandidate = double.MaxValue;
			for (int i = 0; i < poly.Vertices.Count; i++)
			{
				double tempDist = plBeamFace.get_DistanceTo(poly.Vertices[i]);
				if (tempDist <= dDistCandidate)
				{
					dDistCandidate = tempDist;
					index1 = i;
				}
			}
			IPoint3d pt1 = new Point3dClass();
			pt1.setFrom(poly.Vertices[index1]);

			dDistCandidate = double.MaxValue;
			for (int i = 0; i < poly.Vertices.Count; i++)
			{
				double tempDist = plBeamFace.get_DistanceTo(poly.Vertices[i]);
				if (tempDist <= dDistCandidate && i != index1)
				{
					dDistCandidate = tempDist;
					index2 = i;
				}
			}
			IPoint3d pt2 = new Point3dClass();
			pt2.setFrom(poly.Vertices[index2]);
			m_dGussetLengthAtColumn = pt1.DistanceTo(pt2);
		}

		/// <summary>
		/// Widths of the stiffener on each side of the gusset, measured to the column edges. Both
		/// widths stay 0 when there is no stiffener or when an intersection finds nothing.
		/// </summary>
		private void getStiffenerWidth(JointFillerData fillerData, out double dStiff1Width, out double dStiff2Width)
		{
			dStiff1Width = 0;
			dStiff2Width = 0;

			if (fillerData.nStiffener == (int)eStiffener.STIFF_NO)
				return;

			StraightBeam beam1 = (StraightBeam)m_joint.InputObjects[0];
			StraightBeam beam2 = (StraightBeam)m_joint.InputObjects[1];

			IPoint3d ptMid = beam2.PhysicalCSMid.Origin;
			IVector3d vMid = beam2.PhysicalCSMid.XAxis;

			ICS3d cs1, cs2;
			eBeamEnd nEnd1, nEnd2;
			// Cut coordinate system of the diagonal at the column. vMid is reversed when the cut
			// lies at the diagonal's end, so it points the same way for either end.
			beam2.getCutOuterCS(true, beam1, out cs1, out cs2, out nEnd1, out nEnd2, true);
			IVector3d n = cs1.ZAxis;
			IPoint3d ptOrig = cs1.Origin;
			if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
				vMid.Multiply(-1.0);

			IPlane pl = new planeClass();
			bool bRotated;
			Utils.isMainBeamRotated(beam2, beam1, out bRotated, true);

			IVector3d beamVectorDir, beamVectorFace;
			if (!bRotated)
			{
				beamVectorDir = beam2.PhysicalCSMid.ZAxis;
				beamVectorFace = beam2.PhysicalCSMid.YAxis;
			}
			else
			{
				beamVectorDir = beam2.PhysicalCSMid.YAxis;
				beamVectorFace = beam2.PhysicalCSMid.ZAxis;
			}

			IPoint3d ptOrigOnGusset = cs1.Origin;
			IPlane plPerpMiddle = new planeClass();
			IPoint3d ptPosAdd = new Point3dClass();
			// The gusset origin is moved by dDistBtwBeams against the cut normal, then n is turned
			// back into a unit vector pointing the other way.
			n.Normalize();
			n.Multiply(-fillerData.dDistBtwBeams);
			ptOrigOnGusset.Add(n);
			n.Multiply(-1.0);
			n.Normalize();
			plPerpMiddle.CreateFromPointAndNormal(beam1.PhysicalCSMid.Origin, vMid);

			IPoint3d point1, point2, point3, point4;
			IVector3d vector0;
			beam2.getRefAxisWCS(eProfRefAxis.kProfXMinus, out point1, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfXPlus, out point2, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfYMinus, out point3, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfYPlus, out point4, out vector0);

			// The four profile reference axes are projected onto a plane across the diagonal, then
			// along the diagonal axis onto the plane offset from the cut.
			point1.orthoProject(plPerpMiddle);
			point2.orthoProject(plPerpMiddle);
			point3.orthoProject(plPerpMiddle);
			point4.orthoProject(plPerpMiddle);

			plPerpMiddle.CreateFromPointAndNormal(ptOrigOnGusset, n);

			IPoint3d ptXminus0 = new Point3dClass();
			IPoint3d ptXplus0 = new Point3dClass();
			IPoint3d ptYminus0 = new Point3dClass();
			IPoint3d ptYplus0 = new Point3dClass();
			ptXminus0.setFrom(point1);
			ptXminus0.Project(plPerpMiddle, vMid);
			ptXplus0.setFrom(point2);
			ptXplus0.Project(plPerpMiddle, vMid);
			ptYminus0.setFrom(point3);
			ptYminus0.Project(plPerpMiddle, vMid);
			ptYplus0.setFrom(point4);
			ptYplus0.Project(plPerpMiddle, vMid);


			// Here the reference point with the largest projection distance becomes the gusset
			// origin. The column-side geometry routines keep the smallest instead.
			double dAngleComparison = double.MinValue;
			double dDist = point1.DistanceTo(ptXminus0);
			if (dAngleComparison < dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptXminus0;
			}
			dDist = point2.DistanceTo(ptXplus0);
			if (dAngleComparison < dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptXplus0;
			}
			dDist = point3.DistanceTo(ptYminus0);
			if (dAngleComparison < dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptYminus0;
			}
			dDist = point4.DistanceTo(ptYplus0);
			if (dAngleComparison < dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptYplus0;
			}

			pl.CreateFromPointAndNormal(ptOrigOnGusset, vMid);

			ILine3d line = new Line3dClass();
			line.CreateFromVectorAndPoint(ptOrigOnGusset, beamVectorDir);

			IPoint3dArray pointsArray1;
			// Finds the diagonal's far side along beamVectorDir, trying the physical body first
			// and the outer body if that misses. No hit returns with zero widths.
			try
			{
				pointsArray1 = beam2.getAstModeler(eBodyContext.kContextBodyPhysicalPC).intersectWithLine(line);
				if (pointsArray1.Count == 0)
					pointsArray1 = beam2.getAstModeler(eBodyContext.kContextBodyOuter).intersectWithLine(line);
				if (pointsArray1.Count > 0)
				{
					double dMinDist1 = pointsArray1[0].DistanceTo(ptOrigOnGusset);
					double dMinDist2 = pointsArray1[pointsArray1.Count - 1].DistanceTo(ptOrigOnGusset);
					if (dMinDist1 > dMinDist2)
						ptPosAdd.setFrom(pointsArray1[0]);
					else
						ptPosAdd.setFrom(pointsArray1[pointsArray1.Count - 1]);
				}
				else
				{
					return;
				}
			}
			catch (Exception)
			{
				// Fallback: the profile outline, placed at the cut end, is intersected with the
				// same line. The far point is then reset to the profile width or height from the
				// origin, depending on whether the diagonal's Y axis is parallel to a column axis.
				IProfType prof2 = beam2.getProfType();
				IAugPolygon3d poly2 = prof2.getOuterAugPolygon(true, 1.0E-4, false, false);
				poly2.TransformBy(beam2.getMatSysAsXY2Sys());
				if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
					poly2.TransformBy(beam2.PhysicalCSStart.Matrix3d);
				else
					poly2.TransformBy(beam2.PhysicalCSEnd.Matrix3d);
				IPlane plTemp = new planeClass();
				plTemp.CreateFromPointAndNormal(ptOrigOnGusset, beam2.PhysicalCSMid.XAxis);
				poly2.orthoProject(plTemp);
				pointsArray1 = poly2.IntersectWithCurve(line);
				if (pointsArray1.Count > 0)
				{
					double dist1 = pointsArray1[0].DistanceTo(ptOrigOnGusset);
					double dist2 = pointsArray1[pointsArray1.Count - 1].DistanceTo(ptOrigOnGusset);
					if (dist1 > dist2)
						ptPosAdd.setFrom(pointsArray1[0]);
					else
						ptPosAdd.setFrom(pointsArray1[pointsArray1.Count - 1]);
				}
				else
					return;

				IVector3d directionVector = ptPosAdd.Subtract(ptOrigOnGusset);
				IVector3d directionApprox = beam2.PhysicalCSMid.YAxis;
				IVector3d directionWeb = beam1.PhysicalCSMid.YAxis;
				IVector3d directionFlange = beam1.PhysicalCSMid.ZAxis;
				bool bDirVectorAppApproxParallel = directionApprox.IsParallelWith(directionWeb);
				bool bDirVectorAppWebParallel = directionApprox.IsParallelWith(directionFlange);
				IProfType beam2Profile = beam2.getProfType();
				double radius0;
				if (bDirVectorAppApproxParallel || bDirVectorAppWebParallel)
				{
					//Direction vector is aligned with the flange
					radius0 = beam2Profile.getGeometricalData(eProfCommonData.kcommWidth);
				}
				else
				{
					//Direction vector is normal to flange
					radius0 = beam2Profile.getGeometricalData(eProfCommonData.kcommHeight);
				}
				ptPosAdd.setFrom(ptOrigOnGusset);
				directionVector.Normalize();
				directionVector.Multiply(radius0);
				ptPosAdd.Add(directionVector);
			}

			n = cs1.ZAxis;
			ptOrig = cs1.Origin;
			ptMid.orthoProject(pl);
			IPlane plTempOrigOnGusset = new planeClass();
			IPlane plTemp2 = new planeClass();
			plTempOrigOnGusset.CreateFromPointAndNormal(ptOrig, n);

			IVector3d directionV = ptPosAdd.Subtract(ptOrigOnGusset);


			// Except for chamfer type 3, a non-zero Projection3 moves the far point by that amount
			// within the cut plane.
			if (fillerData.nChamfer != 3)
			{
				if (Math.Abs(fillerData.dProjection3) > 1.0E-6)
				{
					directionV.Project(plTempOrigOnGusset);
					directionV.Normalize();
					directionV.Multiply(fillerData.dProjection3);
					ptPosAdd.Add(directionV);
					directionV.Multiply(fillerData.dProjection3);
					directionV.Normalize();
				}
			}

			plTemp2.CreateFromPointAndNormal(ptPosAdd, directionV);

			ILine3d lineCol = new Line3dClass();
			IPoint3dArray pointsArrayCol3 = new Point3dArrayClass();

			if (fillerData.nStiffener == (int)eStiffener.STIFF_NO)
			{
				return;
			}

			// Builds a frame from the inward cut normal and the diagonal's outer-to-inner
			// direction. Their cross product, tempv3d, sorts points across the column. Parallel
			// vectors give no frame, and the method returns with zero widths.
			beam2.getCutOuterCS(true, beam1, out cs1, out cs2, out nEnd1, out nEnd2, true);
			IVector3d normal = cs1.ZAxis;
			normal.Multiply(-1.0);
			normal.Normalize();
			IPoint3d outterPoint;
			IPoint3d innerPoint;
			if (nEnd1 == eBeamEnd.kOnAxisAtOrigin)
			{
				outterPoint = beam2.EndPoint;
				innerPoint = beam2.StartPoint;
			}
			else
			{
				innerPoint = beam2.EndPoint;
				outterPoint = beam2.StartPoint;
			}

			IVector3d pctLast3 = innerPoint.Subtract(outterPoint);
			pctLast3.Normalize();
			bool bParallel = normal.IsParallelWith(pctLast3);
			IVector3d tempv3d;
			if (!bParallel)
			{
				tempv3d = normal.CrossProduct(pctLast3);
			}
			else
			{
				return;
			}

			tempv3d.Normalize();
			IVector3d vDirBeam1Xaxis = tempv3d.CrossProduct(pctLast3);
			vDirBeam1Xaxis.Normalize();
			IVector3d vZRotationMatrix = tempv3d.CrossProduct(normal);
			vZRotationMatrix.Normalize();
			IVector3d vYRotationMatrix = normal.CrossProduct(vZRotationMatrix);
			vYRotationMatrix.Normalize();

			lineCol = new Line3dClass();
			lineCol.CreateFromVectorAndPoint(ptMid, beamVectorFace);
			vDirBeam1Xaxis.Multiply(-1.0);

			try
			{
				// Intersects the diagonal body with the line built earlier through the gusset
				// origin, then sorts the hits across the column.
				pointsArrayCol3 = beam2.getAstModeler(eBodyContext.kContextBodyPhysical).intersectWithLine(line);
				if (pointsArrayCol3.Count == 0)
					pointsArrayCol3 = beam2.getAstModeler(eBodyContext.kContextBodyOuter).intersectWithLine(line);
				if (pointsArrayCol3.Count > 0)
				{
					Utils.SortPoints(ref pointsArrayCol3, tempv3d);
					point1 = pointsArrayCol3[0];
					point2 = pointsArrayCol3[pointsArrayCol3.Count - 1];
					IPoint3d ptGusset = new Point3dClass();
					// A centred gusset sits at mid-depth of the diagonal, so the first point is
					// moved halfway toward the second.
					if (fillerData.nGussetPlCentered != 0)
					{
						IVector3d vHalf = point1.Subtract(point2);
						double dHalf = point1.DistanceTo(point2) / 2.0;
						vHalf.Normalize();
						vHalf.Multiply(-dHalf);
						point1.Add(vHalf);
					}
					pl.CreateFromPointAndNormal(beam1.PhysicalCSMid.Origin, n);
					point1.Project(pl, vMid);
					ptGusset.setFrom(point1);

					// Cuts the column body with a line along the face direction through the gusset
					// point. The first and last hits are the column edges on either side.
					IAstModeler modColumn = beam1.getAstModeler(eBodyContext.kContextBodyPhysicalPC);
					lineCol.CreateFromVectorAndPoint(point1, beamVectorFace);
					pointsArrayCol3 = modColumn.intersectWithLine(lineCol);
					if (pointsArrayCol3.Count > 0)
					{
						Utils.SortPoints(ref pointsArrayCol3, tempv3d);
						point1 = pointsArrayCol3[0];
						point2 = pointsArrayCol3[pointsArrayCol3.Count - 1];
						dStiff1Width = point1.DistanceTo(ptGusset);
						dStiff2Width = point2.DistanceTo(ptGusset);
						// Widths from the gusset to each column edge. A centred plate loses half
						// its thickness on both sides, and an off-centre plate its full thickness
						// on side 1. Value 1 keeps only side 1 and value 2 only side 2. For
						// example, edges 100 and 90 away, thickness 10, centred, value 1 gives 95
						// and 0.
						if (fillerData.nGussetPlCentered != 0)
						{
							dStiff1Width = dStiff1Width - fillerData.dPlateThickness / 2.0;
							dStiff2Width = dStiff2Width - fillerData.dPlateThickness / 2.0;
							if (fillerData.nStiffener == 1)
								dStiff2Width = 0;
							else if (fillerData.nStiffener == 2)
								dStiff1Width = 0;
						}
						else if (fillerData.nStiffener == 1)
						{
							dStiff2Width = 0;
							dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
						}
						else if (fillerData.nStiffener == 2)
						{
							dStiff1Width = 0;
						}
						else
						{
							dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
						}
					}
				}
			}
			catch (Exception)
			{
				// Fallback: the column edges are placed half the column width or height either
				// side of its axis at the gusset point, and the widths then follow the same rules.
				IProfType prof2 = beam2.getProfType();
				IAugPolygon3d poly2 = prof2.getOuterAugPolygon(true, 1.0E-4, false, false);
				poly2.TransformBy(beam2.getMatSysAsXY2Sys());
				if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
					poly2.TransformBy(beam2.PhysicalCSStart.Matrix3d);
				else
					poly2.TransformBy(beam2.PhysicalCSEnd.Matrix3d);
				IPlane plTemp = new planeClass();
				plTemp.CreateFromPointAndNormal(ptMid, vMid);
				lineCol.CreateFromVectorAndPoint(ptMid, beamVectorFace);
				poly2.orthoProject(plTemp);
				pointsArrayCol3 = poly2.IntersectWithCurve(lineCol);
				if (pointsArrayCol3.Count > 0)
				{
					Utils.SortPoints(ref pointsArrayCol3, tempv3d);
					point1 = pointsArrayCol3[0];
					point2 = pointsArrayCol3[pointsArrayCol3.Count - 1];
					IPoint3d ptGusset = new Point3dClass();
					if (fillerData.nGussetPlCentered != 0)
					{
						IVector3d vHalf = point1.Subtract(point2);
						double dHalf = point1.DistanceTo(point2) / 2.0;
						vHalf.Normalize();
						vHalf.Multiply(-dHalf);
						point1.Add(vHalf);
					}
					pl.CreateFromPointAndNormal(beam1.PhysicalCSMid.Origin, n);
					point1.Project(pl, vMid);
					ptGusset.setFrom(point1);

					IPoint3d ptColumnMid = beam1.PhysicalCSMid.Origin;
					IVector3d vBeamY = beam2.PhysicalCSMid.YAxis;
					IVector3d vBeamZ = beam2.PhysicalCSMid.ZAxis;
					IVector3d vColumnY = beam1.PhysicalCSMid.YAxis;
					bool bParallelY = vColumnY.IsParallelWith(vBeamY);
					bool bParallelZ = vColumnY.IsParallelWith(vBeamZ);
					IProfType columnProfile = beam1.getProfType();
					double dColumnWidth;
					if (bParallelY || bParallelZ)
						dColumnWidth = columnProfile.getGeometricalData(eProfCommonData.kcommWidth);
					else
						dColumnWidth = columnProfile.getGeometricalData(eProfCommonData.kcommHeight);

					IPlane plColumn = new planeClass();
					plColumn.CreateFromPointAndNormal(point1, beam1.PhysicalCSMid.XAxis);
					ptColumnMid.orthoProject(plColumn);
					IPoint3d ptSide1 = new Point3dClass();
					IPoint3d ptSide2 = new Point3dClass();
					ptSide1.setFrom(ptColumnMid);
					ptSide2.setFrom(ptColumnMid);
					beamVectorFace.Normalize();
					beamVectorFace.Multiply(dColumnWidth / 2.0);
					ptSide1.Add(beamVectorFace);
					beamVectorFace.Multiply(-1.0);
					ptSide2.Add(beamVectorFace);
					IPoint3dArray sidePoints = new Point3dArrayClass();
					sidePoints.Add(ptSide2);
					sidePoints.Add(ptSide1);
					beamVectorFace.Multiply(-1.0);
					Utils.SortPoints(ref sidePoints, tempv3d);
					point1 = sidePoints[0];
					point2 = sidePoints[1];
					dStiff1Width = point1.DistanceTo(ptGusset);
					dStiff2Width = point2.DistanceTo(ptGusset);
					if (fillerData.nGussetPlCentered != 0)
					{
						dStiff1Width = dStiff1Width - fillerData.dPlateThickness / 2.0;
						dStiff2Width = dStiff2Width - fillerData.dPlateThickness / 2.0;
						if (fillerData.nStiffener == 1)
							dStiff2Width = 0;
						else if (fillerData.nStiffener == 2)
							dStiff1Width = 0;
					}
					else if (fillerData.nStiffener == 1)
					{
						dStiff2Width = 0;
						dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
					}
					else if (fillerData.nStiffener == 2)
					{
						dStiff1Width = 0;
					}
					else
					{
						dStiff1Width = dStiff1Width - fillerData.dPlateThickness;
					}
				}
			}
		}

		/// <summary>
		/// For a gusset bolted to the column: builds the column-side bolt pattern, measures the
		/// gusset length along the column, and turns each case's diagonal force into column-side
		/// forces about the bolt group's centre.
		/// </summary>
		private void getBoltPatternOnColumn_BoltedConnection(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnBracing,
															 out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, out bool bIsEccentric)
		{
			bIsEccentric = false;
			dLeftOffset = 0.0;
			dRightOffset = 0.0;
			// Empty default pattern, returned as is when an intersection finds nothing.
			BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, 16, 2);

			StraightBeam beam1 = (StraightBeam)m_joint.InputObjects[0];
			StraightBeam beam2 = (StraightBeam)m_joint.InputObjects[1];

			IPoint3d ptMid = beam2.PhysicalCSMid.Origin;
			IVector3d vMid = beam2.PhysicalCSMid.XAxis;

			ICS3d cs1, cs2;
			eBeamEnd nEnd1, nEnd2;
			beam2.getCutOuterCS(true, beam1, out cs1, out cs2, out nEnd1, out nEnd2, true);
			IVector3d n = cs1.ZAxis;
			IPoint3d ptOrig = cs1.Origin;
			if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
				vMid.Multiply(-1.0);

			IPlane pl = new planeClass();
			bool bRotated;
			Utils.isMainBeamRotated(beam2, beam1, out bRotated, true);
			IVector3d beamVectorDir, beamVectorFace;
			if (!bRotated)
			{
				beamVectorDir = beam2.PhysicalCSMid.ZAxis;
				beamVectorFace = beam2.PhysicalCSMid.YAxis;
			}
			else
			{
				beamVectorDir = beam2.PhysicalCSMid.YAxis;
				beamVectorFace = beam2.PhysicalCSMid.ZAxis;
			}

			IPoint3d ptOrigOnGusset = cs1.Origin;
			IPlane plPerpMiddle = new planeClass();
			n.Normalize();
			n.Multiply(-fillerData.dDistBtwBeams);
			ptOrigOnGusset.Add(n);
			n.Multiply(-1.0);
			n.Normalize();
			IPoint3d pt;
			// Plane across the diagonal at the end picked by the cut result, used to flatten the
			// profile reference points.
			if (eBeamEnd.kOnAxisAtEnd == nEnd1)
				pt = beam2.PhysicalCSEnd.Origin;
			else
				pt = beam2.PhysicalCSStart.Origin;
			plPerpMiddle.CreateFromPointAndNormal(pt, vMid);

			IPoint3d point1, point2, point3, point4;
			IVector3d vector0;
			beam2.getRefAxisWCS(eProfRefAxis.kProfXMinus, out point1, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfXPlus, out point2, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfYMinus, out point3, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfYPlus, out point4, out vector0);

			point1.orthoProject(plPerpMiddle);
			point2.orthoProject(plPerpMiddle);
			point3.orthoProject(plPerpMiddle);
			point4.orthoProject(plPerpMiddle);

			plPerpMiddle.CreateFromPointAndNormal(ptOrigOnGusset, n);

			IPoint3d ptXminus0 = new Point3dClass();
			IPoint3d ptXplus0 = new Point3dClass();
			IPoint3d ptYminus0 = new Point3dClass();
			IPoint3d ptYplus0 = new Point3dClass();
			ptXminus0.setFrom(point1);
			ptXminus0.Project(plPerpMiddle, vMid);
			ptXplus0.setFrom(point2);
			ptXplus0.Project(plPerpMiddle, vMid);
			ptYminus0.setFrom(point3);
			ptYminus0.Project(plPerpMiddle, vMid);
			ptYplus0.setFrom(point4);
			ptYplus0.Project(plPerpMiddle, vMid);


			// The reference point nearest to its projection becomes the gusset origin.
			double dAngleComparison = double.MaxValue;
			double dDist = point1.DistanceTo(ptXminus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptXminus0;
			}
			dDist = point2.DistanceTo(ptXplus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptXplus0;
			}
			dDist = point3.DistanceTo(ptYminus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptYminus0;
			}
			dDist = point4.DistanceTo(ptYplus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptYplus0;
			}

			IPoint3d point00 = new Point3dClass();
			IPoint3d lastPoint3d = new Point3dClass();
			lastPoint3d.setFrom(ptOrigOnGusset);
			pl.CreateFromPointAndNormal(ptOrigOnGusset, vMid);

			// Far side of the diagonal along beamVectorDir. If nothing is hit, the method returns
			// with only its defaults set and the forces unchanged.
			ILine3d line = new Line3dClass();
			line.CreateFromVectorAndPoint(ptOrigOnGusset, beamVectorDir);

			IPoint3dArray pointsArray1;
			double dMinDist1, dMinDist2;
			try
			{
				pointsArray1 = beam2.getAstModeler(eBodyContext.kContextBodyPhysicalPC).intersectWithLine(line);
				if (pointsArray1.Count == 0)
					pointsArray1 = beam2.getAstModeler(eBodyContext.kContextBodyOuter).intersectWithLine(line);
				if (pointsArray1.Count > 0)
				{
					dMinDist1 = pointsArray1[0].DistanceTo(ptOrigOnGusset);
					dMinDist2 = pointsArray1[pointsArray1.Count - 1].DistanceTo(ptOrigOnGusset);
					if (dMinDist1 > dMinDist2)
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[0]);
					}
					else
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[pointsArray1.Count - 1]);
					}
				}
				else
				{
					return;
				}
			}
			catch (Exception)
			{
				IProfType prof2 = beam2.getProfType();
				IAugPolygon3d poly2 = prof2.getOuterAugPolygon(true, 1.0E-4, false, false);
				poly2.TransformBy(beam2.getMatSysAsXY2Sys());
				if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
					poly2.TransformBy(beam2.PhysicalCSStart.Matrix3d);
				else
					poly2.TransformBy(beam2.PhysicalCSEnd.Matrix3d);
				IPlane plTemp = new planeClass();
				plTemp.CreateFromPointAndNormal(ptOrigOnGusset, beam2.PhysicalCSMid.XAxis);
				poly2.orthoProject(plTemp);
				pointsArray1 = poly2.IntersectWithCurve(line);
				if (pointsArray1.Count > 0)
				{
					double dist1 = pointsArray1[0].DistanceTo(ptOrigOnGusset);
					double dist2 = pointsArray1[pointsArray1.Count - 1].DistanceTo(ptOrigOnGusset);
					if (dist1 > dist2)
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[0]);
					}
					else
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[pointsArray1.Count - 1]);
					}
				}
				else
					return;

				IVector3d directionVector, directionApprox, directionWeb, directionFlange;
				bool bDirVectorAppApproxParallel, bDirVectorAppWebParallel;
				IProfType beam2Profile;
				double flangeWidth4Weld;
				directionVector = point00.Subtract(ptOrigOnGusset);
				directionApprox = beam2.PhysicalCSMid.YAxis;
				directionWeb = beam1.PhysicalCSMid.YAxis;
				directionFlange = beam1.PhysicalCSMid.ZAxis;
				bDirVectorAppApproxParallel = directionApprox.IsParallelWith(directionWeb);
				bDirVectorAppWebParallel = directionApprox.IsParallelWith(directionFlange);
				beam2Profile = beam2.getProfType();
				if (bDirVectorAppApproxParallel || bDirVectorAppWebParallel)
				{
					flangeWidth4Weld = beam2Profile.getGeometricalData(eProfCommonData.kcommWidth);
				}
				else
				{
					flangeWidth4Weld = beam2Profile.getGeometricalData(eProfCommonData.kcommHeight);
				}
				point00.setFrom(ptOrigOnGusset);
				directionVector.Normalize();
				directionVector.Multiply(flangeWidth4Weld);
				point00.Add(directionVector);
			}

			n = cs1.ZAxis;
			ptOrig = cs1.Origin;
			ptMid.orthoProject(pl);

			// Gusset length along the diagonal: the sum of the bracing row distances, or the weld
			// length for a welded diagonal.
			double dRowsHeight = 0.0;
			if (BoltPatternOnBracing.nv != 0 && BoltPatternOnBracing.nh != 0)
			{
				for (int i = 0; i < BoltPatternOnBracing.IntermedDistRows.Length; i++)
					dRowsHeight += BoltPatternOnBracing.IntermedDistRows[i];
			}
			else
			{
				dRowsHeight = fillerData.dWeldLength;
			}

			IPlane plTempOrigOnGusset = new planeClass();
			IPlane plTemp2 = new planeClass();
			plTempOrigOnGusset.CreateFromPointAndNormal(ptOrig, n);

			IVector3d directionVector2 = point00.Subtract(ptOrigOnGusset);
			IVector3d directionVector3 = ptOrigOnGusset.Subtract(point00);

			// Except for chamfer type 3, Projection3 extends the far corner within the cut plane.
			if (fillerData.nChamfer != 3)
			{
				if (Math.Abs(fillerData.dProjection3) > 1.0E-6)
				{
					directionVector2.Project(plTempOrigOnGusset);
					directionVector2.Normalize();
					directionVector2.Multiply(fillerData.dProjection3);
					point00.Add(directionVector2);

					directionVector2.Multiply(fillerData.dProjection3);
					directionVector2.Normalize();
				}
			}

			// point00 becomes the diagonal mid-point dropped onto the plane through the far
			// corner, then onto the cut plane (along the diagonal axis for chamfer type 3).
			plTemp2.CreateFromPointAndNormal(point00, directionVector2);
			point00.setFrom(ptMid);
			point00.orthoProject(plTemp2);
			if (fillerData.nChamfer != 3)
				point00.orthoProject(plTempOrigOnGusset);
			else
				point00.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);

			// lastPoint3d moves from the origin by the gusset length along the diagonal, then by
			// Projection1 back toward the origin side.
			vMid.Normalize();
			vMid.Multiply(dRowsHeight);
			lastPoint3d.Add(vMid);

			if (Math.Abs(fillerData.dProjection1) > 1.0E-6)
			{
				directionVector3.Normalize();
				directionVector3.Multiply(fillerData.dProjection1);
				lastPoint3d.Add(directionVector3);
			}

			if (fillerData.nChamfer != 3)
				lastPoint3d.orthoProject(plTempOrigOnGusset);
			else
				lastPoint3d.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);

			IPlane pl2 = new planeClass();
			pl2.CreateFromPointAndNormal(beam1.PhysicalCSMid.Origin, n);
			IPoint3d pt2 = beam2.PhysicalCSMid.Origin;
			pt2.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);

			// Both gusset ends and the column-axis reference pt2 are flattened onto planes through
			// lastPoint3d normal to the column's Y and Z axes, then onto the plane through the
			// column middle, so the distances below run along the column.
			pl.CreateFromPointAndNormal(lastPoint3d, beam1.PhysicalCSMid.YAxis);
			point00.orthoProject(pl);
			pt2.orthoProject(pl);
			pl.CreateFromPointAndNormal(lastPoint3d, beam1.PhysicalCSMid.ZAxis);
			point00.orthoProject(pl);
			pt2.orthoProject(pl);

			pt2.Project(pl2, beam2.PhysicalCSMid.XAxis);
			point00.orthoProject(pl2);
			lastPoint3d.orthoProject(pl2);

			// Gusset length along the column, and the distance of each gusset end from the
			// column-axis reference.
			m_dGussetLengthAtColumn = point00.DistanceTo(lastPoint3d);
			double dHeightWeldDistPoint0 = lastPoint3d.DistanceTo(pt2);
			double dHeightWeldDistPoint00 = point00.DistanceTo(pt2);

			// Types below 2 have no column bolts, so only the length is stored and the column-side
			// forces are left as they were. If the end-plate routine later returns for zero bolts,
			// they stay at the zeros set by setDefaultValues.
			if (fillerData.nBGConnectionType < 2)
			{
				return;
			}

			// Rows are the bolts of both groups along the column. Columns double when bolts are
			// created on both sides of the gusset.
			BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nBoltsInGroup1Along + fillerData.nBoltsInGroup2Along, (fillerData.nCreateBoltsInside == (int)eCreateBoltsInside.CreateBoltsInside) ? 2 * fillerData.nNoBoltsAcross : fillerData.nNoBoltsAcross, fillerData.dBGDiameter, 2);

			// BoltsPositionAlong 1 lays rows from the gusset edge. For example, groups of 2 and 2,
			// an edge of 40, pitches of 70, a group gap of 100 and a gusset of 400 give rows 40,
			// 70, 100, 70 and a closing 120.
			if (fillerData.nBoltsPositionAlong == 1)
			{
				double dHeightSum = fillerData.dDistGussetBoltAlong;

				int cpt = 0;
				BoltPattern.IntermedDistRows[0] = fillerData.dDistGussetBoltAlong;
				for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
				{
					BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
					dHeightSum += fillerData.dDist4Gr1;
					cpt += 1;
				}

				if (fillerData.nBoltsInGroup1Along > 0 && fillerData.nBoltsInGroup2Along > 0)
				{
					BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
					dHeightSum += fillerData.dDistBtwGroups;
					cpt += 1;
				}
				else if (fillerData.nBoltsInGroup1Along == 0)
				{
					// An empty first group starts at the group gap less one first-group pitch plus
					// the edge distance.
					BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups - fillerData.dDist4Gr1 + fillerData.dDistGussetBoltAlong;
					dHeightSum = BoltPattern.IntermedDistRows[0];
				}

				for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
				{
					cpt += 1;
					BoltPattern.IntermedDistRows[cpt] = fillerData.dDist4Gr2;
					dHeightSum += fillerData.dDist4Gr2;
				}
				cpt += 1;
				BoltPattern.IntermedDistRows[cpt] = m_dGussetLengthAtColumn - dHeightSum;
			}
			else
			{
				// Otherwise the groups are centred on the column-axis reference. For example, a
				// distance of 250 to it, a group gap of 100 and a first group of two bolts at 70
				// give a shift of 120 and a first row of 130.
				int cpt = 0;
				double dInterval = 0.0;
				double dShift = fillerData.dDistBtwGroups / 2.0 + (fillerData.nBoltsInGroup1Along - 1) * fillerData.dDist4Gr1;

				if (fillerData.nBoltsInGroup1Along > 0)
				{
					BoltPattern.IntermedDistRows[0] = dHeightWeldDistPoint0 - dShift;
					dInterval = BoltPattern.IntermedDistRows[0];

					for (int i = 1; i < fillerData.nBoltsInGroup1Along; i++)
					{
						BoltPattern.IntermedDistRows[i] = fillerData.dDist4Gr1;
						dInterval += fillerData.dDist4Gr1;
						cpt += 1;
					}
					if (fillerData.nBoltsInGroup2Along > 0)
					{
						BoltPattern.IntermedDistRows[fillerData.nBoltsInGroup1Along] = fillerData.dDistBtwGroups;
						dInterval += fillerData.dDistBtwGroups;
						cpt += 1;
						for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
						{
							cpt += 1;
							BoltPattern.IntermedDistRows[cpt] = fillerData.dDist4Gr2;
							dInterval += fillerData.dDist4Gr2;
						}
					}
					cpt += 1;
					BoltPattern.IntermedDistRows[cpt] = m_dGussetLengthAtColumn - dInterval;
				}
				else
				{
					BoltPattern.IntermedDistRows[0] = fillerData.dDistBtwGroups / 2.0 + dHeightWeldDistPoint0;
					dInterval = BoltPattern.IntermedDistRows[0];
					for (int i = 1; i < fillerData.nBoltsInGroup2Along; i++)
					{
						cpt += 1;
						BoltPattern.IntermedDistRows[cpt] = fillerData.dDist4Gr2;
						dInterval += fillerData.dDist4Gr2;
					}
					cpt += 1;
					BoltPattern.IntermedDistRows[cpt] = m_dGussetLengthAtColumn - dInterval;

				}
			}

			// Column depth across the bolts: the distance between the first and last body hits
			// along the face normal, or the profile height. If the modeler throws, height or width
			// is chosen by how the axes are aligned.
			double dBeam2Length;
			try
			{
				IAstModeler myMod = beam1.getAstModeler(eBodyContext.kContextBodyPhysicalPC);
				line.CreateFromVectorAndPoint(beam1.PhysicalCSMid.Origin, n);
				IPoint3dArray pointArraty2 = myMod.intersectWithLine(line);
				dBeam2Length = beam1.getProfType().getGeometricalData(eProfCommonData.kcommHeight);
				if (pointArraty2.Count > 1)
				{
					dBeam2Length = pointArraty2[0].DistanceTo(pointArraty2[pointArraty2.Count - 1]);
				}
			}
			catch (Exception)
			{
				IVector3d polyPlNormal = beam1.PhysicalCSMid.YAxis;
				IVector3d polyPlNormal3 = beam2.PhysicalCSMid.YAxis;
				IVector3d polyPlNormal4 = beam2.PhysicalCSMid.ZAxis;
				bool bParallel = polyPlNormal.IsParallelWith(polyPlNormal3);
				bool bParallel2 = polyPlNormal.IsParallelWith(polyPlNormal4);
				if (bParallel || bParallel2)
				{
					dBeam2Length = beam1.getProfType().getGeometricalData(eProfCommonData.kcommHeight);

				}
				else
				{
					dBeam2Length = beam1.getProfType().getGeometricalData(eProfCommonData.kcommWidth);
				}
			}

			// bolt distance to axe of Beam1 (= col = dep)
			double dTempDistAB;
			// With bolts inside, two mirrored sets sit across the column. For example, a depth of
			// 300, a gauge of 50, one bolt per set and no offset give columns 100, 100 and 100.
			if (fillerData.nCreateBoltsInside == (int)eCreateBoltsInside.CreateBoltsInside)
			{
				double dTempBoltPatAxis = 2.0 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
				dTempDistAB = (dBeam2Length - dTempBoltPatAxis) / 2.0;

				dLeftOffset = -fillerData.dDistGussetBoltAcross;
				int cpt = 0;

				BoltPattern.IntermedDistCols[0] = dTempDistAB + fillerData.dDistGussetBoltAcross;

				for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
					BoltPattern.IntermedDistCols[++cpt] = fillerData.dDistBtwBoltsAcross;
				BoltPattern.IntermedDistCols[++cpt] = 2.0 * fillerData.dTrusquinage;
				for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
					BoltPattern.IntermedDistCols[++cpt] = fillerData.dDistBtwBoltsAcross;
				BoltPattern.IntermedDistCols[++cpt] = dTempDistAB;
			}
			else
			{
				// One set only: the first distance is the gauge plus the offset, and the last is
				// the remaining edge. For example, a depth of 300 and a gauge of 50 give 50 and
				// 100.
				double dTempBoltPatAxis = 2.0 * fillerData.dTrusquinage + 2 * (fillerData.nNoBoltsAcross - 1) * fillerData.dDistBtwBoltsAcross;
				dTempDistAB = (dBeam2Length - dTempBoltPatAxis) / 2.0;
				dLeftOffset = dBeam2Length / 2.0 - fillerData.dDistGussetBoltAcross;
				int cpt = 0;
				BoltPattern.IntermedDistCols[0] = fillerData.dTrusquinage + fillerData.dDistGussetBoltAcross;
				for (int i = 1; i < fillerData.nNoBoltsAcross; i++)
					BoltPattern.IntermedDistCols[++cpt] = fillerData.dDistBtwBoltsAcross;
				BoltPattern.IntermedDistCols[++cpt] = dTempDistAB;
			}

			// The bolt-group centre lies from lastPoint3d toward point00, at the first row plus
			// the mean row offset. Its distance to pt2 is the lever arm.
			double dBoltPosWeightCenter = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows);
			IPoint3d ptWeighCentre = new Point3dClass();
			IVector3d directionVector3z = point00.Subtract(lastPoint3d);
			ptWeighCentre.setFrom(lastPoint3d);
			directionVector3z.Normalize();
			directionVector3z.Multiply(dBoltPosWeightCenter + BoltPattern.IntermedDistRows[0]);
			ptWeighCentre.Add(directionVector3z);

			double distBetweenBoltCenterAndColumnAxe = ptWeighCentre.DistanceTo(pt2);

			// The angle between the member axes is folded into 0–90°, so the sine and cosine below
			// are never negative.
			double angle = beam1.PhysicalCSMid.XAxis.GetAngle(beam2.PhysicalCSMid.XAxis);

			if (angle > Math.PI / 2) angle = Math.PI - angle;

			// For example, N = 100 at 45° with a lever arm of 150 gives Nc ≈ 70.7, Vc ≈ 70.7 and
			// Mc ≈ 70.7·150/1000 ≈ 10.6.
			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				m_dfNc[i] = m_dfN[i] * Math.Sin(angle);
				m_dfVc[i] = m_dfN[i] * Math.Cos(angle);
				m_dfMc[i] = m_dfN[i] * Math.Sin(angle) * distBetweenBoltCenterAndColumnAxe / 1000;
			}
			// Any non-zero lever arm marks the connection as eccentric for the later shear check.
			if (!Utils.Equals(distBetweenBoltCenterAndColumnAxe, 0.0))
			{
				bIsEccentric = true;
			}
		}

		/// <summary>
		/// Builds the end-plate bolt pattern on the column (two columns of nNumberOfBolts rows)
		/// with hole sizes and offsets. It then places the plate along the gusset edge and turns
		/// each case's diagonal force into column-side forces about the bolt centre.
		/// </summary>
		private void getBoltPatternOnColumn_EndPlateConnection(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnBracing,
															   out RectangularBoltPattern BoltPattern, out double dLeftOffset, out double dRightOffset, out bool bIsEccentric)
		{
			bIsEccentric = false;
			dLeftOffset = 0.0;
			dRightOffset = 0.0;
			BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nNumberOfBolts, 2, fillerData.dBoltsDiameter, 2);

			// With no bolts, the pattern stays empty, the offsets stay zero, and the forces,
			// gusset length and eccentricity are left as the bolted routine set them.
			if (fillerData.nNumberOfBolts == 0)
				return;

			// Get the height of the beam
			double dNotoyHeight;
			// HLayoutTrue and HLayoutOffset read the gusset length before this method recomputes
			// it, so they use the length from the bolted routine that CheckJoint runs first.
			if (fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutTrue)
			{
				dNotoyHeight = m_dGussetLengthAtColumn;
			}
			else if (fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutOverall)
			{
				dNotoyHeight = fillerData.dHeightPg9;
			}
			else if (fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutOffset)
			{
				dNotoyHeight = m_dGussetLengthAtColumn + fillerData.dHeightOffset1Pg9 + fillerData.dHeightOffset2Pg9;
			}
			else
			{
				// Fixed-bolt layout: the plate height comes from the two edge distances and the
				// pitches.
				dNotoyHeight = fillerData.dEdgeDistance3 + fillerData.dEdgeDistance4 + (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance;
			}

			// Get the rows distances
			double dRowsHeightSum = 0.0;

			if (fillerData.nHeightLayoutPg9 != (int)eHeightLayout.HLayoutFixedBolts)
			{
				// Rows are centred on the plate and shifted by Offset2. For example, a height of
				// 300 with 3 bolts at 80 and no offset gives 70, 80, 80 and a closing 70.
				double rowCentricHeight = (dNotoyHeight - (fillerData.nNumberOfBolts - 1) * fillerData.dIntermediateDistance) / 2.0;
				dRowsHeightSum += rowCentricHeight - fillerData.dOffset2;
				BoltPattern.IntermedDistRows[0] = rowCentricHeight - fillerData.dOffset2;
			}
			else
			{
				dRowsHeightSum += fillerData.dEdgeDistance3;
				BoltPattern.IntermedDistRows[0] = fillerData.dEdgeDistance3;
			}

			for (int i = 1; i < fillerData.nNumberOfBolts; i++)
			{
				dRowsHeightSum += fillerData.dIntermediateDistance;
				BoltPattern.IntermedDistRows[i] = fillerData.dIntermediateDistance;
			}
			// The last distance closes the rows to the plate height.
			BoltPattern.IntermedDistRows[fillerData.nNumberOfBolts] = dNotoyHeight - dRowsHeightSum;


			// Get the width of the beam
#region NOTOY_WIDTH
			bool bRotated = false;
			double dBeamWidth = 0;
			Utils.isMainBeamRotated(m_joint.InputObjects[0], m_joint.InputObjects[1], out bRotated, true);
			if (!bRotated)
			{
				dBeamWidth = m_joint.InputObjects[0].getProfType().getGeometricalData(eProfCommonData.kcommWidth);
			}
			else
			{
				dBeamWidth = m_joint.InputObjects[0].getProfType().getGeometricalData(eProfCommonData.kcommHeight);
			}

			// Get the gauge line
			double dMaxGaugeLineDist;
			// The gauge comes from the parameter, unless bolts sit on the column's own gauge line.
			if (fillerData.nBoltsOnGaugeLine != (int)eBoltsOnGaugeLine.BoltsOnGaugeLine)
			{
				dMaxGaugeLineDist = fillerData.dGauge;
			}
			else
			{
				Utils.GetGaugeLinesDist(m_joint.InputObjects[0], out dMaxGaugeLineDist, false);
			}


			// Get the columns distances
			double dNotoyWidth = 0;
			// Columns are edge, gauge, edge. For example, a width of 200, a gauge of 100 and
			// Offset1 of 10 give 60, 100 and 40.
			if (fillerData.nWidthLayoutPg9 == (int)eWidthLayout.WLayoutTrue)
			{
				dNotoyWidth = dBeamWidth;
				BoltPattern.IntermedDistCols[0] = ((dNotoyWidth - dMaxGaugeLineDist) / 2) + fillerData.dOffset1;
				BoltPattern.IntermedDistCols[1] = dMaxGaugeLineDist;
				BoltPattern.IntermedDistCols[2] = ((dNotoyWidth - dMaxGaugeLineDist) / 2) - fillerData.dOffset1;
			}
			else if (fillerData.nWidthLayoutPg9 == (int)eWidthLayout.WLayoutOverall)
			{
				dNotoyWidth = fillerData.dWidthPg9;
				// With an overall width, each offset is the plate's overhang past the column. For
				// example, a plate of 240 on a column of 200 gives 20 per side.
				dLeftOffset = (dNotoyWidth - dBeamWidth) / 2;
				dRightOffset = dLeftOffset;
				BoltPattern.IntermedDistCols[0] = ((dNotoyWidth - dMaxGaugeLineDist) / 2) + fillerData.dOffset1;
				BoltPattern.IntermedDistCols[1] = dMaxGaugeLineDist;
				BoltPattern.IntermedDistCols[2] = ((dNotoyWidth - dMaxGaugeLineDist) / 2) - fillerData.dOffset1;
			}
			else if (fillerData.nWidthLayoutPg9 == (int)eWidthLayout.WLayoutOffset)
			{
				// In the offset layout, the plate narrows by both offsets and, for a rotated
				// column, by two flange thicknesses. Each side offset also includes one flange
				// thickness.
				double BeamThickness = Utils.getGeometricalData(m_joint.InputObjects[0], eProfCommonData.kcommflangethickness);
				dNotoyWidth = dBeamWidth - fillerData.dWidthOffset1Pg9 - fillerData.dWidthOffset2Pg9;
				if (bRotated)
					dNotoyWidth -= 2.0 * BeamThickness;
				dLeftOffset = fillerData.dWidthOffset1Pg9 + BeamThickness;
				dRightOffset = fillerData.dWidthOffset2Pg9 + BeamThickness;

				// The gravity reference centres the gauge on the plate. Otherwise the gauge stays
				// centred on the column, and the plate offsets shift the edge distances.
				if (fillerData.nBoltLayout == (int)eWidthReferencePg9.RefPoint_Gravity)
				{
					BoltPattern.IntermedDistCols[0] = ((dNotoyWidth - dMaxGaugeLineDist) / 2) + fillerData.dOffset1;
					BoltPattern.IntermedDistCols[1] = dMaxGaugeLineDist;
					BoltPattern.IntermedDistCols[2] = ((dNotoyWidth - dMaxGaugeLineDist) / 2) - fillerData.dOffset1;
				}
				else
				{
					BoltPattern.IntermedDistCols[0] = ((dBeamWidth - dMaxGaugeLineDist) / 2) - fillerData.dWidthOffset1Pg9 - fillerData.dOffset1;
					BoltPattern.IntermedDistCols[1] = dMaxGaugeLineDist;
					BoltPattern.IntermedDistCols[2] = ((dBeamWidth - dMaxGaugeLineDist) / 2) - fillerData.dWidthOffset2Pg9 + fillerData.dOffset1;
				}
			}
			else
			{
				// Remaining layout: the plate width is the gauge plus both edge distances. Each
				// offset is an edge distance less the column's margin past the gauge; for example,
				// edges of 50, a gauge of 100 and a column of 200 give 0.
				dNotoyWidth = dMaxGaugeLineDist + fillerData.dEdgeDistance1 + fillerData.dEdgeDistance2;
				dLeftOffset = fillerData.dEdgeDistance1 - ((dBeamWidth - dMaxGaugeLineDist) / 2);
				dRightOffset = fillerData.dEdgeDistance2 - ((dBeamWidth - dMaxGaugeLineDist) / 2);
				BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDistance1;
				BoltPattern.IntermedDistCols[1] = dMaxGaugeLineDist;
				BoltPattern.IntermedDistCols[2] = fillerData.dEdgeDistance2;
			}
#endregion NOTOY_WIDTH

			// Get Hole pattern
			double dTolerance = AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_BOLT, "HoleTolerance");
			for (int i = 0; i < 2; i++)
			{
				if ((i == 0 && (fillerData.nSlottedParts == 2 || fillerData.nSlottedParts == 3)) ||
					(i == 1 && (fillerData.nSlottedParts == 1 || fillerData.nSlottedParts == 3)))
				{
					if (fillerData.nSlotDirection == (int)eSlotDirection.SLOT_HORIZONTAL)
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dTolerance;
						BoltPattern.Hole.HorizOffset[i] = fillerData.dSlotOffset;
						BoltPattern.Hole.VertOffset[i] = 0.0;
					}
					else
					{
						BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dTolerance;
						BoltPattern.Hole.VertLength[i] = fillerData.dSlotLength;
						BoltPattern.Hole.HorizOffset[i] = 0.0;
						BoltPattern.Hole.VertOffset[i] = fillerData.dSlotOffset;
					}
				}
				else
				{
					BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + dTolerance;
					BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + dTolerance;
					BoltPattern.Hole.HorizOffset[i] = 0.0;
					BoltPattern.Hole.VertOffset[i] = 0.0;
				}
			}

			// Placement of the plate
			StraightBeam beam1 = (StraightBeam)m_joint.InputObjects[0];
			StraightBeam beam2 = (StraightBeam)m_joint.InputObjects[1];

			IPoint3d ptMid = beam2.PhysicalCSMid.Origin;
			IVector3d vMid = beam2.PhysicalCSMid.XAxis;

			ICS3d cs1, cs2;
			eBeamEnd nEnd1, nEnd2;
			beam2.getCutOuterCS(true, beam1, out cs1, out cs2, out nEnd1, out nEnd2, true);
			IVector3d n = cs1.ZAxis;
			IPoint3d ptOrig = cs1.Origin;

			if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
				vMid.Multiply(-1.0);

			IPlane pl = new planeClass();
			Utils.isMainBeamRotated(beam2, beam1, out bRotated, true);

			IVector3d beamVectorDir, beamVectorFace;
			if (!bRotated)
			{
				beamVectorDir = beam2.PhysicalCSMid.ZAxis;
				beamVectorFace = beam2.PhysicalCSMid.YAxis;
			}
			else
			{
				beamVectorDir = beam2.PhysicalCSMid.YAxis;
				beamVectorFace = beam2.PhysicalCSMid.ZAxis;
			}

			// Same origin search and far-side intersection as in the bolted routine, repeated here
			// so this method can run on its own values.
			IPoint3d ptOrigOnGusset = cs1.Origin;
			IPlane plPerpMiddle = new planeClass();
			n.Normalize();
			n.Multiply(-fillerData.dDistBtwBeams);
			ptOrigOnGusset.Add(n);
			n.Multiply(-1.0);
			n.Normalize();
			IPoint3d pt;
			if (eBeamEnd.kOnAxisAtEnd == nEnd1)
				pt = beam2.PhysicalCSEnd.Origin;
			else
				pt = beam2.PhysicalCSStart.Origin;
			plPerpMiddle.CreateFromPointAndNormal(pt, vMid);

			IPoint3d point1, point2, point3, point4;
			IVector3d vector0;
			beam2.getRefAxisWCS(eProfRefAxis.kProfXMinus, out point1, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfXPlus, out point2, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfYMinus, out point3, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfYPlus, out point4, out vector0);

			point1.orthoProject(plPerpMiddle);
			point2.orthoProject(plPerpMiddle);
			point3.orthoProject(plPerpMiddle);
			point4.orthoProject(plPerpMiddle);

			plPerpMiddle.CreateFromPointAndNormal(ptOrigOnGusset, n);

			IPoint3d ptXminus0 = new Point3dClass();
			IPoint3d ptXplus0 = new Point3dClass();
			IPoint3d ptYminus0 = new Point3dClass();
			IPoint3d ptYplus0 = new Point3dClass();
			ptXminus0.setFrom(point1);
			ptXminus0.Project(plPerpMiddle, vMid);
			ptXplus0.setFrom(point2);
			ptXplus0.Project(plPerpMiddle, vMid);
			ptYminus0.setFrom(point3);
			ptYminus0.Project(plPerpMiddle, vMid);
			ptYplus0.setFrom(point4);
			ptYplus0.Project(plPerpMiddle, vMid);


			double dAngleComparison = double.MaxValue;
			double dDist = point1.DistanceTo(ptXminus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptXminus0;
			}
			dDist = point2.DistanceTo(ptXplus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptXplus0;
			}
			dDist = point3.DistanceTo(ptYminus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptYminus0;
			}
			dDist = point4.DistanceTo(ptYplus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptYplus0;
			}

			IPoint3d point00 = new Point3dClass();
			IPoint3d lastPoint3d = new Point3dClass();
			lastPoint3d.setFrom(ptOrigOnGusset);
			pl.CreateFromPointAndNormal(ptOrigOnGusset, vMid);

			ILine3d line = new Line3dClass();
			line.CreateFromVectorAndPoint(ptOrigOnGusset, beamVectorDir);

			IPoint3dArray pointsArray1;
			double dMinDist1, dMinDist2;
			try
			{
				pointsArray1 = beam2.getAstModeler(eBodyContext.kContextBodyPhysicalPC).intersectWithLine(line);
				if (pointsArray1.Count == 0)
					pointsArray1 = beam2.getAstModeler(eBodyContext.kContextBodyOuter).intersectWithLine(line);
				if (pointsArray1.Count > 0)
				{
					dMinDist1 = pointsArray1[0].DistanceTo(ptOrigOnGusset);
					dMinDist2 = pointsArray1[pointsArray1.Count - 1].DistanceTo(ptOrigOnGusset);
					if (dMinDist1 > dMinDist2)
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[0]);
					}
					else
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[pointsArray1.Count - 1]);
					}
				}
				else
				{
					return;
				}
			}
			catch (Exception)
			{
				IProfType prof2 = beam2.getProfType();
				IAugPolygon3d poly2 = prof2.getOuterAugPolygon(true, 1.0E-4, false, false);
				poly2.TransformBy(beam2.getMatSysAsXY2Sys());
				if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
					poly2.TransformBy(beam2.PhysicalCSStart.Matrix3d);
				else
					poly2.TransformBy(beam2.PhysicalCSEnd.Matrix3d);
				IPlane plTemp = new planeClass();
				plTemp.CreateFromPointAndNormal(ptOrigOnGusset, beam2.PhysicalCSMid.XAxis);
				poly2.orthoProject(plTemp);
				pointsArray1 = poly2.IntersectWithCurve(line);
				if (pointsArray1.Count > 0)
				{
					double dist1 = pointsArray1[0].DistanceTo(ptOrigOnGusset);
					double dist2 = pointsArray1[pointsArray1.Count - 1].DistanceTo(ptOrigOnGusset);
					if (dist1 > dist2)
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[0]);
					}
					else
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[pointsArray1.Count - 1]);
					}
				}
				else
					return;

				IVector3d directionVector, directionApprox, directionWeb, directionFlange;
				bool bDirVectorAppApproxParallel, bDirVectorAppWebParallel;
				IProfType beam2Profile;
				double flangeWidth4Weld;
				directionVector = point00.Subtract(ptOrigOnGusset);
				directionApprox = beam2.PhysicalCSMid.YAxis;
				directionWeb = beam1.PhysicalCSMid.YAxis;
				directionFlange = beam1.PhysicalCSMid.ZAxis;
				bDirVectorAppApproxParallel = directionApprox.IsParallelWith(directionWeb);
				bDirVectorAppWebParallel = directionApprox.IsParallelWith(directionFlange);
				beam2Profile = beam2.getProfType();
				if (bDirVectorAppApproxParallel || bDirVectorAppWebParallel)
				{
					flangeWidth4Weld = beam2Profile.getGeometricalData(eProfCommonData.kcommWidth);
				}
				else
				{
					flangeWidth4Weld = beam2Profile.getGeometricalData(eProfCommonData.kcommHeight);
				}
				point00.setFrom(ptOrigOnGusset);
				directionVector.Normalize();
				directionVector.Multiply(flangeWidth4Weld);
				point00.Add(directionVector);
			}

			n = cs1.ZAxis;
			ptOrig = cs1.Origin;
			ptMid.orthoProject(pl);

			double dRowsHeight = 0.0;
			if (BoltPatternOnBracing.nv != 0 && BoltPatternOnBracing.nh != 0)
			{
				for (int i = 0; i < BoltPatternOnBracing.IntermedDistRows.Length; i++)
					dRowsHeight += BoltPatternOnBracing.IntermedDistRows[i];
			}
			else
			{
				dRowsHeight = fillerData.dWeldLength;
			}

			IPlane plTempOrigOnGusset = new planeClass();
			IPlane plTemp2 = new planeClass();
			plTempOrigOnGusset.CreateFromPointAndNormal(ptOrig, n);

			IVector3d directionVector2 = point00.Subtract(ptOrigOnGusset);
			IVector3d directionVector3 = ptOrigOnGusset.Subtract(point00);

			if (fillerData.nChamfer != 3)
			{
				if (Math.Abs(fillerData.dProjection3) > 1.0E-6)
				{
					directionVector2.Project(plTempOrigOnGusset);
					directionVector2.Normalize();
					directionVector2.Multiply(fillerData.dProjection3);
					point00.Add(directionVector2);

					directionVector2.Multiply(fillerData.dProjection3);
					directionVector2.Normalize();
				}
			}

			plTemp2.CreateFromPointAndNormal(point00, directionVector2);

			point00.setFrom(ptMid);

			point00.orthoProject(plTemp2);


			if (fillerData.nChamfer != 3)
			{
				point00.orthoProject(plTempOrigOnGusset);
			}
			else
			{
				point00.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);
			}

			vMid.Normalize();
			vMid.Multiply(dRowsHeight);
			lastPoint3d.Add(vMid);

			if (Math.Abs(fillerData.dProjection1) > 1.0E-6)
			{
				directionVector3.Normalize();
				directionVector3.Multiply(fillerData.dProjection1);
				lastPoint3d.Add(directionVector3);
			}

			if (fillerData.nChamfer != 3)
			{
				lastPoint3d.orthoProject(plTempOrigOnGusset);
			}
			else
			{
				lastPoint3d.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);
			}

			IPlane pl2 = new planeClass();
			pl2.CreateFromPointAndNormal(beam1.PhysicalCSMid.Origin, n);
			IPoint3d pt2 = beam2.PhysicalCSMid.Origin;
			pt2.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);

			pl.CreateFromPointAndNormal(lastPoint3d, beam1.PhysicalCSMid.YAxis);
			point00.orthoProject(pl);
			pt2.orthoProject(pl);
			pl.CreateFromPointAndNormal(lastPoint3d, beam1.PhysicalCSMid.ZAxis);
			point00.orthoProject(pl);
			pt2.orthoProject(pl);

			// Overwrites the shared gusset length with this method's own measurement, which later
			// weld checks read.
			m_dGussetLengthAtColumn = point00.DistanceTo(lastPoint3d);

			// The ration between all the heights is different for each placement of the endPlate
			double ratioOnGusset = 0.0;
			double ratioOnEndPlate = 0.0;
			// The plate ends are set relative to the gusset ends. Overall spreads the excess
			// evenly, Offset uses both offsets, and other layouts place them by the total row
			// length and Offset2.
			if (fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutOverall)
			{
				ratioOnGusset = (fillerData.dHeightPg9 - m_dGussetLengthAtColumn) / 2.0;
				ratioOnEndPlate = ratioOnGusset;
			}
			else if (fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutOffset)
			{
				ratioOnGusset = fillerData.dHeightOffset1Pg9;
				ratioOnEndPlate = fillerData.dHeightOffset2Pg9;
			}
			else
			{
				double sumDistance = 0.0;

				for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
					sumDistance += BoltPattern.IntermedDistRows[i];

				ratioOnGusset = sumDistance - m_dGussetLengthAtColumn + fillerData.dOffset2;
				ratioOnEndPlate = -fillerData.dOffset2;
			}

			// ratio the heights
			IVector3d increment = point00.Subtract(lastPoint3d);
			increment.Normalize();
			increment.Multiply(-ratioOnGusset);
			lastPoint3d.Add(increment);
			increment.Multiply(-ratioOnGusset);

			increment.Normalize();
			increment.Multiply(ratioOnEndPlate);
			point00.Add(increment);
			increment.Multiply(ratioOnEndPlate);

			increment.Normalize();

			double dHeightWeldDistPoint0 = lastPoint3d.DistanceTo(pt2);
			double dHeightWeldDistPoint00 = point00.DistanceTo(pt2);

			// weighting of the bolt pattern
			double dBoltPosWeightCenter = getWeightCenterCoordinateOnOneDir(BoltPattern.IntermedDistRows) + BoltPattern.IntermedDistRows[BoltPattern.IntermedDistRows.Length - 1];
			IPoint3d ptWeighCentre = new Point3dClass();
			IVector3d directionVector3z = point00.Subtract(lastPoint3d);
			ptWeighCentre.setFrom(lastPoint3d);
			directionVector3z.Normalize();
			directionVector3z.Multiply(dBoltPosWeightCenter);
			ptWeighCentre.Add(directionVector3z);

			double distBetweenBoltCenterAndColumnAxe = ptWeighCentre.DistanceTo(pt2);

			// distance to column
			double angle = beam1.PhysicalCSMid.XAxis.GetAngle(beam2.PhysicalCSMid.XAxis);

			if (angle > Math.PI / 2) angle = Math.PI - angle;

			// Same projection of the diagonal force as the bolted routine, now about the end-plate
			// bolt centre.
			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				m_dfNc[i] = m_dfN[i] * Math.Sin(angle);
				m_dfVc[i] = m_dfN[i] * Math.Cos(angle);
				m_dfMc[i] = m_dfN[i] * Math.Sin(angle) * distBetweenBoltCenterAndColumnAxe / 1000;
			}
			if (!Utils.Equals(distBetweenBoltCenterAndColumnAxe, 0.0))
			{
				bIsEccentric = true;
			}
		}

		/// <summary>
		/// For a gusset welded to the column or to a welded end plate: finds the gusset ends along
		/// the column like the bolted routine, then projects the diagonal force about the mid-point
		/// of the welded edge.
		/// </summary>
		private void computeForcesForWeldedConnection(JointFillerData fillerData, RectangularBoltPattern BoltPatternOnBracing, out bool bIsEccentric)
		{
			bIsEccentric = false;

			StraightBeam beam1 = (StraightBeam)m_joint.InputObjects[0];
			StraightBeam beam2 = (StraightBeam)m_joint.InputObjects[1];

			IPoint3d ptMid = beam2.PhysicalCSMid.Origin;
			IVector3d vMid = beam2.PhysicalCSMid.XAxis;

			ICS3d cs1, cs2;
			eBeamEnd nEnd1, nEnd2;
			beam2.getCutOuterCS(true, beam1, out cs1, out cs2, out nEnd1, out nEnd2, true);
			IVector3d n = cs1.ZAxis;
			IPoint3d ptOrig = cs1.Origin;
			if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
				vMid.Multiply(-1.0);

			IPlane pl = new planeClass();

			bool bRotated;
			Utils.isMainBeamRotated(beam2, beam1, out bRotated, true);

			IVector3d beamVectorDir, beamVectorFace;
			if (!bRotated)
			{
				beamVectorDir = beam2.PhysicalCSMid.ZAxis;
				beamVectorFace = beam2.PhysicalCSMid.YAxis;
			}
			else
			{
				beamVectorDir = beam2.PhysicalCSMid.YAxis;
				beamVectorFace = beam2.PhysicalCSMid.ZAxis;
			}

			IPoint3d ptOrigOnGusset = cs1.Origin;
			IPlane plPerpMiddle = new planeClass();
			n.Normalize();
			n.Multiply(-fillerData.dDistBtwBeams);
			ptOrigOnGusset.Add(n);
			n.Multiply(-1.0);
			n.Normalize();
			IPoint3d pt;
			if (eBeamEnd.kOnAxisAtEnd == nEnd1)
				pt = beam2.PhysicalCSEnd.Origin;
			else
				pt = beam2.PhysicalCSStart.Origin;
			plPerpMiddle.CreateFromPointAndNormal(pt, vMid);

			IPoint3d point1, point2, point3, point4;
			IVector3d vector0;
			beam2.getRefAxisWCS(eProfRefAxis.kProfXMinus, out point1, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfXPlus, out point2, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfYMinus, out point3, out vector0);
			beam2.getRefAxisWCS(eProfRefAxis.kProfYPlus, out point4, out vector0);

			point1.orthoProject(plPerpMiddle);
			point2.orthoProject(plPerpMiddle);
			point3.orthoProject(plPerpMiddle);
			point4.orthoProject(plPerpMiddle);

			plPerpMiddle.CreateFromPointAndNormal(ptOrigOnGusset, n);

			IPoint3d ptXminus0 = new Point3dClass();
			IPoint3d ptXplus0 = new Point3dClass();
			IPoint3d ptYminus0 = new Point3dClass();
			IPoint3d ptYplus0 = new Point3dClass();
			ptXminus0.setFrom(point1);
			ptXminus0.Project(plPerpMiddle, vMid);
			ptXplus0.setFrom(point2);
			ptXplus0.Project(plPerpMiddle, vMid);
			ptYminus0.setFrom(point3);
			ptYminus0.Project(plPerpMiddle, vMid);
			ptYplus0.setFrom(point4);
			ptYplus0.Project(plPerpMiddle, vMid);


			double dAngleComparison = double.MaxValue;
			double dDist = point1.DistanceTo(ptXminus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptXminus0;
			}
			dDist = point2.DistanceTo(ptXplus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptXplus0;
			}
			dDist = point3.DistanceTo(ptYminus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptYminus0;
			}
			dDist = point4.DistanceTo(ptYplus0);
			if (dAngleComparison > dDist)
			{
				dAngleComparison = dDist;
				ptOrigOnGusset = ptYplus0;
			}

			IPoint3d point00 = new Point3dClass();
			IPoint3d lastPoint3d = new Point3dClass();
			lastPoint3d.setFrom(ptOrigOnGusset);
			pl.CreateFromPointAndNormal(ptOrigOnGusset, vMid);

			ILine3d line = new Line3dClass();
			line.CreateFromVectorAndPoint(ptOrigOnGusset, beamVectorDir);

			IPoint3dArray pointsArray1;
			double dMinDist1, dMinDist2;
			try
			{
				pointsArray1 = beam2.getAstModeler(eBodyContext.kContextBodyPhysicalPC).intersectWithLine(line);
				if (pointsArray1.Count == 0)
					pointsArray1 = beam2.getAstModeler(eBodyContext.kContextBodyOuter).intersectWithLine(line);
				if (pointsArray1.Count > 0)
				{
					dMinDist1 = pointsArray1[0].DistanceTo(ptOrigOnGusset);
					dMinDist2 = pointsArray1[pointsArray1.Count - 1].DistanceTo(ptOrigOnGusset);
					if (dMinDist1 > dMinDist2)
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[0]);
					}
					else
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[pointsArray1.Count - 1]);
					}
				}
				else
				{
					return;
				}
			}
			catch (Exception)
			{
				IProfType prof2 = beam2.getProfType();
				IAugPolygon3d poly2 = prof2.getOuterAugPolygon(true, 1.0E-4, false, false);
				poly2.TransformBy(beam2.getMatSysAsXY2Sys());
				if (nEnd1 == eBeamEnd.kOnAxisAtEnd)
					poly2.TransformBy(beam2.PhysicalCSStart.Matrix3d);
				else
					poly2.TransformBy(beam2.PhysicalCSEnd.Matrix3d);
				IPlane plTemp = new planeClass();
				plTemp.CreateFromPointAndNormal(ptOrigOnGusset, beam2.PhysicalCSMid.XAxis);
				poly2.orthoProject(plTemp);
				pointsArray1 = poly2.IntersectWithCurve(line);
				if (pointsArray1.Count > 0)
				{
					double dist1 = pointsArray1[0].DistanceTo(ptOrigOnGusset);
					double dist2 = pointsArray1[pointsArray1.Count - 1].DistanceTo(ptOrigOnGusset);
					if (dist1 > dist2)
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[0]);
					}
					else
					{
						point00 = new Point3dClass();
						point00.setFrom(pointsArray1[pointsArray1.Count - 1]);
					}
				}
				else
					return;

				IVector3d directionVector, directionApprox, directionWeb, directionFlange;
				bool bDirVectorAppApproxParallel, bDirVectorAppWebParallel;
				IProfType beam2Profile;
				double flangeWidth4Weld;
				directionVector = point00.Subtract(ptOrigOnGusset);
				directionApprox = beam2.PhysicalCSMid.YAxis;
				directionWeb = beam1.PhysicalCSMid.YAxis;
				directionFlange = beam1.PhysicalCSMid.ZAxis;
				bDirVectorAppApproxParallel = directionApprox.IsParallelWith(directionWeb);
				bDirVectorAppWebParallel = directionApprox.IsParallelWith(directionFlange);
				beam2Profile = beam2.getProfType();
				if (bDirVectorAppApproxParallel || bDirVectorAppWebParallel)
				{
					flangeWidth4Weld = beam2Profile.getGeometricalData(eProfCommonData.kcommWidth);
				}
				else
				{
					flangeWidth4Weld = beam2Profile.getGeometricalData(eProfCommonData.kcommHeight);
				}
				point00.setFrom(ptOrigOnGusset);
				directionVector.Normalize();
				directionVector.Multiply(flangeWidth4Weld);
				point00.Add(directionVector);
			}

			n = cs1.ZAxis;
			ptOrig = cs1.Origin;
			ptMid.orthoProject(pl);

			double dRowsHeight = 0.0;
			if (BoltPatternOnBracing.nv != 0 && BoltPatternOnBracing.nh != 0)
			{
				for (int i = 0; i < BoltPatternOnBracing.IntermedDistRows.Length; i++)
					dRowsHeight += BoltPatternOnBracing.IntermedDistRows[i];
			}
			else
			{
				dRowsHeight = fillerData.dWeldLength;
			}

			IPlane plTempOrigOnGusset = new planeClass();
			IPlane plTemp2 = new planeClass();
			plTempOrigOnGusset.CreateFromPointAndNormal(ptOrig, n);

			IVector3d directionVector2 = point00.Subtract(ptOrigOnGusset);
			IVector3d directionVector3 = ptOrigOnGusset.Subtract(point00);
			if (fillerData.nChamfer != 3)
			{
				if (Math.Abs(fillerData.dProjection3) > 1.0E-6)
				{
					directionVector2.Project(plTempOrigOnGusset);
					directionVector2.Normalize();
					directionVector2.Multiply(fillerData.dProjection3);
					point00.Add(directionVector2);

					directionVector2.Multiply(fillerData.dProjection3);
					directionVector2.Normalize();
				}
			}

			plTemp2.CreateFromPointAndNormal(point00, directionVector2);

			point00.setFrom(ptMid);

			point00.orthoProject(plTemp2);


			if (fillerData.nChamfer != 3)
			{
				point00.orthoProject(plTempOrigOnGusset);
			}
			else
			{
				point00.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);
			}

			vMid.Normalize();
			vMid.Multiply(dRowsHeight);
			lastPoint3d.Add(vMid);

			if (Math.Abs(fillerData.dProjection1) > 1.0E-6)
			{
				directionVector3.Normalize();
				directionVector3.Multiply(fillerData.dProjection1);
				lastPoint3d.Add(directionVector3);
			}

			if (fillerData.nChamfer != 3)
			{
				lastPoint3d.orthoProject(plTempOrigOnGusset);
			}
			else
			{
				lastPoint3d.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);
			}

			IPlane pl2 = new planeClass();
			pl2.CreateFromPointAndNormal(ptOrig, n);
			IPoint3d pt2 = beam2.PhysicalCSMid.Origin;
			pt2.Project(plTempOrigOnGusset, beam2.PhysicalCSMid.XAxis);

			pl.CreateFromPointAndNormal(lastPoint3d, beam1.PhysicalCSMid.YAxis);
			point00.orthoProject(pl);
			pt2.orthoProject(pl);
			pl.CreateFromPointAndNormal(lastPoint3d, beam1.PhysicalCSMid.ZAxis);
			point00.orthoProject(pl);
			pt2.orthoProject(pl);

			pt2.Project(pl2, beam2.PhysicalCSMid.XAxis);
			point00.orthoProject(pl2);
			lastPoint3d.orthoProject(pl2);

			// The lever arm is the distance from the column-axis reference to the middle of the
			// welded edge.
			IPoint3d NotoyMidPoint = new Point3dClass();
			Utils.getMiddlePoint(lastPoint3d, point00, out NotoyMidPoint);
			m_dGussetLengthAtColumn = point00.DistanceTo(lastPoint3d);
			double dHeightWeldDistPoint0 = lastPoint3d.DistanceTo(pt2);
			double dHeightWeldDistPoint00 = point00.DistanceTo(pt2);

			// distance to column
			double distBetweenBoltCenterAndColumnAxe = 0;
			if (fillerData.nCreateEndPlatePg9 == (int)eCreateEndPlate.NoEndPlate)
			{
				distBetweenBoltCenterAndColumnAxe = pt2.DistanceTo(NotoyMidPoint);
			}
			else
			{
				// With an end plate laid out by offsets, the ends are first pushed outward by
				// HeightOffset1 and HeightOffset2. The mid-point therefore shifts by half their
				// difference; for example, offsets 40 and 0 move it 20 toward lastPoint3d's side.
				if (fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutTrue || fillerData.nHeightLayoutPg9 == (int)eHeightLayout.HLayoutOverall)
				{
					distBetweenBoltCenterAndColumnAxe = pt2.DistanceTo(NotoyMidPoint);
				}
				else
				{
					IVector3d directionVector3z = point00.Subtract(lastPoint3d);
					directionVector3z.Normalize();
					directionVector3z.Multiply(-fillerData.dHeightOffset1Pg9);
					lastPoint3d.Add(directionVector3z);
					directionVector3z.Multiply(-fillerData.dHeightOffset1Pg9);
					directionVector3z.Normalize();
					directionVector3z.Multiply(fillerData.dHeightOffset2Pg9);
					point00.Add(directionVector3z);
					directionVector3z.Multiply(fillerData.dHeightOffset2Pg9);
					directionVector3z.Normalize();
					Utils.getMiddlePoint(lastPoint3d, point00, out NotoyMidPoint);
					distBetweenBoltCenterAndColumnAxe = pt2.DistanceTo(NotoyMidPoint);
				}
			}
			double angle = beam1.PhysicalCSMid.XAxis.GetAngle(beam2.PhysicalCSMid.XAxis);

			if (angle > Math.PI / 2) angle = Math.PI - angle;

			for (int i = 0; i < m_sCaseName.Length; i++)
			{
				m_dfNc[i] = m_dfN[i] * Math.Sin(angle);
				m_dfVc[i] = m_dfN[i] * Math.Cos(angle);
				m_dfMc[i] = m_dfN[i] * Math.Sin(angle) * distBetweenBoltCenterAndColumnAxe / 1000;
			}
			if (!Utils.Equals(distBetweenBoltCenterAndColumnAxe, 0.0))
			{
				bIsEccentric = true;
			}
		}

		/// <summary>
		/// Bolt pattern between the diagonal and the gusset: the GD lines are rows along the
		/// diagonal and the columns lie across its depth, with round holes of diameter plus
		/// tolerance.
		/// </summary>
		private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
		{
			StraightBeam beam1 = (StraightBeam)m_joint.InputObjects[0];
			StraightBeam beam2 = (StraightBeam)m_joint.InputObjects[1];

			// If either count is zero, the pattern is empty with no distances, and the callers
			// treat that as a welded diagonal.
			if (fillerData.nGDNoLines != 0 && fillerData.nGDNoColumns != 0)
				BoltPattern = new RectangularBoltPattern(m_DesignSystem, fillerData.nGDNoLines, fillerData.nGDNoColumns, fillerData.dGDDiameter, 2);
			else
			{
				BoltPattern = new RectangularBoltPattern(m_DesignSystem, 0, 0, fillerData.dGDDiameter, 2);
				return;
			}

			// Rows are the distance from the diagonal end, the pitches, and the distance to the
			// gusset end.
			BoltPattern.IntermedDistRows[0] = fillerData.dDistBoltDiag;
			for (int i = 1; i < fillerData.nGDNoLines; i++)
				BoltPattern.IntermedDistRows[i] = fillerData.dIntermedDistLines;
			BoltPattern.IntermedDistRows[fillerData.nGDNoLines] = fillerData.dDistBoltGusset; // Jan 2007 - Matrix sont inverses

			bool bRotated;
			Utils.isMainBeamRotated(beam2, beam1, out bRotated, true);

			double dFlangeWidth = 0;
			// Across the depth, the diagonal's width is used when it is rotated and its height
			// otherwise, and the last column closes to that depth. For example, a depth of 100, an
			// edge of 30 and one column give 30 and then 70.
			if (bRotated)
			{
				dFlangeWidth = beam2.getProfType().getGeometricalData(eProfCommonData.kcommWidth);
			}
			else
			{
				dFlangeWidth = beam2.getProfType().getGeometricalData(eProfCommonData.kcommHeight);
			}

			// Jan 2007 - Matrix sont inverses
			BoltPattern.IntermedDistCols[0] = fillerData.dEdgeDist;
			for (int i = 1; i < fillerData.nGDNoColumns; i++)
				BoltPattern.IntermedDistCols[i] = fillerData.dIntermedDistCols;
			BoltPattern.IntermedDistCols[fillerData.nGDNoColumns] = dFlangeWidth - fillerData.dEdgeDist - (fillerData.nGDNoColumns - 1) * fillerData.dIntermedDistCols;

			double dTolerance = (double)(AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_BOLT, "HoleTolerance"));
			for (int i = 0; i < 2; i++)
			{
				BoltPattern.Hole.HorizLength[i] = fillerData.dGDDiameter + dTolerance;
				BoltPattern.Hole.VertLength[i] = fillerData.dGDDiameter + dTolerance;
				BoltPattern.Hole.HorizOffset[i] = 0.0;
				BoltPattern.Hole.VertOffset[i] = 0.0;
			}
		}

		/// <summary>
		/// Reads every joint parameter, with a fallback default from global settings or a literal.
		/// Any field not read here keeps its struct default.
		/// </summary>
		private void readFillerData(ref JointFillerData fillerData)
		{
			// Gusset plate
			fillerData.dPlateThickness = (double)Utils.getJointParameter(m_joint, "PlateThickness", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_PLATE, "Thickness"));
			fillerData.dDistBtwBeams = (double)Utils.getJointParameter(m_joint, "DistBtwBeams", 20.0);
			fillerData.dGap = (double)Utils.getJointParameter(m_joint, "Gap", 0.0);
			fillerData.nChamfer = (int)Utils.getJointParameter(m_joint, "Chamfer", (int)eChamfer.CHAMFER_45DEGREES);
			fillerData.nGussetPlLayout = (int)Utils.getJointParameter(m_joint, "GussetPlLayout", (int)eGussetPlLayout.GP_MAINBEAM);
			fillerData.dProj2PointHeight = (double)Utils.getJointParameter(m_joint, "Proj2PointHeight", 0.0);
			fillerData.nGussetPlCentered = (int)Utils.getJointParameter(m_joint, "GussetPlCentered", (int)eGussetPlCentering.GP_ONE_SIDE);


			// bolts
			fillerData.dGDDiameter = (double)Utils.getJointParameter(m_joint, "GDDiameter", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_BOLT, "Diameter"));
			fillerData.sGDBoltsStandard = (string)Utils.getJointParameter(m_joint, "GDBoltsStandard", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Norm"));
			fillerData.sGDBoltsMaterial = (string)Utils.getJointParameter(m_joint, "GDBoltsMaterial", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Material"));
			fillerData.sGDBoltsSet = (string)Utils.getJointParameter(m_joint, "GDBoltsSet", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Garnitur"));

			fillerData.nGDNoLines = (int)Utils.getJointParameter(m_joint, "GDNoLines", 2);
			fillerData.nGDNoColumns = (int)Utils.getJointParameter(m_joint, "GDNoColumns", 1);
			// Default spacings come from correction settings multiplied by the pattern diameter
			// and passed through Utils.roundValueUp.
			double minIntermediateDist = AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_CORRECTION, "MinIntermedDistanceHoles");
			double diameter = AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_CORRECTION, "Pattern_Diameter");
			double minEdgeDist = AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_CORRECTION, "MinEdgeDistanceHoles");
			fillerData.dDistBoltDiag = (double)Utils.getJointParameter(m_joint, "DistBoltDiag", Utils.roundValueUp(minEdgeDist * diameter, 5.0));
			fillerData.dIntermedDistLines = (double)Utils.getJointParameter(m_joint, "IntermedDistLines", Utils.roundValueUp(diameter * minIntermediateDist, 5.0));
			fillerData.dDistBoltGusset = (double)Utils.getJointParameter(m_joint, "DistBoltGusset", Utils.roundValueUp(minEdgeDist * diameter, 5.0));
			// The default edge distance is worked out from the diagonal's gauge lines, so both
			// input objects must already be present.
			fillerData.dEdgeDist = (double)Utils.getJointParameter(m_joint, "EdgeDist", computeDistToGaugeLines4Angles());
			fillerData.dIntermedDistCols = (double)Utils.getJointParameter(m_joint, "IntermedDistCols", Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5.0));

			fillerData.dProjection1 = (double)Utils.getJointParameter(m_joint, "Projection1", 0.0);
			fillerData.dProjection2 = (double)Utils.getJointParameter(m_joint, "Projection2", 0.0);
			fillerData.dProjection3 = (double)Utils.getJointParameter(m_joint, "Projection3", 20.0);
			fillerData.dProjection4 = (double)Utils.getJointParameter(m_joint, "Projection4", 0.0);

			fillerData.dUpperWidth = (double)Utils.getJointParameter(m_joint, "UpperWidth", 0.0);
			fillerData.dHeight = (double)Utils.getJointParameter(m_joint, "Height", 0.0);
			fillerData.dLowerWidth = (double)Utils.getJointParameter(m_joint, "LowerWidth", 0.0);
			double weldDefaultThickness = AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_WELD, "Thickness");
			fillerData.nWeldLocationDiagonalGusset = (int)Utils.getJointParameter(m_joint, "DiagGussetWeldLocation", (int)eDiagonalLocation.DiagGussetWeldOnBeam);
			fillerData.dBeamGussetWeldTh = (double)Utils.getJointParameter(m_joint, "BeamGussetWeldTh", weldDefaultThickness);
			fillerData.dDiagGussetWeldTh = (double)Utils.getJointParameter(m_joint, "DiagGussetWeldTh", weldDefaultThickness);
			fillerData.dWeldLength = (double)Utils.getJointParameter(m_joint, "WeldLength", 100.0);

			// Stiffener
			fillerData.dStiffThickness = (double)Utils.getJointParameter(m_joint, "Thickness", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_PLATE, "Thickness"));
			fillerData.nStiffener = (int)Utils.getJointParameter(m_joint, "Stiffener", (int)eStiffener.STIFF_NO);

			// End PLate
			fillerData.nCreateEndPlatePg9 = (int)Utils.getJointParameter(m_joint, "CreateEndPlatePg9", (int)eCreateEndPlate.NoEndPlate);
			fillerData.dThicknessPg9 = (double)Utils.getJointParameter(m_joint, "ThicknessPg9", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_PLATE, "Thickness"));
			fillerData.nWidthLayoutPg9 = (int)Utils.getJointParameter(m_joint, "WidthLayoutPg9", (int)eWidthLayout.WLayoutTrue);
			fillerData.dWidthPg9 = (double)Utils.getJointParameter(m_joint, "WidthPg9", 0.0);
			fillerData.dWidthOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0.0);
			fillerData.dWidthOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0.0);
			fillerData.nHeightLayoutPg9 = (int)Utils.getJointParameter(m_joint, "HeightLayoutPg9", (int)eHeightLayout.HLayoutTrue);
			fillerData.dHeightPg9 = (double)Utils.getJointParameter(m_joint, "HeightPg9", 0.0);
			fillerData.dHeightOffset1Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0.0);
			fillerData.dHeightOffset2Pg9 = (double)Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0.0);


			// Plate bolts
			fillerData.nBoltLayout = (int)Utils.getJointParameter(m_joint, "BoltLayout", 0);
			fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", (int)eBoltsOnGaugeLine.BoltsOnGaugeLine);
			fillerData.dGauge = (double)Utils.getJointParameter(m_joint, "Gauge", 0.0);
			fillerData.dEdgeDistance1 = (double)Utils.getJointParameter(m_joint, "EdgeDistance1", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_CORRECTION, "Pattern_Wy"));
			fillerData.dEdgeDistance2 = (double)Utils.getJointParameter(m_joint, "EdgeDistance2", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_CORRECTION, "Pattern_Wy"));
			fillerData.dOffset1 = (double)Utils.getJointParameter(m_joint, "Offset1", 0.0);
			fillerData.nNumberOfBolts = (int)Utils.getJointParameter(m_joint, "NumberOfBolts_New", 2);
			fillerData.dIntermediateDistance = (double)Utils.getJointParameter(m_joint, "IntermediateDistance", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_CORRECTION, "Pattern_Dx"));
			fillerData.dEdgeDistance3 = (double)Utils.getJointParameter(m_joint, "EdgeDistance3", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_CORRECTION, "Pattern_Wy"));
			fillerData.dEdgeDistance4 = (double)Utils.getJointParameter(m_joint, "EdgeDistance4", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_CORRECTION, "Pattern_Wy"));
			fillerData.dOffset2 = (double)Utils.getJointParameter(m_joint, "Offset2", 0.0);

			// bolts parameters sul Platte
			fillerData.dBoltsDiameter = (double)Utils.getJointParameter(m_joint, "BoltsDiameter", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_BOLT, "Diameter"));
			fillerData.sBoltsStandard = (string)Utils.getJointParameter(m_joint, "BoltsStandard", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Norm"));
			fillerData.sBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BoltsMaterial", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Material"));
			fillerData.sBoltsSet = (string)Utils.getJointParameter(m_joint, "BoltsSet", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Garnitur"));
			fillerData.nSlottedParts = (int)Utils.getJointParameter(m_joint, "SlottedParts", (int)eSlottedParts.SLOTTED_PARTS_NONE);
			fillerData.nSlotDirection = (int)Utils.getJointParameter(m_joint, "SlotDirection", (int)eSlotDirection.SLOT_HORIZONTAL);
			fillerData.dSlotOffset = (double)Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
			fillerData.dSlotLength = (double)Utils.getJointParameter(m_joint, "SlotLength", 2.0 * AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_BOLT, "Diameter"));

			// Bolted connection
			fillerData.nBGConnectionType = (int)Utils.getJointParameter(m_joint, "BGConnectionType", (int)eConnectionType.BG_GC);
			// Column-bolt parameters are read only for connection types above BG_GC. For lower
			// types, those fields stay zero or null.
			if (fillerData.nBGConnectionType > (int)eConnectionType.BG_GC)
			{
				// boulons
				fillerData.dBGDiameter = (double)Utils.getJointParameter(m_joint, "BGDiameter", AstorSettings.Instance.GetDefaultDouble((int)eAllDefaultSection.kSE_BOLT, "Diameter"));
				fillerData.sBGBoltsStandard = (string)Utils.getJointParameter(m_joint, "BGBoltsStandard", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Norm"));
				fillerData.sBGBoltsMaterial = (string)Utils.getJointParameter(m_joint, "BGBoltsMaterial", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Material"));
				fillerData.sBGBoltsSet = (string)Utils.getJointParameter(m_joint, "BGBoltsSet", AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_BOLT, "Garnitur"));

				fillerData.nBoltsInGroup1Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup1Along", 2);
				fillerData.dDist4Gr1 = (double)Utils.getJointParameter(m_joint, "Dist4Gr1", Utils.roundValueUp(minIntermediateDist * diameter, 5.0)); // Jan 2007 
				fillerData.nBoltsInGroup2Along = (int)Utils.getJointParameter(m_joint, "BoltsInGroup2Along", 2);
				fillerData.dDist4Gr2 = (double)Utils.getJointParameter(m_joint, "Dist4Gr2", Utils.roundValueUp(minIntermediateDist * diameter, 5.0)); // Jan 2007 
				fillerData.nBoltsPositionAlong = (int)Utils.getJointParameter(m_joint, "BoltsPositionAlong", (int)eAlongLocation.BoltsPositionAlongNormally);
				fillerData.dDistBtwGroups = (double)Utils.getJointParameter(m_joint, "DistBtwGroups", 100.0);
				fillerData.dDistGussetBoltAlong = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAlong", Utils.roundValueUp(minEdgeDist * diameter, 5.0));
				fillerData.dOffset = (double)Utils.getJointParameter(m_joint, "Offset", 0.0);
				fillerData.nCreateBoltsInside = (int)Utils.getJointParameter(m_joint, "CreateBoltsInside", (int)eCreateBoltsInside.CreateBoltsInside);

				double topGaugeLineDist = 0.0;
				Utils.GetGaugeLinesDist(m_joint.InputObjects[0], out topGaugeLineDist, false);
				// The gauge falls back to 30 when the column reports no positive gauge-line
				// distance.
				fillerData.dTrusquinage = (double)Utils.getJointParameter(m_joint, "Trusquinage", topGaugeLineDist > 0 ? topGaugeLineDist : 30.0);
				fillerData.nNoBoltsAcross = (int)Utils.getJointParameter(m_joint, "NoBoltsAcross", 1);
				fillerData.dDistBtwBoltsAcross = (double)Utils.getJointParameter(m_joint, "DistBtwBoltsAcross", 50.0);
				fillerData.dDistGussetBoltAcross = (double)Utils.getJointParameter(m_joint, "DistGussetBoltAcross", 0.0);
			}
		}

		/// <summary>
		/// Loads options, per-case forces and materials before a check. bUsedForChecking takes the
		/// plate materials from created parts instead of from defaults.
		/// </summary>
		private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
		{
			bShowLoadCaseName = true;
			m_DesignSystem = DesignSystem.Metric;
			Utils.getDesignSystem(m_joint, ref m_DesignSystem);
			m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);
			m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
			m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat", AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
			m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);
			m_DisplayOptions = (eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions", AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

			// Replaces the force arrays and case names with one entry per load case, as provided
			// by the host.
			Utils.computeTheEfforts(m_joint, (IJointLoadingCases)m_joint.GetJointNSAModuleLoadingCases(this), m_joint.UseDetailedTorsors, out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);
			// A single case whose name starts with "SimpleMax" hides case names.
			if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
				bShowLoadCaseName = false;

			// The column-side arrays are resized to the same case count. They start at zero until
			// a geometry routine fills them.
			int nCases = m_sCaseName.Length;
			m_dfMc = new double[nCases];
			m_dfNc = new double[nCases];
			m_dfVc = new double[nCases];

			m_ColumnMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
			m_DiagonalMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[1]).Material.ToString());

			// Gusset and end-plate materials come from created parts whose role names start with
			// "Gusset" or "EndPlate", and the scan stops once both are found. A part that is not
			// found leaves its field as it was, which is null on a fresh instance.
			if (bUsedForChecking)
			{
				bool bGussetFound = false;
				bool bEndPlateFound = false;
				for (int i = 0; i < m_joint.CreatedObjects.Count; i++)
				{
					string sRoleName = ((IRole)m_joint.CreatedObjects[i].RoleObject).Name.ToString();
					if (sRoleName.StartsWith("Gusset"))
					{
						m_PlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
						bGussetFound = true;
					}
					if (((IRole)m_joint.CreatedObjects[i].RoleObject).Name.ToString().StartsWith("EndPlate"))
					{
						m_EndPlateMaterial = new Material(((IEqualPartObject)m_joint.CreatedObjects[i]).Material.ToString());
						bEndPlateFound = true;
					}
					if (bGussetFound && bEndPlateFound)
						return;
				}
				return;
			}

			// Outside a check, both plates take the default plate material.
			m_PlateMaterial = new Material(AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_PLATE, "Material"));
			m_EndPlateMaterial = new Material(AstorSettings.Instance.GetDefaultString((int)eAllDefaultSection.kSE_PLATE, "Material"));
		}

		/// <summary>
		/// Default edge distance for the bracing bolts, measured on the diagonal from a profile
		/// corner to a gauge line on the side that getHighestPt picks. When the measured vector is
		/// not aligned with the profile axis, half the corner-to-corner distance is used instead.
		/// </summary>
		private double computeDistToGaugeLines4Angles()
		{
			double dDist = 0.0;
			IBeam beam1 = (IBeam)m_joint.InputObjects[0];
			IBeam beam2 = (IBeam)m_joint.InputObjects[1];
			ICS3d csBeam1Start = beam1.PhysicalCSStart;
			ICS3d csBeam2Start = beam2.PhysicalCSStart;
			ICS3d csCut1, csCut2;
			IVector3d vBeam1X = csBeam1Start.XAxis;
			IVector3d vBeam2X = csBeam2Start.XAxis;
			IVector3d vNormal = new Vector3dClass();
			IVector3d xAxis = csBeam2Start.XAxis;
			IVector3d yAxis = csBeam2Start.YAxis;
			IVector3d zAxis = csBeam2Start.ZAxis;
			eBeamEnd nEnd1, nEnd2;
			beam2.getCutOuterCS(false, beam1, out csCut1, out csCut2, out nEnd1, out nEnd2, true);
			// The diagonal axis is reversed when the cut lies at its origin end, then rebuilt
			// perpendicular to the column within the plane of both axes.
			if (nEnd1 == eBeamEnd.kOnAxisAtOrigin)
				vBeam2X.Multiply(-1.0);

			IPoint3d ptCut = csCut1.Origin;
			vNormal = vBeam1X.CrossProduct(vBeam2X);
			vBeam2X = vBeam1X.CrossProduct(vNormal);
			IPlane plCut = new planeClass();
			IPlane plAxis = new planeClass();
			plCut.CreateFromPointAndNormal(ptCut, vBeam2X);
			yAxis.Project(plCut);
			// Tests which profile axis lies across the plane of the members. The result picks the
			// split plane, the measuring plane and the far corner.
			bool bYParallel = yAxis.IsParallelWith(vNormal);
			yAxis = csBeam2Start.YAxis;

			IProfType profile = beam2.getProfType();
			IPoint3dArray ptsGauge = profile.getDraftLines();
			IPoint3dArray ptsGaugeSplitted = new Point3dArrayClass();
			int nGaugeCount = ptsGauge.Count;
			// Gauge points are moved from profile coordinates into world coordinates at the
			// diagonal's middle section.
			for (int i = 0; i < nGaugeCount; i++)
			{
				IPoint3d ptGauge = ptsGauge[i];
				ptGauge.TransformBy(beam2.getMatSysAsXY2Sys());
				ptGauge.TransformBy(beam2.PhysicalCSMid.Matrix3d);
			}

			IVector3d vGauge = new Vector3dClass();
			IPoint3d ptLowLeft, ptRef;
			IPlane plSplit = new planeClass();
			IPlane plMeasure = new planeClass();
			beam2.getRefAxisWCS(eProfRefAxis.kProfXMinusYPlus, out ptLowLeft, out vGauge);
			if (bYParallel)
			{
				beam2.getRefAxisWCS(eProfRefAxis.kProfCenter, out ptRef, out vGauge);
				plSplit.CreateFromPointAndNormal(ptRef, zAxis);
				beam2.getRefAxisWCS(eProfRefAxis.kProfXPlusYPlus, out ptRef, out vGauge);
				plMeasure.CreateFromPointAndNormal(ptLowLeft, yAxis);
			}
			else
			{
				beam2.getRefAxisWCS(eProfRefAxis.kProfCenter, out ptRef, out vGauge);
				plSplit.CreateFromPointAndNormal(ptRef, yAxis);
				beam2.getRefAxisWCS(eProfRefAxis.kProfXMinusYMinus, out ptRef, out vGauge);
				plMeasure.CreateFromPointAndNormal(ptLowLeft, zAxis);
			}

			vGauge = ptRef.Subtract(ptLowLeft);
			// When gauge points exist, only those on the far side of the split plane from the
			// corner are kept. The first one along vGauge is projected onto the plane through the
			// corner normal to the diagonal axis.
			if (ptsGauge.Count > 0)
			{
				splitGaugePoints(ptsGauge, ptLowLeft, plSplit, out ptsGaugeSplitted);
				getHighestPt(ptsGaugeSplitted, vGauge, out ptRef);
				plAxis.CreateFromPointAndNormal(ptLowLeft, xAxis);
				ptRef.Project(plAxis, xAxis);
				vGauge = ptLowLeft.Subtract(ptRef);
			}

			vGauge.Project(plMeasure);
			bool bParallel;
			if (!bYParallel)
				bParallel = vGauge.IsParallelWith(yAxis);
			else
				bParallel = vGauge.IsParallelWith(zAxis);

			// If the gauge vector is aligned, its length is the distance. Otherwise half the
			// corner-to-corner distance is used; for example, corners 100 apart give 50.
			if (bParallel)
			{
				dDist = vGauge.Length;
			}
			else
			{
				if (bYParallel)
					beam2.getRefAxisWCS(eProfRefAxis.kProfXPlusYPlus, out ptRef, out vGauge);
				else
					beam2.getRefAxisWCS(eProfRefAxis.kProfXMinusYMinus, out ptRef, out vGauge);
				vGauge = ptRef.Subtract(ptLowLeft);
				dDist = vGauge.Length;
				dDist *= 0.5;
			}
			return dDist;
		}

		/// <summary>
		/// Keeps the points that are not on the same side of plSplit as ptKLowLeft, judged by
		/// pointsOnSameSideOfPlane.
		/// </summary>
		private void splitGaugePoints(IPoint3dArray ptsGauge, IPoint3d ptKLowLeft, IPlane plSplit, out IPoint3dArray ptsGaugeSplitted)
		{
			ptsGaugeSplitted = new Point3dArrayClass();
			int nCount = ptsGauge.Count;
			for (int i = 0; i < nCount; i++)
			{
				IPoint3d ptGauge = ptsGauge[i];
				bool bSameSide;
				pointsOnSameSideOfPlane(plSplit, ptKLowLeft, ptGauge, out bSameSide);
				if (!bSameSide)
					ptsGaugeSplitted.Add(ptGauge);
			}
		}

		/// <summary>
		/// Two points count as being on the same side when the vectors from each one's foot on the
		/// plane to the point are codirectional within 0.001.
		/// </summary>
		private void pointsOnSameSideOfPlane(IPlane plane, IPoint3d pt1, IPoint3d pt2, out bool bPointsOnSameSide)
		{
			IVector3d vToPlane1 = new Vector3dClass();
			IVector3d vToPlane2 = new Vector3dClass();
			IPoint3d ptProj1 = new Point3dClass();
			IPoint3d ptProj2 = new Point3dClass();
			ptProj1.setFrom(pt1);
			ptProj2.setFrom(pt2);
			ptProj1.orthoProject(plane);
			ptProj2.orthoProject(plane);
			vToPlane1 = pt1.Subtract(ptProj1);
			vToPlane2 = pt2.Subtract(ptProj2);
			if (vToPlane1.IsCodirectionalWithTol(vToPlane2, 0.001))
			{
				bPointsOnSameSide = true;
				return;
			}
			bPointsOnSameSide = false;
		}

		/// <summary>
		/// Sorts copies of the points along vector and returns the first one. The caller's array
		/// keeps its order.
		/// </summary>
		private void getHighestPt(IPoint3dArray points, IVector3d vector, out IPoint3d ptHighest)
		{
			ptHighest = new Point3dClass();
			IPoint3dArray sortedPoints = new Point3dArrayClass();
			for (int i = 0; i < points.Count; i++)
			{
				IPoint3d ptSource = points[i];
				IPoint3d ptCopy = new Point3dClass();
				ptCopy.setFrom(ptSource);
				sortedPoints.Add(ptCopy);
			}
			Utils.SortPoints(ref sortedPoints, vector);
			ptHighest = sortedPoints[0];
		}

		/// <summary>
		/// Mean offset of the bolts from the first bolt, given distances laid out as edge, pitches,
		/// edge. For example, 40, 60, 60, 40 means three bolts at 0, 60 and 120, so the result is
		/// 180/3 = 60. One bolt or none returns 0.
		/// </summary>
		private double getWeightCenterCoordinateOnOneDir(double[] dist)
		{
			double dSum = 0.0;
			double dPosition = 0.0;
			int nBolts = dist.Length - 1;
			if (nBolts <= 1)
				return 0.0;

			for (int i = 1; i < dist.Length - 1; i++)
			{
				dPosition += dist[i];
				dSum += dPosition;
			}
			return dSum / nBolts;
		}

		/// <summary>
		/// Lists the column-side moment, normal force and shear of one case under their own
		/// section.
		/// </summary>
		private void addColumnForcesValues(JointDesignReport Report, int nTorsorsIndex)
		{
			Report.AddSection(Prompts.Instance["JColumnEfforts"]);
			Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_M"], m_dfMc[nTorsorsIndex]));
			Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_N"], m_dfNc[nTorsorsIndex]));
			Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_V"], m_dfVc[nTorsorsIndex]));
		}

		/// <summary>
		/// Writes the report subtitle, the description and the column and diagonal lines. It reads
		/// the materials, so setDefaultValues must have run first.
		/// </summary>
		private void setInputBeamData(JointDesignReport Report)
		{
			m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
			Report.SubTitle = Prompts.Instance["Standard"];
			Report.AddDescription(Prompts.Instance["SingleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);

			IBeam column = (IBeam)m_joint.InputObjects[0];
			IBeam diagonal = (IBeam)m_joint.InputObjects[1];
			string sProfileName = "";
			string sAstID = "";
			sAstID = Utils.GetAstID(m_joint, column);
			sProfileName = column.getProfType().getRunname();
			Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"], sProfileName, sAstID, m_ColumnMaterial.MaterialRunName));

			sAstID = Utils.GetAstID(m_joint, diagonal);
			sProfileName = diagonal.getProfType().getRunname();
			Report.AddSubSection(GenericString.Format(Prompts.Instance["Diagonal"], sProfileName, sAstID, m_DiagonalMaterial.MaterialRunName));
		}

		/// <summary>
		/// Formatter for report text. It stays null until CheckJoint or setInputBeamData creates
		/// it.
		/// </summary>
		private UnitFormattableString GenericString
		{
			get { return m_UnitFormattableString; }
		}

		/// <summary>
		/// Builds the gusset outline at the column face. It returns an origin on the diagonal's
		/// axis line where the gusset starts, xAxis along the diagonal, vDir across it toward the
		/// face side, and corner points that depend on the chamfer type.
		/// </summary>
		private IAugPolygon3d CalculateGussetPoly(JointFillerData fillerData, out IPoint3d ptOrig, out IVector3d xAxis, out IVector3d vDir, out double distanceOblong)
		{
			StraightBeam beam1 = (StraightBeam)m_joint.InputObjects[0];
			StraightBeam beam2 = (StraightBeam)m_joint.InputObjects[1];

			IPlane plBeamFace;
			Utils.getBeamFacePlane(beam1, beam2, out plBeamFace);
			Utils.getAxisDirWithRefPoint(plBeamFace.PointOnPlane, beam2, out xAxis);

			bool bRotated;
			Utils.isMainBeamRotated(beam2, beam1, out bRotated, true);
			vDir = new Vector3dClass();
			if (!bRotated)
				vDir.setFrom(beam2.PhysicalCSMid.ZAxis);
			else
				vDir.setFrom(beam2.PhysicalCSMid.YAxis);

			beam1.getCSAtPoint(plBeamFace.PointOnPlane);
			// Angle between the column axis and the diagonal axis. It decides which side of 90°
			// the distance formula below uses.
			double angle = beam1.PhysicalCSMid.XAxis.GetAngle(xAxis);
			if (angle > Math.PI)
				angle = xAxis.GetAngle(beam1.PhysicalCSMid.XAxis);

			double dDistToOrigin = 0.0;
			distanceOblong = 0.0;
			if (!bRotated)
				distanceOblong = Utils.getGeometricalData(beam2, eProfCommonData.kcommHeight);
			else
				distanceOblong = Utils.getGeometricalData(beam2, eProfCommonData.kcommWidth);

			// Distance of the gusset origin from the diagonal's centre point projected on the
			// face: the gap alone at exactly 90°, otherwise gap/sin plus half the depth over tan
			// of the acute angle. For example, a gap of 20 and a depth of 200 at 60° give ≈ 80.8.
			if (angle == Math.PI / 2)
				dDistToOrigin = fillerData.dDistBtwBeams;
			else if (angle < Math.PI / 2)
				dDistToOrigin = fillerData.dDistBtwBeams / Math.Sin(angle) + distanceOblong / (2.0 * Math.Tan(angle));
			else if (angle > Math.PI / 2)
				dDistToOrigin = fillerData.dDistBtwBeams / Math.Sin(Math.PI - angle) + distanceOblong / (2.0 * Math.Tan(Math.PI - angle));

			IPlane plProjection = new planeClass();
			plProjection.CreateFromPointAndNormal(plBeamFace.PointOnPlane, xAxis.CrossProduct(beam1.PhysicalCSMid.XAxis));
			IAugPolygon3d contour = Utils.getBeamContourAtPoint(beam2, beam2.PhysicalCSMid.Origin);
			contour.orthoProject(plProjection);
			IPoint3dArray contourPoints = new Point3dArrayClass();
			contourPoints.setFrom(contour.Vertices);
			// The origin is set at mid-depth of the diagonal contour, projected onto the face
			// along the diagonal, then moved out by that distance.
			Utils.SortPoints(ref contourPoints, vDir);
			Utils.getRelaPoint(contourPoints[0], contourPoints[contourPoints.Count - 1], 0.5, out ptOrig);
			ptOrig.Project(plBeamFace, xAxis);
			Utils.movePoint(ptOrig, xAxis, dDistToOrigin, out ptOrig);

			IPoint3d ptSide1, ptSide2;
			Utils.movePoint(ptOrig, vDir, distanceOblong / 2.0, out ptSide1);
			Utils.movePoint(ptOrig, vDir, -distanceOblong / 2.0, out ptSide2);
			// vDir is turned to point at the side nearer the face, and ptSide1 is swapped to be
			// that side.
			if (plBeamFace.get_DistanceTo(ptSide1) < plBeamFace.get_DistanceTo(ptSide2))
			{
				vDir = ptSide1.Subtract(ptOrig);
			}
			else
			{
				vDir = ptSide2.Subtract(ptOrig);
				IPoint3d ptTemp = new Point3dClass();
				ptTemp.setFrom(ptSide1);
				ptSide1.setFrom(ptSide2);
				ptSide2.setFrom(ptTemp);
			}

			IPlane plEnd = new planeClass();
			plEnd.CreateFromPointAndNormal(ptOrig, xAxis);
			IVector3d vPlaneNormal = xAxis.CrossProduct(vDir);
			plProjection.CreateFromPointAndNormal(beam2.PhysicalCSMid.Origin, vPlaneNormal);
			IVector3d vFaceDir = new Vector3dClass();
			vFaceDir.setFrom(plBeamFace.Normal);
			vFaceDir.Project(plProjection);
			IVector3d vAlongFace = xAxis.CrossProduct(vDir).CrossProduct(plBeamFace.Normal);

			// Gusset length along the diagonal: the bolt end distances and pitches, or the weld
			// length when there are no bolt lines. For example, 2 lines with ends of 40 and 40 and
			// a pitch of 70 give 150.
			double dLength = 0.0;
			if (fillerData.nGDNoLines != 0)
				dLength += fillerData.dDistBoltDiag + (fillerData.nGDNoLines - 1) * fillerData.dIntermedDistLines + fillerData.dDistBoltGusset;
			else
				dLength += fillerData.dWeldLength;

			// Any chamfer value other than 0 to 4 returns an empty polygon.
			IAugPolygon3d poly = new AugPolygon3dClass();
			switch (fillerData.nChamfer)
			{
				// Chamfer 0 gives four corners: two at the far end, widened by Projection1 and
				// Projection2, and two on the face. An end plate moves the face corners by its
				// thickness.
				case 0:
				{
					IPoint3d ptBase = new Point3dClass();
					ptBase.setFrom(ptSide2);
					Utils.movePoint(ptBase, vAlongFace, -fillerData.dProjection3, out ptBase);
					ptBase.Project(plBeamFace, vFaceDir);
					plEnd.Translate(dLength);
					ptSide1.Project(plEnd, xAxis);
					ptSide2.Project(plEnd, xAxis);
					Utils.movePoint(ptSide1, vDir, fillerData.dProjection1, out ptSide1);
					Utils.movePoint(ptSide2, vDir, -fillerData.dProjection2, out ptSide2);
					ptSide1.Project(plBeamFace, vFaceDir);
					IPlane plSide1 = new planeClass();
					plSide1.CreateFromPointAndNormal(ptSide1, vAlongFace);
					IPlane plSide2 = new planeClass();
					plSide2.CreateFromPointAndNormal(ptSide2, vFaceDir);
					plSide1.intersectWithPlanes(plProjection, plSide2, out ptSide2);
					IPoint3d ptBase2;
					Utils.movePoint(ptBase, vFaceDir, ptSide2.DistanceTo(ptSide1), out ptBase2);
					if (fillerData.nCreateEndPlatePg9 != 0)
					{
						plBeamFace.Translate(fillerData.dThicknessPg9);
						ptSide1.Project(plBeamFace, vFaceDir);
						ptBase.Project(plBeamFace, vFaceDir);
					}
					poly.AppendVertex(ptSide1);
					poly.AppendVertex(ptSide2);
					poly.AppendVertex(ptBase2);
					poly.AppendVertex(ptBase);
					break;
				}
				// Chamfers 1 and 2 give five corners, including a chamfer corner projected along
				// xAxis for type 2 and orthogonally for type 1.
				case 1:
				case 2:
				{
					IPoint3d ptBase = new Point3dClass();
					ptBase.setFrom(ptSide2);
					Utils.movePoint(ptBase, vAlongFace, -fillerData.dProjection3, out ptBase);
					ptBase.Project(plBeamFace, vFaceDir);
					plEnd.Translate(dLength);
					ptSide1.Project(plEnd, xAxis);
					ptSide2.Project(plEnd, xAxis);
					Utils.movePoint(ptSide1, vDir, fillerData.dProjection1, out ptSide1);
					Utils.movePoint(ptSide2, vDir, -fillerData.dProjection2, out ptSide2);
					IPoint3d ptOnFace = new Point3dClass();
					ptOnFace.setFrom(ptSide1);
					ptOnFace.Project(plBeamFace, vFaceDir);
					IPlane plChamfer = new planeClass();
					plChamfer.CreateFromPointAndNormal(ptBase, vAlongFace);
					IPoint3d ptChamfer = new Point3dClass();
					ptChamfer.setFrom(ptSide2);
					if (fillerData.nChamfer == 2)
						ptChamfer.Project(plChamfer, xAxis);
					else
						ptChamfer.orthoProject(plChamfer);
					if (fillerData.nCreateEndPlatePg9 != 0)
					{
						plBeamFace.Translate(fillerData.dThicknessPg9);
						ptOnFace.Project(plBeamFace, vFaceDir);
						ptBase.Project(plBeamFace, vFaceDir);
					}
					poly.AppendVertex(ptOnFace);
					poly.AppendVertex(ptSide1);
					poly.AppendVertex(ptSide2);
					poly.AppendVertex(ptChamfer);
					poly.AppendVertex(ptBase);
					break;
				}
				// Chamfer 3 is a rectangle from the far end straight back along xAxis to the face,
				// or to the end-plate face when there is an end plate.
				case 3:
				{
					plEnd.Translate(dLength);
					ptSide1.Project(plEnd, xAxis);
					ptSide2.Project(plEnd, xAxis);
					Utils.movePoint(ptSide1, vDir, fillerData.dProjection1, out ptSide1);
					Utils.movePoint(ptSide2, vDir, -fillerData.dProjection2, out ptSide2);
					IPoint3d ptFace1 = new Point3dClass();
					IPoint3d ptFace2 = new Point3dClass();
					ptFace1.setFrom(ptSide1);
					ptFace2.setFrom(ptSide2);
					if (fillerData.nCreateEndPlatePg9 != 0)
					{
						plBeamFace.Translate(fillerData.dThicknessPg9);
					}
					ptFace1.Project(plBeamFace, xAxis);
					ptFace2.Project(plBeamFace, xAxis);
					poly.AppendVertex(ptSide1);
					poly.AppendVertex(ptFace1);
					poly.AppendVertex(ptFace2);
					poly.AppendVertex(ptSide2);
					break;
				}
				// Chamfer 4 is like type 1, except that the chamfer corner lies dLowerWidth from
				// the base along the face direction.
				case 4:
				{
					IPoint3d ptBase = new Point3dClass();
					ptBase.setFrom(ptSide2);
					Utils.movePoint(ptBase, vAlongFace, -fillerData.dProjection3, out ptBase);
					ptBase.Project(plBeamFace, vFaceDir);
					plEnd.Translate(dLength);
					ptSide1.Project(plEnd, xAxis);
					ptSide2.Project(plEnd, xAxis);
					Utils.movePoint(ptSide1, vDir, fillerData.dProjection1, out ptSide1);
					Utils.movePoint(ptSide2, vDir, -fillerData.dProjection2, out ptSide2);
					IPoint3d ptOnFace = new Point3dClass();
					ptOnFace.setFrom(ptSide1);
					ptOnFace.Project(plBeamFace, vFaceDir);
					IPlane plChamfer = new planeClass();
					plChamfer.CreateFromPointAndNormal(ptBase, vAlongFace);
					IPoint3d ptLower = new Point3dClass();
					ptLower.setFrom(ptSide2);
					Utils.movePoint(ptBase, vFaceDir, fillerData.dLowerWidth, out ptLower);
					if (fillerData.nCreateEndPlatePg9 != 0)
					{
						plBeamFace.Translate(fillerData.dThicknessPg9);
						ptOnFace.Project(plBeamFace, vFaceDir);
						ptBase.Project(plBeamFace, vFaceDir);
					}
					poly.AppendVertex(ptOnFace);
					poly.AppendVertex(ptSide1);
					poly.AppendVertex(ptSide2);
					poly.AppendVertex(ptLower);
					poly.AppendVertex(ptBase);
					break;
				}
			}
			return poly;
		}

		/// <summary>
		/// Compares the spread-based buckling height with the width the gusset outline allows at
		/// the first bolt line (or at the origin when welded), and keeps the smaller one.
		/// </summary>
		private double CalculateBuckingHeight(JointFillerData fillerData, RectangularBoltPattern BoltPattern, ref GussetStrengthCheck GussetInspector, IPoint3d ptOrig, IVector3d vDir, IVector3d xAxis, double distanceOblong, IAugPolygon3d poly, bool bForCompressionBuckling)
		{
			double dBucklingHeight = 0.0;
			double dCalculatedHeight = 0.0;
			IPoint3d ptStart = new Point3dClass();
			ptStart.setFrom(ptOrig);
			double dTangentDist, dDistBtwBolts;
			// The compression pass includes the gap in the spread and moves the cut line back by
			// half the distance between members.
			if (bForCompressionBuckling)
			{
				dBucklingHeight = getBucklingHeight(fillerData, BoltPattern, GussetInspector.DistBtwMembers, GussetInspector.WeldLength, GussetInspector.BracingHeightAtGusset, out dTangentDist, out dDistBtwBolts);
				Utils.movePoint(ptStart, xAxis, fillerData.nGDNoLines == 0 ? -GussetInspector.DistBtwMembers / 2.0 : fillerData.dDistBoltDiag - GussetInspector.DistBtwMembers / 2.0, out ptStart);
			}
			else
			{
				dBucklingHeight = getBucklingHeight(fillerData, BoltPattern, 0.0, GussetInspector.WeldLength, GussetInspector.BracingHeightAtGusset, out dTangentDist, out dDistBtwBolts);
				Utils.movePoint(ptStart, xAxis, fillerData.nGDNoLines == 0 ? 0.0 : fillerData.dDistBoltDiag, out ptStart);
			}

			// The transverse line's hits on the outline are sorted, so the first and last are the
			// two plate edges.
			ILine3d line = new Line3dClass();
			line.CreateFromVectorAndPoint(ptStart, vDir);
			IPoint3dArray ptsOnPoly = poly.IntersectWithCurve(line);
			Utils.SortPoints(ref ptsOnPoly, vDir);

			IPoint3d ptFirst, ptLast;
			// When welded, the span ends lie at plus and minus half the depth. When bolted, the
			// span runs from the top edge, inset by dEdgeDist, down by the bolt span.
			if (fillerData.nGDNoLines == 0)
			{
				Utils.movePoint(ptStart, vDir, distanceOblong / 2.0, out ptFirst);
				Utils.movePoint(ptStart, vDir, -distanceOblong / 2.0, out ptLast);
			}
			else
			{
				Utils.movePoint(ptStart, vDir, distanceOblong / 2.0, out ptStart);
				Utils.movePoint(ptStart, vDir, -fillerData.dEdgeDist, out ptFirst);
				Utils.movePoint(ptFirst, vDir, -dDistBtwBolts, out ptLast);
			}

			// Each side adds its free plate distance, capped at dTangentDist. For example, a span
			// of 120, edges 30 and 60 and a tangent of 46.2 give 120 + 30 + 46.2 = 196.2.
			dCalculatedHeight = dDistBtwBolts;
			double dEdge = ptsOnPoly[0].DistanceTo(ptFirst);
			if (dEdge < dTangentDist)
				dCalculatedHeight += dEdge;
			else
				dCalculatedHeight += dTangentDist;

			dEdge = ptsOnPoly[ptsOnPoly.Count - 1].DistanceTo(ptLast);
			if (dEdge < dTangentDist)
				dCalculatedHeight += dEdge;
			else
				dCalculatedHeight += dTangentDist;

			// Only the non-compression pass writes the smaller height back to the inspector.
			if (dBucklingHeight > dCalculatedHeight)
			{
				dBucklingHeight = dCalculatedHeight;
				if (!bForCompressionBuckling)
				{
					GussetInspector.UseCalculatedHeight = true;
					GussetInspector.BucklingHeight = dBucklingHeight;
				}
			}
			return dBucklingHeight;
		}

		/// <summary>
		/// Parameters of the joint
		/// </summary>
		private struct JointFillerData
		{

			/// <summary>
			/// The thickness of the diagonal gusset plate
			/// </summary>
			public double dPlateThickness;

			/// <summary>
			/// The distance between Main beam and Secondary beam
			/// </summary>
			public double dDistBtwBeams;

			/// <summary>
			/// The distance between Main beam and Gusset Plate
			/// </summary>
			public double dGap;

			/// <summary>
			/// Chamfer type of the gusset plate
			/// </summary>
			public int nChamfer;

			public int nGussetPlLayout; // GP_MAINBEAM = 0, GP_SECONDARYBEAM = 1, GP_CENTERED = 2
			public double dProj2PointHeight;

			/// <summary>
			/// kGpOneSide = 0 --> One side of the diagonal only
			/// kGpCentered = 2 --> One diagonal side for each beam side
			/// </summary>
			public int nGussetPlCentered;
			public double dGDDiameter; // Diagonale majeure
			public string sGDBoltsStandard; // Norm bolt
			public string sGDBoltsMaterial; // Material bolt
			public string sGDBoltsSet; // BoltSet (Blacken, Galvanized... )
			/// <summary>
			/// Bracing bolt lines (rows) and columns. If either is zero, the diagonal is treated as
			/// welded.
			/// </summary>
			public int nGDNoLines;
			public int nGDNoColumns;
			public double dDistBoltDiag;
			public double dIntermedDistLines;
			public double dDistBoltGusset; // Jan 2007 - Matrix sont inverses
			public double dEdgeDist; // Jan 2007 - Matrix sont inverses
			public double dIntermedDistCols; // Jan 2007 - Matrix sont inverses
			public double dProjection1;
			public double dProjection2;
			public double dProjection3;
			public double dProjection4;
			public double dUpperWidth;
			public double dHeight;
			public double dLowerWidth;
			/// <summary>
			/// Zero means a bolted diagonal. Any other value selects the diagonal weld check.
			/// </summary>
			public int nWeldLocationDiagonalGusset;
			/// <summary>
			/// Throat Thickness of the weld
			/// </summary>
			public double dBeamGussetWeldTh;
			public double dDiagGussetWeldTh;
			public double dWeldLength;
			/// <summary>
			/// In getStiffenerWidth, value 1 keeps only the side-1 width and value 2 only the
			/// side-2 width. Other non-STIFF_NO values keep both.
			/// </summary>
			public int nStiffener;
			public double dStiffThickness;
			/// <summary>
			/// Value 1 selects the welded end-plate check and value 2 the bolted one in CheckJoint.
			/// </summary>
			public int nCreateEndPlatePg9;
			public double dThicknessPg9;
			public int nWidthLayoutPg9;
			public double dWidthPg9;
			public double dWidthOffset1Pg9;
			public double dWidthOffset2Pg9;
			public int nHeightLayoutPg9;
			public double dHeightPg9;
			public double dHeightOffset1Pg9;
			public double dHeightOffset2Pg9;
			public int nBoltLayout;
			public int nBoltsOnGaugeLine;
			public double dGauge;
			public double dEdgeDistance1;
			public double dEdgeDistance2;
			public double dOffset1;
			public int nNumberOfBolts;
			public double dIntermediateDistance;
			public double dEdgeDistance3;
			public double dEdgeDistance4;
			public double dOffset2;
			public double dBoltsDiameter;
			public string sBoltsStandard; // Norm bolt
			public string sBoltsMaterial; // Material bolt
			public string sBoltsSet; // BoltSet (Blacken, Galvanized... )
			/// <summary>
			/// 1 slots the column ply, 2 the plate ply, and 3 both.
			/// </summary>
			public int nSlottedParts;
			public int nSlotDirection;
			public double dSlotOffset;
			public double dSlotLength;
			public int nBGConnectionType; // BG_NOHOLES = 0 , BG_GC = 1 , BG_BB = 2 , BG_GCBB = 3
			public double dBGDiameter;
			public string sBGBoltsStandard; // Norm bolt
			public string sBGBoltsMaterial; // Material bolt
			public string sBGBoltsSet; // BoltSet (Blacken, Galvanized... )
			public int nBoltsInGroup1Along;
			public double dDist4Gr1;
			public int nBoltsInGroup2Along;
			public double dDist4Gr2;
			/// <summary>
			/// 1 lays column bolt rows from the gusset edge. Other values centre the groups on the
			/// column-axis reference.
			/// </summary>
			public int nBoltsPositionAlong;
			public double dDistBtwGroups;
			public double dDistGussetBoltAlong; // Jan 2007 - Matrix sont inverses
			public double dOffset;
			/// <summary>
			/// CreateBoltsInside doubles the bolt columns into two sets, one either side.
			/// </summary>
			public int nCreateBoltsInside;
			/// <summary>
			/// Gauge value. With bolts inside, the two inner bolt columns are 2·dTrusquinage apart.
			/// </summary>
			public double dTrusquinage;
			public int nNoBoltsAcross;
			public double dDistBtwBoltsAcross;
			public double dDistGussetBoltAcross; // Jan 2007 - Matrix sont inverses
		}
	}
}
