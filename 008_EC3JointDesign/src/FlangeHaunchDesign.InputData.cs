/*
 * Gathers the inputs for the flange-haunch joint design. readFillerData fills a JointFillerData
 * structure from the joint's stored parameters. Where a parameter is missing, it falls back to a
 * default taken from the column profile (input object 0), the rafter profile (input object 1) or
 * program settings. setDefaultValues reads the design options, computes the efforts for each load
 * case and their projections at the column, and chooses the materials. setInputBeamData then
 * writes the report header and uses the beam materials that setDefaultValues assigns, so
 * setDefaultValues must run first on the same m_joint, which needs at least two input objects that
 * cast to IBeam.
 */
namespace EC3JointDesign
{
    using System;
    using AstDocReport;
    using DotNetRoots.AstorUtilities;
    using AstSTEELAUTOMATIONLib;
    using DotNetRoots.DatabaseAccess;
    using System.Windows.Forms;
    using DotNetRoots.Paths;

    public partial class FlangeHaunchDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// Reads the filler data from the joint's parameters.
        /// </summary>
        /// <param name="fillerData">The structure to fill in.</param>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // End-plate parameters

            StressModuleJoint joint = m_joint;
            // The default end-plate thickness is the column flange thickness passed through
            // Utils.roundValueUp with 5, then raised to at least 15 by Math.Max. For example, a
            // rounded value of 10 gives 15, while 20 stays 20. A stored EndPlateThickness
            // parameter overrides both.
            fillerData.dEndPlateThickness = (double)Utils.getJointParameter(joint, "EndPlateThickness",
                Math.Max(
                    Utils.roundValueUp(((IBeam)joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.CD_P_TF), 5), 15));
            // The construction gap defaults to zero when the joint has no ConstructionGap
            // parameter.
            fillerData.dConstructionGap = (double)Utils.getJointParameter(joint, "ConstructionGap", 0.0);

            // The length, top projection and bottom projection read below are later passed as out
            // arguments to calculateEndPlateDimensions. The values that remain are therefore
            // whatever that method assigns, not necessarily these defaults.
            fillerData.nEndPlateLengthChoice = (int)Utils.getJointParameter(joint, "EndPlateLengthChoice", 0);
            // Defaults to 100 mm. Because this field is an out argument of
            // calculateEndPlateDimensions, the callee's assignment replaces it.
            fillerData.dEndPlateLength = (double)Utils.getJointParameter(joint, "EndPlateLength", 100.0);                                          // [mm]
            // The top projection default is negative (-5 mm), unlike the bottom projection's +5
            // mm. calculateEndPlateDimensions overwrites it as well.
            fillerData.dEndPlateProjTop = (double)Utils.getJointParameter(joint, "EndPlateProjTop", -5.0);                                          // [mm]
            fillerData.dEndPlateProjBottom = (double)Utils.getJointParameter(joint, "EndPlateProjBottom", 5.0);                                     // [mm]

            // The width choice defaults to 1. The width itself is recomputed by
            // calculateEndPlateDimensions, because it is also passed as an out argument.
            fillerData.nEndPlateWidthChoice = (int)Utils.getJointParameter(joint, "EndPlateWidthChoice", 1);
            // Without a stored value, the width default is the column flange width, taken
            // unrounded from the profile's CD_P_B data.
            fillerData.dEndPlateWidth = (double)Utils.getJointParameter(joint, "EndPlateWidth", 
                                             ((IBeam)joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.CD_P_B));            // [mm]
            // The left and right projections are not passed to calculateEndPlateDimensions, so
            // their stored or default 5 mm values are kept.
            fillerData.dEndPlateProjLeft = (double)Utils.getJointParameter(joint, "EndPlateProjLeft", 5.0);                                        // [mm]
            fillerData.dEndPlateProjRight = (double)Utils.getJointParameter(joint, "EndPlateProjRight", 5.0);                                       // [mm]

