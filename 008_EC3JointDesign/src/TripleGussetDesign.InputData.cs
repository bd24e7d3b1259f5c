/*
 * Gathers the inputs for a three-diagonal gusset joint before it is designed or checked.
 * readFillerData fills a JointFillerData from values stored on m_joint, falling back to defaults
 * taken from the settings database or derived from other values. setDefaultValues runs
 * convertOldMaxTorsorsInternalNames first, so the loading cases it reads afterwards already carry
 * the new names. It then loads the report and standard options, computes moment, axial and shear
 * efforts for each of the three diagonals, and sizes the combined effort arrays. Last, it resolves
 * the column, diagonal, gusset and end plate materials into fields that the rest of the partial
 * class shares.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using AstSTEELAUTOMATIONLib;
using Graphics = AstSTEELAUTOMATIONLib.Graphics;


namespace EC3JointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        /// <summary>
        /// This function reads the filler data and offers the oportunity to modify the default values with data given by the joint.
        /// </summary>
        private void readFillerData(ref JointFillerData fillerData)
        {
            // Every assignment in this method follows one pattern: Utils.getJointParameter is
            // given the joint, a parameter name and a default, and its result goes into one field.
            // Here the default is the settings double under category 300 and "Thickness". The
            // stiffener and end plate thicknesses below use the same key, so by default all three
            // start equal.
            fillerData.dPlateThickness = Utils.getJointParameter(m_joint, "PlateThickness",
                                                DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(300,"Thickness"));

            // Each of the three diagonals has its own value, all defaulting to 20.0, so a new
            // joint treats the diagonals symmetrically.
            fillerData.dDist2Diag1 = Utils.getJointParameter(m_joint, "Dist2Diag1", 20.0);
            fillerData.dDist2Diag2 = Utils.getJointParameter(m_joint, "Dist2Diag2", 20.0);
            fillerData.dDist2Diag3 = Utils.getJointParameter(m_joint, "Dist2Diag3", 20.0);
            fillerData.dGap = Utils.getJointParameter(m_joint, "Gap", 0.0);
            fillerData.nShape = Utils.getJointParameter(m_joint, "Shape", 0);

            fillerData.nGussetPlCentered =Utils.getJointParameter(m_joint, "GussetPlCentered", 0);
            // The gusset-to-diagonal bolt diameter, standard, material and set default to the
            // settings stored under the bolt type. dGDDiameter must be read before the column
            // spacings below, because they are derived from it.
            fillerData.dGDDiameter = Utils.getJointParameter(m_joint, "GDDiameter",
                                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.BoltType.asBolt, "Diameter"));
            fillerData.sGDBoltsStandard = Utils.getJointParameter(m_joint, "GDBoltsStandard",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Norm"));
            fillerData.sGDBoltsMaterial = Utils.getJointParameter(m_joint, "GDBoltsMaterial",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Material"));
            fillerData.sGDBoltsSet = Utils.getJointParameter(m_joint, "GDBoltsSet",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Garnitur"));
            // The default pattern is 2 lines by 1 column, which gives two bolts on each diagonal
            // unless the joint stores other counts.
            fillerData.nGDNoLinesDiag1 = Utils.getJointParameter(m_joint, "GDNoLinesDiag1", 2);
            fillerData.nGDNoColumnsDiag1 = Utils.getJointParameter(m_joint, "GDNoColumnsDiag1", 1);

            fillerData.nGDNoLinesDiag2 = Utils.getJointParameter(m_joint, "GDNoLinesDiag2", 2);
            fillerData.nGDNoColumnsDiag2 = Utils.getJointParameter(m_joint, "GDNoColumnsDiag2", 1);

            fillerData.nGDNoLinesDiag3 = Utils.getJointParameter(m_joint, "GDNoLinesDiag3", 2);
            fillerData.nGDNoColumnsDiag3 = Utils.getJointParameter(m_joint, "GDNoColumnsDiag3", 1);

            // All three are read from settings category 0. MinI and MinI2 are only used multiplied
            // by Diam, so they act as factors of the pattern diameter. For example, Diam 20 and
            // MinI 3 give a 60 spacing before rounding.
            double MinI = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(0, "MinIntermedDistanceHoles");
            double Diam = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(0, "Pattern_Diameter");
            double MinI2 = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(0, "MinEdgeDistanceHoles");

            // Distances to the diagonal and gusset edges default to MinI2 * Diam, while spacing
            // between lines uses MinI * Diam. Each product passes through Utils.roundValueUp with
            // 5.
            fillerData.dDistBoltDiag1 = Utils.getJointParameter(m_joint, "DistBoltDiag1", Utils.roundValueUp(MinI2 * Diam, 5));
            fillerData.dIntermedDistLines1 = Utils.getJointParameter(m_joint, "IntermedDistLines1",
                                             Utils.roundValueUp(Diam * MinI, 5));
            fillerData.dDistBoltGusset1 = Utils.getJointParameter(m_joint, "DistBoltGusset1", Utils.roundValueUp(MinI2 * Diam, 5));
            // The edge-distance default comes from computeDistToGaugeLines4Angles, called with the
            // diagonal number (1, 2 or 3), so it can differ per diagonal.
            fillerData.dEdgeDist1 = Utils.getJointParameter(m_joint, "EdgeDist1", computeDistToGaugeLines4Angles(1));
            // Column spacing defaults to twice the bolt diameter read above. A 20 diameter gives
            // 40 before Utils.roundValueUp.
            fillerData.dIntermedDistCols1 = Utils.getJointParameter(m_joint, "IntermedDistCols1",
                                             Utils.roundValueUp(2.0* fillerData.dGDDiameter, 5));

            fillerData.dDistBoltDiag2 = Utils.getJointParameter(m_joint, "DistBoltDiag2", Utils.roundValueUp(MinI2 * Diam, 5));
            fillerData.dIntermedDistLines2 = Utils.getJointParameter(m_joint, "IntermedDistLines2",
                                             Utils.roundValueUp(Diam * MinI, 5));
            // The parameter name string is the lookup key on the joint. Any edit to it changes
            // which stored value is found and can silently fall back to the default.
            fillerData.dDistBoltGusset2 = Utils.getJointParameter(m_joint, "DistBoltGusse2",
                                            Utils.roundValueUp(MinI2 * Diam, 5));
            fillerData.dEdgeDist2 = Utils.getJointParameter(m_joint, "EdgeDist2", computeDistToGaugeLines4Angles(2));
            fillerData.dIntermedDistCols2 = Utils.getJointParameter(m_joint, "IntermedDistCols2",
                                             Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5));

            fillerData.dDistBoltDiag3 = Utils.getJointParameter(m_joint, "DistBoltDiag3", Utils.roundValueUp(MinI2 * Diam, 5));
            fillerData.dIntermedDistLines3 = Utils.getJointParameter(m_joint, "IntermedDistLines3",
                                             Utils.roundValueUp(Diam * MinI, 5));
            fillerData.dDistBoltGusset3 = Utils.getJointParameter(m_joint, "DistBoltGusse3",
                                            Utils.roundValueUp(MinI2 * Diam, 5));
            fillerData.dEdgeDist3 = Utils.getJointParameter(m_joint, "EdgeDist3", computeDistToGaugeLines4Angles(3));
            fillerData.dIntermedDistCols3 = Utils.getJointParameter(m_joint, "IntermedDistCols3",
                                             Utils.roundValueUp(2.0 * fillerData.dGDDiameter, 5));

            // All nine projections, the height and the length default to 0.0 when the joint stores
            // nothing.
            fillerData.dProjection1 = Utils.getJointParameter(m_joint, "Projection1", 0.0);
            fillerData.dProjection2 = Utils.getJointParameter(m_joint, "Projection2", 0.0);
            fillerData.dProjection3 = Utils.getJointParameter(m_joint, "Projection3", 0.0);
            fillerData.dProjection4 = Utils.getJointParameter(m_joint, "Projection4", 0.0);
            fillerData.nParallelGussetPlate=Utils.getJointParameter(m_joint, "ParallelGussetPlate", 0);
            fillerData.dHeight = Utils.getJointParameter(m_joint, "Height", 0.0);
            fillerData.dProjection8 = Utils.getJointParameter(m_joint, "Projection8", 0.0);
            fillerData.dProjection9 = Utils.getJointParameter(m_joint, "Projection9", 0.0);
            fillerData.dProjection5=  Utils.getJointParameter(m_joint, "Projection5", 0.0);
            fillerData.dProjection6=  Utils.getJointParameter(m_joint, "Projection6", 0.0);
            fillerData.dProjection7=  Utils.getJointParameter(m_joint, "Projection7", 0.0);
            fillerData.dLength= Utils.getJointParameter(m_joint, "Length", 0.0);

            // dStdThick is the weld thickness stored in settings for the butt-weld type. It is the
            // shared default for all three diagonal-to-gusset welds and the beam-to-gusset weld.
            double dStdThick = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.WeldingType.asBWeld, "Thickness");
            // Each diagonal weld defaults to a length of 100.0.
            fillerData.dWeldLength1 = Utils.getJointParameter(m_joint, "Diag1WeldLength", 100.0);
            fillerData.dWeldLength2 = Utils.getJointParameter(m_joint, "Diag2WeldLength", 100.0);
            fillerData.dWeldLength3 = Utils.getJointParameter(m_joint, "Diag3WeldLength", 100.0);
            fillerData.nDiagGussetWeldLocation1 = Utils.getJointParameter(m_joint, "Diag1GussetWeldLocation", 0);
            fillerData.nDiagGussetWeldLocation2 = Utils.getJointParameter(m_joint, "Diag2GussetWeldLocation", 0);
            fillerData.nDiagGussetWeldLocation3 = Utils.getJointParameter(m_joint, "Diag3GussetWeldLocation", 0);
            fillerData.dDiagGussetWeldTh1= Utils.getJointParameter(m_joint, "Diag1GussetWeldTh", dStdThick);
            fillerData.dDiagGussetWeldTh2= Utils.getJointParameter(m_joint, "Diag2GussetWeldTh", dStdThick);
            fillerData.dDiagGussetWeldTh3= Utils.getJointParameter(m_joint, "Diag3GussetWeldTh", dStdThick);
            fillerData.dBeamGussetWeldTh = Utils.getJointParameter(m_joint, "BeamGussetWeldTh", dStdThick);
            // The beam-to-gusset weld location defaults to 2, while each diagonal weld location
            // defaults to 0.
            fillerData.nBeamGussetWeldLocation = Utils.getJointParameter(m_joint, "BeamGussetWeldLocation", 2);

            // The stiffener thickness is read from the joint parameter named "Thickness", which is
            // separate from "PlateThickness" used for the gusset.
            fillerData.dStiffThickness = Utils.getJointParameter(m_joint, "Thickness",
                                               DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
            fillerData.nStiffener = Utils.getJointParameter(m_joint, "Stiffener", 0);

            // The connection type defaults to 1. The bolt block below runs only when it is above
            // 1. Otherwise every BG bolt field keeps whatever value fillerData held when it was
            // passed in by ref.
            fillerData.nBGConnectionType = Utils.getJointParameter(m_joint, "BGConnectionType", 1);
            if(fillerData.nBGConnectionType >1)
            {
               fillerData.dBGDiameter = Utils.getJointParameter(m_joint, "BGDiameter",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.BoltType.asBolt, "Diameter"));

                fillerData.sBGBoltsStandard = Utils.getJointParameter(m_joint, "BGBoltsStandard",
                    DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Norm"));
                fillerData.sBGBoltsMaterial = Utils.getJointParameter(m_joint, "BGBoltsMaterial",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Material"));
                fillerData.sBGBoltsSet = Utils.getJointParameter(m_joint, "BGBoltsSet",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Garnitur"));

                // Each of the two bolt groups defaults to 2 bolts along, spaced at MinI * Diam
                // rounded with 5, the same rule as the line spacing on the diagonals.
                fillerData.nBoltsInGroup1Along = Utils.getJointParameter(m_joint, "BoltsInGroup1Along", 2);
                fillerData.dDist4Gr1 = Utils.getJointParameter(m_joint, "Dist4Gr1",
                                Utils.roundValueUp(MinI * Diam, 5));

                fillerData.nBoltsInGroup2Along = Utils.getJointParameter(m_joint, "BoltsInGroup2Along", 2);
                fillerData.dDist4Gr2 = Utils.getJointParameter(m_joint, "Dist4Gr2",
                                Utils.roundValueUp(MinI * Diam, 5));

                fillerData.nBoltsPositionAlong= Utils.getJointParameter(m_joint, "BoltsPositionAlong", 0);
                // The groups default to 100.0 apart. The gusset-to-bolt distance along uses the
                // edge rule MinI2 * Diam.
                fillerData.dDistBtwGroups = Utils.getJointParameter(m_joint, "DistBtwGroups", 100.0);
                fillerData.dDistGussetBoltAlong = Utils.getJointParameter(m_joint, "DistGussetBoltAlong",
                                Utils.roundValueUp(MinI2 * Diam, 5));
                fillerData.dOffset = Utils.getJointParameter(m_joint, "Offset", 0.0);
                fillerData.nCreateBoltsInside = Utils.getJointParameter(m_joint, "CreateBoltsInside", 1);

                // Utils.GetGaugeLinesDist fills dSelfTrusquinage for the first input object, the
                // same object setDefaultValues treats as the column. When it yields 0 or less, the
                // default falls back to 30.0; a value such as 55 is used as is.
                double dSelfTrusquinage = 0.0;
                Utils.GetGaugeLinesDist((IBeam)((IStressModuleJoint)m_joint).InputObjects[0], out dSelfTrusquinage, false);
                fillerData.dTrusquinage = Utils.getJointParameter(m_joint, "Trusquinage", (dSelfTrusquinage > 0.0 )? dSelfTrusquinage: 30.0);

                // By default there is one bolt across, with 50.0 between bolts across and 0.0 from
                // the gusset.
                fillerData.nNoBoltsAcross = Utils.getJointParameter(m_joint, "NoBoltsAcross", 1);
                fillerData.dDistBtwBoltsAcross = Utils.getJointParameter(m_joint, "DistBtwBoltsAcross", 50.0);
                fillerData.dDistGussetBoltAcross = Utils.getJointParameter(m_joint, "DistGussetBoltAcross", 0.0);
            }
            // The Pg9 end plate fields are read whatever the connection type is. Its thickness
            // defaults to the same category 300 "Thickness" setting as the gusset.
            fillerData.nCreateEndPlatePg9 = Utils.getJointParameter(m_joint, "CreateEndPlatePg9", 0);
            fillerData.dThicknessPg9 = Utils.getJointParameter(m_joint, "ThicknessPg9",
                                        DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(300, "Thickness"));
            // Width and height layouts default to 0, with sizes and both offsets at 0.0.
            fillerData.nWidthLayoutPg9 = Utils.getJointParameter(m_joint, "WidthLayoutPg9", 0);
            fillerData.dWidthPg9 = Utils.getJointParameter(m_joint, "WidthPg9", 0.0);
            fillerData.dWidthOffset1Pg9 = Utils.getJointParameter(m_joint, "WidthOffset1Pg9", 0.0);
            fillerData.dWidthOffset2Pg9 = Utils.getJointParameter(m_joint, "WidthOffset2Pg9", 0.0);
            fillerData.nHeightLayoutPg9 = Utils.getJointParameter(m_joint, "HeightLayoutPg9", 0);
            fillerData.dHeightPg9 =  Utils.getJointParameter(m_joint, "HeightPg9", 0.0);
            fillerData.dHeightOffset1Pg9 = Utils.getJointParameter(m_joint, "HeightOffset1Pg9", 0.0);
            fillerData.dHeightOffset2Pg9 = Utils.getJointParameter(m_joint, "HeightOffset2Pg9", 0.0);

            // The bolt layout defaults to 0, with one bolt on the gauge line and a gauge of 0.0.
            fillerData.nBoltLayout = Utils.getJointParameter(m_joint, "BoltLayout", 0);
            fillerData.nBoltsOnGaugeLine = Utils.getJointParameter(m_joint, "BoltsOnGaugeLine", 1);
            fillerData.dGauge = Utils.getJointParameter(m_joint, "Gauge", 0.0);
            // All four edge distances default to the settings "Pattern_Wy" of the two-beam joint
            // type. The intermediate distance uses "Pattern_Dx" of the same type.
            fillerData.dEdgeDistance1 = Utils.getJointParameter(m_joint, "EdgeDistance1",
                                               DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.Joint2BeamType.asJnt2Beams,"Pattern_Wy"));
            fillerData.dEdgeDistance2 = Utils.getJointParameter(m_joint, "EdgeDistance2",
                                                DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.Joint2BeamType.asJnt2Beams, "Pattern_Wy"));
            fillerData.dOffset1 = Utils.getJointParameter(m_joint, "Offset1", 0.0);
            // The pattern defaults to 2 bolts, with both offsets at 0.0.
            fillerData.nNumberOfBolts = Utils.getJointParameter(m_joint, "NumberOfBolts", 2);
            fillerData.dIntermediateDistance = Utils.getJointParameter(m_joint, "IntermediateDistance",
                                    DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.Joint2BeamType.asJnt2Beams, "Pattern_Dx"));
            fillerData.dEdgeDistance3 = Utils.getJointParameter(m_joint, "EdgeDistance3",
                                    DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.Joint2BeamType.asJnt2Beams, "Pattern_Wy"));
            fillerData.dEdgeDistance4 = Utils.getJointParameter(m_joint, "EdgeDistance4",
                                    DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.Joint2BeamType.asJnt2Beams, "Pattern_Wy"));
            fillerData.dOffset2 = Utils.getJointParameter(m_joint, "Offset2", 0.0);
            // These bolts take their own diameter, standard, material and set, with the same
            // bolt-type settings defaults as the gusset-to-diagonal bolts.
            fillerData.dBoltsDiameter = Utils.getJointParameter(m_joint, "BoltsDiameter",
                                                DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.BoltType.asBolt, "Diameter"));
            fillerData.sBoltsStandard = Utils.getJointParameter(m_joint, "BoltsStandard",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Norm"));
            fillerData.sBoltsMaterial = Utils.getJointParameter(m_joint, "BoltsMaterial",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Material"));
            fillerData.sBoltsSet = Utils.getJointParameter(m_joint, "BoltsSet",
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString((int)AstorDB.BoltType.asBolt, "Garnitur"));
            fillerData.nSlottedParts= Utils.getJointParameter(m_joint, "SlottedParts", 0);
            fillerData.nSlotDirection = Utils.getJointParameter(m_joint, "SlotDirection", 0);
            fillerData.dSlotOffset = Utils.getJointParameter(m_joint, "SlotOffset", 0.0);
            // Slot length defaults to twice the settings bolt diameter, not twice dBoltsDiameter.
            // A stored BoltsDiameter of 24 with a settings diameter of 20 still gives 40.
            fillerData.dSlotLength = Utils.getJointParameter(m_joint, "SlotLength",2 *
                            DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble((int)AstorDB.BoltType.asBolt, "Diameter"));
        }
        /// <summary>
        /// Renames loading cases stored under the three old names to the internal names, then
        /// writes the flag "ConvertedOldLoadingCases" as 1 on the joint. Once the flag is set,
        /// later calls skip all the work, so the migration happens at most once per joint.
        /// </summary>
        public void convertOldMaxTorsorsInternalNames()
        {
            // The stored flag defaults to 0, which means not yet converted. Any nonzero value
            // skips the block.
            int bFlag = (int)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConvertedOldLoadingCases", 0);
            if(bFlag == 0)
            {
                // The flag is written afterwards even when this returns null, so a joint with no
                // cases at the first call is never converted later.
                JointLoadingCases jntCases = ((IStressModuleJoint)m_joint).GetJointNSAModuleLoadingCases(this);
                if (jntCases != null)
                {
                    if (jntCases.Count > 0)
                    {
                        // The match is exact and case-sensitive on the whole name. A name with
                        // anything appended or changed is left as it is.
                        string strMatch1 = "Beam 1 #@#@#-";
                        string strMatch2 = "Beam 2 #@#@#-";
                        string strMatch3 = "Beam 3 #@#@#-";
                        // Each case is tested against its name read before any rename. The three
                        // old names are distinct, so a case is renamed at most once. The modified
                        // collection is then stored back on the joint.
                        for (int i = 0; i < jntCases.Count; i++)
                        {
                            IJointLoadingCase case1 = jntCases[i];
                            string strEntry = case1.Name;
                            if (strEntry == strMatch1 )
                                jntCases[i].Name = "SimpleMaxTorsor";
                            if (strEntry == strMatch2)
                                jntCases[i].Name = "SimpleMaxTorsor2";
                            if (strEntry == strMatch3)
                                jntCases[i].Name = "SimpleMaxTorsor3";
                        }
                    }
                    ((IStressModuleJoint)m_joint).SetJointNSAModuleLoadingCases(this, jntCases);
                }
                ((IStressModuleJoint)m_joint).SetJointNSAModuleSpecificData(this, 1,"ConvertedOldLoadingCases");
            }
        }
        /// <summary>
        /// bUsedForChecking chooses where the gusset and end plate materials come from.
        /// bShowLoadCaseName is always set to true.
        /// </summary>
        private void setDefaultValues(bool bUsedForChecking, out bool bShowLoadCaseName)
        {
            // This must precede the effort computation, so that the loading cases read below
            // already use the renamed entries.
            convertOldMaxTorsorsInternalNames();
            bShowLoadCaseName = true;

            // Setting Metric first gives m_DesignSystem a defined value before it is passed by ref
            // to Utils.getDesignSystem.
            m_DesignSystem = DesignSystem.Metric;

            Utils.getDesignSystem(m_joint, ref m_DesignSystem);

            // Module-specific values are stored as numbers and cast to the enums. Thread condition
            // and EN standard default to 0, and the report and display options default to settings
            // values.
            m_BoltThreadCondition = (eBoltThreadCondition)Utils.getJointNSAModuleSpecificData(m_joint, this, "BoltThreadCondition", 0);

            m_ConclusionReportFormat = (eTextReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ConclusionReportFormat",
                DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignConclusionReportFormat"));

            m_DetailedReportFormat = (eDetailedReportFormat)Utils.getJointNSAModuleSpecificData(m_joint, this, "ReportFormat",
                DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignReportFormat"));

            m_StandardEN = (eStandardEN)Utils.getJointNSAModuleSpecificData(m_joint, this, "StandardEN", 0);

            m_DisplayOptions = (AstDocReport.eDisplayOptions)Utils.getJointNSAModuleSpecificData(m_joint, this, "DisplayOptions",
                          DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultInt(0, "JointDesignDisplayOptions"));

            // Each of the three calls passes a diagonal index (1, 2, 3) and fills that diagonal's
            // moment, axial and shear arrays together with its case names.
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this),
                                 m_joint.UseDetailedTorsors, out m_dfM1, out m_dfN1, out m_dfV1, out m_sCaseName1, 1);
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this),
                              m_joint.UseDetailedTorsors, out m_dfM2, out m_dfN2, out m_dfV2, out m_sCaseName2, 2);
            Utils.computeTheEfforts(m_joint, m_joint.GetJointNSAModuleLoadingCases(this),
                             m_joint.UseDetailedTorsors, out m_dfM3, out m_dfN3, out m_dfV3, out m_sCaseName3, 3);

            // The combined count is the shortest of the three name arrays. For example, lengths 4,
            // 5 and 4 give 4, so the indexes 0 to 3 exist for every diagonal.
            int nLoadingCases = System.Math.Min(System.Math.Min(m_sCaseName1.Length, m_sCaseName2.Length), m_sCaseName3.Length);

            // The combined arrays start zero-filled here; this method only sizes them.
            m_dfMc = new double[nLoadingCases];
            m_dfNc = new double[nLoadingCases];
            m_dfVc = new double[nLoadingCases];

            // Input object 0 is the column. The Material is built from the text form of that
            // part's material.
            m_ColumnMaterial = new Material(((IEqualPartObject)((IStressModuleJoint)m_joint).InputObjects[0]).Material.ToString());

            // Input objects 1 to 3 are the diagonals and map to m_DiagonalMaterial slots 0 to 2,
            // so the joint needs at least four input objects.
            for(int iBeam = 1; iBeam <= 3; ++iBeam)
                m_DiagonalMaterial[iBeam - 1] = new Material(((IEqualPartObject)((IStressModuleJoint)m_joint).InputObjects[iBeam]).Material.ToString());

            // When checking, the materials come from the created parts whose role name starts with
            // "Gusset" or "EndPlate". The loop stops once both have been seen. If one is missing,
            // its field keeps its previous value.
            if (bUsedForChecking)
            {
                bool bInputGussetCrtObj = false, bInputEndPlCrtObj = false;
                for (int i = 0; i < m_joint.CreatedObjects.Count; ++i)
                {
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("Gusset"))
                    {
                        m_PlateMaterial = new Material(((IEqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                        bInputGussetCrtObj = true;
                    }
                    if (m_joint.CreatedObjects[i].RoleObject.Name.ToString().StartsWith("EndPlate"))
                    {
                        m_EndPlateMaterial = new Material(((IEqualPartObject)(m_joint.CreatedObjects[i])).Material.ToString());
                        bInputEndPlCrtObj = true;
                    }
                    if (bInputGussetCrtObj && bInputEndPlCrtObj)
                        break;
                }
            }
            else
            {
                // When designing, both plates take the settings material of category 300, the same
                // category that supplies the default plate thicknesses.
                m_PlateMaterial = new Material(DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(300, "Material"));
                m_EndPlateMaterial = new Material(DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(300, "Material"));
            }
        }
    }
}
