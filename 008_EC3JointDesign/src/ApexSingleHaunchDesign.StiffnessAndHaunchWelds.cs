/*
 * Runs several design steps for an apex joint with a single haunch, working from the two beams in
 * m_joint.InputObjects and the moment sign in m_dfM. checkRotationalStiffness fills a
 * RotationalStiffnessCheck with bolt, plate and beam data and folds its verdict into a joint
 * status. getStiffenerIndexes finds which end-plate bolt rows sit at the beam flanges and at an
 * optional mid stiffener. ComputeVectorsAnAngleAlpha derives local axes and an angle from the
 * beams' geometry, and AddSupplimentaryBendingMoment stores an eccentricity moment that
 * checkRotationalStiffness later adds to the design moment. CheckHaunchWelds checks each haunch
 * weld in turn and records weld throats for the first torsor.
 */
using System;
using System.Collections;
using System.Linq;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.Translators;
using DSCGEOMCOMLib;
using EC3JointDesign.Structures;
using DSCProfilesAccessCOMLib;
using DotNetRoots.AISC360Code;
using DotNetRoots.Convertor;
using DotNetRoots.Structures.RFEM;
using DotNetRoots.EC3Code.Annex;
using DotNetRoots.Controls;


namespace EC3JointDesign
{
    public partial class ApexSingleHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule
    {
        #region Utility Functions

        /// <summary>
        /// Returns Ok when RotationalStiffnessCheck.Check reports kOK and Warning otherwise. For a
        /// negative moment it reverses BoltPattern.IntermedDistRows in place for the check and
        /// reverses it back afterwards.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus checkRotationalStiffness
            (JointDesignReport Report,
             RectangularBoltPattern BoltPattern,
             JointFillerData fillerData,
             StiffenersStrengthCheck stiffenerInspector,
             double[] dBeffTrWc, double[] dLeffMin_col, double[] dLeffMin_plate,
             double dM_col /*kNm*/, double dM_plate /*kNm*/, double dMx_plate /*kNm*/,
             double[] dFtrRd /*kN*/, int nTorsorsIndex)
        {
            // Starts as Ok, so the single OR with the Check result below decides the outcome.
            AstSTEELAUTOMATIONLib.eJointStatus status = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_Ok;

            AstSTEELAUTOMATIONLib.IBeam connectedMember;
            // The connected member is the input beam with the smaller HW value. On a tie,
            // InputObjects[1] is used because the test is strictly less-than.
            if (((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCommonData_HW) <
                ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCommonData_HW))
                connectedMember = (AstSTEELAUTOMATIONLib.IBeam)(m_joint).InputObjects[0];
            else
                connectedMember = (AstSTEELAUTOMATIONLib.IBeam)(m_joint).InputObjects[1];
            ProfileData connectedMemberProfile = new ProfileData(connectedMember);

            double dDiameter;
            double dWashersHeadThickness, dWashersNutThickness;
            // Returns the bolt diameter and the head-side and nut-side washer thicknesses for the
            // bolt standard, grade and nominal diameter. These feed the elongation length below.
            AstorBase.Instance.getBoltThicknesses(fillerData.sBoltsType,
                fillerData.sBoltsGrade,
                BoltPattern.BoltDiameter,
                out dDiameter,
                out dWashersHeadThickness,
                out dWashersNutThickness);

            //is the beamRotated
            bool bIsBeamRotated;
            Utils.isMainBeamRotated((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0], (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1], out bIsBeamRotated, true);
            if (bIsBeamRotated)
                connectedMember.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCommonData_t);
            else
                connectedMember.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCommonData_tw);


            // Bolt elongation length is two end plates plus the gap, the returned diameter and
            // half of each washer thickness. For example, plate 20, gap 0, diameter 20 and washers
            // 4 and 4 give 40 + 0 + 20 + 2 + 2 = 64.
            double dBoltElongation = 2 * fillerData.dEndPlateThickness + fillerData.dConstructionGap +
                dDiameter + (dWashersHeadThickness / 2) + (dWashersNutThickness / 2);

            // The reinforcement plate thickness is added once if any of the four groups is
            // reinforced and has at least one bolt line. It is not added once per reinforced
            // group.
            if (fillerData.nBoltsGroup1Reinforcement == 1 && fillerData.nBoltsGroup1LinesNumber > 0 ||
                fillerData.nBoltsGroup2Reinforcement == 1 && fillerData.nBoltsGroup2LinesNumber > 0 ||
                fillerData.nBoltsGroup3Reinforcement == 1 && fillerData.nBoltsGroup3LinesNumber > 0 ||
                fillerData.nBoltsGroup4Reinforcement == 1 && fillerData.nBoltsGroup4LinesNumber > 0)
                dBoltElongation += fillerData.dBoltsReinforcementPlateThickness;

            // A negative moment uses the top offset and any other moment uses the bottom one.
            // getStiffenerIndexes makes the opposite choice for its shortening offset.
            double dBeamOffset = m_dfM[nTorsorsIndex] < 0 ? m_dTopSecOff : m_dBottomSecOff;

            RotationalStiffnessCheck RotationalInspector = new RotationalStiffnessCheck(this, EC3Joints.ApexSingleHaunch,
                new UnitsManager((m_joint as AstSTEELAUTOMATIONLib.IStressModuleJoint).Units), Report, m_DesignSystem,
                BoltPattern, connectedMemberProfile, m_PlateMaterial, m_SecBeamMaterial);