            // compute Length, Width and projections if we need to.
            calculateEndPlateDimensions(out fillerData.dEndPlateLength, out fillerData.dEndPlateWidth, out fillerData.dEndPlateProjTop,
                out fillerData.dEndPlateProjBottom);

            // Bolts parameters

            fillerData.dBoltsDiameter = (double)Utils.getJointParameter(joint, "BoltsDiameter", (double)Utils.getJointParameter(joint, "BoltDiameter", 16.0));
            // Hole tolerance is not a joint parameter: it always comes from settings group 401.
            // The bolt norm and grade defaults below come from the same group.
            fillerData.dHoleTolerance = AstorSettings.Instance.GetDefaultDouble(401, "HoleTolerance");
            fillerData.sBoltsType = (string)Utils.getJointParameter(joint, "BoltsType", AstorSettings.Instance.GetDefaultString(401, "Norm"));
            fillerData.sBoltsGrade = (string)Utils.getJointParameter(joint, "BoltsGrade", AstorSettings.Instance.GetDefaultString(401, "Material"));

            // When this flag is 1, the horizontal distance read on the next line is replaced by
            // the gauge-line distance of the column.
            fillerData.nBoltsOnGaugeLine = (int)Utils.getJointParameter(joint, "BoltsOnGaugeLine", 1);
            // This 60 mm default, or the stored value, survives only when BoltsOnGaugeLine is not
            // 1.
            fillerData.dBoltsHorDistance = (double)Utils.getJointParameter(joint, "BoltsHorDistance", 60.0);

            // Bolts per side defaults to 1, with a 30 mm intermediate distance between them.
            fillerData.nBoltsNumberPerSide = (int)Utils.getJointParameter(joint, "BoltsNumberPerSide", 1);
            fillerData.dBoltsIntermDistance = (double)Utils.getJointParameter(joint, "BoltsIntermDistance", 30.0);                                 // [mm]
            fillerData.nBoltsDistanceToPreviousBolt = (int)Utils.getJointParameter(joint, "BoltsDistanceToPreviousBolt", 1);

            if ((int)fillerData.nBoltsOnGaugeLine == 1)
            {
                // The horizontal distance is an out argument here, so Utils.GetGaugeLinesDist
                // replaces the value read from the joint for the column (input object 0).
                Utils.GetGaugeLinesDist((IBeam)joint.InputObjects[0],
                    out fillerData.dBoltsHorDistance,
                     false);
            }

            // Despite its name, dQuarterHeight first holds the full rafter height (input object
            // 1). dHalfHeight copies it before both are scaled.
            double dQuarterHeight = ((IBeam)joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.CD_P_H);
            double dHalfHeight = dQuarterHeight;
            // Rafter flange and web thicknesses, once rounded, become the defaults for the cap
            // plate, stiffeners, Morris plate and rib thicknesses further down.
            double dFlangeThickness = ((IBeam)joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.CD_P_TF);
            double dWebThickness = ((IBeam)joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.CD_P_TW);

            // Scaling happens before rounding. For example, a 400 mm rafter gives 100 and 200,
            // which Utils.roundValueUp with 5 then processes.
            dQuarterHeight = dQuarterHeight * 0.25;
            dHalfHeight = dHalfHeight * 0.5;
            dQuarterHeight = Utils.roundValueUp(dQuarterHeight, 5);
            dHalfHeight = Utils.roundValueUp(dHalfHeight, 5);
            dFlangeThickness = Utils.roundValueUp(dFlangeThickness, 5);
            dWebThickness = Utils.roundValueUp(dWebThickness, 5);
            

