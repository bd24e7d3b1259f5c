/*
 * Builds an end plate's bolt layout from joint filler data, and derives haunch and stiffener
 * geometry for the design checks of a beam end plate joint. getBoltPattern turns per-group row
 * counts and spacings into lists of edge-to-bolt and bolt-to-bolt gaps. getNumberOfOuterBolts then
 * walks those gaps against the fields m_dTopSecOff, m_dBottomSecOff and m_dHaunchHeight.
 * computeHaunchDimensions4Check fills m_dHaunchHeight, m_dHaunchLength and m_dHaunchFlange, which
 * the haunch, stiffener and bolt-count methods read, so it has to run before them. The geometric
 * methods take the primary member from joint input 0 and the secondary beam from input 1, and
 * orient themselves with the plate coordinate system returned by getPlateDirections.
 */
using System;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using EC3JointDesign.BeamEndPlateMixedDesignInterface;
using DSCRootsCOMLib;
using AstControls;
using EC3JointDesign.FlangeHaunchStiffenedEndPlateMixedDesignInterface;

namespace EC3JointDesign
{
    public partial class FlangeHaunchDesign :
        INodeStressAppModule,
        INodeStressAppModuleExtension
    {
        /// <summary>
        /// Fills the out pattern with column gaps running left edge, bolts, central gap, bolts,
        /// right edge, and with row gaps running from the top edge down to the bottom edge. Each
        /// gap list therefore has one more entry than there are bolts in that direction. Row totals
        /// come from four bolt groups, and a group with zero lines adds nothing.
        /// </summary>
        private void getBoltPattern(JointFillerData fillerData, out RectangularBoltPattern BoltPattern)
        {
            // Initialize the bolt pattern data structure

            // Bolt Patterns

            int nBoltRows = (fillerData.nBoltsGroup1LinesNumber + fillerData.nBoltsGroup2LinesNumber +
                fillerData.nBoltsGroup3LinesNumber + fillerData.nBoltsGroup4LinesNumber);

            // nBoltRows is the sum of the four groups' line counts. The column count is twice the
            // bolts per side because the left and right halves use the same count and spacing on
            // either side of the central gap.
            BoltPattern = new RectangularBoltPattern(
                m_DesignSystem,
                nBoltRows,
                2 * fillerData.nBoltsNumberPerSide,
                fillerData.dBoltsDiameter, 2);   // 2 rows bottom

            AstSTEELAUTOMATIONLib.IBeam secondaryBeam =
                    (IBeam)m_joint.InputObjects[(object)1];

            double flangeWidth = secondaryBeam.getProfType().getGeometricalData(
                               AstSTEELAUTOMATIONLib.eProfCommonData.WIDTH_TFL);

            // Span from the outermost left bolt to the outermost right bolt: 2 bolts per side at
            // 60 spacing with a 100 central gap give 2*1*60+100 = 220.
            double dMaxWidth = 2 * (fillerData.nBoltsNumberPerSide - 1) * fillerData.dBoltsIntermDistance + fillerData.dBoltsHorDistance;

            double dExtLength = 0;
            double dLeftOffset = 0; double rightOffset = 0;

            // if continuous profile
            if (fillerData.nEndPlateWidthChoice == 1)
            {
                // With choice 1 the plate width is split evenly, so a 300 plate with a 220 span
                // leaves 40 from each edge to the outer bolt.
                dExtLength = (fillerData.dEndPlateWidth - dMaxWidth) / 2.0; // external part distance
                dLeftOffset = dExtLength; rightOffset = dExtLength;
            }
            else
            {
                // Otherwise the bolt span is centred on the secondary beam's top flange and each
                // side's projection is added: a 240 flange with a 220 span and a projection of 10
                // gives 10 + 10 = 20.
                dLeftOffset = fillerData.dEndPlateProjLeft + (flangeWidth - dMaxWidth) / 2.0; // left extension;
                rightOffset = fillerData.dEndPlateProjRight + (flangeWidth - dMaxWidth) / 2.0; // right extension
            }

            // Bolt distances for columns
            int i = 0;
            // The left edge distance comes first, so in the choice-1 case the column gaps add up
            // to the full plate width.
            BoltPattern.IntermedDistCols[i++] = dLeftOffset;
            for (int j = 0; j < fillerData.nBoltsNumberPerSide - 1; j++)
                BoltPattern.IntermedDistCols[i++] = fillerData.dBoltsIntermDistance;

            // central gap between bolts
            BoltPattern.IntermedDistCols[i++] = fillerData.dBoltsHorDistance;

            // The right-hand bolts repeat the left-hand spacing, and the right edge distance
            // closes the list at index 2 times the bolts per side.
            for (int j = 0; j < fillerData.nBoltsNumberPerSide - 1; j++)
                BoltPattern.IntermedDistCols[i++] = fillerData.dBoltsIntermDistance;
            BoltPattern.IntermedDistCols[i++] = rightOffset;

            // Bolt distances for rows
            if (fillerData.nBoltsDistanceToPreviousBolt == 1) // Distances of bolts are from adjacent bolts
            {
                // In this mode each group's first distance is measured from the previous bolt row,
                // or from the top edge for the first group written, and pos tracks the running
                // distance from the top edge.
                i = 0;
                double pos = 0;

                // Bolt group 1
                if (fillerData.nBoltsGroup1LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[i++] = fillerData.dBoltsGroup1Distance;
                    pos += fillerData.dBoltsGroup1Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup1LinesNumber - 1; j++)
                    {
                        BoltPattern.IntermedDistRows[i++] = fillerData.dBoltsGroup1LinesDist;
                        pos += fillerData.dBoltsGroup1LinesDist;
                    }
                }

                // Bolt group 2
                if (fillerData.nBoltsGroup2LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[i++] = fillerData.dBoltsGroup2Distance;
                    pos += fillerData.dBoltsGroup2Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup2LinesNumber - 1; j++)
                    {
                        BoltPattern.IntermedDistRows[i++] = fillerData.dBoltsGroup2LinesDist;
                        pos += fillerData.dBoltsGroup2LinesDist;
                    }
                }

                // Bolt group 3
                if (fillerData.nBoltsGroup3LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[i++] = fillerData.dBoltsGroup3Distance;
                    pos += fillerData.dBoltsGroup3Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup3LinesNumber - 1; j++)
                    {
                        BoltPattern.IntermedDistRows[i++] = fillerData.dBoltsGroup3LinesDist;
                        pos += fillerData.dBoltsGroup3LinesDist;
                    }
                }

