/*
 * Runs the bolt strength check for one diagonal (nDiagIndex 1 to 3) of the gusset joint and
 * returns whether it passes. It picks that diagonal's main beam from the joint's input objects and
 * reads one profile thickness from it. It pairs that value with the gusset plate thickness and the
 * Fu of the plate and diagonal materials to build a BoltStrengthCheck. The check runs on the
 * absolute axial force for that diagonal at the given torsor index.
 */
using System;
using System.Linq;
using AstSTEELAUTOMATIONLib;
namespace EC3JointDesign
{
    public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
    {
        private eJointStatus checkBolts(JointDesignReport Report, RectangularBoltPattern BoltPattern, JointFillerData fillerData, int nTorsorsIndex, int nDiagIndex)
        {
            eJointStatus eJointStatus = eJointStatus.ACCEPTABLE;
            double[] profThk = new double[2];
            double[] FuGd = new double[2];

            profThk[0] = fillerData.dPlateThickness;
            bool bRotated;
            // Main beam index by diagonal: 1 for diagonal 1, Count/2 (integer division) for
            // diagonal 2, Count-1 for diagonal 3. With 7 input objects that gives indices 1, 3 and
            // 6.
            int nMainBeamIdx = 1;
            if (nDiagIndex == 2)
            {
                nMainBeamIdx = (int)m_joint.InputObjects.Count / 2;
            }
            else if (nDiagIndex == 3)
            {
                nMainBeamIdx = (int)m_joint.InputObjects.Count - 1;
            }
            // Rotation is judged against input object 0, and bRotated chooses which pair of
            // geometric data gives the beam thickness below. Beam type "F" has its own datum in
            // each branch.
            Utils.isMainBeamRotated((IBeam)m_joint.InputObjects[nMainBeamIdx], (IBeam)m_joint.InputObjects[0], out bRotated, true);
            if (!bRotated)
            {
                if (Utils.getBeamType((IBeam)m_joint.InputObjects[nMainBeamIdx]) == "F")
                {
                    profThk[1] = ((IBeam)m_joint.InputObjects[nMainBeamIdx]).getProfType().getGeometricalData(eProfCommonData.C3_6);
                }
                else
                {
                    profThk[1] = ((IBeam)m_joint.InputObjects[nMainBeamIdx]).getProfType().getGeometricalData(eProfCommonData.C4_5);
                }
            }
            else
            {
                if (Utils.getBeamType((IBeam)m_joint.InputObjects[nMainBeamIdx]) == "F")
                {
                    profThk[1] = ((IBeam)m_joint.InputObjects[nMainBeamIdx]).getProfType().getGeometricalData(eProfCommonData.C2_7);
                }
                else
                {
                    profThk[1] = ((IBeam)m_joint.InputObjects[nMainBeamIdx]).getProfType().getGeometricalData(eProfCommonData.C1_8);
                }
            }

            FuGd[0] = m_PlateMaterial.Fu;
            // m_DiagonalMaterial is zero-based, so the 1-based diagonal index is shifted down by
            // one.
            FuGd[1] = (m_DiagonalMaterial[nDiagIndex - 1]).Fu;

            BoltStrengthCheck BoltCheck;
            BoltCheck = new BoltStrengthCheck(EC3Joints.DoubleGusset, new UnitsManager(m_joint.Units), Report, m_DesignSystem, BoltPattern, profThk, FuGd);

            // Shear planes are the larger of (Count-1)/3 and 2 when nGussetPlCentered is 2 (else
            // 1). With 7 inputs and nGussetPlCentered 1: max(6/3, 1) = 2; with 4 inputs: max(1, 1)
            // = 1.
            BoltCheck.NumberOfShearPlanes = Math.Max(((int)m_joint.InputObjects.Count - 1) / 3, (fillerData.nGussetPlCentered == 2 ? 2 : 1));
            BoltCheck.ThreadCondition = m_BoltThreadCondition;
            BoltCheck.BoltStandard = fillerData.sGDBoltsStandard;
            BoltCheck.BoltMaterial = fillerData.sGDBoltsMaterial;
            BoltCheck.NumberOfIdenticalConnObjs = 1;
            BoltCheck.SlottedHoles = 0;
            BoltCheck.BoltCheckingOnMain = true;

            if (Utils.getBeamType((IBeam)m_joint.InputObjects[nMainBeamIdx]) == "F")
            {
                BoltCheck.SecBeamFlange = 0.0;
                BoltCheck.BeamWebThickness = ((IBeam)m_joint.InputObjects[nMainBeamIdx]).getProfType().getGeometricalData(eProfCommonData.C3_6);
            }
            else
            {
                BoltCheck.SecBeamFlange = ((IBeam)m_joint.InputObjects[nMainBeamIdx]).getProfType().getGeometricalData(eProfCommonData.C1_8);
                BoltCheck.BeamWebThickness = ((IBeam)m_joint.InputObjects[nMainBeamIdx]).getProfType().getGeometricalData(eProfCommonData.C4_5);
            }

            // With nGussetPlCentered 2, two plates are summed, so a 10 plate gives 20.
            BoltCheck.TiSum_OnPlate = (fillerData.nGussetPlCentered == 2 ? 2 : 1) * fillerData.dPlateThickness;
            string sMainSectionType = Utils.getBeamType((IBeam)m_joint.InputObjects[nMainBeamIdx]);
            // For "H" and "O" sections the beam-side thickness is counted twice (8 gives 16);
            // other types use it once.
            if (sMainSectionType == "H" || sMainSectionType == "O")
            {
                BoltCheck.TiSum_OnBeam = 2.0 * profThk[1];
            }
            else
            {
                BoltCheck.TiSum_OnBeam = profThk[1];
            }
            BoltCheck.BoltPositionForGussetJoints = 0;
            BoltCheck.BeamIndex = nDiagIndex; // connected beam index;
            BoltCheck.StandardEN = m_StandardEN;

            // Only the axial force is passed, as an absolute value so tension and compression
            // check alike. Any index other than 1 or 2 reads m_dfN3. The result is OR-ed into the
            // initial ACCEPTABLE status.
            if (nDiagIndex == 1)
                eJointStatus |= ((int)BoltCheck.Check(0.0, Math.Abs(m_dfN1[nTorsorsIndex]), 0.0) == (int)eMemberStatus.ACCEPTABLE) ? eJointStatus.ACCEPTABLE : eJointStatus.NOTACCEPTABLE;
            else if (nDiagIndex == 2)
                eJointStatus |= ((int)BoltCheck.Check(0.0, Math.Abs(m_dfN2[nTorsorsIndex]), 0.0) == (int)eMemberStatus.ACCEPTABLE) ? eJointStatus.ACCEPTABLE : eJointStatus.NOTACCEPTABLE;
            else
                eJointStatus |= ((int)BoltCheck.Check(0.0, Math.Abs(m_dfN3[nTorsorsIndex]), 0.0) == (int)eMemberStatus.ACCEPTABLE) ? eJointStatus.ACCEPTABLE : eJointStatus.NOTACCEPTABLE;

            return eJointStatus;
        }
    }
}