            // Group 1 defaults to a quarter of the rafter height from the edge, with lines half
            // the height apart. Groups 1 and 2 default to two lines each, groups 3 and 4 to none.
            fillerData.dBoltsGroup1Distance = (double)Utils.getJointParameter(joint, "BoltsGroup1Distance", dQuarterHeight);
            fillerData.dBoltsGroup1LinesDist = (double)Utils.getJointParameter(joint, "BoltsGroup1LinesDist", dHalfHeight);
            fillerData.nBoltsGroup1LinesNumber = (int)Utils.getJointParameter(joint, "BoltsGroup1LinesNumber", 2);
            fillerData.dBoltsGroup2Distance = (double)Utils.getJointParameter(joint, "BoltsGroup2Distance", dHalfHeight);
            fillerData.dBoltsGroup2LinesDist = (double)Utils.getJointParameter(joint, "BoltsGroup2LinesDist", dHalfHeight);
            fillerData.nBoltsGroup2LinesNumber = (int)Utils.getJointParameter(joint, "BoltsGroup2LinesNumber", 2);
            // Groups 3 and 4 use fixed defaults of 50 and 100 mm, not profile-based values,
            // because their line counts default to zero.
            fillerData.dBoltsGroup3Distance = (double)Utils.getJointParameter(joint, "BoltsGroup3Distance", 50.0);
            fillerData.dBoltsGroup3LinesDist = (double)Utils.getJointParameter(joint, "BoltsGroup3LinesDist", 100.0);
            fillerData.nBoltsGroup3LinesNumber = (int)Utils.getJointParameter(joint, "BoltsGroup3LinesNumber", 0);
            fillerData.dBoltsGroup4Distance = (double)Utils.getJointParameter(joint, "BoltsGroup4Distance", 50.0);
            fillerData.dBoltsGroup4LinesDist = (double)Utils.getJointParameter(joint, "BoltsGroup4LinesDist", 100.0);
            fillerData.nBoltsGroup4LinesNumber = (int)Utils.getJointParameter(joint, "BoltsGroup4LinesNumber", 0);

            // Reinforcement is off by default for all four bolt groups. One shared plate
            // thickness, defaulting to 5, applies to them.
            fillerData.nBoltsGroup1Reinforcement = (int)Utils.getJointParameter(joint, "BoltsGroup1Reinforcement", 0);
            fillerData.nBoltsGroup2Reinforcement = (int)Utils.getJointParameter(joint, "BoltsGroup2Reinforcement", 0);
            fillerData.nBoltsGroup3Reinforcement = (int)Utils.getJointParameter(joint, "BoltsGroup3Reinforcement", 0);
            fillerData.nBoltsGroup4Reinforcement = (int)Utils.getJointParameter(joint, "BoltsGroup4Reinforcement", 0);
            fillerData.dBoltsReinforcementPlateThickness = (double)Utils.getJointParameter(joint, "BoltsReinforcementPlateThickness", 5.0);

            // Haunch parameters

            fillerData.nHaunchType = (int)Utils.getJointParameter(joint, "HaunchType", 1); 
            // Haunch position and length settings default to 0, and the height setting to 2.
            fillerData.nHaunchPosition = (int)Utils.getJointParameter(joint, "HaunchPosition", 0);

            fillerData.nHaunchLengthSettings = (int)Utils.getJointParameter(joint, "HaunchLengthSettings", 0);
            fillerData.nHaunchHeightSettings = (int)Utils.getJointParameter(joint, "HaunchHeightSettings", 2);
            // The haunch length defaults to six times the rounded half rafter height, and the
            // height to twice it. A 400 mm rafter whose half stays at 200 after rounding gives
            // 1200 and 400.
            fillerData.dHaunchLength = (double)Utils.getJointParameter(joint, "HaunchLength", dHalfHeight * 6);
            fillerData.dHaunchHeight = (double)Utils.getJointParameter(joint, "HaunchHeight", dHalfHeight * 2);


            // The haunch profile class and section are plain string defaults, used only when the
            // joint stores no HaunchClass or HaunchSection.
            fillerData.sHaunchClass = (string)Utils.getJointParameter(joint, "HaunchClass", "HEA nach DIN");
            fillerData.sHaunchSection = (string)Utils.getJointParameter(joint, "HaunchSection", "HEA100");

