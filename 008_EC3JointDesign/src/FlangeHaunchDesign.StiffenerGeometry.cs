/*
 * Computes the geometry of a column-to-rafter flange haunch joint. It derives the diagonal Morris
 * stiffener, the rafter and column stiffener lengths, the web doubler size, and the vertical
 * distances from the end plate to the rafter and to the column. Every method reads input object 0
 * of m_joint as the column, input object 1 as the rafter, and setting values from JointFillerData.
 * getVerticalDistBtwPlateAndMainBeam builds on getVerticalDistBtwPlateAndSecBeam and on the frame
 * that getPlateDirections returns. getSecBeamHeightAtShortening writes m_dSecBeamFlangeThick,
 * which getRafterStiffLength reads in its sloped case, so that result depends on which call last
 * wrote the field.
 */
using System;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DSCProfilesAccessCOMLib;
using DotNetRoots.Advance3D.Joints;
using DotNetRoots.DatabaseAccess;
using Microsoft.Win32;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign : AstSTEELAUTOMATIONLib.INodeStressAppModule, AstSTEELAUTOMATIONLib.INodeStressAppModuleExtension
    {
        #region Common Methods

        /// <summary>
        /// Sums the bolt pattern's intermediate row distances and removes the offsets to get the
        /// Morris stiffener's vertical leg. The horizontal leg is the column's clear width minus
        /// the clearance. The angle is atan(vertical/horizontal) and the length is the hypotenuse.
        /// Example: rows 100+150+100=350, minus offsets 50+20 gives 280, minus a 10 inner-justified
        /// stiffener gives 270; horizontal run 300-2*15-10-5=255, minus clearance 15 gives 240;
        /// angle atan(270/240)≈0.844 rad, length √130500≈361.2. With no rows the sum is 0, so the
        /// vertical leg and the angle come out negative.
        /// </summary>
        private void getMorrisStiffData(JointFillerData fillerData, RectangularBoltPattern BoltPattern, out double dAngle, out double dLength)
        {
            // calculate first. Assuming that beam is parallel to column web
            double dDistFromMorrisToBottom = 0.0;
            for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                dDistFromMorrisToBottom += (double)BoltPattern.IntermedDistRows[i];
            dDistFromMorrisToBottom -= (m_dDistFromPlTopToMorrisStiff + m_dBottomSecOff);

            // Justification 0 subtracts the bottom stiffener's full thickness and 1 subtracts half
            // of it. Any other value leaves the leg unchanged.
            if (fillerData.nJustification3 == 0)        // inner
                dDistFromMorrisToBottom -= fillerData.dColumnStiff3Thickness;
            else if (fillerData.nJustification3 == 1)   // axis of component
                dDistFromMorrisToBottom -= (fillerData.dColumnStiff3Thickness / 2.0);

            IProfType Prof = ((IBeam)m_joint.InputObjects[0]).getProfType();
            double dBC = fillerData.dMorrisClearance;
            // The horizontal run is the column's axis width minus both flange thicknesses, the
            // Morris plate thickness and the "StiffenerFlangeGap" default setting.
            double dColWidthAtCentroid = Prof.getGeometricalData(eProfCommonData.eProfCommonData_kDataAxisWidth)
                - (2.0 * Prof.getGeometricalData(eProfCommonData.eProfCommonData_kDataFlangeThickness))
                - fillerData.dMorrisThickness - ((double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(0,"StiffenerFlangeGap"));
            // When the horizontal run equals the clearance, the double division gives an infinity
            // and Atan returns ±π/2.
            dAngle = Math.Atan(dDistFromMorrisToBottom / (dColWidthAtCentroid - dBC));
            dLength = Math.Sqrt(Math.Pow(dDistFromMorrisToBottom, 2) + Math.Pow(dColWidthAtCentroid - dBC, 2));
        }

        /// <summary>
        /// Starts from the stored length, so type 4 keeps the filler value unchanged.
        /// </summary>
        private void getRafterStiffLength(JointFillerData fillerData, out double dLength)
        {
            dLength = fillerData.dColumnStiff4Length;

            // The clear depth comes from the rafter profile when unsloped, and from the fields
            // m_dSecBeamHeight and m_dSecBeamFlangeThick when sloped. Type 1 halves it, type 0
            // zeroes it and other types keep it whole. Example: axis width 400 and flanges of 12
            // give 376, which type 1 turns into 188.
            if (fillerData.nColumnStiff4Type != 4)    // not user-defined
            {
                // first calculate the length
                if (fillerData.nColumnStiff4Sloped == 0)
                    dLength = ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.eProfCommonData_kDataAxisWidth)
                        - (2.0 * ((IBeam)m_joint.InputObjects[1]).getProfType().getGeometricalData(eProfCommonData.eProfCommonData_kDataFlangeThickness));
                else
                    dLength = m_dSecBeamHeight - (2.0 * m_dSecBeamFlangeThick);

                if (fillerData.nColumnStiff4Type == 1)    // one side
                    dLength /= 2.0;
                else if (fillerData.nColumnStiff4Type == 0)   // none
                    dLength = 0.0;
            }
        }

        /// <summary>
        /// In checking mode the stored doubler size is returned as is. Otherwise the width and the
        /// height are each either taken from the filler data or derived from the column profile and
        /// the joint heights.
        /// </summary>
        private void computeWebDoublerDimensions(JointFillerData fillerData, bool bUsedForChecking, out double dWebDblHeight, out double dWebDblWidth)
        {
            if (bUsedForChecking)
            {
                dWebDblHeight = fillerData.dWebDoublerHeight;
                dWebDblWidth = fillerData.dWebDoublerWidth;
                return;
            }
            // Take column as main beam
            IBeam colBeam = ((IBeam)m_joint.InputObjects[0]);

            IProfType Prof = colBeam.getProfType();

            // The automatic width is the column web's clear width between the fillets. Example:
            // 300-2*15-2*27=216.
            if (fillerData.nWebDoublerWidthSetting == 0) // auto
            {
                dWebDblWidth = Prof.getGeometricalData(eProfCommonData.eProfCommonData_kDataAxisWidth)
                    - (2.0 * Prof.getGeometricalData(eProfCommonData.eProfCommonData_kDataFlangeThickness))
                    - (2.0 * Prof.getGeometricalData(eProfCommonData.eProfCommonData_kDataFilletRadius));
            }
            else
                dWebDblWidth = fillerData.dWebDoublerWidth;

            if (fillerData.nWebDoublerHeightSetting == 1)  // user-defined
            {
                dWebDblHeight = fillerData.dWebDoublerHeight;
                return;
            }
            // Compute for the automatic height
            dWebDblHeight = (m_dSecBeamHeight + m_dHaunchHeight) - fillerData.dColumnStiff1Thickness - fillerData.dColumnStiff3Thickness;

            if (fillerData.nJustification1 == 1)  // at axis of component
                dWebDblHeight += (fillerData.dColumnStiff1Thickness / 2.0);
            else if (fillerData.nJustification1 == 2) // outside
                dWebDblHeight += fillerData.dColumnStiff1Thickness;

            if (fillerData.nJustification3 == 1)  // at axis of component
                dWebDblHeight += (fillerData.dColumnStiff3Thickness / 2.0);
            else if (fillerData.nJustification3 == 2) // outside
                dWebDblHeight += fillerData.dColumnStiff3Thickness;
        }

        /// <summary>
        /// Preloading the outputs with the filler values means checking mode, type 0 and type 4 all
        /// return the stored lengths unchanged.
        /// </summary>
        private void computeColumnStiffenerLengths(JointFillerData fillerData, bool bUsedForChecking, out double dStiff1Length, out double dStiff3Length)
        {
            dStiff1Length = fillerData.dColumnStiff1Length;
            dStiff3Length = fillerData.dColumnStiff3Length;

            if (bUsedForChecking)    // data already derived from filler
                return;

            IProfType Prof = ((IBeam)m_joint.InputObjects[0]).getProfType();
            double dColumnAxisWidth = Prof.getGeometricalData(eProfCommonData.eProfCommonData_kDataAxisWidth);

            // Generic data
            double dColumnFlangeThickness = ((IBeam)m_joint.InputObjects[0]).getProfType().getGeometricalData(eProfCommonData.eProfCommonData_kDataFlangeThickness);
            double dFlangeGap = ((double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(0,"StiffenerFlangeGap"));
            // The angle between the two member axes is folded into 0..π/2, so its sine describes
            // how steeply the rafter meets the column.
            double dBeamDirAngle = ((IBeam)m_joint.InputObjects[0]).PhysicalCSMid.XAxis.GetAngle(((IBeam)m_joint.InputObjects[1]).PhysicalCSMid.XAxis);
            if (dBeamDirAngle > (Math.PI / 2.0))
                dBeamDirAngle = Math.PI - dBeamDirAngle;

            double dSinBeamAngle = Math.Sin(dBeamDirAngle);
            // Top Stiffener
            if ((fillerData.nColumnStiff1Type != 0) && (fillerData.nColumnStiff1Type != 4))
            {
                // The full length is the column's axis width minus two flange thicknesses and two
                // flange gaps. Type 1 halves it, type 2 sets it to zero and other types keep it.
                // Example: 300-2*(15+5)=260, or 130 for type 1.
                dStiff1Length = dColumnAxisWidth - (2.0 * (dColumnFlangeThickness + dFlangeGap));
                switch (fillerData.nColumnStiff1Type)
                {
                    case 1: dStiff1Length = dStiff1Length / 2.0; break;
                    case 2: dStiff1Length = dStiff1Length * 0; break;
                }
                // A sloped stiffener is lengthened by dividing by the sine of the member angle.
                // Example: 260 at 60° becomes 260/0.866≈300.2. A sine of 1e-6 or less uses a
                // divisor of 1 so the division cannot blow up.
                if (fillerData.nColumnStiff1Sloped == 1)
                    dStiff1Length = dStiff1Length / ((dSinBeamAngle > 0.000001) ? dSinBeamAngle : 1.0);
            }
            // Bottom Stiffener
            if ((fillerData.nColumnStiff3Type != 0) && (fillerData.nColumnStiff3Type != 4))
            {
                dStiff3Length = dColumnAxisWidth - (2.0 * (dColumnFlangeThickness + dFlangeGap));
                switch (fillerData.nColumnStiff3Type)
                {
                    case 1: dStiff3Length = dStiff3Length / 2.0; break;
                    case 2: dStiff3Length = dStiff3Length * 0; break;
                }
                if (fillerData.nColumnStiff3Sloped == 1)
                    dStiff3Length = dStiff3Length / ((dSinBeamAngle > 0.000001) ? dSinBeamAngle : 1.0);
            }

        }

        /// <summary>
        /// Returns the pivot distance between the column and the rafter corner minus the
        /// plate-to-rafter distance with the haunch ignored. A positive pivot of 80 with a plate
        /// distance of 30 gives 50.
        /// </summary>
        private double getVerticalDistBtwPlateAndMainBeam(JointFillerData fillerData, RectangularBoltPattern BoltPattern, bool bTopDist)
        {
            double dDistance = getVerticalDistBtwPlateAndSecBeam(fillerData, bTopDist, true);

            IBeam beam1 = (IBeam)m_joint.InputObjects[0];
            IBeam beam2 = (IBeam)m_joint.InputObjects[1];
            Vector3d vctToMainBeam = new Vector3dClass();
            Vector3d vctZVerticalAxis = new Vector3dClass();
            Vector3d vctXDistTop = new Vector3dClass();
            ICS3d colCs;

            getPlateDirections(fillerData, beam1, beam2, out colCs);

            vctToMainBeam = colCs.ZAxis;
            vctXDistTop = colCs.XAxis;
            vctZVerticalAxis = colCs.YAxis;

            // For the bottom distance the search line is cast the opposite way along the plate
            // frame's Z.
            if (!bTopDist)
                vctToMainBeam.Multiply(-1);
            IPoint3dArray oInters = new Point3dArrayClass();
            Line3d oLineVerticalAxis = new Line3dClass();
            IAstModeler oAModeler;
            // If the column body cannot be built or intersected, the column's start and end points
            // stand in for the hits so that sorting still has points to work on.
            try
            {
                oAModeler = (IAstModeler)beam1.getAstModeler(eBodyContext.eProfile_CsRotated);
                oLineVerticalAxis.CreateFromVectorAndPoint(beam1.PhysicalCSMid.Origin, vctToMainBeam);
                oInters = oAModeler.intersectWithLine(oLineVerticalAxis);
            }
            catch (System.Exception)
            {
                oInters.Add(beam1.StartPoint);
                oInters.Add(beam1.EndPoint);
            }
            double dPivotDist = 0.0;
            ICS3d oSecBeamEndCS = null, oSecBeamOtherCS = null;
            eBeamEnd eStart = default(eBeamEnd), eCaller = default(eBeamEnd);
            if (oInters.Count > 0)
            {
                // p0 is the column hit that comes first in the order Utils.SortPoints gives along
                // the search direction.
                Utils.SortPoints(ref oInters, vctToMainBeam);
                IPoint3d p0 = oInters[0];

                IPoint3d oSecBeamCorner = new Point3dClass();
                // The rafter's cut system at the column supplies the corner point. It is then
                // pushed along the frame X by the end plate thickness plus the construction gap,
                // for example 20+2=22.
                beam2.getCutOuterCS(true, beam1, ref oSecBeamEndCS, ref oSecBeamOtherCS, ref eStart, ref eCaller, true);
                Utils.SortPoints(ref oInters, vctXDistTop);
                oSecBeamCorner = oSecBeamEndCS.Origin;
                Vector3d oTV;
                oTV = new Vector3dClass();
                oTV.setFrom(vctXDistTop);
                oTV.Normalize();
                oTV.Multiply(fillerData.dEndPlateThickness + fillerData.dConstructionGap);
                oSecBeamCorner.Add(oTV);
                try
                {
                    oLineVerticalAxis.CreateFromVectorAndPoint(oSecBeamCorner, vctToMainBeam);
                    IAstModeler oAModeler1;
                    oAModeler1 = (IAstModeler)beam2.getAstModeler(eBodyContext.eProfile_CsRotated);
                    oInters = oAModeler1.intersectWithLine(oLineVerticalAxis);
                }
                catch (System.Exception)
                {
                    oInters = new Point3dArrayClass();
                    IPlane oPlane = new planeClass();
                    oPlane.CreateFromPointAndNormal(oSecBeamCorner, oSecBeamEndCS.ZAxis);
                    IPoint3d oPos = beam2.PhysicalCSMid.Origin;
                    double dBeamWidth = beam2.getProfType().getGeometricalData(
                        eProfCommonData.eProfCommonData_kDataAxisWidth);
                    Vector3d oWebDirection = new Vector3dClass();
                    oWebDirection = beam2.PhysicalCSMid.ZAxis;
                    oWebDirection.Normalize();
                    oWebDirection.Multiply(dBeamWidth / 2.0);
                    oPos.Add(oWebDirection);
                    oPos.Project(oPlane, beam2.PhysicalCSMid.XAxis);
                    oInters.Add(oPos);

                    oPos = beam2.PhysicalCSMid.Origin;
                    oWebDirection.Normalize();
                    oWebDirection.Multiply(-dBeamWidth / 2.0);
                    oPos.Add(oWebDirection);
                    oPos.Project(oPlane, beam2.PhysicalCSMid.XAxis);
                    oInters.Add(oPos);
                }

                if (oInters.Count > 0)
                {
                    Utils.SortPoints(ref oInters, vctToMainBeam);
                    IPoint3d p1 = oInters[0];
                    // Projecting p1 onto planes through p0, normal to the frame Y and then to the
                    // frame X, leaves only their separation along the search direction. That
                    // separation is the pivot distance.
                    IPlane pln = new planeClass();
                    pln.CreateFromPointAndNormal(p0, vctZVerticalAxis);
                    p1.Project(pln, vctZVerticalAxis);
                    pln.CreateFromPointAndNormal(p0, vctXDistTop);
                    p1.Project(pln, vctXDistTop);
                    dPivotDist = p0.DistanceTo(p1);
                    IPoint3d oHighest;
                    Utils.getHighestPt(p0, p1, vctToMainBeam, out oHighest);
                    // The distance is negated when Utils.getHighestPt selects the rafter point p1
                    // as the highest along the search direction.
                    if (Utils.Equals(oHighest.x, p1.x) && Utils.Equals(oHighest.y, p1.y) && Utils.Equals(oHighest.z, p1.z)) dPivotDist *= -1.0;
                }
            }
            // For the top distance on a column that does not continue, the pivot is taken from the
            // column extension instead of from the intersections.
            if (bTopDist && fillerData.nContinuousColumn == 0)
            {
                if (fillerData.nCapPlateType == 0)// Not Capped
                {
                    if (fillerData.nCapPlateHorizontal == 1) // Horizontal
                        dPivotDist = fillerData.dColumnExtension;
                    else
                    {
                        // The end plate offset t (thickness plus gap) is projected onto a plane
                        // normal to the rafter Z to get d. The pivot is then the extension minus
                        // √|t²−d²|, the other leg of a right triangle. Example: t=22 and d=10 give
                        // √384≈19.6, so an extension of 100 gives 80.4. Abs keeps the root real
                        // when d exceeds t.
                        IPlane pln1 = new planeClass();
                        pln1.CreateFromPointAndNormal(colCs.Origin, beam2.PhysicalCSMid.ZAxis);
                        Vector3d vec = beam2.PhysicalCSMid.ZAxis;
                        vec.Normalize();
                        vec.Multiply(fillerData.dColumnExtension);
                        IPoint3d p1 = colCs.Origin;
                        IPoint3d p2 = colCs.Origin;
                        Vector3d oTV1 = beam1.PhysicalCSMid.ZAxis;
                        oTV1.Normalize();
                        oTV1.Multiply(fillerData.dEndPlateThickness + fillerData.dConstructionGap);
                        p2.Add(oTV1);
                        p2.Project(pln1, beam1.PhysicalCSMid.XAxis);
                        var oXDist = p1.DistanceTo(p2);
                        oXDist = Math.Sqrt(Math.Abs((fillerData.dEndPlateThickness + fillerData.dConstructionGap) * (fillerData.dEndPlateThickness + fillerData.dConstructionGap) - oXDist * oXDist));
                        dPivotDist = fillerData.dColumnExtension - oXDist;
                    }
                }
                else // Capped
                {
                    // A horizontal cap plate simply shortens the extension by the cap thickness,
                    // for example 100-15=85.
                    if (fillerData.nCapPlateHorizontal == 1) // Horizontal
                        dPivotDist = fillerData.dColumnExtension - fillerData.dCapPlateThickness;
                    else
                    {
                        // For a sloped cap, two points are offset from the frame origin by the end
                        // plate thickness, and one of them also by the cap thickness along the
                        // rafter Z. Both are projected onto a plane normal to the column Z, and
                        // their separation is taken off the extension.
                        IPlane pln1 = new planeClass();
                        pln1.CreateFromPointAndNormal(colCs.Origin, beam1.PhysicalCSMid.ZAxis);
                        Vector3d vec = beam2.PhysicalCSMid.ZAxis;
                        vec.Normalize();
                        vec.Multiply(fillerData.dCapPlateThickness);
                        IPoint3d p1 = colCs.Origin;
                        Vector3d oTV1 = beam1.PhysicalCSMid.ZAxis;
                        oTV1.Normalize();
                        oTV1.Multiply(fillerData.dEndPlateThickness);
                        p1.Add(oTV1);
                        IPoint3d p2 = colCs.Origin;
                        p2.Add(oTV1);
                        p2.Add(vec);
                        p1.Project(pln1, oTV1);
                        p2.Project(pln1, beam2.PhysicalCSMid.XAxis);
                        
                        var oXDist = p1.DistanceTo(p2);
                        dPivotDist = fillerData.dColumnExtension - oXDist;
                    }
                }
            }
            dDistance = dPivotDist - dDistance;
            return dDistance;
        }

        /// <summary>
        /// Builds the plate frame used to measure distances. Its X is the reversed rafter cut Z,
        /// its Y is the column direction crossed with that X, and its Z is X crossed with Y. The
        /// origin is moved onto the column's cut plane.
        /// </summary>
        private void getPlateDirections(JointFillerData fillerData, IBeam column, IBeam rafter, out ICS3d columnCS)
        {

            Vector3d oDir;
            columnCS = new CS3dClass();
            ICS3d colCs = new CS3dClass();
            ICS3d oOtherCS = null;
            eBeamEnd eStart = default(eBeamEnd);
            eBeamEnd oPivot = default(eBeamEnd);
            if (fillerData.nHaunchPosition == 0) // Bottom
                column.getCutOuterCS(false, rafter, ref columnCS, ref oOtherCS, ref eStart, ref oPivot, true);
            else
            {
                // Flipping both Z and Y of the top cut system keeps it right-handed while turning
                // the main direction downward.
                column.getCutOuterCS(true, rafter, ref columnCS, ref oOtherCS, ref eStart, ref oPivot, true);
                Vector3d z = columnCS.ZAxis;
                Vector3d y = columnCS.YAxis;
                z.Multiply(-1.0);
                y.Multiply(-1.0);
                columnCS.ZAxis = z;
                columnCS.YAxis = y;
            }
            eBeamEnd eRafterStart = default(eBeamEnd);
            rafter.getCutOuterCS(true, column, ref colCs, ref oOtherCS, ref eRafterStart, ref oPivot, true);

            //decide direction 
            Point3d colPos, rafterCSPos;
            colPos = columnCS.Origin;
            rafterCSPos = colCs.Origin;
            Vector3d vctMainDir,
                vctNormal, vctOrientation;

            vctMainDir = columnCS.ZAxis;
            vctOrientation = colCs.ZAxis;
            vctOrientation.Multiply(-1);
            IPlane pln = new planeClass();
            IPlane pln1 = new planeClass();
            pln.CreateFromPointAndNormal(rafterCSPos, vctOrientation);
            pln1.CreateFromPointAndNormal(colPos, vctMainDir);
            // With main direction m and orientation o, Y = m×o and normal = o×Y, which gives
            // mutually perpendicular axes whenever m and o are not parallel. When they are
            // parallel the cross products are zero vectors.
            Vector3d vctY = vctMainDir.CrossProduct(vctOrientation);
            oDir = vctMainDir.CrossProduct(vctOrientation);
            vctNormal = vctOrientation.CrossProduct(oDir);
            Vector3d vctX = vctY.CrossProduct(vctMainDir);
            rafterCSPos.Project(pln, vctX);
            rafterCSPos.Project(pln1, vctNormal);

            vctOrientation.Normalize();
            oDir.Normalize();
            vctNormal.Normalize();

            columnCS.Origin = rafterCSPos;
            columnCS.XAxis = vctOrientation;
            columnCS.YAxis = oDir;
            columnCS.ZAxis = vctNormal;

        }


        /// <summary>
        /// The top distance is the top projection minus the calculated top distance. For the
        /// bottom, ignoring the haunch gives projection + haunch height − calculated bottom
        /// distance (50+300−40=310); otherwise the bottom projection is returned unchanged.
        /// </summary>
        private double getVerticalDistBtwPlateAndSecBeam(JointFillerData fillerData, bool bTopDist, bool bIgnoreHaunch)
        {
            if (bTopDist)
                return fillerData.dEndPlateProjTop - m_dCalculatedDistTop;
            else
            {
                return fillerData.dEndPlateProjBottom -
                    (bIgnoreHaunch ?
                    (-m_dHaunchHeight + m_dCalculatedDistBottom)
                    : 0.0);
            }
        }

        /// <summary>
        /// Measures the rafter depth and flange thickness along the column by dividing both by the
        /// sine of the angle between the member axes. Example: 400 and 12 at 80° become ≈406.2 and
        /// ≈12.19. A sine of 1e-6 or less leaves both undivided. The flange thickness is stored in
        /// m_dSecBeamFlangeThick as a side effect.
        /// </summary>
        private double getSecBeamHeightAtShortening()
        {
            // Compute for the beam height at the shortening
            IStraightBeam colBeam = (IStraightBeam)m_joint.InputObjects[0];
            IStraightBeam rafBeam = (IStraightBeam)m_joint.InputObjects[1];
            double dSecBeamHeight = rafBeam.getProfType().getGeometricalData(
                            eProfCommonData.eProfCommonData_kDataAxisWidth);
            m_dSecBeamFlangeThick = rafBeam.getProfType().getGeometricalData(
                            eProfCommonData.eProfCommonData_kDataFlangeThickness);

            dSecBeamHeight = rafBeam.getProfType().getGeometricalData(
                    eProfCommonData.eProfCommonData_kDataAxisWidth);

            double dSin = Math.Sin(colBeam.PhysicalCSMid.XAxis.GetAngle(rafBeam.PhysicalCSMid.XAxis));

            if (dSin > 0.000001)
            {
                dSecBeamHeight /= dSin;
                m_dSecBeamFlangeThick /= dSin;
            }

            return dSecBeamHeight;
        }
        #endregion

    }
}