            double dBeamFlangeThickness, dBeamHeight;

            // Flange thickness and beam height at the shortening side come back through out
            // parameters. They are used for the inspector's beam geometry.
            getSecBeamHeightAtShortening(out dBeamFlangeThickness, out dBeamHeight);

            RotationalInspector.BoltVerticalBottomOffset = dBeamOffset;

            RotationalInspector.BeamFlangeThickness = dBeamFlangeThickness;
            RotationalInspector.BeamHeight = dBeamHeight;

            RotationalInspector.PlateThickness = fillerData.dEndPlateThickness;

            RotationalInspector.BeffTrWc = dBeffTrWc;
            RotationalInspector.MinLeff_col = dLeffMin_col;
            RotationalInspector.MinLeff_plate = dLeffMin_plate;

            // The inspector receives only the magnitudes of the three moment resistances, so sign
            // handling stays with the torsor moment passed to Check.
            RotationalInspector.M_col = Math.Abs(dM_col);
            RotationalInspector.M_plate = Math.Abs(dM_plate);
            RotationalInspector.Mx_plate = Math.Abs(dMx_plate);

            RotationalInspector.FtrRd = dFtrRd;
            RotationalInspector.BoltElongation = dBoltElongation;

            RotationalInspector.BoltStandard = fillerData.sBoltsType;
            RotationalInspector.BoltMaterial = fillerData.sBoltsGrade;