            // Haunch plate defaults are re-read from the rafter profile. Thicknesses go through
            // roundValueUp with 5, while the flange width goes through roundValueDown with 10.
            double dHaunchWebThickness = ((IBeam)joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.CD_P_TW);
            double dHaunchFlangeThickness = ((IBeam)joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.CD_P_TF);
            double dHaunchFlangeWidth = ((IBeam)joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.CD_P_B);
            dHaunchWebThickness = Utils.roundValueUp(dHaunchWebThickness, 5);
            dHaunchFlangeThickness = Utils.roundValueUp(dHaunchFlangeThickness, 5);
            dHaunchFlangeWidth = Utils.roundValueDown(dHaunchFlangeWidth, 10);

            // Web plate thickness, flange plate thickness and flange plate width all default to
            // the rafter-derived values rounded just above.
            fillerData.dHaunchWebPlateThickness = (double)Utils.getJointParameter(joint, "HaunchWebPlateThickness", dHaunchWebThickness);
            fillerData.dHaunchFlangePlateThickness = (double)Utils.getJointParameter(joint, "HaunchFlangePlateThickness", dHaunchFlangeThickness);
            fillerData.dHaunchFlangePlateWidth = (double)Utils.getJointParameter(joint, "HaunchFlangePlateWidth", dHaunchFlangeWidth);
            // A single chamfer setting from group 0 is the default for Chamfer1 to Chamfer3, the
            // Morris chamfer and the column-stiffener corner size.
            double dChamfer = (double)AstorSettings.Instance.GetDefaultDouble(0, "StiffenerChamferValueI");
            fillerData.dChamfer1 = (double)Utils.getJointParameter(joint, "Chamfer1", dChamfer);
            fillerData.dChamfer2 = (double)Utils.getJointParameter(joint, "Chamfer2", dChamfer);
            fillerData.dChamfer3 = (double)Utils.getJointParameter(joint, "Chamfer3", dChamfer);

            // The additional plate under the haunch is off by default. Its thickness defaults to
            // the rounded haunch flange thickness.
            fillerData.nAdditionalPlateUnderHaunch = (int)Utils.getJointParameter(joint, "AdditionalPlateUnderHaunch", 0);
            fillerData.dAdditionalPlateThickness = (double)Utils.getJointParameter(joint, "AdditionalPlateThickness", dHaunchFlangeThickness);

            // Cap plate parameters
            
            fillerData.nCapPlateType = (int)Utils.getJointParameter(joint, "CapPlateType", 2);
            // The cap plate type defaults to 2 and the horizontal flag to 0. The thickness default
            // is the rounded rafter flange thickness.
            fillerData.nCapPlateHorizontal = (int)Utils.getJointParameter(joint, "CapPlateHorizontal", 0);
            fillerData.dCapPlateThickness = (double)Utils.getJointParameter(joint, "CapPlateThickness", dFlangeThickness);

            // With ContinuousColumn at 0 and ColumnExtension at 0.0, the column is by default not
            // continuous and not extended.
            fillerData.nContinuousColumn = (int)Utils.getJointParameter(joint, "ContinuousColumn", 0);
            fillerData.dColumnExtension = (double)Utils.getJointParameter(joint, "ColumnExtension", 0.0);

            // The stored key is OutsideStiffOnRafter, while the field name spells it out in full.
            // Both names must be kept as they are.
            fillerData.nOutsideStiffener_Rafter = (int)Utils.getJointParameter(joint, "OutsideStiffOnRafter", 0);

            
            // Stiffening type and per-stiffener types all default to 0.
            fillerData.nColumnStiffeningType = (int)Utils.getJointParameter(joint, "ColumnStiffeningType", 0);
            fillerData.nColumnStiff1Type = (int)Utils.getJointParameter(joint, "ColumnStiff1Type", 0);
            fillerData.nColumnStiff2Type = (int)Utils.getJointParameter(joint, "ColumnStiff2Type", 0);
            fillerData.nColumnStiff3Type = (int)Utils.getJointParameter(joint, "ColumnStiff3Type", 0);
            // The fourth stiffener fills ColumnStiff4 fields but is read from keys beginning with
            // "Rafter". Code that stores this parameter, and the ones for its thickness, length
            // and slope, must use those key names.
            fillerData.nColumnStiff4Type = (int)Utils.getJointParameter(joint, "RafterStiff4Type", 0);