                // Bolt group 4
                if (fillerData.nBoltsGroup4LinesNumber > 0)
                {
                    BoltPattern.IntermedDistRows[i++] = fillerData.dBoltsGroup4Distance;
                    pos += fillerData.dBoltsGroup4Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup4LinesNumber - 1; j++)
                    {
                        pos += fillerData.dBoltsGroup4LinesDist;
                        BoltPattern.IntermedDistRows[i++] = fillerData.dBoltsGroup4LinesDist;
                    }
                }
                // The last gap runs from the lowest row to the bottom edge: rows at 50, 130 and
                // 300 on a plate 400 long leave 100.
                BoltPattern.IntermedDistRows[i++] = fillerData.dEndPlateLength - pos;
            }
            else // Distances of bolts are from top edge
            {
                // Here each group's first distance is measured from the top edge, so groups are
                // placed independently of each other and may interleave.
                i = 0;
                double[] bolt_dist_from_top = new double[nBoltRows];
                double tempPos = 0;

                // Bolt group 1
                if (fillerData.nBoltsGroup1LinesNumber > 0)
                {
                    // tempPos is reset for each group, so the group's later lines are offset from
                    // its own first row: a distance of 50 with two lines at 80 gives 50 and 130.
                    tempPos = fillerData.dBoltsGroup1Distance;
                    bolt_dist_from_top[i++] = fillerData.dBoltsGroup1Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup1LinesNumber - 1; j++)
                    {
                        bolt_dist_from_top[i++] = fillerData.dBoltsGroup1LinesDist + tempPos;
                        tempPos += fillerData.dBoltsGroup1LinesDist;
                    }
                }

                // Bolt group 2
                if (fillerData.nBoltsGroup2LinesNumber > 0)
                {
                    tempPos = fillerData.dBoltsGroup2Distance;
                    bolt_dist_from_top[i++] = fillerData.dBoltsGroup2Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup2LinesNumber - 1; j++)
                    {
                        bolt_dist_from_top[i++] = fillerData.dBoltsGroup2LinesDist + tempPos;
                        tempPos += fillerData.dBoltsGroup2LinesDist;
                    }
                }

                // Bolt group 3
                if (fillerData.nBoltsGroup3LinesNumber > 0)
                {
                    tempPos = fillerData.dBoltsGroup3Distance;
                    bolt_dist_from_top[i++] = fillerData.dBoltsGroup3Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup3LinesNumber - 1; j++)
                    {
                        bolt_dist_from_top[i++] = fillerData.dBoltsGroup3LinesDist + tempPos;
                        tempPos += fillerData.dBoltsGroup3LinesDist;
                    }
                }

                // Bolt group 4
                if (fillerData.nBoltsGroup4LinesNumber > 0)
                {
                    tempPos = fillerData.dBoltsGroup4Distance;
                    bolt_dist_from_top[i++] = fillerData.dBoltsGroup4Distance;
                    for (int j = 0; j < fillerData.nBoltsGroup4LinesNumber - 1; j++)
                    {
                        bolt_dist_from_top[i++] = fillerData.dBoltsGroup4LinesDist + tempPos;
                        tempPos += fillerData.dBoltsGroup4LinesDist;
                    }
                }

                // Sorting puts the rows in top-to-bottom order before they are turned into gaps,
                // whatever order the groups came in: positions 300, 50, 130 become 50, 130, 300,
                // which give gaps 50, 80 and 170.
                Array.Sort(bolt_dist_from_top);
                // This needs at least one bolt row; with none the array is empty and index 0
                // throws IndexOutOfRangeException.
                double pos = bolt_dist_from_top[0];
                i = 0;
                BoltPattern.IntermedDistRows[i++] = bolt_dist_from_top[0];
                for (int j = 1; j < bolt_dist_from_top.Length; j++)
                {
                    BoltPattern.IntermedDistRows[i++] = bolt_dist_from_top[j] - bolt_dist_from_top[j - 1];
                    // pos ends equal to the largest distance from the top, which is the lowest
                    // row.
                    pos += bolt_dist_from_top[j] - bolt_dist_from_top[j - 1];
                }
                // Same closing gap as in the adjacent-bolt mode: plate length minus the position
                // of the lowest row.
                BoltPattern.IntermedDistRows[i++] = fillerData.dEndPlateLength - pos;
            }

            // Holes 0 and 1 get a size of bolt diameter plus hole tolerance in both directions and
            // no offset, so a 20 bolt with a tolerance of 2 gives 22 by 22.
            for (i = 0; i < 2; i++)
            {
                BoltPattern.Hole.HorizLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                BoltPattern.Hole.VertLength[i] = fillerData.dBoltsDiameter + fillerData.dHoleTolerance;
                BoltPattern.Hole.HorizOffset[i] = 0;
                BoltPattern.Hole.VertOffset[i] = 0;
            }
        }

        /// <summary>
        /// Counts bolt rows by walking the row gaps from getBoltPattern and adding them up into
        /// distances from a plate edge. Off the haunch, bTop counts rows nearer the top edge than
        /// m_dTopSecOff; otherwise it counts rows nearer the bottom edge than m_dBottomSecOff. Both
        /// of these loops stop at the first position that reaches the limit.
        /// </summary>
        private int getNumberOfOuterBolts(RectangularBoltPattern BoltPattern, bool bTop, bool bOnHaunch)
        {
            int result = 0;
            double dPos = 0;
            if (!bOnHaunch)
            {
                if (bTop)
                {
                    // Example: gaps 50, 80, 170, 100 with m_dTopSecOff at 100 give positions 50
                    // and then 130, so the count is 1.
                    for (int i = 0; i < BoltPattern.IntermedDistRows.Length; i++)
                    {
                        dPos = dPos + BoltPattern.IntermedDistRows[i];
                        if (dPos >= m_dTopSecOff)
                            break;
                        result++;
                    }
                }
                else
                {
                    // Walking from the end, the first gap is the bottom edge distance, so dPos
                    // becomes each row's distance from the bottom edge.
                    for (int i = BoltPattern.IntermedDistRows.Length - 1; i >= 0; i--)
                    {
                        dPos = dPos + BoltPattern.IntermedDistRows[i];
                        if (dPos >= m_dBottomSecOff)
                            break;
                        result++;
                    }
                }
            }
            else
            {
                // No break here: every position is tested, and only those strictly between
                // m_dBottomSecOff and m_dBottomSecOff + m_dHaunchHeight are counted.
                for (int i = BoltPattern.IntermedDistRows.Length - 1; i >= 0; i--)
                {
                    dPos = dPos + BoltPattern.IntermedDistRows[i];
                    if ((dPos < m_dBottomSecOff + m_dHaunchHeight) && (dPos > m_dBottomSecOff))
                        result++;
                }
            }
            return result;
        }

        /// <summary>
        /// Sets m_dHaunchHeight, m_dHaunchLength and m_dHaunchFlange for the checks. With haunch
        /// type 0, height and length become zero and m_dHaunchFlange keeps its previous value.
        /// </summary>
        private void computeHaunchDimensions4Check(JointFillerData fillerData)
        {
            if (fillerData.nHaunchType == 0)
            {
                m_dHaunchHeight = 0;
                m_dHaunchLength = 0;
            }
            else
            {
                AstSTEELAUTOMATIONLib.IBeam primaryBeam = (IBeam)m_joint.InputObjects[(object)0];
                AstSTEELAUTOMATIONLib.IBeam secondaryBeam = (IBeam)m_joint.InputObjects[(object)1];

                // IF haunch height is on the top edge of beam
                double dz;
                double height3;                
                // Setting 0 subtracts m_dSecBeamHeight, which must already be set, from the
                // entered height. Setting 2 and any value above 3 use the entered height
                // unchanged.
                if (fillerData.nHaunchHeightSettings == 0/*beamOuter*/)
                    m_dHaunchHeight = fillerData.dHaunchHeight - m_dSecBeamHeight;
                else if (fillerData.nHaunchHeightSettings == 1/*eccentric*/)
                {
                    // dz is the beams' deviation from a right angle. The entered height is reduced
                    // by m_dSecBeamHeight/2 minus (primary height/2 + plate thickness)·tan(dz); at
                    // a right angle dz is 0 and the reduction is just half the secondary beam
                    // height.
                    height3 = primaryBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.HEIGHT_PR);
                    dz = Math.PI / 2 - primaryBeam.PhysicalCSMid.XAxis.GetAngle(secondaryBeam.PhysicalCSMid.XAxis);
                    m_dHaunchHeight = fillerData.dHaunchHeight - (m_dSecBeamHeight / 2 - (height3 / 2 + fillerData.dEndPlateThickness) * Math.Tan(dz));
                }
                else if (fillerData.nHaunchHeightSettings == 2/*floating*/)
                    m_dHaunchHeight = fillerData.dHaunchHeight;
                // IF auto calculated we take dimensions from BP result
                else if (fillerData.nHaunchHeightSettings == 3/*auto*/)
                    m_dHaunchHeight = (double)Utils.getJointParameter(m_joint, "CalculatedHaunchHeight", fillerData.dHaunchHeight);
                // IF manual we take values from filler data
                else
                    m_dHaunchHeight = fillerData.dHaunchHeight;

                // The length is always read from the stored joint parameter, with the filler data
                // length as the fallback default; the auto height setting reads its value the same
                // way.
                m_dHaunchLength = (double)Utils.getJointParameter(m_joint, "CalculatedHaunchLength", fillerData.dHaunchLength);

                // Normal coordinate system
                IVector3d line1 = new Vector3dClass();
                IVector3d line2 = new Vector3dClass();
                ICS3d coords;
                // Plate Z gives the direction of the haunch depth and plate X the direction of its
                // length.
                getPlateDirections(fillerData, primaryBeam, secondaryBeam, out coords);
                line1 = coords.ZAxis;
                line2 = coords.XAxis;

                IPlane plane = new planeClass();
                // Projection plane through the secondary beam origin, normal to the beam's Z axis.
                plane.CreateFromPointAndNormal(secondaryBeam.PhysicalCSMid.Origin, secondaryBeam.PhysicalCSMid.ZAxis);

                IPoint3d origin = secondaryBeam.PhysicalCSMid.Origin;
                IPoint3d originUpEnd = secondaryBeam.PhysicalCSMid.Origin;
                IPoint3d end = secondaryBeam.PhysicalCSMid.Origin;

                // originUpEnd lies the haunch height along negative plate Z. end lies a further
                // haunch length along plate X and is then projected back onto the plane along
                // plate Z.
                line1.Normalize(); line1.Multiply(-m_dHaunchHeight);
                originUpEnd.Add(line1);
                end.setFrom(originUpEnd);

                line2.Normalize(); line2.Multiply(m_dHaunchLength);
                end.Add(line2);

                end.Project(plane, line1);
                IVector3d vec1 = origin.Subtract(originUpEnd);
                IVector3d vec2 = end.Subtract(originUpEnd);

                // dz is the angle at originUpEnd between the direction back to the origin and the
                // direction to the haunch end, which is the inclination of the haunch flange.
                dz = vec1.GetAngle(vec2);

                // cos holds the sine of that angle; a near-zero value is replaced by 1 so the
                // division below stays finite.
                double cos = Math.Sin(dz);
                if (Math.Abs(cos) < 1e-06) cos = 1;

                // Type 1 takes the top flange thickness of the haunch section named in the filler
                // data, and other types take the flange plate thickness. Dividing by the sine then
                // turns the inclined thickness into its depth along the cut: 12 at 30 degrees
                // becomes 24.
                if (fillerData.nHaunchType == 1)
                {
                    IProfType profile = secondaryBeam.getProfType();
                    profile.createProfType(fillerData.sHaunchClass, fillerData.sHaunchSection);
                    m_dHaunchFlange = profile.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.THICK_TFL);
                }
                else
                    m_dHaunchFlange = fillerData.dHaunchFlangePlateThickness;
                // From thickness we need to calculate the height
                m_dHaunchFlange *= 1 / cos;
            }
        }

        /// <summary>
        /// Returns the haunch angles and projected length for the strength check from
        /// m_dHaunchLength and m_dHaunchHeight, so computeHaunchDimensions4Check must run first.
        /// dAlpha is the angle between plate X and the secondary beam axis. Both angles are folded
        /// into 0 to π/2 so the sense of the axes does not matter: 120 degrees becomes 60.
        /// </summary>
        private void getHaunchStrengthCheckData(JointFillerData fillerData,
            out double dAlpha, out double dBeta, out double dHaunchLengthProj)
        {
            // Init outs
            dAlpha = 0;
            dBeta = 0;
            // The projected length starts as the haunch length and is overwritten below.
            dHaunchLengthProj = m_dHaunchLength;

            // local vars
            AstSTEELAUTOMATIONLib.IBeam primaryBeam = (IBeam)m_joint.InputObjects[(object)0];
            AstSTEELAUTOMATIONLib.IBeam secondaryBeam = (IBeam)m_joint.InputObjects[(object)1];

            IVector3d line1 = new Vector3dClass();
            IVector3d line2 = new Vector3dClass();
            ICS3d coords;
            getPlateDirections(fillerData, primaryBeam, secondaryBeam, out coords);
            line1 = coords.ZAxis;
            line2 = coords.XAxis;
            dAlpha = line2.GetAngle(secondaryBeam.PhysicalCSMid.XAxis);
            if (dAlpha > Math.PI / 2)
                dAlpha = Math.PI - dAlpha;

            IPoint3d origin = coords.Origin;
            IPoint3d originUpEnd = coords.Origin;
            IVector3d webdir = secondaryBeam.PhysicalCSMid.XAxis;
            IPoint3d newOrigin = coords.Origin;
            IPoint3d end = coords.Origin;

            IPlane plane = new planeClass();
            // Plane through the plate origin, normal to the secondary beam's Z axis.
            plane.CreateFromPointAndNormal(coords.Origin, secondaryBeam.PhysicalCSMid.ZAxis);

            // The haunch end lies a haunch length along plate X. Projecting both it and the origin
            // onto the plane along plate Z gives the haunch length measured in that plane.
            line2.Normalize(); line2.Multiply(m_dHaunchLength);
            end.Add(line2);

            newOrigin.Project(plane, line1);
            end.Project(plane, line1);
            dHaunchLengthProj = newOrigin.DistanceTo(end);

            // Moves origin by the haunch height along plate Z and originUpEnd by the projected
            // length along the beam axis; dBeta is the angle between plate X and the line joining
            // these two points.
            line1.Normalize(); line1.Multiply(m_dHaunchHeight);
            origin.Add(line1);

            webdir.Normalize(); webdir.Multiply(dHaunchLengthProj);
            originUpEnd.Add(webdir);

            IVector3d vec1 = origin.Subtract(originUpEnd);
            // The earlier scaling of line2 does not change this angle.
            dBeta = line2.GetAngle(vec1);
            if (dBeta > Math.PI / 2)
                dBeta = Math.PI - dBeta;
            return;
        }

        /// <summary>
        /// Returns horizontal edge offsets: the plate projections when nEndPlateWidthChoice is 0,
        /// and otherwise half the excess of plate width over secondary flange width on each side
        /// (300 and 200 give 50). With bOnColumn, these become differences from the primary
        /// member's extent on each side of the secondary beam.
        /// </summary>
        private void getHorizontalOffset(JointFillerData fillerData, RectangularBoltPattern BoltPattern,
            out double dLeftOffset, out double dRightOffset, bool bOnColumn)
        {
            dLeftOffset = 0;
            dRightOffset = 0;

            if (fillerData.nEndPlateWidthChoice == 0)
            {
                dLeftOffset = fillerData.dEndPlateProjLeft;
                dRightOffset = fillerData.dEndPlateProjRight;
            }
            else // continuous profile
            {
                AstSTEELAUTOMATIONLib.IBeam secondaryBeam =
                    (IBeam)m_joint.InputObjects[(object)1];

                double flangeWidth = secondaryBeam.getProfType().getGeometricalData(
                                   AstSTEELAUTOMATIONLib.eProfCommonData.WIDTH_TFL);

                dLeftOffset = (fillerData.dEndPlateWidth - flangeWidth) / 2; // left extension
                dRightOffset = dLeftOffset; // right extension;
            }
            if (bOnColumn)
            {
                // flangeWidth starts as the primary profile's top flange width and is replaced by
                // the measured body width when the intersection finds points.
                AstSTEELAUTOMATIONLib.IBeam primaryBeam = (IBeam)m_joint.InputObjects[(object)0];
                AstSTEELAUTOMATIONLib.IBeam secondaryBeam = (IBeam)m_joint.InputObjects[(object)1];
                double flangeWidth = primaryBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.WIDTH_TFL);

                IVector3d line1 = new Vector3dClass();
                IVector3d line2 = new Vector3dClass();
                IVector3d line3 = new Vector3dClass();
                ICS3d coords;
                getPlateDirections(fillerData, primaryBeam, secondaryBeam, out coords);
                line1 = coords.ZAxis;
                line2 = coords.XAxis;
                line3 = coords.YAxis;

                double topExtWidth = 0;
                try
                {
                    //*** TOP EXTENSION ***/
                    IAstModeler PrimaryTopModeler = primaryBeam.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.JOINTER_BODY_WITH_END_FILLETS);
                    IAstModeler SecondaryTopModeler = secondaryBeam.getAstModeler(AstSTEELAUTOMATIONLib.eBodyContext.JOINTER_BODY_WITH_END_FILLETS);

                    ILine3d intersectionLine = new Line3dClass();
                    // The primary body is cut along a line through its origin in plate Y; after
                    // sorting along Y, the first and last hits bound its width.
                    intersectionLine.CreateFromVectorAndPoint(primaryBeam.PhysicalCSMid.Origin, line3);
                    IPoint3dArray intersectedPoints = PrimaryTopModeler.intersectWithLine(intersectionLine);
                    // With no hits, topExtWidth stays 0 and the profile width is kept.
                    if (intersectedPoints.Count > 0)
                    {
                        Utils.SortPoints(ref intersectedPoints, line3);
                        IPoint3d upPrim = intersectedPoints[0];
                        flangeWidth = upPrim.DistanceTo(intersectedPoints[(int)intersectedPoints.Count - 1]);

                        // The first hit on the secondary body is moved into the primary's planes,
                        // first along the beam axis and then along plate Z, so topExtWidth is the
                        // offset between the two upper edges.
                        intersectionLine.CreateFromVectorAndPoint(secondaryBeam.PhysicalCSMid.Origin, line3);
                        intersectedPoints = SecondaryTopModeler.intersectWithLine(intersectionLine);
                        if (intersectedPoints.Count > 0)
                        {
                            Utils.SortPoints(ref intersectedPoints, line3);
                            IPoint3d upSec = intersectedPoints[0];
                            IPlane plane = new planeClass();
                            plane.CreateFromPointAndNormal(upPrim, line2);
                            upSec.Project(plane, secondaryBeam.PhysicalCSMid.XAxis);
                            plane.CreateFromPointAndNormal(upPrim, line1);
                            upSec.Project(plane, line1);

                            topExtWidth = upPrim.DistanceTo(upSec);
                            IPoint3d highestPoint;
                            Utils.getHighestPt(upPrim, upSec, line3, out highestPoint);
                            // The width is negated when getHighestPt picks the secondary point,
                            // which marks the secondary edge as lying beyond the primary one along
                            // plate Y.
                            if (Utils.Equals(highestPoint.x, upSec.x)
                                && Utils.Equals(highestPoint.y, upSec.y)
                                && Utils.Equals(highestPoint.z, upSec.z))
                                topExtWidth *= -1;
                        }
                    }
                }
                catch (Exception)
                {
                    // If modelling throws, the fallback uses profile data: each upper edge is the
                    // beam origin moved along plate Y by half its top flange width.
                    // secFlangeThickness holds the secondary WIDTH_TFL value.
                    double secFlangeThickness = secondaryBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.WIDTH_TFL);
                    IPoint3d upPrim = primaryBeam.PhysicalCSMid.Origin;
                    IVector3d moveVec = new Vector3dClass();
                    moveVec.setFrom(line3);
                    moveVec.Normalize(); moveVec.Multiply(flangeWidth / 2);
                    upPrim.Add(moveVec);

                    IPoint3d upSec = secondaryBeam.PhysicalCSMid.Origin;
                    // moveVec still points along plate Y after renormalising, so both points are
                    // offset in the same direction.
                    moveVec.Normalize(); moveVec.Multiply(secFlangeThickness / 2);
                    upSec.Add(moveVec);

                    IPlane plane = new planeClass();
                    plane.CreateFromPointAndNormal(upPrim, primaryBeam.PhysicalCSMid.ZAxis);
                    upSec.Project(plane, secondaryBeam.PhysicalCSMid.XAxis);
                    plane.CreateFromPointAndNormal(upPrim, primaryBeam.PhysicalCSMid.XAxis);
                    upSec.orthoProject(plane);

                    topExtWidth = upPrim.DistanceTo(upSec);
                    IPoint3d highestPoint;
                    Utils.getHighestPt(upPrim, upSec, line3, out highestPoint);
                    if (Utils.Equals(highestPoint.x, upSec.x)
                        && Utils.Equals(highestPoint.y, upSec.y)
                        && Utils.Equals(highestPoint.z, upSec.z))
                        topExtWidth *= -1;
                }
                // Web
                double botExtWidth = flangeWidth - topExtWidth
                    - ((IBeam)m_joint.InputObjects[(object)1]).getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.WIDTH_TFL);

                // The other side is what remains of the primary width after the top side and the
                // secondary flange. For example, 300 - 40 - 200 = 60, and with projections of 10
                // each the results are 30 and 50.
                dLeftOffset = topExtWidth - dLeftOffset;
                dRightOffset = botExtWidth - dRightOffset;
            }
            return;
        }

        /// <summary>
        /// Returns the sloped stiffener's angle to plate Z, folded into 0 to π/2. It stays 0 when
        /// fewer than two points are found on the secondary beam's depth line. Reads
        /// m_dSecBeamHeight and m_dHaunchHeight, which must be set beforehand.
        /// </summary>
        private void getSlopedStiffData(JointFillerData fillerData, out double dAngle)
        {
            dAngle = 0;
            AstSTEELAUTOMATIONLib.IBeam primaryBeam = (IBeam)m_joint.InputObjects[(object)0];
            AstSTEELAUTOMATIONLib.IBeam secondaryBeam = (IBeam)m_joint.InputObjects[(object)1];

            ICS3d FlangeCS, csWebCS;
            eBeamEnd justificationFlange, justificationWeb;
            IVector3d dirWeb = secondaryBeam.PhysicalCSMid.XAxis;
            // FlangeCS, from the secondary beam's outer cut at the primary member, supplies the
            // plane that the points are projected onto.
            secondaryBeam.getCutOuterCS(true, primaryBeam, out FlangeCS, out csWebCS, out justificationFlange, out justificationWeb);
            if (justificationFlange == eBeamEnd.END)
                dirWeb.Multiply(-1);

            IVector3d line1;
            ICS3d finStiffCS;
            getPlateDirections(fillerData, primaryBeam, secondaryBeam, out finStiffCS);
            line1 = finStiffCS.ZAxis;
            IVector3d line2 = finStiffCS.XAxis;
            IVector3d line3 = finStiffCS.YAxis;

            IPlane plane = new planeClass();
            plane.CreateFromPointAndNormal(FlangeCS.Origin, FlangeCS.ZAxis);

            // BEAM LOGIC
            IPoint3dArray IntersectedPoints = new Point3dArrayClass();
            try
            {
                ILine3d normalLine = new Line3dClass();
                // Cuts the secondary beam's basic shape along its Z axis at its origin to find its
                // faces. On an exception the two faces are placed at plus and minus half the
                // profile height instead.
                normalLine.CreateFromVectorAndPoint(secondaryBeam.PhysicalCSMid.Origin, secondaryBeam.PhysicalCSMid.ZAxis);

                IAstModeler secModeler = secondaryBeam.getAstModeler(eBodyContext.BASIC_SHAPE);
                IntersectedPoints = secModeler.intersectWithLine(normalLine);
            }
            catch (Exception)
            {
                IntersectedPoints = new Point3dArrayClass();
                double height = secondaryBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.HEIGHT_PR);
                IPoint3d p1 = secondaryBeam.PhysicalCSMid.Origin;
                IVector3d moveVec = new Vector3dClass();
                moveVec = secondaryBeam.PhysicalCSMid.ZAxis;
                moveVec.Normalize(); moveVec.Multiply(height / 2);
                p1.Add(moveVec);
                IntersectedPoints.Add(p1);

                p1 = secondaryBeam.PhysicalCSMid.Origin;
                moveVec.Normalize(); moveVec.Multiply(-height / 2);
                p1.Add(moveVec);
                IntersectedPoints.Add(p1);
            }
            if (IntersectedPoints.Count > 1)
            {
                // OffsetHaunch is beam plus haunch depth less both stiffener thicknesses, with
                // half of a thickness added back for justification 1 and all of it for
                // justification 2. For example, 400 + 200 - 10 - 10 with justifications 1 and 2
                // gives 580 + 5 + 10 = 595.
                double OffsetHaunch = m_dSecBeamHeight + m_dHaunchHeight - fillerData.dColumnStiff1Thickness - fillerData.dColumnStiff3Thickness;
                if (fillerData.nJustification1 == 1)
                    OffsetHaunch += fillerData.dColumnStiff1Thickness / 2.0;
                else if (fillerData.nJustification1 == 2)
                    OffsetHaunch += fillerData.dColumnStiff1Thickness;
                if (fillerData.nJustification3 == 1)
                    OffsetHaunch += fillerData.dColumnStiff3Thickness / 2.0;
                else if (fillerData.nJustification3 == 2)
                    OffsetHaunch += fillerData.dColumnStiff3Thickness;

                // After sorting along plate Z, point 0 is the reference face, and IntpPoint2 is
                // placed OffsetHaunch along negative plate Z from it.
                Utils.SortPoints(ref IntersectedPoints, line1);

                IPoint3d IntpPoint = new Point3dClass();
                IPoint3d IntpPoint2 = new Point3dClass();

                IntpPoint.setFrom(IntersectedPoints[0]);
                IntpPoint2.setFrom(IntersectedPoints[0]);

                line1.Multiply(-OffsetHaunch); IntpPoint2.Add(line1);
                // Restores line1's original sense; its length stays scaled, but after this it is
                // only used for an angle.
                line1.Multiply(-1);

                // Both points are moved along the beam axis onto the outer cut plane.
                IntpPoint.Project(plane, secondaryBeam.PhysicalCSMid.XAxis);
                IntpPoint2.Project(plane, secondaryBeam.PhysicalCSMid.XAxis);

                int eStiff1 = fillerData.nColumnStiff1Sloped, eStiff3 = fillerData.nColumnStiff3Sloped;

                // cos holds the sine of the angle between plate Z and plate X, with 1 replacing a
                // near-zero value.
                double cos = Math.Sin((double)line1.GetAngle(line2));
                if (Math.Abs(cos) < 1e-06) cos = 1;

                IPoint3d UpDownPrim = new Point3dClass();
                IPoint3d UpDownSec = new Point3dClass();

                UpDownPrim.setFrom(IntpPoint);
                UpDownSec.setFrom(IntpPoint2);

                double HPrim = primaryBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.HEIGHT_PR);
                double flangePrim = primaryBeam.getProfType().getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.THICK_TFL);
                // OffsetPrim is the primary height minus twice its top flange thickness.
                double OffsetPrim = HPrim - 2 * flangePrim;
                double OffsetSec = OffsetPrim;

                // A sloped stiffener end is moved along negative plate X by that depth divided by
                // the sine, and a non-sloped one along plate Z by the plain depth. Stiffener 1
                // moves UpDownPrim from IntpPoint, and stiffener 3 moves UpDownSec from
                // IntpPoint2.
                if (eStiff1 != 0)
                {
                    IVector3d moveVec = new Vector3dClass();
                    moveVec.setFrom(line2);
                    OffsetPrim *= 1 / cos;
                    moveVec.Normalize();
                    moveVec.Multiply(-OffsetPrim);
                    UpDownPrim.Add(moveVec);
                }
                else
                {
                    IVector3d moveVec = new Vector3dClass();
                    moveVec.setFrom(finStiffCS.ZAxis);
                    moveVec.Normalize();
                    moveVec.Multiply(OffsetPrim);
                    UpDownPrim.Add(moveVec);
                }

                if (eStiff3 != 0)
                {
                    IVector3d moveVec = new Vector3dClass();
                    moveVec.setFrom(line2);
                    OffsetSec *= 1 / cos;
                    moveVec.Normalize();
                    moveVec.Multiply(-OffsetSec);
                    UpDownSec.Add(moveVec);
                }
                else
                {
                    IVector3d moveVec = new Vector3dClass();
                    moveVec.setFrom(finStiffCS.ZAxis);
                    moveVec.Normalize();
                    moveVec.Multiply(OffsetSec);
                    UpDownSec.Add(moveVec);
                }
                IntpPoint.Subtract(UpDownPrim);

                IVector3d vec1 = new Vector3dClass();

                // Direction 0 joins IntpPoint to the moved stiffener 3 point, while any other
                // value joins the moved stiffener 1 point to IntpPoint2, so the stiffener line
                // crosses between the two levels.
                if (fillerData.nSlopedStiffDirection == 0)
                    vec1 = IntpPoint.Subtract(UpDownSec);
                else
                    vec1 = UpDownPrim.Subtract(IntpPoint2);
                // Folded so that, for example, 120 degrees is reported as 60.
                dAngle = vec1.GetAngle(finStiffCS.ZAxis);
                if (dAngle > Math.PI / 2)
                    dAngle = Math.PI - dAngle;
                return;
            }
            return;
        }
    }
}