            // The three outer-bolt counts come from getNumberOfOuterBolts with the flag pairs
            // (true,false), (false,false) and (false,true). These values hold for a non-negative
            // moment.
            RotationalInspector.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, true, false);
            RotationalInspector.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, false, false);
            RotationalInspector.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);


            bool bChange = false;
            // For a negative moment the counts are reassigned and the row spacings are reversed.
            // The pattern is then read from the other end, and bChange records that the reversal
            // must be undone.
            if (m_dfM[nTorsorsIndex] < 0)
            {
                RotationalInspector.NumberOfOuterBolts[0] = getNumberOfOuterBolts(BoltPattern, false, true);
                RotationalInspector.NumberOfOuterBolts[1] = getNumberOfOuterBolts(BoltPattern, true, false);
                RotationalInspector.NumberOfOuterBolts[2] = getNumberOfOuterBolts(BoltPattern, false, true);
                bChange = true;
                Array.Reverse(BoltPattern.IntermedDistRows);
            }


            RotationalInspector.StiffenerInspector = stiffenerInspector;

            // The moment of inertia is always taken from InputObjects[1]'s profile, while the
            // length below comes from the connected member chosen above.
            RotationalInspector.SecBeamMomentOfInertia = Utils.getMomentOfInertia(((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType());
            RotationalInspector.SecBeamLength = connectedMember.SystemlineLength;

            // Both diagram files share the module output file name as a stem, with ".jpg" and
            // "Stiffness.jpg" appended.
            RotationalInspector.DiagramOutputPath  = (m_joint as AstSTEELAUTOMATIONLib.IStressModuleJoint).GetModuleOutputFileName(this) + ".jpg";
            RotationalInspector.DiagramOutputPath_Stiffness = (m_joint as AstSTEELAUTOMATIONLib.IStressModuleJoint).GetModuleOutputFileName(this) + "Stiffness.jpg";

            RotationalInspector.BeamArea = connectedMemberProfile.SectionalArea;

            // Check receives projected axial and shear forces and the torsor moment plus
            // m_dSupplimentaryBendingMoment. That field holds whatever
            // AddSupplimentaryBendingMoment last stored.
            status |= RotationalInspector.Check(m_dfN_proj[nTorsorsIndex], m_dfV_proj[nTorsorsIndex], m_dfM[nTorsorsIndex] + m_dSupplimentaryBendingMoment) == CheckState.kOK ?
                AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_Ok : AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_Warning;

            // Reversing a second time restores the caller's IntermedDistRows order, which the
            // other methods index from the bottom.
            if (bChange)
                Array.Reverse(BoltPattern.IntermedDistRows);

            return status;
        }


        /// <summary>
        /// Gets Stiffeners indexes in col(after end plate) and top and bottom beams
        /// </summary>
        /// <param name="indexEp">indexes of bottom flange, top flange and mid stiffener of the beam</param>
        private void getStiffenerIndexes(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out ArrayList indexCol, out double[,] stiffenerDataCol,
            out ArrayList indexEp, out int nIntermStiffIndex, int nTorsorsIndex)
        {
            // The shortening offset is the bottom offset for a negative moment and the top offset
            // otherwise. Rows are counted from IntermedDistRows[0] upward from this offset.
            double dShorteningBeamOffset = m_dfM[nTorsorsIndex] < 0 ? m_dBottomSecOff : m_dTopSecOff;

            double dBeamFlangeThickness, dBeamHeight;
            getSecBeamHeightAtShortening(out dBeamFlangeThickness, out dBeamHeight);

            // Nothing in this method changes this value, so callers always receive -1 from it.
            nIntermStiffIndex = -1;

            indexCol = new ArrayList();
            indexEp = new ArrayList();
            // indexCol and stiffenerDataCol are only created here. Callers get an empty list and a
            // zero-filled (nv + 1)-by-3 array, and the indexCol.Sort below acts on an empty list.
            stiffenerDataCol = new double[BoltPattern.nv + 1, 3];

            // A negative offset puts the bottom flange below the first row, so row 0 is taken.
            if (dShorteningBeamOffset < 0)
            {
                if (!indexEp.Contains(0))
                    indexEp.Add(0);
            }
            else
            {
                int nBottomIndex = 0;
                // Finds the first row whose running spacing total passes the offset. For rows {50,
                // 80, 80} and an offset of 100, the totals run 50 then 130, so index 1 is taken.
                // If row 0 already reaches the offset, or no total passes it, index 0 stays.
                double dToBottomBeamEndPlatePlacement = BoltPattern.IntermedDistRows[0];
                if (dToBottomBeamEndPlatePlacement < dShorteningBeamOffset)
                {
                    for (int t = 1; t < BoltPattern.IntermedDistRows.Length; t++)
                    {
                        dToBottomBeamEndPlatePlacement += BoltPattern.IntermedDistRows[t];
                        if (dToBottomBeamEndPlatePlacement > dShorteningBeamOffset)
                        {
                            nBottomIndex = t;
                            break;
                        }
                    }
                }
                // Contains keeps each row index once when two features fall on the same row.
                if (!indexEp.Contains(nBottomIndex))
                    indexEp.Add(nBottomIndex);
            }

            int nTopBeamEndPlateIndex = 0;
            // Top flange placement is height + offset − flange thickness. For example, 400 + 100 −
            // 15 = 485. With rows {50, 80, 80, 80, 80, 80, 80}, the totals 50, 130, 210, 290, 370,
            // 450, 530 first pass 485 at t = 6.
            double dTopFlangePlacement = dBeamHeight + dShorteningBeamOffset - dBeamFlangeThickness;
            double dToTopBeamEndPlatePlacement = BoltPattern.IntermedDistRows[0];
            if (dToTopBeamEndPlatePlacement < dTopFlangePlacement)
            {
                for (int t = 1; t < BoltPattern.IntermedDistRows.Length; t++)
                {
                    dToTopBeamEndPlatePlacement += BoltPattern.IntermedDistRows[t];
                    if (dToTopBeamEndPlatePlacement > dTopFlangePlacement)
                    {
                        nTopBeamEndPlateIndex = t;
                        break;
                    }
                }
            }
            if (!indexEp.Contains(nTopBeamEndPlateIndex))
                indexEp.Add(nTopBeamEndPlateIndex);

            // A mid-stiffener row is searched only when a stiffener side is set.
            if (fillerData.nStiffenerSide != 0)
            {
                int nStiffenersBeamMemebr;

                // The stiffened beam is numbered 1 when InputObjects[0] has the smaller HW and 2
                // otherwise, matching the connected-member choice in checkRotationalStiffness.
                if (((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCommonData_HW) <
                    ((AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCommonData_HW))
                    nStiffenersBeamMemebr = 1;
                else
                    nStiffenersBeamMemebr = 2;

                // nStiffenerMember 0 matches either beam number, 2 matches only beam 1 and 1
                // matches only beam 2.
                if ((fillerData.nStiffenerMember == 0 || fillerData.nStiffenerMember == 2) && nStiffenersBeamMemebr == 1 ||
                    (fillerData.nStiffenerMember == 0 || fillerData.nStiffenerMember == 1) && nStiffenersBeamMemebr == 2)
                {
                    int nMidIndex = 0;
                    // The mid stiffener sits at half the height plus the shortening offset, minus
                    // the stiffener offset. For example, 400 / 2 + 100 − 30 = 270, and it is
                    // located with the same running-total search.
                    double dMidStiffPlacement = dBeamHeight / 2 + dShorteningBeamOffset - fillerData.dBeamStiffenerOffset;
                    double dToMidStiffenerPlacement = BoltPattern.IntermedDistRows[0];
                    if (dToMidStiffenerPlacement < dMidStiffPlacement)
                    {
                        for (int t = 1; t < BoltPattern.IntermedDistRows.Length; t++)
                        {
                            dToMidStiffenerPlacement += BoltPattern.IntermedDistRows[t];
                            if (dToMidStiffenerPlacement > dMidStiffPlacement)
                            {
                                nMidIndex = t;
                                break;
                            }
                        }
                    }
                    if (!indexEp.Contains(nMidIndex))
                        indexEp.Add(nMidIndex);
                }
            }
            // Sorting gives callers the row indices in ascending order, whatever order the bottom,
            // top and mid searches added them.
            indexEp.Sort();
            indexCol.Sort();
        }

        /// <summary>
        /// for a joint that is described by two members.
        /// </summary>
        private void ComputeVectorsAnAngleAlpha(out AstSTEELAUTOMATIONLib.IVector3d vYAxis,
            out AstSTEELAUTOMATIONLib.IVector3d vZAxis, out double dAlphaAngle)
        {
            AstSTEELAUTOMATIONLib.IVector3d vZ;
            // The angle and axes are built from the first two input objects. The intersection
            // point fields set here stay on the instance for later use.
            AstSTEELAUTOMATIONLib.IBeam beam1 = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[0];
            AstSTEELAUTOMATIONLib.IBeam beam2 = (AstSTEELAUTOMATIONLib.IBeam)m_joint.InputObjects[1];
            AstSTEELAUTOMATIONLib.IVector3d vXBeam1 = beam1.PhysicalCSMid.XAxis;
            AstSTEELAUTOMATIONLib.IVector3d vXBeam2 = beam2.PhysicalCSMid.XAxis;

            // Parallel X axes send the method into the midpoint-based construction below instead
            // of the cut-plane one.
            bool bIsParalel = vXBeam1.IsParallelWith(vXBeam2);
            bool line = (beam1.IsKindOf(AstSTEELAUTOMATIONLib.eClassType.eClassBeam)); ;


            AstSTEELAUTOMATIONLib.IPoint3d point1Beam1 = beam1.PhysicalCSStart.Origin;
            AstSTEELAUTOMATIONLib.IPoint3d point2Beam1 = beam1.PhysicalCSEnd.Origin;
            AstSTEELAUTOMATIONLib.IPoint3d point1Beam2 = beam2.PhysicalCSStart.Origin;
            AstSTEELAUTOMATIONLib.IPoint3d point2Beam2 = beam2.PhysicalCSEnd.Origin;
            AstSTEELAUTOMATIONLib.eBeamEnd Beam1_End0_Type = AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End2;
            AstSTEELAUTOMATIONLib.eBeamEnd Beam1_End1_Type = AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End2;
            AstSTEELAUTOMATIONLib.eBeamEnd Beam2_End0_Type = AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End2;
            AstSTEELAUTOMATIONLib.eBeamEnd Beam2_End1_Type = AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End2;

            bool bCoincideSecPoints = false;
            AstSTEELAUTOMATIONLib.IPoint3d pBeam1ProfilePt0 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d pBeam1ProfilePt1 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d pBeam2ProfilePt0 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d pBeam2ProfilePt1 = new DSCGEOMCOMLib.Point3dClass();

            AstSTEELAUTOMATIONLib.IPoint3dArray points = new DSCGEOMCOMLib.Point3dArrayClass();
            AstSTEELAUTOMATIONLib.IPlane plane1 = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IPlane plane2 = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IPlane plane3 = new DSCGEOMCOMLib.planeClass();
            AstSTEELAUTOMATIONLib.IPlane plane4 = new DSCGEOMCOMLib.planeClass();
            this.intersectionPoint1 = new DSCGEOMCOMLib.Point3dClass();
            this.intersectionPoint2 = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IVector3d profileNormalOfVectZ;
            AstSTEELAUTOMATIONLib.IVector3d vZ2;
            AstSTEELAUTOMATIONLib.IVector3d vXBeam2OutsedeSecBeam;
            AstSTEELAUTOMATIONLib.IVector3d crossProduct;
            AstSTEELAUTOMATIONLib.ICS3d beam1CutCS = null, beam1OtherCutCS = null;
            AstSTEELAUTOMATIONLib.ICS3d beam2CutCS = null, beam2OtherCutCS = null;

            // For a beam object, the four end points are sorted with Utils.SortPoints against
            // beam1's X axis. The two middle entries are the inner ends of the pair.
            if (line)
            {
                points.Add(point1Beam1);
                points.Add(point2Beam1);
                points.Add(point1Beam2);
                points.Add(point2Beam2);
                Utils.SortPoints(ref points, vXBeam1);
                pBeam2ProfilePt1 = points[1];
                pBeam1ProfilePt1 = points[2];
                // Coordinates are compared exactly. Inner ends that coincide to the last bit are
                // treated like the parallel case, with the profile normal flipped later.
                if (pBeam2ProfilePt1.x == pBeam1ProfilePt1.x && pBeam2ProfilePt1.y == pBeam1ProfilePt1.y && pBeam2ProfilePt1.z == pBeam1ProfilePt1.z)
                    bCoincideSecPoints = true;
            }

            // When the beams are parallel or meet end to end, the joint centre is taken as the
            // midpoint of the two inner end points.
            if (bIsParalel || bCoincideSecPoints)
            {
                points = new DSCGEOMCOMLib.Point3dArrayClass();
                points.Add(point1Beam1);
                points.Add(point2Beam1);
                points.Add(point1Beam2);
                points.Add(point2Beam2);
                Utils.SortPoints(ref points, vXBeam1);
                AstSTEELAUTOMATIONLib.IPoint3d posFrom333secbeam1;
                AstSTEELAUTOMATIONLib.IPoint3d posTo333secbeam1;
                posFrom333secbeam1 = points[1];
                posTo333secbeam1 = points[2];

                AstSTEELAUTOMATIONLib.IPoint3d centerPoint2b2 = new DSCGEOMCOMLib.Point3dClass();
                // The centre is posTo plus half the vector from posTo to posFrom. For example,
                // (0,0,0) and (10,0,0) give (5,0,0).
                AstSTEELAUTOMATIONLib.IVector3d vDist = posFrom333secbeam1.Subtract(posTo333secbeam1);
                vDist.Multiply(0.5);
                centerPoint2b2 = posTo333secbeam1;
                centerPoint2b2.Add(vDist);
                AstSTEELAUTOMATIONLib.IPlane p2b2 = new DSCGEOMCOMLib.planeClass();
                p2b2.CreateFromPointAndNormal(centerPoint2b2, vXBeam1);

                // Distances to the plane through the centre, normal to beam1's X axis, tell which
                // end of each beam is nearer the joint.
                double dist2beamEnd0 = p2b2.get_DistanceTo(point1Beam1);
                double dist2beamEnd1 = p2b2.get_DistanceTo(point2Beam1);
                double dist2beamEnd4 = p2b2.get_DistanceTo(point1Beam2);
                double dist2beamEnd5 = p2b2.get_DistanceTo(point2Beam2);

                AstSTEELAUTOMATIONLib.IPoint3d posFromSecBeam1 = new DSCGEOMCOMLib.Point3dClass();
                AstSTEELAUTOMATIONLib.IPoint3d posFromSecBeam2 = new DSCGEOMCOMLib.Point3dClass();

                // vZ points from the centre to beam1's far end, and the near end becomes
                // posFromSecBeam1. The same rule gives vXBeam2OutsedeSecBeam and posFromSecBeam2
                // for beam2.
                if (dist2beamEnd0 < dist2beamEnd1)
                {
                    Beam1_End0_Type = AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End1;
                    vZ = point2Beam1.Subtract(centerPoint2b2);
                    posFromSecBeam1.setFrom(point1Beam1);
                }
                else
                {
                    Beam1_End0_Type = AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End2;
                    vZ = point1Beam1.Subtract(centerPoint2b2);
                    posFromSecBeam1.setFrom(point2Beam1);
                }
                if (dist2beamEnd4 < dist2beamEnd5)
                {
                    Beam2_End0_Type = AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End1;
                    vXBeam2OutsedeSecBeam = point2Beam2.Subtract(centerPoint2b2);
                    posFromSecBeam2.setFrom(point1Beam2);
                }
                else
                {
                    Beam2_End0_Type = AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End2;
                    vXBeam2OutsedeSecBeam = point1Beam2.Subtract(centerPoint2b2);
                    posFromSecBeam2.setFrom(point2Beam2);
                }

                // The profile normal is beam1's local Z axis at the joint centre. The intersection
                // points are offset along it.
                profileNormalOfVectZ = beam1.getCSAtPoint(centerPoint2b2).ZAxis;
                double width = beam2.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCommonData_Width);
                double width1 = beam1.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.eProfCommonData_Width);

                double width2;
                // width2 takes beam2's width, or beam1's width when Utils.Equals treats the two
                // widths as equal.
                if (!Utils.Equals(width, width1))
                    width2 = width;
                else
                    width2 = width1;

                // In the coincident case the normal is reversed, which swaps the sides on which
                // the two intersection points land.
                if (bCoincideSecPoints)
                    profileNormalOfVectZ.Multiply(-1);
                profileNormalOfVectZ.Normalize();
                // intersectionPoint2 is the centre plus half of width2 along the normal, and
                // intersectionPoint1 is the centre minus it. A width of 200 puts them 100 either
                // side.
                profileNormalOfVectZ.Multiply(width2 / 2);

                this.intersectionPoint2.setFrom(centerPoint2b2);
                this.intersectionPoint2.Add(profileNormalOfVectZ);
                profileNormalOfVectZ.Normalize();
                profileNormalOfVectZ.Multiply(-width2 / 2);
                this.intersectionPoint1.setFrom(centerPoint2b2);
                this.intersectionPoint1.Add(profileNormalOfVectZ);
                profileNormalOfVectZ.Multiply(-1);

                // vYAxis is the unit direction from intersectionPoint1 to intersectionPoint2. It
                // is rescaled before each use to offset the near end points by half a profile
                // width.
                vYAxis = intersectionPoint2.Subtract(intersectionPoint1);
                vYAxis.Normalize();
                vYAxis.Multiply(width1 / 2);

                // Normalize followed by Multiply gives an offset of exactly the stated half width
                // along the current direction of vYAxis.
                pBeam1ProfilePt1.setFrom(posFromSecBeam2);
                pBeam1ProfilePt1.Add(vYAxis);

                vYAxis.Normalize();
                vYAxis.Multiply(width2 / 2);

                pBeam2ProfilePt0.setFrom(posFromSecBeam1);
                pBeam2ProfilePt0.Add(vYAxis);

                vYAxis.Normalize();
                vYAxis.Multiply(-width1 / 2);

                pBeam2ProfilePt1.setFrom(posFromSecBeam2);
                pBeam2ProfilePt1.Add(vYAxis);

                vYAxis.Normalize();
                vYAxis.Multiply(width2 / 2);

                pBeam1ProfilePt0.setFrom(posFromSecBeam1);
                pBeam1ProfilePt0.Add(vYAxis);

                // All four planes share the profile normal. In this branch the intersection points
                // are already set, so the later plane intersection is skipped.
                plane1.CreateFromPointAndNormal(pBeam2ProfilePt1, profileNormalOfVectZ);
                plane2.CreateFromPointAndNormal(pBeam1ProfilePt0, profileNormalOfVectZ);
                plane3.CreateFromPointAndNormal(pBeam1ProfilePt1, profileNormalOfVectZ);
                plane4.CreateFromPointAndNormal(pBeam2ProfilePt0, profileNormalOfVectZ);

                // The coincident case takes the normal from the two outward beam directions. The
                // parallel case, where those directions are collinear, uses vYAxis × vZ.
                if (bCoincideSecPoints)
                    crossProduct = vZ.CrossProduct(vXBeam2OutsedeSecBeam);
                else
                    crossProduct = vYAxis.CrossProduct(vZ);
            }
            else
            {
                // For beams that meet at an angle, the outer cut coordinate systems of each beam
                // against the other give four points and normals. These define planes 1 to 4.
                beam1.getCutOuterCS(true, beam2, ref beam1CutCS, ref beam1OtherCutCS, ref Beam1_End0_Type, ref Beam1_End1_Type, true);
                pBeam2ProfilePt1 = beam1CutCS.Origin;
                profileNormalOfVectZ = beam1CutCS.ZAxis;
                plane1.CreateFromPointAndNormal(pBeam2ProfilePt1, profileNormalOfVectZ);
                beam1.getCutOuterCS(false, beam2, ref beam1CutCS, ref beam1OtherCutCS, ref Beam1_End0_Type, ref Beam1_End1_Type, true);
                pBeam1ProfilePt1 = beam1CutCS.Origin;
                profileNormalOfVectZ = beam1CutCS.ZAxis;
                plane2.CreateFromPointAndNormal(pBeam1ProfilePt1, profileNormalOfVectZ);
                beam2.getCutOuterCS(true, beam1, ref beam2CutCS, ref beam2OtherCutCS, ref Beam2_End0_Type, ref Beam2_End1_Type, true);
                pBeam1ProfilePt0 = beam2CutCS.Origin;
                vZ2 = beam2CutCS.ZAxis;
                plane3.CreateFromPointAndNormal(pBeam1ProfilePt0, vZ2);
                beam2.getCutOuterCS(false, beam1, ref beam2CutCS, ref beam2OtherCutCS, ref Beam2_End0_Type, ref Beam2_End1_Type, true);
                pBeam2ProfilePt0 = beam2CutCS.Origin;
                vZ2 = beam2CutCS.ZAxis;
                plane4.CreateFromPointAndNormal(pBeam2ProfilePt0, vZ2);

                // vZ runs along beam1 away from the end that getCutOuterCS reported as End0.
                // vXBeam2OutsedeSecBeam is built from beam2's two cut origins in the order its
                // End0 type gives.
                if (Beam1_End0_Type == AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End1)
                    vZ = point2Beam1.Subtract(point1Beam1);
                else
                    vZ = point1Beam1.Subtract(point2Beam1);
                if (Beam2_End0_Type == AstSTEELAUTOMATIONLib.eBeamEnd.eBeamEnd_End1)
                    vXBeam2OutsedeSecBeam = pBeam2ProfilePt0.Subtract(pBeam1ProfilePt0);
                else
                    vXBeam2OutsedeSecBeam = pBeam1ProfilePt0.Subtract(pBeam2ProfilePt0);
                // The cross product of the two beam directions is normal to the plane containing
                // both beams. It becomes the sorting direction and the normal of plane5.
                crossProduct = vZ.CrossProduct(vXBeam2OutsedeSecBeam);
                beam1.getCutMiterCS(-1, beam2, ref beam1CutCS, ref beam1OtherCutCS, ref Beam1_End0_Type, ref Beam1_End1_Type);
            }

            AstSTEELAUTOMATIONLib.IAugPolygon3d smallestRectangle2d = new DSCGEOMCOMLib.AugPolygon3dClass();
            // Builds beam1's outer contour. Its extreme vertices along crossProduct bound the
            // profile across the joint plane.
            Utils.ComputeContourForBeam(beam1, 3, out smallestRectangle2d); // 3=Outer  1=Inner 2=Center
            AstSTEELAUTOMATIONLib.IPoint3dArray pointss = new DSCGEOMCOMLib.Point3dArrayClass();
            pointss = smallestRectangle2d.Vertices;
            AstSTEELAUTOMATIONLib.IPoint3d pointSt = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d pointEnd = new DSCGEOMCOMLib.Point3dClass();
            AstSTEELAUTOMATIONLib.IPoint3d point333 = new DSCGEOMCOMLib.Point3dClass();
            // An empty contour leaves pointSt and pointEnd as newly created points. The distance
            // and midpoint below are then taken from those.
            if ((int)pointss.Count != 0)
            {
                Utils.SortPoints(ref pointss, crossProduct);
                pointSt = pointss[0];
                pointEnd = pointss[pointss.Count - 1];
            }
            // point333 is the midpoint of the two extreme vertices. It is found by adding half of
            // the vector from pointEnd to pointSt onto pointEnd.
            double wBref = pointSt.DistanceTo(pointEnd);
            AstSTEELAUTOMATIONLib.IVector3d vOMA = pointSt.Subtract(pointEnd);
            vOMA.Normalize();
            vOMA.Multiply(wBref / 2);
            point333.setFrom(pointEnd);
            point333.Add(vOMA);

            AstSTEELAUTOMATIONLib.IPlane plane5 = new DSCGEOMCOMLib.planeClass();
            // plane5 passes through that midpoint with the joint-plane normal. Intersecting it
            // with two cut planes gives one point on the joint line.
            plane5.CreateFromPointAndNormal(point333, crossProduct);

            // Only the angled case replaces the intersection points. Plane5 with planes 1 and 3
            // gives intersectionPoint1, and plane5 with planes 2 and 4 gives intersectionPoint2.
            if (!bIsParalel && !bCoincideSecPoints)
            {
                plane5.intersectWithPlanes(plane1, plane3, out intersectionPoint1);
                plane5.intersectWithPlanes(plane2, plane4, out intersectionPoint2);
            }

            // vYAxis runs between the two intersection points and vZAxis is perpendicular to it
            // and to crossProduct. Neither output is normalized here.
            vYAxis = this.intersectionPoint2.Subtract(this.intersectionPoint1);
            vZAxis = vYAxis.CrossProduct(crossProduct);
            vZ.Multiply(-1);
            vXBeam2OutsedeSecBeam.Multiply(-1);

            // Each angle is folded into the range 0 to π/2, so the direction of either vector does
            // not matter. An angle of 100° becomes 80°.
            double anglebetgrind = vZAxis.GetAngle(vZ);
            double angGrindNorm = vZAxis.GetAngle(vXBeam2OutsedeSecBeam);
            if (anglebetgrind > Math.PI / 2) anglebetgrind = Math.PI - anglebetgrind;
            if (angGrindNorm > Math.PI / 2) angGrindNorm = Math.PI - angGrindNorm;

            // Alpha is the smaller of the two folded angles. For example, 80° and 30° give 30°.
            dAlphaAngle = Math.Min(anglebetgrind, angGrindNorm);
        }

        /// <summary>
        /// Stores the moment from the axial force acting at an eccentricity to the bolt group. It
        /// acts only when nSide2 is non-zero, so otherwise m_dSupplimentaryBendingMoment keeps its
        /// earlier value.
        /// </summary>
        private void AddSupplimentaryBendingMoment(JointFillerData fillerData, RectangularBoltPattern BoltPattern, double distBTWPoints, int nTorsorsIndex)
        {
            if (fillerData.nSide2 != 0)
            {
                // The eccentricity is half the bolt group height plus evT, minus the
                // plate-thickness shift tan(alpha)·tp, minus the top offset and half of
                // distBTWPoints. For example, 150 + 50 − 0 − 40 − 100 = 60.
                double dDistFromCg = BoltPattern.VertLength / 2 + BoltPattern.evT - System.Math.Tan(m_dAlphaAngle) * fillerData.dEndPlateThickness - m_dTopSecOff - distBTWPoints / 2;
                // The axial force is resolved by cos(alpha) and multiplied by the distance's
                // magnitude. The division by 1000 gives kNm, as the trailing note states, so N =
                // 100 with d = 60 and alpha 0 gives 6.
                m_dSupplimentaryBendingMoment = m_dfN[nTorsorsIndex] * Math.Cos(m_dAlphaAngle) * Math.Abs(dDistFromCg) / 1000; //kNm
            }
        }

        /// <summary>
        /// Checks each haunch weld in turn with one WeldStrengthCheckNew, ORing every result into
        /// the returned status. The report gets a top or bottom section for each weld, chosen by
        /// bTopHaunch.
        /// </summary>
        private AstSTEELAUTOMATIONLib.eJointStatus CheckHaunchWelds(double dM, double dN, double dV, bool bTopHaunch, JointDesignReport Report, HaunchData HaunchWelds, int nTorsorsIndex)
        {
            AstSTEELAUTOMATIONLib.eJointStatus status = AstSTEELAUTOMATIONLib.eJointStatus.eJointStatus_Ok;

            // Material order is secondary beam, end plate, haunch, as handed to WeldInfo with
            // every weld.
            Material[] plateMat = { m_SecBeamMaterial, m_PlateMaterial, m_HaunchMaterial };
            // Effective length is the weld length less two throats, used as effective, minimum and
            // maximum length alike. A 200 weld with a 5 throat gives 190.
            double effectiveLengthUsedInCheck = HaunchWelds.dWeldLength_WebSecBeam - 2 * HaunchWelds.dWeldThickness_WebSecBeam;

            WeldInfo weldInfo = new WeldInfo(HaunchWelds.nNoSeams_WebSecBeam,
                                             HaunchWelds.dWeldThickness_WebSecBeam,
                                             effectiveLengthUsedInCheck,
                                             effectiveLengthUsedInCheck,
                                             effectiveLengthUsedInCheck,
                                            plateMat
                                             );

            // The inspector is created once for the web-to-beam weld. Each later weld replaces its
            // data through SetWeldInfo.
            WeldStrengthCheckNew WeldInspector = new
                WeldStrengthCheckNew(EC3Joints.ApexSingleHaunch, new UnitsManager((m_joint as AstSTEELAUTOMATIONLib.IStressModuleJoint).Units),
                Report, m_DesignSystem, weldInfo);

            if (bTopHaunch)
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebSecBeam_Top"]);
            else
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebSecBeam_Bottom"]);

            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            // Conditions and formula results are both ORed, so any warning from either persists
            // into the returned status.
            status |= WeldInspector.CheckConditions();
            status |=  WeldInspector.CheckWeldFormula12(System.Math.Abs(HaunchWelds.dFfBEd_sloped));

            // Weld throats are recorded only for torsor index 0. When the method runs once per
            // torsor, each weld is listed once rather than once per load case.
            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo( )
                {
                    Name = bTopHaunch? AstorJointsCalculation.Instance.getWeldName(26): AstorJointsCalculation.Instance.getWeldName(27),
                    Thickness = HaunchWelds.dWeldThickness_WebSecBeam
                });

            //web
            effectiveLengthUsedInCheck = HaunchWelds.dWeldLength_WebPlate - 2 * HaunchWelds.dWeldThickness_WebPlate;

            // The same WeldInfo object is changed in place and then handed back through
            // SetWeldInfo for the web-plate weld.
            weldInfo.NoSeams = HaunchWelds.nNoSeams_WebPlate;
            weldInfo.Thickness = HaunchWelds.dWeldThickness_WebPlate;
            weldInfo.EffectiveLength = effectiveLengthUsedInCheck;
            weldInfo.MinimumLength = effectiveLengthUsedInCheck;
            weldInfo.MaximumLength = effectiveLengthUsedInCheck;
            WeldInspector.SetWeldInfo(weldInfo);

            if (bTopHaunch)
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebPlate_Top"]);
            else
                Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebPlate_Bottom"]);

            Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
            status |= WeldInspector.CheckConditions();
            // The web-to-plate weld is checked against the sloped haunch flange force times
            // sin(dBeta), taken as a magnitude.
            status |= WeldInspector.CheckWeldFormula12(System.Math.Abs(HaunchWelds.dFfHEd_sloped * Math.Sin(HaunchWelds.dBeta)));

            if (nTorsorsIndex == 0)
                m_WeldsThickness.Add(new WeldInfo()
                {
                    Name = bTopHaunch ? AstorJointsCalculation.Instance.getWeldName(28) : AstorJointsCalculation.Instance.getWeldName(29),
                    Thickness = HaunchWelds.dWeldThickness_WebPlate
                });

            // The flange-plate and web-flange welds are checked only when m_bFlangeHaunchMissing
            // is false.
            if (!m_bFlangeHaunchMissing)
            {
                //flange plate
                weldInfo.NoSeams = 1;
                // The flange-plate weld is treated as a single seam.
                weldInfo.Thickness = HaunchWelds.dWeldThickness_FlangePlate;
                // Unlike the other welds, the flange-plate lengths come from WeldInfo's helper
                // methods rather than the length-minus-two-throats rule.
                weldInfo.EffectiveLength = WeldInfo.getEfectiveWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);
                weldInfo.MinimumLength = WeldInfo.getMinimumWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);
                weldInfo.MaximumLength = WeldInfo.getMaximumWeldLength(HaunchWelds.dWeldLength_FlangePlate, HaunchWelds.dWeldThickness_FlangePlate);
                WeldInspector.SetWeldInfo(weldInfo);

                if (bTopHaunch)
                    Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_FlangePlate_Top"]);
                else
                    Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_FlangePlate_Bottom"]);

                Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                status |= WeldInspector.CheckConditions();
                status |= WeldInspector.CheckWeldFormula12(System.Math.Abs(HaunchWelds.dFfHEd));

                if (nTorsorsIndex == 0)
                    m_WeldsThickness.Add(new WeldInfo()
                    {
                        Name = bTopHaunch ? AstorJointsCalculation.Instance.getWeldName(30) : AstorJointsCalculation.Instance.getWeldName(31),
                        Thickness = HaunchWelds.dWeldThickness_FlangePlate
                    });

                // The 0.000001 threshold treats a zero or near-zero web-flange weld length as no
                // weld, so that weld is neither checked nor recorded.
                if(HaunchWelds.dWeldLength_WebFlange > 0.000001)
                {
                    //flange web
                    effectiveLengthUsedInCheck = HaunchWelds.dWeldLength_WebFlange - 2 * HaunchWelds.dWeldThickness_WebFlange;

                    weldInfo.NoSeams = HaunchWelds.nNoSeams_WebFlange;
                    weldInfo.Thickness = HaunchWelds.dWeldThickness_WebFlange;
                    weldInfo.EffectiveLength = effectiveLengthUsedInCheck;
                    weldInfo.MinimumLength = effectiveLengthUsedInCheck;
                    weldInfo.MaximumLength = effectiveLengthUsedInCheck;
                    WeldInspector.SetWeldInfo(weldInfo);

                    if (bTopHaunch)
                        Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebFlange_Top"]);
                    else
                        Report.AddSection(Prompts.Instance["JCheck_HaunchWeld_WebFlange_Bottom"]);

                    Report.AddSubSection(Prompts.Instance["JCheckWeld_Conditions"]);
                    status |= WeldInspector.CheckConditions();
                    status |= WeldInspector.CheckWeldFormula12(System.Math.Abs(HaunchWelds.dFfHEd_sloped));

                    if (nTorsorsIndex == 0)
                        m_WeldsThickness.Add(new WeldInfo()
                        {
                            Name = bTopHaunch ? AstorJointsCalculation.Instance.getWeldName(32) : AstorJointsCalculation.Instance.getWeldName(33),
                            Thickness = HaunchWelds.dWeldThickness_WebFlange
                        });
                }
            }
            // The status combines every weld check made above and reflects the worst flag any of
            // them set.
            return status;
        }
        #endregion
    }
}