            // Every stiffener thickness defaults to the rounded rafter web thickness.
            fillerData.dColumnStiff1Thickness = (double)Utils.getJointParameter(joint, "ColumnStiff1Thickness", dWebThickness);
            fillerData.dColumnStiff2Thickness = (double)Utils.getJointParameter(joint, "ColumnStiff2Thickness", dWebThickness);
            fillerData.dColumnStiff3Thickness = (double)Utils.getJointParameter(joint, "ColumnStiff3Thickness", dWebThickness);
            fillerData.dColumnStiff4Thickness = (double)Utils.getJointParameter(joint, "RafterStiff4Thickness", dWebThickness);

            // Justifications 1 to 4 default to 0.
            fillerData.nJustification1 = (int)Utils.getJointParameter(joint, "Justification1", 0);
            fillerData.nJustification2 = (int)Utils.getJointParameter(joint, "Justification2", 0);
            fillerData.nJustification3 = (int)Utils.getJointParameter(joint, "Justification3", 0);
            fillerData.nJustification4 = (int)Utils.getJointParameter(joint, "Justification4", 0);

            // Every stiffener length defaults to 50.
            fillerData.dColumnStiff1Length = (double)Utils.getJointParameter(joint, "ColumnStiff1Length", 50.0);
            fillerData.dColumnStiff2Length = (double)Utils.getJointParameter(joint, "ColumnStiff2Length", 50.0);
            fillerData.dColumnStiff3Length = (double)Utils.getJointParameter(joint, "ColumnStiff3Length", 50.0);
            fillerData.dColumnStiff4Length = (double)Utils.getJointParameter(joint, "RafterStiff4Length", 50.0);

            // All four sloped flags default to 0.
            fillerData.nColumnStiff1Sloped = (int)Utils.getJointParameter(joint, "ColumnStiff1Sloped", 0);
            fillerData.nColumnStiff2Sloped = (int)Utils.getJointParameter(joint, "ColumnStiff2Sloped", 0);
            fillerData.nColumnStiff3Sloped = (int)Utils.getJointParameter(joint, "ColumnStiff3Sloped", 0);
            fillerData.nColumnStiff4Sloped = (int)Utils.getJointParameter(joint, "RafterStiff4Sloped", 0);

            // S2 parameters


            double dThickness = AstorSettings.Instance.GetDefaultDouble(300, "Thickness");

            // S2 defaults to absent, on side 2, 50 from the top and 75 along the rafter.
            fillerData.nS2Present = (int)Utils.getJointParameter(joint, "S2Present", 0);
            fillerData.nS2Side = (int)Utils.getJointParameter(joint, "S2Side", 2);
            fillerData.dS2TopDistance = (double)Utils.getJointParameter(joint, "S2TopDistance", 50.0);
            // The S2 thickness default comes from settings group 300. The web doubler and sloped
            // stiffener thicknesses share the same default.
            fillerData.dS2Thickness = (double)Utils.getJointParameter(joint, "S2Thickness", dThickness);
            fillerData.dS2RafterLength = (double)Utils.getJointParameter(joint, "S2RafterLength", 75.0);


            // The Morris plate starts from position 1 by default.
            fillerData.nMorrisStartFrom = (int)Utils.getJointParameter(joint, "MorrisStartFrom", 1);
            // The default clearance is the column height passed through roundValueDown with 5.
            fillerData.dMorrisClearance = (double)Utils.getJointParameter(joint, "MorrisClearance", 
                Utils.roundValueDown(((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.CD_P_H), 5));
            // The default Morris width is half of the column width minus the column flange
            // thickness, then rounded down with 5. For example, 300 and 19 give 140.5 before
            // rounding.
            fillerData.dMorrisWidth = (double)Utils.getJointParameter(joint, "MorrisWidth",
                Utils.roundValueDown((((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.CD_P_B) -
                                      ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.CD_P_TF)) / 2, 5));
            fillerData.dMorrisChamfer = (double)Utils.getJointParameter(joint, "MorrisChamfer", dChamfer);
            // Ribs are off by default; when enabled, three are assumed, starting from position 1.
            fillerData.nCreateRib = (int)Utils.getJointParameter(joint, "CreateRib", 0);
            fillerData.nRibStartFrom = (int)Utils.getJointParameter(joint, "RibStartFrom", 1);
            fillerData.nRibNumber = (int)Utils.getJointParameter(joint, "RibNumber", 3);
            // Morris plate and rib thicknesses default to the rounded rafter web thickness.
            fillerData.dMorrisThickness = (double)Utils.getJointParameter(joint, "MorrisThickness", dWebThickness);
            fillerData.dRibThickness = (double)Utils.getJointParameter(joint, "RibThickness", dWebThickness);

            // S3 - web doubler parameters

            fillerData.nWebDoublerSide = (int)Utils.getJointParameter(joint, "WebDoublerSide", 3);
            // The web doubler defaults to side 3, with width setting 1 at 150 and height setting 0
            // at 100.
            fillerData.nWebDoublerWidthSetting = (int)Utils.getJointParameter(joint, "WebDoublerWidthSetting", 1);
            fillerData.dWebDoublerWidth = (double)Utils.getJointParameter(joint, "WebDoublerWidth", 150.0);
            fillerData.nWebDoublerHeightSetting = (int)Utils.getJointParameter(joint, "WebDoublerHeightSetting", 0);
            fillerData.dWebDoublerHeight = (double)Utils.getJointParameter(joint, "WebDoublerHeight", 100.0);
            fillerData.dWebDoublerThickness = (double)Utils.getJointParameter(joint, "WebDoublerThickness", dThickness);

            // S4 - sloped stiffener parameters

            fillerData.nSlopedStiffDirection = (int)Utils.getJointParameter(joint, "SlopedStiffDirection", 1);
            // The sloped stiffener defaults to direction 1, length type 0 with value 100, and
            // corner finish type 3 of size 20.
            fillerData.dSlopedStiffThickness = (double)Utils.getJointParameter(joint, "SlopedStiffThickness", dThickness);
            fillerData.nSlopedStiffLengthType = (int)Utils.getJointParameter(joint, "SlopedStiffLengthType", 0);
            fillerData.dSlopedStiffLengthValue = (double)Utils.getJointParameter(joint, "SlopedStiffLengthValue", 100.0);
            fillerData.nSlopedStiffCornerFinishType = (int)Utils.getJointParameter(joint, "SlopedStiffCornerFinishType", 3);
            fillerData.dSlopedStiffCornerFinishSize = (double)Utils.getJointParameter(joint, "SlopedStiffCornerFinishSize", 20.0);

            // S2 - column stiffener parameters

            fillerData.nColumnStiffChamferType = (int)Utils.getJointParameter(joint, "S2CornerFinish", 3);
            fillerData.dColumnStiffChamferSize = (double)Utils.getJointParameter(joint, "S2CornerFinishSizeAtColumn", dChamfer);
            // Panel zone

            double dStiffFWeldThick = (double)AstorSettings.Instance.GetDefaultDouble(800, "Thickness");
            // Every weld thickness in the panel zone and the haunch defaults to the Thickness
            // setting of group 800.
            fillerData.dWeldStiffFlange = (double)Utils.getJointParameter(joint, "WeldStiffFlange", dStiffFWeldThick);
            fillerData.dWeldStiffWeb = (double)Utils.getJointParameter(joint, "WeldStiffWeb", dStiffFWeldThick);
            fillerData.dWeldCapPlateFlange = (double)Utils.getJointParameter(joint, "WeldCapPlateFlange", dStiffFWeldThick);
            fillerData.dWeldRafterFlange = (double)Utils.getJointParameter(joint, "WeldRafterFlange", dStiffFWeldThick);

            // Haunch welds

            fillerData.dWeldRafterWeb = (double)Utils.getJointParameter(joint, "WeldRafterWeb", dStiffFWeldThick);
            // Haunch web, flange and haunch-to-rafter welds each keep a separate parameter,
            // although they share one default.
            fillerData.dWeldHaunchWeb = (double)Utils.getJointParameter(joint, "WeldHaunchWeb", dStiffFWeldThick);
            fillerData.dWeldHaunchFlange = (double)Utils.getJointParameter(joint, "WeldHaunchFlange", dStiffFWeldThick);
            fillerData.dWeldHaunchRafter = (double)Utils.getJointParameter(joint, "WeldHaunchRafter", dStiffFWeldThick);
        }

        /// <summary>
        /// Sets default values and retrieves settings and loads currency values.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // Load case names are shown unless the single-SimpleMax case below turns them off.
            bShowLoadCaseName = true;
    
            // Metric is the fallback. Utils.getDesignSystem receives the field by ref and may
            // replace it for this joint.
            m_DesignSystem = DesignSystem.Metric; // metric or imperial

            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Thread condition and EN standard default to enum value 0 when the joint stores no
            // module-specific data for this module.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", (object)0);
            // The report format and display defaults come from settings group 0, and
            // module-specific data stored on the joint overrides them.
            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                                                    (object)AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));
            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                                                (Object)AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));
            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", (object)0);
            m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
                                                (object)AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));
            // Fills the moment, axial and shear arrays and the case names, one entry per load
            // case, using the joint's loading cases for this module and its detailed-torsor flag.
            Utils.computeTheEfforts(m_joint, (IJointLoadingCases)((IStressModuleJoint)m_joint).GetJointNSAModuleLoadingCases(this), ((IStressModuleJoint)m_joint).UseDetailedTorsors,
                                                            out m_dfM, out m_dfN, out m_dfV, out m_sCaseName, 1);

            // The projected arrays are sized from the case-name count, so the loop below assumes
            // m_dfN and m_dfV have at least that many entries.
            m_dfN_proj = new double[m_sCaseName.Length];
            m_dfV_proj = new double[m_sCaseName.Length];

            // A result made of exactly one case whose name starts with "SimpleMax" hides case
            // names in the output. Two or more cases always show them.
            if (m_sCaseName.Length == 1 && m_sCaseName[0].StartsWith("SimpleMax"))
            {
                bShowLoadCaseName = false;
            }

            // Each case's N and V are passed to Utils.getCombinedForcesDataAtMain with the column
            // as main and the rafter as secondary. Only the projected N and V are kept, and the
            // moment outputs are discarded.
            for (int i = 0; i < m_sCaseName.Length; i++)
            {
                double dMt;
                double dMy;
                double dMz;
                double dAdditional;
                Utils.getCombinedForcesDataAtMain((IBeam)m_joint.InputObjects[0],
                    (IBeam)m_joint.InputObjects[1],
                    null, m_dfN[i], m_dfV[i], 0, 0,
                    out m_dfN_proj[i], out m_dfV_proj[i], out dMt, out dMz, out dMy, out dAdditional);
            } 

            // The run name from settings group 300 is the default material for stiffeners and
            // plates, until created parts override it.
            string sDefaultMaterialRunName = AstorSettings.Instance.GetDefaultString(300, "Material");

            // The beam materials come from the joint's two input objects. The haunch starts with
            // the rafter's material.
            m_MainBeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[0]).Material.ToString());
            m_SecBeamMaterial = new Material(((IEqualPartObject)m_joint.InputObjects[1]).Material.ToString());
            m_HaunchMaterial = m_SecBeamMaterial;
            m_StiffenerMaterial = new Material(sDefaultMaterialRunName);
            m_PlateMaterial = new Material(sDefaultMaterialRunName);

            // During checking, materials come from the parts the joint has already created,
            // matched by role name. If several parts share a role, the last one in the list wins.
            if (bUsedForChecking)
            {
                string sAdditionalPlateRunName = sDefaultMaterialRunName;

                string sReinforcementPlateRunName = sDefaultMaterialRunName;

                // The loop covers every created object. A role that matches none of the three
                // cases leaves the materials unchanged.
                for (int i = 0; i < (int)((StressModuleJoint)m_joint).CreatedObjects.Count; i++)
                {
                    // An exact "Endplate" match sets the plate material. Because
                    // sDefaultMaterialRunName is reused, later code in this method sees the end
                    // plate's material.
                    if (((IRole)((StressModuleJoint)m_joint).CreatedObjects[i].RoleObject).Name.ToString() == "Endplate")
                    {
                        sDefaultMaterialRunName = ((IEqualPartObject)((StressModuleJoint)m_joint).CreatedObjects[i]).Material.ToString();
                        m_PlateMaterial = new Material(sDefaultMaterialRunName);
                    }
                    else if (((IRole)((StressModuleJoint)m_joint).CreatedObjects[i].RoleObject).Name.ToString() == "Haunch")
                    {
                        // A part with role "Haunch" replaces the haunch material.
                        sAdditionalPlateRunName = ((IEqualPartObject)((StressModuleJoint)m_joint).CreatedObjects[i]).Material.ToString();
                        m_HaunchMaterial = new Material(sAdditionalPlateRunName);
                    }
                    else if (((IRole)((StressModuleJoint)m_joint).CreatedObjects[i].RoleObject).Name.ToString().StartsWith("Stiffener"))
                    {
                        // Any role name starting with "Stiffener" counts, so numbered stiffener
                        // roles also set the stiffener material.
                        sReinforcementPlateRunName = ((IEqualPartObject)((StressModuleJoint)m_joint).CreatedObjects[i]).Material.ToString();
                        m_StiffenerMaterial = new Material(sReinforcementPlateRunName);
                    }
                }
            }
            // Computed last, after inputs and materials are set, and stored for later use.
            m_dSecBeamHeight = getSecBeamHeightAtShortening();
        }

        /// <summary>
        /// Collects given loading cases and their values as well as geometric and design data.
        /// </summary>
        private void setInputBeamData(JointDesignReport Report)
        {
            // Rebuilt from the joint's units on each call. It must exist before GenericString
            // formats the column and rafter lines below.
            m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));

            // The subtitle and description come from the Prompts table, so their text depends on
            // the keys defined there.
            Report.SubTitle = Prompts.Instance["Standard"];
            Report.AddDescription(Prompts.Instance["FlangeHaunch_ReportTitle"] + " " + Prompts.Instance["Description"]);

            string sTitleOnPlate = "";
            string sBeamID = "";

            // Column
            sBeamID = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[0]);
            // The column line shows the profile run name, the identifier from Utils.GetAstID and
            // the column material set by setDefaultValues.
            sTitleOnPlate = ((IBeam)m_joint.InputObjects[0]).getProfType().getRunname();
            Report.AddParagraphBold(GenericString.Format(Prompts.Instance["Column"], new object[] { sTitleOnPlate, sBeamID, m_MainBeamMaterial.MaterialRunName}));
            // Rafter
            sBeamID = Utils.GetAstID(m_joint, (IBeam)m_joint.InputObjects[1]);
            // The rafter line uses the same Prompts-driven format with input object 1 and the
            // rafter material.
            sTitleOnPlate = ((IBeam)m_joint.InputObjects[1]).getProfType().getRunname();
            Report.AddParagraphBold(GenericString.Format(Prompts.Instance["Rafter"], new object[] { sTitleOnPlate, sBeamID, m_SecBeamMaterial.MaterialRunName }));
        }

        /// <summary>
        /// Shorthand for the unit-aware formatter. It is null until setInputBeamData has assigned
        /// m_UnitFormattableString.
        /// </summary>
        private UnitFormattableString GenericString => m_UnitFormattableString;
    }
}
