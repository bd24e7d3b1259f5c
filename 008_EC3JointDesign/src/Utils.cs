/*
 * Geometry and section-property helpers for joint checks on beams, plates and profiles. A group of
 * wrappers forwards calls to Utilsx86 or Utilsx64 depending on process bitness; the rest work
 * directly with the automation geometry objects. Force helpers project secondary-beam shear and
 * axial vectors onto planes built from the cut plate CS. Effort helpers collect per-case moment,
 * axial and shear values into parallel arrays. GetPlasticModulus first moves a horizontal cutting
 * line until the two parts reach equal area. Failing that, it uses SplitPolygon,
 * getPolygonsFromArea, getPolygonInfo and DistanceFromDatumLineToNeutralAxis.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;
using DotNetRoots.DatabaseAccess;

using IPoint3d = AstSTEELAUTOMATIONLib.IPoint3d;
using IVector3d = AstSTEELAUTOMATIONLib.IVector3d;
using IPlane = AstSTEELAUTOMATIONLib.IPlane;
using ICS3d = AstSTEELAUTOMATIONLib.ICS3d;
using IPoint3dArray = AstSTEELAUTOMATIONLib.IPoint3dArray;
using IAugPolygon3d = AstSTEELAUTOMATIONLib.IAugPolygon3d;
using IAugPolyline3d = AstSTEELAUTOMATIONLib.IAugPolyline3d;
using IAugPolygonsArray = AstSTEELAUTOMATIONLib.IAugPolygonsArray;
using IMatrix3d = AstSTEELAUTOMATIONLib.IMatrix3d;
using ILine3d = AstSTEELAUTOMATIONLib.ILine3d;
using IArc3d = AstSTEELAUTOMATIONLib.IArc3d;
using ICurve3d = AstSTEELAUTOMATIONLib.ICurve3d;
using IVertexInfo = AstSTEELAUTOMATIONLib.IVertexInfo;
using IVertexInfoArray = AstSTEELAUTOMATIONLib.IVertexInfoArray;
using IExtents = AstSTEELAUTOMATIONLib.IExtents;
using ePolyValidity = AstSTEELAUTOMATIONLib.ePolyValidity;
using eVertexInfoType = AstSTEELAUTOMATIONLib.eVertexInfoType;

namespace EC3JointDesign
{
    class Utils
    {
        /// <summary>
        /// Millimetres per inch.
        /// </summary>
        public const double INCH = 25.4;
        public const double PI = System.Math.PI;
        /// <summary>
        /// Absolute tolerance for Equals and the zero guards below; it does not scale with the size
        /// of the values compared.
        /// </summary>
        public const double Epsilon = 0.000001;

        /// <summary>
        /// IntPtr.Size is 4 in a 32-bit process, so calls go to Utilsx86 there and to Utilsx64
        /// otherwise. The wrappers that follow use the same test and pass their arguments through
        /// unchanged.
        /// </summary>
        public static void SortPoints(ref IPoint3dArray points, IVector3d vector)
        {
            if (IntPtr.Size == 4)
                Utilsx86.SortPoints(ref points, vector);
            else Utilsx64.SortPoints(ref points, vector);

        }
        /// <summary>
        /// Bitness dispatch for the gauge line distance of beam; bLargestDist is passed through.
        /// </summary>
        public static void GetGaugeLinesDist(IBeam beam, out double gaugeDist, bool bLargestDist)
        {
            if (IntPtr.Size == 4)
                Utilsx86.GetGaugeLinesDist(beam, out gaugeDist, bLargestDist);
            else Utilsx64.GetGaugeLinesDist(beam, out gaugeDist, bLargestDist);
        }
        /// <summary>
        /// Bitness dispatch; dDistPlFromUpperFl is updated by the selected implementation.
        /// </summary>
        public static void getDistPlFromUpperFl_SSEndPLate(IStressModuleJoint pCurSMJoint, IStraightBeam mainBeam, IStraightBeam secBeam, ref double dDistPlFromUpperFl)
        {
            if (IntPtr.Size == 4)
                Utilsx86.getDistPlFromUpperFl_SSEndPLate(pCurSMJoint, mainBeam, secBeam, ref dDistPlFromUpperFl);
            else Utilsx64.getDistPlFromUpperFl_SSEndPLate(pCurSMJoint, mainBeam, secBeam, ref dDistPlFromUpperFl);
        }
        /// <summary>
        /// Bitness dispatch; isTop and isBottom are filled by the selected implementation.
        /// </summary>
        public static void checkIfAutocopeIsEnabled(ref int isTop, ref int isBottom, int nConnType, IBeam mainBeam, IBeam secBeam)
        {
            if (IntPtr.Size == 4)
                Utilsx86.checkIfAutocopeIsEnabled(ref isTop, ref isBottom, nConnType, mainBeam, secBeam);
            else Utilsx64.checkIfAutocopeIsEnabled(ref isTop, ref isBottom, nConnType, mainBeam, secBeam);
        }
        /// <summary>
        /// Bitness dispatch; addJointLocalization passes either the UCS origin or null as
        /// ucsOrigin.
        /// </summary>
        public static void getIntersectionPoint(IAstObjectsArr inputObjects, out IPoint3d intersectionPoint, IPoint3d ucsOrigin)
        {
            if (IntPtr.Size == 4)
                Utilsx86.getIntersectionPoint(inputObjects, out intersectionPoint, ucsOrigin);
            else Utilsx64.getIntersectionPoint(inputObjects, out intersectionPoint, ucsOrigin);
        }          
        /// <summary>
        /// Bitness dispatch for the face plane between the two beams.
        /// </summary>
        public static void getBeamFacePlane(IStraightBeam mainBeam, IStraightBeam secBeam, out IPlane plFace)
        {
            if (IntPtr.Size == 4)
                Utilsx86.getBeamFacePlane(mainBeam, secBeam, out plFace);
            else Utilsx64.getBeamFacePlane(mainBeam, secBeam, out plFace);
        }
        /// <summary>
        /// Bitness dispatch for the axis direction of spBeam with respect to spPoint.
        /// </summary>
        public static void getAxisDirWithRefPoint(IPoint3d spPoint, IStraightBeam spBeam, out IVector3d vXAxis)
        {
            if (IntPtr.Size == 4)
                Utilsx86.getAxisDirWithRefPoint(spPoint, spBeam, out vXAxis);
            else Utilsx64.getAxisDirWithRefPoint(spPoint, spBeam, out vXAxis);
        }
        /// <summary>
        /// Compares within Epsilon: 1.0000005 and 1.0 are equal, while 1e9 and 1e9 + 0.01 are not.
        /// Calls in this class passing a double and an int resolve here too, with the int widened
        /// to double.
        /// </summary>
        public static bool Equals(double dVal1, double dVal2)
        {
            if (System.Math.Abs(dVal1-dVal2) < Epsilon)
                return true;
            else
                return false;
        }
        /// <summary>
        /// Rounds toward negative infinity to a multiple of dfRoundFactor: 17 with factor 5 gives
        /// 15, and -17 gives -20. A factor within Epsilon of zero returns the value unchanged.
        /// </summary>
        public static double roundValueDown(double dfVal, double dfRoundFactor)
        {
            if (System.Math.Abs(dfRoundFactor) < Epsilon)
                return dfVal;
            return (int)System.Math.Floor(dfVal / dfRoundFactor) * dfRoundFactor;
        }
        public static double roundValueUp(double dfVal, double dfRoundFactor)
        {
            if (System.Math.Abs(dfRoundFactor) < Epsilon)
                return dfVal;
            // floor((v + f) / f) is one more than floor(v / f), so 17 with factor 5 gives 4. If
            // the multiple just below, 3 * 5 = 15, matches v within Epsilon, the value is already
            // on the grid and is returned unchanged. Here it does not match, so 20 is returned;
            // for 15 it matches and 15 comes back.
            double dfIntQuotient = (int)System.Math.Floor((dfVal + dfRoundFactor) / dfRoundFactor);
            if (System.Math.Abs((dfIntQuotient - 1) * dfRoundFactor - dfVal) < Epsilon)
                return dfVal;
            return dfIntQuotient * dfRoundFactor;
        }
        /// <summary>
        /// Same rounding as the two-argument overload, with the factor chosen by the joint's unit
        /// system: the metric factor unless getUnitDependentValue reports imperial.
        /// </summary>
        public static double roundValueUp(IStressModuleJoint joint, double dfVal, double dfRoundFactorMetric, double dfRoundFactorImperial)
        {
            double dfRoundFactor = Utils.getUnitDependentValue(joint, dfRoundFactorMetric, dfRoundFactorImperial);
                
            if (System.Math.Abs(dfRoundFactor) < Epsilon)
                return dfVal;
            double dfIntQuotient = (int)System.Math.Floor((dfVal + dfRoundFactor) / dfRoundFactor);
            if (System.Math.Abs((dfIntQuotient - 1) * dfRoundFactor - dfVal) < Epsilon)
                return dfVal;
            return dfIntQuotient * dfRoundFactor;
        }
        public static double getUnitDependentValue(IStressModuleJoint joint, double dfMetricVal, double dfImperialVal)
        {
            // Starts as Metric, so the metric value is returned when getDesignSystem cannot read
            // the units.
            DesignSystem system = DesignSystem.Metric;
            getDesignSystem(joint, ref system);
            if (system == DesignSystem.Metric)
                return dfMetricVal;
            return dfImperialVal;
        }
        /// <summary>
        /// Classifies the joint's distance unit by its first key: 20, 7 to 9, or 1 to 2 count as
        /// imperial, and anything else as metric. If reading the units throws, system keeps the
        /// value the caller passed in.
        /// </summary>
        public static void getDesignSystem(IStressModuleJoint pCurJoint, ref DesignSystem system)
        {
            try
            {
                IUnitsManager uMgr = pCurJoint.Units;
                IUnit unit = (IUnit)new DSCROOTSCOMLib.UnitClass();

                uMgr.getUnitOfDistance(unit);
                int lDim, lMassDim, lTimeDim;
                unit.getKeys(out lDim, out lMassDim, out lTimeDim);
                if (20 == lDim || (7 <= lDim && lDim <= 9) || (1 <= lDim && lDim <= 2))
                {
                    system = DesignSystem.Imperial;
                }
                else
                {
                    system = DesignSystem.Metric;
                }
            }
            catch (Exception)
            {
            }
        }

        //get joint parameter
        public static dynamic getJointParameter(StressModuleJoint pCurJoint, string sKey, object defaultValue)
        {            
            // Returns GetJointParam's result whenever the call succeeds, even when bKeyExists
            // comes back false. Only if the call throws is defaultValue returned, after an attempt
            // to store it under sKey; a failure of that store is ignored. The dynamic return lets
            // callers cast straight to double or string, and a wrong type surfaces as a runtime
            // exception.
            bool bKeyExists = false;
            object retVal = defaultValue;

            try
            {
                retVal = ((IStressModuleJoint)pCurJoint).GetJointParam(sKey, ref bKeyExists);
            }
            catch (Exception)
            {
                try
                {
                    ((IStressModuleJoint)pCurJoint).SetJointParam(defaultValue, sKey);                                    
                }
                catch (Exception) { }
            }
            
            return retVal;
        }

        public static double getGyrationRadiusAndBucklingArea(double dBucklingHeight, double dThicknessGusset,
            double dStiff1Width, double dStiff2Width, double dStiffThickness, out double dBucklingArea)
        {
            // The bare gusset area, thickness times height, is the default; it is replaced by the
            // polygon area only when the stiffened outline is valid.
            dBucklingArea = dThicknessGusset * dBucklingHeight;


            // With no stiffener on either side the section is a plain plate strip: its radius is t
            // / sqrt(12), about 3.464 for t = 12, and its area is t times the height.
            if (dStiff1Width < Utils.Epsilon && dStiff2Width < Utils.Epsilon)
                return dThicknessGusset / System.Math.Sqrt(12);

            double Iy = 0;
            Point3d ptStart = new Point3dClass();
            Point3d p1Gusset = new Point3dClass();
            Point3d p2Gusset = new Point3dClass();

            Point3d p1StiffP = new Point3dClass();
            Point3d p2StiffP = new Point3dClass();
            Point3d p3StiffP = new Point3dClass();
            Point3d p4StiffP = new Point3dClass();

            Point3d p1StiffN = new Point3dClass();
            Point3d p2StiffN = new Point3dClass();
            Point3d p3StiffN = new Point3dClass();
            Point3d p4StiffN = new Point3dClass();
            Point3d p5StiffN = new Point3dClass();

            AugPolygon3d poly = new AugPolygon3dClass();        

            // The outline lies in the XY plane. The gusset spans x from 0 to its thickness and y
            // from 0 to the buckling height. The positive stiffener sticks out along +x and the
            // negative one along -x, both centred at mid-height with the stiffener thickness.
            ptStart.Create(0, 0, 0);

            p1Gusset.Create(dThicknessGusset, 0, 0);            
            
            p1StiffP.Create(dThicknessGusset, (dBucklingHeight - dStiffThickness)/2, 0);
            p2StiffP.Create(dThicknessGusset + dStiff1Width, (dBucklingHeight - dStiffThickness) / 2, 0);
            p3StiffP.Create(dThicknessGusset + dStiff1Width, (dBucklingHeight + dStiffThickness) / 2, 0);
            p4StiffP.Create(dThicknessGusset, (dBucklingHeight + dStiffThickness) / 2, 0);

            p2Gusset.Create(dThicknessGusset, dBucklingHeight, 0);

            p1StiffN.Create(0, dBucklingHeight, 0);
            p2StiffN.Create(0, (dBucklingHeight + dStiffThickness) / 2, 0);
            p3StiffN.Create(-dStiff2Width, (dBucklingHeight + dStiffThickness) / 2, 0);
            p4StiffN.Create(-dStiff2Width, (dBucklingHeight - dStiffThickness) / 2, 0);

            p5StiffN.Create(0, (dBucklingHeight - dStiffThickness) / 2, 0);          

            // Both stiffeners give a 12-vertex cross and only the positive one gives 8 vertices;
            // otherwise only the negative-side stiffener is traced.
            if (dStiff1Width > Utils.Epsilon && dStiff2Width > Utils.Epsilon)
            {
                poly.AppendNewVertex(ptStart, null, false);
                poly.AppendNewVertex(p1Gusset, null, false);
                poly.AppendNewVertex(p1StiffP, null, false);
                poly.AppendNewVertex(p2StiffP, null, false);
                poly.AppendNewVertex(p3StiffP, null, false);
                poly.AppendNewVertex(p4StiffP, null, false);
                poly.AppendNewVertex(p2Gusset, null, false);
                poly.AppendNewVertex(p1StiffN, null, false);
                poly.AppendNewVertex(p2StiffN, null, false);
                poly.AppendNewVertex(p3StiffN, null, false);
                poly.AppendNewVertex(p4StiffN, null, false);
                poly.AppendNewVertex(p5StiffN, null, false);
            }
            else if (dStiff1Width > Utils.Epsilon)
            {
                poly.AppendNewVertex(ptStart, null, false);
                poly.AppendNewVertex(p1Gusset, null, false);
                poly.AppendNewVertex(p1StiffP, null, false);
                poly.AppendNewVertex(p2StiffP, null, false);
                poly.AppendNewVertex(p3StiffP, null, false);
                poly.AppendNewVertex(p4StiffP, null, false);
                poly.AppendNewVertex(p2Gusset, null, false);
                poly.AppendNewVertex(p1StiffN, null, false);
            }
            else
            {
                poly.AppendNewVertex(ptStart, null, false);
                poly.AppendNewVertex(p1Gusset, null, false);
                poly.AppendNewVertex(p2Gusset, null, false);
                poly.AppendNewVertex(p1StiffN, null, false);
                poly.AppendNewVertex(p2StiffN, null, false);
                poly.AppendNewVertex(p3StiffN, null, false);
                poly.AppendNewVertex(p4StiffN, null, false);
                poly.AppendNewVertex(p5StiffN, null, false);

            }
            // Reinitialize must run before Validity and the inertia query read the polygon.
            poly.Reinitialize(true);

            if (poly.Validity == DSCGEOMCOMLib.ePolyValidity.eOk)
            {
                Point3d ptGC;
                double dIx;
                double dIxy;
                // The second moment returned by GetMomentsOfInertia is used. When the polygon is
                // invalid, Iy stays 0 and the method returns 0.
                poly.GetMomentsOfInertia(out dIx, out Iy, out dIxy, out ptGC);
                dBucklingArea = poly.Area;
            }

            return System.Math.Sqrt(Iy / dBucklingArea);

        }
        /// <summary>
        /// Signed distance between the middle origins of the secondary and main beams after both
        /// are flattened onto three planes. The first is the cut plate plane, onto which the
        /// secondary point moves along its own axis and the main point orthogonally. Then come the
        /// main beam's cross-section plane and the plane through the main origin with the plate
        /// normal. The result is positive when the vector from secondary to main point runs with
        /// vTopDir, and negative otherwise. Running with vTopDir means codirectional within 0.1, or
        /// at an angle strictly between 0 and a quarter turn.
        /// </summary>
        public static double getVerticalMiddleOffset(IBeam mainBeam, IBeam secBeam, IVector3d vTopDir)
        {
            double par = 0;
            ICS3d csPlate = null;
            ICS3d csSec2 = null;
            eBeamEnd end1 = default(eBeamEnd), end2 = default(eBeamEnd);
            secBeam.getCutOuterCS(false, mainBeam, ref csPlate, ref csSec2, ref end1, ref end2, true);
            IPoint3d ptOrig = secBeam.PhysicalCSMid.Origin;
            IPoint3d mainPt = mainBeam.PhysicalCSMid.Origin;
            IPlane planeTmp = (IPlane)new planeClass();
            planeTmp.CreateFromPointAndNormal(csPlate.Origin, csPlate.ZAxis);
            ptOrig.Project(planeTmp, secBeam.PhysicalCSMid.XAxis);
            mainPt.orthoProject(planeTmp);

            planeTmp = (IPlane)new planeClass();
            planeTmp.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, mainBeam.PhysicalCSMid.XAxis);
            ptOrig.orthoProject(planeTmp);
            mainPt.orthoProject(planeTmp);

            planeTmp.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, csPlate.ZAxis);
            ptOrig.orthoProject(planeTmp);
            mainPt.orthoProject(planeTmp);


            IVector3d v2 = mainPt.Subtract(ptOrig);
            double angle = vTopDir.GetAngle(v2);

            if (v2.IsCodirectionalWithTol(vTopDir, 0.1) || (angle > 0 && angle < System.Math.PI / 2))
                par = ptOrig.DistanceTo(mainPt);
            else par = -ptOrig.DistanceTo(mainPt);

            return par;
        }
        /// <summary>
        /// Midpoint reached by walking half the length from ptStart toward ptEnd. Start (0,0,0) and
        /// end (10,0,0) give the difference (-10,0,0); the unit vector (-1,0,0) scaled by -5 lands
        /// the result at (5,0,0).
        /// </summary>
        public static void getMiddlePoint(IPoint3d ptStart, IPoint3d ptEnd, out IPoint3d ptMiddle)
        {
            ptMiddle = (IPoint3d)new Point3dClass();
            IVector3d vLVect = ptStart.Subtract(ptEnd);
            double dLLength = vLVect.Length;
            ptMiddle.setFrom(ptStart);
            vLVect.Normalize();
            vLVect.Multiply(-dLLength / 2);
            ptMiddle.Add(vLVect);
        }
        /// <summary>
        /// Decides whether secBeam's axis lines up more with mainBeam's local Y or Z at the cut
        /// origin. With bOnMinAngleSide true the result is true when the Y angle is not larger than
        /// the Z angle. With false it is true when the Y angle is not smaller. A secondary axis
        /// along main Y gives angles 0 and a quarter turn: true in the first mode, false in the
        /// second.
        /// </summary>
        public static void isMainBeamRotated(IBeam mainBeam, IBeam secBeam, out bool bSecBeamFacesMainsWeb, bool bOnMinAngleSide)
        {
            ICS3d csPlate = null, csSec2 = null;
            eBeamEnd end1 = default(eBeamEnd), end2 = default(eBeamEnd);
            secBeam.getCutOuterCS(false, mainBeam, ref csPlate, ref csSec2, ref end1, ref end2, true);
            IPoint3d ptOrigin = csPlate.Origin;

            ICS3d csMain = mainBeam.getCSAtPoint(ptOrigin);
            ICS3d csSec = secBeam.getCSAtPoint(ptOrigin);

            IVector3d vMainY = csMain.YAxis;
            IVector3d vMainZ = csMain.ZAxis;
            IVector3d vSecX = csSec.XAxis;

            double yAngle = vMainY.GetAngle(vSecX);
            double zAngle = vMainZ.GetAngle(vSecX);

            // Angles above a quarter turn are mirrored, so a reversed axis counts the same as a
            // forward one.
            if (yAngle > (System.Math.PI / 2))
                yAngle = Utils.PI - yAngle;
            if (zAngle > (System.Math.PI / 2))
                zAngle = Utils.PI - zAngle;

            //the main beam is considered rotated in the situation where one secondary beam has axis local x more
            //aligned to the main beam vzAxis and the other sec beam is more aligned to the main beam axis yAxis
            if (bOnMinAngleSide)
            {
                if (yAngle > zAngle)
                    bSecBeamFacesMainsWeb = false;
                else bSecBeamFacesMainsWeb = true;
            }
            else
            {
                if (yAngle < zAngle)
                    bSecBeamFacesMainsWeb = false;
                else
                    bSecBeamFacesMainsWeb = true;
            }
        }
        /// <summary>
        /// Encodes a profile as internal class name, a fixed five-character separator and internal
        /// section name; splitBeamsInternalName reverses this.
        /// </summary>
        public static string getBeamInternalName(IBeam beam)
        {
            string classInternal, classDescrUser, classDescrEnglish;
            string sectionInternal;

            IProfType profTypeInternal = beam.getProfType();
            profTypeInternal.getSectionClass(out classDescrUser, out classDescrEnglish, out classInternal);

            sectionInternal = profTypeInternal.getSectionName();

            string retVal = classInternal+ "#@§@#" + sectionInternal;
            return retVal;
        }
        public static void splitBeamsInternalName(string fullInternal, out string classInternal, out string sectionInternal)
        {
            classInternal = "";
            sectionInternal = "";
            int pos = -1;
            // The split happens only when the separator is found after position 0; a missing
            // separator or an empty class part leaves both outputs empty. The section part starts
            // five characters past the separator.
            pos = fullInternal.IndexOf("#@§@#", 0);

            if(pos > 0)
            {
                classInternal = fullInternal.Substring(0, pos);
                sectionInternal = fullInternal.Substring(pos + 5);
            }            
        }
        /// <summary>
        /// Returns the user-language description of the section class.
        /// </summary>
        public static string getBeamType(IBeam beam)
        {
            string classInternal;
            string classDescrUser, classDescrEnglish;

            IProfType profTypeInternal = beam.getProfType();
            profTypeInternal.getSectionClass(out classDescrUser, out classDescrEnglish, out classInternal);

            return classDescrUser;
        }
        /// <summary>
        /// Reads a beam index from the sixth character of a loading-case name. Names of five
        /// characters or fewer give 1, and a digit there gives its value. Any other character gives
        /// 0, so SimpleMaxTorsor (sixth character e) and RowEfforts (sixth character f) both map to
        /// 0.
        /// </summary>
        public static int getSecBeamIndex(string strLoadingName)
        {
            int nSecBeamIndex = 0;
            if(strLoadingName.Length > 5)
            {
                try
                {
                    int.TryParse(strLoadingName[5].ToString(), out nSecBeamIndex);
                }
                catch (Exception) { }
            }
            else
            {
                return 1;
            }

            return nSecBeamIndex;
        }
        /// <summary>
        /// Smallest element. The array needs at least one entry, because array[0] is read first and
        /// an empty array throws.
        /// </summary>
        public static double MinDoubleValue(double[] array)
        {
            double valMin = array[0];
            for (int iter = 1; iter < array.Length; ++iter)
            {
                valMin = System.Math.Min(valMin, array[iter]);
            }
            return valMin;
        }
        /// <summary>
        /// Largest element, with the same non-empty requirement as MinDoubleValue.
        /// </summary>
        public static double MaxDoubleValue(double[] array)
        {
            double valMax = array[0];
            for (int iter = 1; iter < array.Length; ++iter)
            {
                valMax = System.Math.Max(valMax, array[iter]);
            }
            return valMax;
        }

        //get joint parameter
        public static object getJointNSAModuleSpecificData(StressModuleJoint pCurJoint, INodeStressAppModule NSAModule, string sKey, object defaultValue)
        {
            // Same pattern as getJointParameter for module-specific data. It returns the stored
            // value on success; otherwise it returns defaultValue after an attempt to store it for
            // NSAModule under sKey.
            object retVal = defaultValue;

            try
            {
                retVal = ((IStressModuleJoint)pCurJoint).GetJointNSAModuleSpecificData(NSAModule, sKey);
            }
            catch (Exception)
            {
                try
                {
                    ((IStressModuleJoint)pCurJoint).SetJointNSAModuleSpecificData(NSAModule, defaultValue, sKey);
                }
                catch (Exception) { }
            }

            return retVal;
        }

        /// <summary>
        /// Plastic modulus of the beam's profile after removing a band of dfTopCut from the top and
        /// dfBottomCut from the bottom of the outline. Each band is a rectangle reaching one unit
        /// past the contour's x extents and beyond its top or bottom, subtracted from the contour.
        /// With a contour spanning y from -150 to 150 and a top cut of 20, the rectangle covers y
        /// from 130 to 151. Cuts of zero or less are skipped.
        /// </summary>
        public static double getSectionPlasticModulus(IBeam beam, double dfTopCut, double dfBottomCut )
        {
            double dfPlasticCrossSectModulus = 0;
            // Outline of the profile in its own plane; the cuts and the modulus are computed in
            // these coordinates.
            AugPolygon3d contour = (AugPolygon3d)beam.getProfType().getOuterAugPolygon(true, 0, false, false);

            AugPolygon3d axisTop = new AugPolygon3dClass();
            AugPolygon3d axisBottom = new AugPolygon3dClass();
            
            Point3d ptLeftTop = new Point3dClass();
            Point3d ptRightTop = new Point3dClass();
            Point3d ptLeftBottom = new Point3dClass();
            Point3d ptRightBottom = new Point3dClass();
            //top
            if (dfTopCut > 0 && !Utils.Equals(dfTopCut, 0))
            {
                // The rectangle overshoots the outline by one unit on three sides, so the whole
                // top band falls inside it.
                ptLeftTop.Create(contour.Extents.MaxPoint.x + 1, contour.Extents.MaxPoint.y + 1, 0);
                ptRightTop.Create(contour.Extents.MinPoint.x - 1, contour.Extents.MaxPoint.y + 1, 0);
                ptRightBottom.Create(contour.Extents.MinPoint.x - 1, contour.Extents.MaxPoint.y - dfTopCut, 0);
                ptLeftBottom.Create(contour.Extents.MaxPoint.x + 1, contour.Extents.MaxPoint.y - dfTopCut, 0);
                axisTop.AppendVertex(ptLeftTop);
                axisTop.AppendVertex(ptRightTop);
                axisTop.AppendVertex(ptRightBottom);
                axisTop.AppendVertex(ptLeftBottom);
                AugPolygonsArray newContoursTop = contour.Subtract(axisTop, 0);
                // Only the first polygon of the subtraction result is kept; any other pieces are
                // ignored.
                contour = newContoursTop[0];
            }

            //bottom
            if (dfBottomCut > 0 && !Utils.Equals(dfBottomCut, 0))
            {   
                // The bottom cut reads the extents of the contour as already trimmed at the top.
                ptLeftTop.Create(contour.Extents.MinPoint.x - 1, contour.Extents.MinPoint.y - 1, 0);
                ptRightTop.Create(contour.Extents.MaxPoint.x + 1, contour.Extents.MinPoint.y - 1, 0);
                ptRightBottom.Create(contour.Extents.MaxPoint.x + 1, contour.Extents.MinPoint.y + dfBottomCut, 0);
                ptLeftBottom.Create(contour.Extents.MinPoint.x - 1, contour.Extents.MinPoint.y + dfBottomCut, 0);
                axisBottom.AppendVertex(ptLeftTop);
                axisBottom.AppendVertex(ptRightTop);
                axisBottom.AppendVertex(ptRightBottom);
                axisBottom.AppendVertex(ptLeftBottom);
                AugPolygonsArray newContoursBottom = contour.Subtract(axisBottom, 0);
                contour = newContoursBottom[0];
            }

            // GetPlasticModulus receives the trimmed outline in the profile's own coordinates.
            GetPlasticModulus((IAugPolygon3d)contour, out dfPlasticCrossSectModulus);

            return dfPlasticCrossSectModulus;
        }

        /// <summary>
        /// Second moment of a web strip, optionally with stiffeners, built as a polygon. The strip
        /// is the column web plus nNoWebPl plates wide, and column height plus beam flange tall; a
        /// web of 10 with one plate of 8 gives 18. Zero stiffeners give a plain rectangle, and
        /// exactly two give a cross with stiffeners on both sides at mid-height. Any other count
        /// draws only the stiffener on the negative x side. Returns 0 when the polygon is invalid.
        /// </summary>
        public static double getInertialMoment4Buckling(double dColumnHeight, double dColumnWeb, double dBeamFlange, double dWebPlThick, int nNoWebPl,
                                                        double dStiffWidth, double dStiffThickness, int nNoStiff, double dFy_stiffener)
        {
            double Iy = 0;

            AugPolygon3d contour = new AugPolygon3dClass();

            if (nNoStiff == 0)
            {
                double dWebWidth = dColumnWeb + nNoWebPl * dWebPlThick;
                double dPlateHeight = dBeamFlange + dColumnHeight;

                Point3d p1 = new Point3dClass();
                Point3d p2 = new Point3dClass();
                Point3d p3 = new Point3dClass();
                Point3d p4 = new Point3dClass();

                p1.Create(0, 0, 0);
                p2.Create(dWebWidth, 0, 0);

                p3.Create(dWebWidth, dPlateHeight, 0);
                p4.Create(0, dPlateHeight, 0);

                contour.AppendNewVertex(p1, null, false);
                contour.AppendNewVertex(p2, null, false);

                contour.AppendNewVertex(p3, null, false);
                contour.AppendNewVertex(p4, null, false);
            }
            else
            {
                double dWebWidth = dColumnWeb + nNoWebPl * dWebPlThick;
                double dPlateHeight = dColumnHeight + dBeamFlange;
                double dStiffWidthByPoints = dStiffWidth;
                double dStiffThicknessByPoints = dStiffThickness;

                Point3d p1 = new Point3dClass();
                Point3d p2 = new Point3dClass();
                Point3d p3 = new Point3dClass();
                Point3d p4 = new Point3dClass();
                Point3d p5 = new Point3dClass();
                Point3d p6 = new Point3dClass();
                Point3d p7 = new Point3dClass();
                Point3d p8 = new Point3dClass();
                Point3d p9 = new Point3dClass();
                Point3d p10 = new Point3dClass();
                Point3d p11 = new Point3dClass();
                Point3d p12 = new Point3dClass();

                p1.Create(0, 0, 0);
                p2.Create(dWebWidth, 0, 0);

                // Stiffener corners sit symmetrically about mid-height: a height of 300 with
                // stiffener thickness 10 spans y from 145 to 155.
                p3.Create(dWebWidth, (dPlateHeight - dStiffThicknessByPoints) / 2, 0);
                p4.Create(dWebWidth + dStiffWidthByPoints, (dPlateHeight - dStiffThicknessByPoints) / 2, 0);
                p5.Create(dWebWidth + dStiffWidthByPoints, (dPlateHeight - dStiffThicknessByPoints) / 2 + dStiffThicknessByPoints, 0);
                p6.Create(dWebWidth, (dPlateHeight - dStiffThicknessByPoints) / 2 + dStiffThicknessByPoints, 0);

                p7.Create(dWebWidth, dPlateHeight, 0);
                p8.Create(0, dPlateHeight, 0);

                p9.Create(0, (dPlateHeight - dStiffThicknessByPoints) / 2 + dStiffThicknessByPoints, 0);
                p10.Create(-dStiffWidthByPoints, (dPlateHeight - dStiffThicknessByPoints) / 2 + dStiffThicknessByPoints, 0);
                p11.Create(-dStiffWidthByPoints, (dPlateHeight - dStiffThicknessByPoints) / 2, 0);
                p12.Create(0, (dPlateHeight - dStiffThicknessByPoints) / 2, 0);

                if (nNoStiff == 2)
                {
                    contour.AppendNewVertex(p1, null, false);
                    contour.AppendNewVertex(p2, null, false);
                    contour.AppendNewVertex(p3, null, false);
                    contour.AppendNewVertex(p4, null, false);
                    contour.AppendNewVertex(p5, null, false);
                    contour.AppendNewVertex(p6, null, false);
                    contour.AppendNewVertex(p7, null, false);
                    contour.AppendNewVertex(p8, null, false);
                    contour.AppendNewVertex(p9, null, false);
                    contour.AppendNewVertex(p10, null, false);
                    contour.AppendNewVertex(p11, null, false);
                    contour.AppendNewVertex(p12, null, false);
                }
                else
                {
                    contour.AppendNewVertex(p1, null, false);
                    contour.AppendNewVertex(p2, null, false);
                    contour.AppendNewVertex(p7, null, false);
                    contour.AppendNewVertex(p8, null, false);
                    contour.AppendNewVertex(p9, null, false);
                    contour.AppendNewVertex(p10, null, false);
                    contour.AppendNewVertex(p11, null, false);
                    contour.AppendNewVertex(p12, null, false);
                }
            }

            contour.Reinitialize(true);
            if (contour.Validity == DSCGEOMCOMLib.ePolyValidity.eOk)
            {
                Point3d gc;
                double Ix;
                double Ixy;                

                // Iy receives the second of the three moments from GetMomentsOfInertia and is what
                // the method returns.
                contour.GetMomentsOfInertia(out Ix, out Iy, out Ixy, out gc);
          
            }

            return Iy;
        }


        /// <summary>
        /// Plastic modulus of a rafter I-section with a haunch, traced as one closed outline.
        /// Starting from p1, each movePoint step moves along x or y by a flange width, a flange
        /// thickness, a web offset or a web height. The path covers the haunch flange and web, the
        /// rafter with both flanges, and back up through the haunch. Every vertex shares the same
        /// vertexInfo. The method returns 0 if the resulting polygon is not valid.
        /// </summary>
        public static double getSectionPlasticModulus4Haunch(double dRafterFlange, double dRafterWeb, double dRafterHeight, double dRafterWidth,
                                                             double dHaunchFlange, double dHaunchWeb, double dHaunchHeight, double dHaunchWidth)
        {

            double dPlasticCrossSectModulus = 0;

            IAugPolygon3d augPolygon = (IAugPolygon3d)new DSCGEOMCOMLib.AugPolygon3dClass();

            IVector3d axisX = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
            IVector3d axisY = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

            axisX.Create(1, 0, 0);
            axisY.Create(0, 1, 0);

            IPoint3d p0 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IPoint3d p1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
            IVertexInfo vertexInfo = (IVertexInfo)new DSCGEOMCOMLib.vertexInfoClass();

            //beam's top and haunch middle point
            augPolygon.AppendNewVertex(p1, vertexInfo, false);


            // HAUNCH
            Utils.movePoint(p1, axisX, -dHaunchWidth, out p0);
            // movePoint returns a fresh point each step, so p0 is reassigned rather than moved in
            // place.
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisY, -dHaunchFlange, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            // Half the haunch width minus half its web: the step from the flange tip to the web
            // face.
            Utils.movePoint(p0, axisX, dHaunchWidth / 2 - dHaunchWeb / 2, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisY, -(dHaunchHeight - dHaunchFlange), out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisX, -(dRafterWidth / 2 - dHaunchWeb / 2), out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisY, -dRafterFlange, out p0); // the haunch bottom flange
            augPolygon.AppendNewVertex(p0, vertexInfo, false);


            // RAFTER
            Utils.movePoint(p0, axisX, dRafterWidth / 2 - dRafterWeb / 2, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            // Clear web height of the rafter between its two flanges.
            Utils.movePoint(p0, axisY, -(dRafterHeight - 2 * dRafterFlange), out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);


            // RAFTER or BEAM (symmetrical section)
            Utils.movePoint(p0, axisX, -(dRafterWidth / 2 - dRafterWeb / 2), out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisY, -dRafterFlange, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            // Full rafter width along the bottom flange, the only step that crosses the whole
            // section.
            Utils.movePoint(p0, axisX, dRafterWidth, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisY, dRafterFlange, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisX, -(dRafterWidth / 2 - dRafterWeb / 2), out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisY, dRafterHeight - 2 * dRafterFlange, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisX, dRafterWidth / 2 - dRafterWeb / 2, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisY, dRafterFlange, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);


            // HAUNCH
            Utils.movePoint(p0, axisX, -(dRafterWidth / 2 - dHaunchWeb / 2), out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisY, dHaunchHeight - dHaunchFlange, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);

            Utils.movePoint(p0, axisX, dHaunchWidth / 2 - dHaunchWeb / 2, out p0);
            augPolygon.AppendNewVertex(p0, vertexInfo, false);


            augPolygon.Reinitialize(true);
            if (augPolygon.Validity == ePolyValidity.eOk)
                GetPlasticModulus(augPolygon, out dPlasticCrossSectModulus);

            return dPlasticCrossSectModulus;
        }


        /// <summary>
        /// Projects the secondary beams' shear and axial forces onto planes built from the first
        /// beam's cut plate CS and reports their magnitudes. Shear runs along the beam's Z axis and
        /// axial force along its X axis. For each beam, one copy is projected onto the plate plane
        /// and the section XY plane, the other onto the section XZ and XY planes. Summed shear and
        /// axial copies give the per-beam values. With a second beam the per-beam sums are also
        /// added into combined magnitudes.
        /// </summary>
        public static void getCombinedForcesDataAtMain(IBeam mainBeam, IBeam secBeam1, IBeam secBeam2, double dNu1, double dVu1, double dNu2, double dVu2,
            out double dNuProj1, out double dVuProj1, out double dNuProj2, out double dVuProj2, out double dNuCombined, out double dVuCombined)
        {
            dVuCombined = 0;
            dVuProj1 = 0;
            dVuProj2 = 0;
            dNuCombined = 0;
            dNuProj1 = 0;
            dNuProj2 = 0;

            ICS3d plateCS = null, connCS = null;
            eBeamEnd eEnd1 = default(eBeamEnd), eEnd2 = default(eBeamEnd);
            secBeam1.getCutOuterCS(false, mainBeam, ref plateCS, ref connCS, ref eEnd1, ref eEnd2, true);
            
            IPlane planeTmp = (IPlane)new planeClass();
            IPlane planeSectionXY = (IPlane)new planeClass();
            IPlane planeSectionXZ = (IPlane)new planeClass();
            planeTmp.CreateFromPointAndNormal(plateCS.Origin, plateCS.ZAxis);
            planeSectionXY.CreateFromPointAndNormal(plateCS.Origin, plateCS.XAxis);
            planeSectionXZ.CreateFromPointAndNormal(plateCS.Origin, plateCS.YAxis);

            IVector3d vVu1 = secBeam1.PhysicalCSMid.ZAxis;
            IVector3d vProjVu1 = secBeam1.PhysicalCSMid.ZAxis;
            vVu1.Normalize();
            // The Z axis is turned so its z is not positive, then scaled by -dVu1, so a positive
            // shear points upward.
            if (vVu1.z > 0)
                vVu1.Multiply(-1);
            vVu1.Multiply(-dVu1);
            vProjVu1.setFrom(vVu1);
            vVu1.Project(planeTmp);
            vVu1.Project(planeSectionXY);
            vProjVu1.Project(planeSectionXZ);
            vProjVu1.Project(planeSectionXY);

            IVector3d vNu1 = secBeam1.PhysicalCSMid.XAxis;
            IVector3d vProjNu1 = secBeam1.PhysicalCSMid.XAxis;
            IVector3d vProjNu1XZ = secBeam1.PhysicalCSMid.XAxis;
            vNu1.Normalize();
            // When the cut lies at the beam's start the axial direction is reversed, so the sign
            // of dNu1 is taken relative to the connected end. vProjNu1XZ is a unit reference used
            // only for the sign test at the end.
            if (eEnd1 == eBeamEnd.eBeamStart)
            {
                vNu1.Multiply(-1);
                vProjNu1XZ.Multiply(-1);
            }
            vNu1.Multiply(dNu1);
            vProjNu1.setFrom(vNu1);
            vNu1.Project(planeTmp);
            vNu1.Project(planeSectionXY);
            vProjNu1.Project(planeSectionXZ);
            vProjNu1.Project(planeSectionXY);

            vProjNu1XZ.Project(planeSectionXZ);
            vProjNu1XZ.Project(planeSectionXY);

            if (secBeam2 != null)
            {
                // The projection planes built from the first beam are reused for the second beam.
                // eEnd1 is refreshed so the second axial direction follows that beam's connected
                // end.
                secBeam2.getCutOuterCS(false, mainBeam, ref plateCS, ref connCS, ref eEnd1, ref eEnd2, true);
                IVector3d vVu2 = secBeam2.PhysicalCSMid.ZAxis;
                IVector3d vProjVu2 = secBeam2.PhysicalCSMid.ZAxis;
                vVu2.Normalize();
                if (vVu2.z > 0)
                    vVu2.Multiply(-1);
                vVu2.Multiply(-dVu2);
                vProjVu2.setFrom(vVu2);
                vVu2.Project(planeTmp);
                vVu2.Project(planeSectionXY);
                vProjVu2.Project(planeSectionXZ);
                vProjVu2.Project(planeSectionXY);

                IVector3d vNu2 = secBeam2.PhysicalCSMid.XAxis;
                IVector3d vProjNu2 = secBeam2.PhysicalCSMid.XAxis;
                vNu2.Normalize();
                if (eEnd1 == eBeamEnd.eBeamStart)
                    vNu2.Multiply(-1);
                vNu2.Multiply(dNu2);
                vProjNu2.setFrom(vNu2);
                vNu2.Project(planeTmp);
                vNu2.Project(planeSectionXY);
                vProjNu2.Project(planeSectionXZ);
                vProjNu2.Project(planeSectionXY);

                IVector3d vXZSum1 = vVu1.Add(vNu1);
                IVector3d vNuProjXZSum1 = vProjVu1.Add(vProjNu1);
                dVuProj1 = vXZSum1.Length;
                dNuProj1 = vNuProjXZSum1.Length;

                IVector3d vXZSum2 = vVu2.Add(vNu2);
                IVector3d vNuProjXZSum2 = vProjVu2.Add(vProjNu2);
                dVuProj2 = vXZSum2.Length;
                dNuProj2 = vNuProjXZSum2.Length;

                IVector3d vCombinedVu = vXZSum1.Add(vXZSum2);
                IVector3d vCombinedNu = vNuProjXZSum1.Add(vNuProjXZSum2);

                dVuCombined = vCombinedVu.Length;
                dNuCombined = vCombinedNu.Length;

                // Lengths are never negative, so the sign is restored by direction. The first
                // axial value is negated when its sum does not follow the first beam's reference;
                // the second is negated when its sum does follow it.
                if (!vProjNu1XZ.IsCodirectionalWithTol(vNuProjXZSum1, 0.1))
                    dNuProj1 *= -1;

                if (vProjNu1XZ.IsCodirectionalWithTol(vNuProjXZSum2, 0.1))
                    dNuProj2 *= -1;
            }
            else
            {
                
                IVector3d vXZSum = vVu1.Add(vNu1);
                IVector3d vNuProjXZSum = vProjVu1.Add(vProjNu1);
                dVuProj1 = vXZSum.Length;
                dNuProj1 = vNuProjXZSum.Length;

                // Single beam: when projection left the shear magnitude unchanged within Epsilon,
                // the signed input dVu1 is returned instead of the length.
                if (Utils.Equals(System.Math.Abs(dVuProj1), System.Math.Abs(dVu1)))
                    dVuProj1 = dVu1;

                if (!vProjNu1XZ.IsCodirectionalWithTol(vNuProjXZSum, 0.1))
                    dNuProj1 *= -1;
            }

        }

        /// <summary>
        /// Same computation as getCombinedForcesDataAtMain, but the planes come from the given axes
        /// instead of the plate CS. X is vYAxis cross vZAxis. The plate plane has normal vZAxis,
        /// the section XY plane normal X and the XZ plane normal vYAxis, all through the first
        /// beam's plate origin.
        /// </summary>
        public static void getCombinedForcesDataAtMainWithRef(IBeam mainBeam, IBeam secBeam1, IBeam secBeam2, double dNu1, double dVu1, double dNu2, double dVu2,
            IVector3d vYAxis, IVector3d vZAxis,
            out double dNuProj1, out double dVuProj1, out double dNuProj2, out double dVuProj2, out double dNuCombined, out double dVuCombined)
        {
            dVuCombined = 0;
            dVuProj1 = 0;
            dVuProj2 = 0;
            dNuCombined = 0;
            dNuProj1 = 0;
            dNuProj2 = 0;

            ICS3d plateCS = null, connCS = null;
            eBeamEnd eEnd1 = default(eBeamEnd), eEnd2 = default(eBeamEnd);
            secBeam1.getCutOuterCS(false, mainBeam, ref plateCS, ref connCS, ref eEnd1, ref eEnd2, true);

            IPlane planeTmp = (IPlane)new planeClass();
            IPlane planeSectionXY = (IPlane)new planeClass();
            IPlane planeSectionXZ = (IPlane)new planeClass();

            IVector3d vXAxis = vYAxis.CrossProduct(vZAxis);

            planeTmp.CreateFromPointAndNormal(plateCS.Origin, vZAxis);
            planeSectionXY.CreateFromPointAndNormal(plateCS.Origin, vXAxis);
            planeSectionXZ.CreateFromPointAndNormal(plateCS.Origin, vYAxis);

            IVector3d vVu1 = secBeam1.PhysicalCSMid.ZAxis;
            IVector3d vProjVu1 = secBeam1.PhysicalCSMid.ZAxis;
            vVu1.Normalize();
            if (vVu1.z > 0)
                vVu1.Multiply(-1);
            vVu1.Multiply(-dVu1);
            vProjVu1.setFrom(vVu1);
            vVu1.Project(planeTmp);
            vVu1.Project(planeSectionXY);
            vProjVu1.Project(planeSectionXZ);
            vProjVu1.Project(planeSectionXY);

            IVector3d vNu1 = secBeam1.PhysicalCSMid.XAxis;
            IVector3d vProjNu1 = secBeam1.PhysicalCSMid.XAxis;
            IVector3d vProjNu1XZ = secBeam1.PhysicalCSMid.XAxis;
            vNu1.Normalize();
            if (eEnd1 == eBeamEnd.eBeamStart)
            {
                vNu1.Multiply(-1);
                vProjNu1XZ.Multiply(-1);
            }
            vNu1.Multiply(dNu1);
            vProjNu1.setFrom(vNu1);
            vNu1.Project(planeTmp);
            vNu1.Project(planeSectionXY);
            vProjNu1.Project(planeSectionXZ);
            vProjNu1.Project(planeSectionXY);

            vProjNu1XZ.Project(planeSectionXZ);
            vProjNu1XZ.Project(planeSectionXY);

            if (secBeam2 != null)
            {
                secBeam2.getCutOuterCS(false, mainBeam, ref plateCS, ref connCS, ref eEnd1, ref eEnd2, true);
                IVector3d vVu2 = secBeam2.PhysicalCSMid.ZAxis;
                IVector3d vProjVu2 = secBeam2.PhysicalCSMid.ZAxis;
                vVu2.Normalize();
                if (vVu2.z > 0)
                    vVu2.Multiply(-1);
                vVu2.Multiply(-dVu2);
                vProjVu2.setFrom(vVu2);
                vVu2.Project(planeTmp);
                vVu2.Project(planeSectionXY);
                vProjVu2.Project(planeSectionXZ);
                vProjVu2.Project(planeSectionXY);

                IVector3d vNu2 = secBeam2.PhysicalCSMid.XAxis;
                IVector3d vProjNu2 = secBeam2.PhysicalCSMid.XAxis;
                vNu2.Normalize();
                if (eEnd1 == eBeamEnd.eBeamStart)
                    vNu2.Multiply(-1);
                vNu2.Multiply(dNu2);
                vProjNu2.setFrom(vNu2);
                vNu2.Project(planeTmp);
                vNu2.Project(planeSectionXY);
                vProjNu2.Project(planeSectionXZ);
                vProjNu2.Project(planeSectionXY);

                IVector3d vXZSum1 = vVu1.Add(vNu1);
                IVector3d vNuProjXZSum1 = vProjVu1.Add(vProjNu1);
                dVuProj1 = vXZSum1.Length;
                dNuProj1 = vNuProjXZSum1.Length;

                IVector3d vXZSum2 = vVu2.Add(vNu2);
                IVector3d vNuProjXZSum2 = vProjVu2.Add(vProjNu2);
                dVuProj2 = vXZSum2.Length;
                dNuProj2 = vNuProjXZSum2.Length;

                IVector3d vCombinedVu = vXZSum1.Add(vXZSum2);
                IVector3d vCombinedNu = vNuProjXZSum1.Add(vNuProjXZSum2);

                dVuCombined = vCombinedVu.Length;
                dNuCombined = vCombinedNu.Length;

                if (!vProjNu1XZ.IsCodirectionalWithTol(vNuProjXZSum1, 0.1))
                    dNuProj1 *= -1;

                if (vProjNu1XZ.IsCodirectionalWithTol(vNuProjXZSum2, 0.1))
                    dNuProj2 *= -1;
            }
            else
            {

                IVector3d vXZSum = vVu1.Add(vNu1);
                IVector3d vNuProjXZSum = vProjVu1.Add(vProjNu1);
                dVuProj1 = vXZSum.Length;
                dNuProj1 = vNuProjXZSum.Length;

                if (Utils.Equals(System.Math.Abs(dVuProj1), System.Math.Abs(dVu1)))
                    dVuProj1 = dVu1;

                if (!vProjNu1XZ.IsCodirectionalWithTol(vNuProjXZSum, 0.1))
                    dNuProj1 *= -1;
            }

        }

        /// <summary>
        /// Asks the joint's creator for the model ID of beam and returns it as text.
        /// </summary>
        public static string GetAstID(IStressModuleJoint joint, IBeam beam)
        {
            return ((IAstCreator)joint.GetCreator()).GetAstID(beam.Id).ToString();
        }

        /// <summary>
        /// Counts the DSTV gauge distances W1, W2 and W3 that are positive and not within Epsilon
        /// of zero, giving 0 to 3.
        /// </summary>
        public static int getNumberOfGaugeLines(IBeam beam)
        {
            int nNoOfGaugeLines = 0;
            IProfTypeDSTVValues dstvData = beam.getProfType().getDSTVValues();
            if (dstvData.W1 > 0 && !Utils.Equals(dstvData.W1, 0))
                nNoOfGaugeLines++;
            if (dstvData.W2 > 0 && !Utils.Equals(dstvData.W2, 0))
                nNoOfGaugeLines++;
            if (dstvData.W3 > 0 && !Utils.Equals(dstvData.W3, 0))
                nNoOfGaugeLines++;
            return nNoOfGaugeLines;
        }

        /// <summary>
        /// Returns a copy of pt2 when it lies further along vector than pt1, meaning the dot
        /// product of pt2 - pt1 with vector is positive. Otherwise it returns pt1, including when
        /// the two are level.
        /// </summary>
        public static void getHighestPt(IPoint3d pt1, IPoint3d pt2, IVector3d vector, out IPoint3d ptHighest)
        {
            ptHighest = (IPoint3d)new Point3dClass();
            IVector3d dir = (IVector3d)new Vector3dClass();
            dir.setFrom(vector);
            IVector3d v = pt2.Subtract(pt1);
            double dSidLength = (double)v.DotProduct(dir);
            if (dSidLength > 0)
                ptHighest.setFrom(pt2);
            else ptHighest.setFrom(pt1);
        }

        /// <summary>
        /// Signed offset between the main beam's top and the secondary beam's top, measured in the
        /// frame from getAngleDirections. Returns 0 at once when the top direction is parallel to
        /// the main beam axis. The result is negative when the secondary top lies further along the
        /// top direction than the main reference point, and positive otherwise.
        /// </summary>
        public static double getOffsetDistBtwSecBeamTopAndMainBeamTop(IBeam mainBeam, IBeam secBeam, double dfSecBeamCutBack)
        {
            double dfOffset = 0;
            
            IVector3d vAngleTopDir, vAngleNorm, vAngleSideDir;
            getAngleDirections(mainBeam, secBeam, out vAngleTopDir, out vAngleNorm, out vAngleSideDir);

            bool bParallel = vAngleTopDir.IsParallelWith(mainBeam.PhysicalCSMid.XAxis);
            if (bParallel)
                return dfOffset;

            try
            {
                // Three bodies are used: the main beam's graphical body for its top, its FEA body
                // to find where the secondary axis meets it, and the secondary beam's physical
                // body for its top.
                IAstModeler mainModeler = mainBeam.getAstModeler(eBodyContext.eBodyGraphicalContext);
                IAstModeler mainModelerCutBack = mainBeam.getAstModeler(eBodyContext.eBodyFEAContext);
                IAstModeler secModeler = secBeam.getAstModeler(eBodyContext.eBodyPhysicalContext);

                // get intersection point for angle offset
                ILine3d line = (ILine3d)new Line3dClass();
                line.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vAngleTopDir);
                
                IPoint3dArray points = mainModeler.intersectWithLine(line);
                double dfOffsetTemp = 0;

                if (points.Count > 0)
                {
                    // The first point after SortPoints along the top direction serves as the main
                    // beam reference.
                    Utils.SortPoints(ref points, vAngleTopDir);

                    IPoint3d ptFirst = points[0];
                    IPoint3d ptSecBeam = (IPoint3d)new Point3dClass();

                    ICS3d plateCS = null, connCS = null;
                    eBeamEnd eEnd1 = default(eBeamEnd), eEnd2 = default(eBeamEnd);
                    secBeam.getCutOuterCS(true, mainBeam, ref plateCS, ref connCS, ref eEnd1, ref eEnd2, true);

                    // The secondary beam's origin at the end that meets the main beam starts the
                    // next line.
                    if (eEnd1 == eBeamEnd.eBeamStart)
                    {
                        ptSecBeam = secBeam.PhysicalCSStart.Origin;
                    }
                    else
                    {
                        ptSecBeam = secBeam.PhysicalCSEnd.Origin;
                    }

                    // intersection point for middle calculation
                    line = (ILine3d)new Line3dClass();
                    line.CreateFromVectorAndPoint(ptSecBeam, secBeam.PhysicalCSMid.XAxis);
                    points = mainModelerCutBack.intersectWithLine(line);
                    Utils.SortPoints(ref points, vAngleNorm);
                    // The first hit on the main body along vAngleNorm is pushed by
                    // dfSecBeamCutBack along vAngleNorm before the secondary body is searched
                    // along the top direction.
                    ptSecBeam = points[0];

                    IVector3d vSecBeamSmallVect = (IVector3d)new Vector3dClass();
                    vSecBeamSmallVect.setFrom(vAngleNorm);
                    vSecBeamSmallVect.Normalize();
                    vSecBeamSmallVect.Multiply(dfSecBeamCutBack);
                    ptSecBeam.Add(vSecBeamSmallVect);

                    line.CreateFromVectorAndPoint(ptSecBeam, vAngleTopDir);

                    points = secModeler.intersectWithLine(line);

                    if (points.Count > 0)
                    {
                        Utils.SortPoints(ref points, vAngleTopDir);
                        IPoint3d ptSec = points[0];

                        IPlane plane = (IPlane)new planeClass();
                        plane.CreateFromPointAndNormal(ptFirst, vAngleSideDir);
                        // The secondary point is moved onto the planes through the main reference
                        // with normals vAngleSideDir and vAngleNorm, so the remaining distance
                        // lies along the top direction only.
                        ptSec.Project(plane, vAngleSideDir);

                        plane.CreateFromPointAndNormal(ptFirst, vAngleNorm);
                        ptSec.Project(plane, vAngleNorm);

                        dfOffsetTemp = ptFirst.DistanceTo(ptSec);

                        IPoint3d ptHighest;

                        getHighestPt(ptFirst, ptSec, vAngleTopDir, out ptHighest);

                        // A coordinate-wise comparison within Epsilon decides whether getHighestPt
                        // chose the secondary point; if so, the offset is negated.
                        if (Utils.Equals(ptHighest.x, ptSec.x) && Utils.Equals(ptHighest.y, ptSec.y)
                            && Utils.Equals(ptHighest.z, ptSec.z))
                        {
                            dfOffsetTemp *= -1;
                        }
                    }
                }
                // If either intersection is empty, the offset stays 0.
                dfOffset = dfOffsetTemp;
            }
            catch (Exception)
            {
                // Fallback when a body query throws. Profile outlines placed with each beam's
                // system matrix are sorted along the top direction, and their first vertices are
                // compared; an empty outline returns 0.
                IProfType tu1 = secBeam.getProfType();
                IAugPolygon3d contourMu2 = tu1.getOuterAugPolygon(false, 0.0001, false, false);
                IMatrix3d matOut = secBeam.getMatSysAsXY2Sys();
                contourMu2.TransformBy(matOut);

                IPoint3dArray ptsSec = contourMu2.Vertices;

                Utils.SortPoints(ref ptsSec, vAngleTopDir);
                if (ptsSec.Count == 0)
                    return 0;

                IPoint3d ptSec = ptsSec[0];

                tu1 = mainBeam.getProfType();
                contourMu2 = tu1.getOuterAugPolygon(false, 0.0001, false, false);
                matOut = mainBeam.getMatSysAsXY2Sys();
                contourMu2.TransformBy(matOut);

                IPoint3dArray ptsFirst = contourMu2.Vertices;

                Utils.SortPoints(ref ptsFirst, vAngleTopDir);

                if (ptsFirst.Count == 0)
                    return 0;

                IPoint3d ptFirst = ptsFirst[0];

                ICS3d plateCS = null, connCS = null;
                eBeamEnd eEnd1 = default(eBeamEnd), eEnd2 = default(eBeamEnd);
                // The reference plane sits at the cut plate origin shifted by the cut-back along
                // the plate Z axis; the main point is projected onto it before the side and normal
                // projections.
                secBeam.getCutOuterCS(true, mainBeam, ref plateCS, ref connCS, ref eEnd1, ref eEnd2, true);
                IPoint3d pt = plateCS.Origin;
                IVector3d dirCutBack = (IVector3d)new Vector3dClass();
                dirCutBack.setFrom(plateCS.ZAxis);
                dirCutBack.Normalize();
                dirCutBack.Multiply(dfSecBeamCutBack);
                pt.Add(dirCutBack);

                IPlane plane = (IPlane)new planeClass();
                plane.CreateFromPointAndNormal(pt, plateCS.ZAxis);
                ptFirst.orthoProject(plane);

                plane = (IPlane)new planeClass();
                plane.CreateFromPointAndNormal(ptFirst, vAngleSideDir);
                ptSec.Project(plane, vAngleSideDir);

                plane.CreateFromPointAndNormal(ptFirst, vAngleNorm);
                // Here the secondary point moves along its own beam axis onto the normal plane,
                // whereas the main path moves it along vAngleNorm.
                ptSec.Project(plane, secBeam.PhysicalCSMid.XAxis);

                dfOffset = ptFirst.DistanceTo(ptSec);

                IPoint3d ptHighest;

                getHighestPt(ptFirst, ptSec, vAngleTopDir, out ptHighest);

                if (Utils.Equals(ptHighest.x, ptSec.x) && Utils.Equals(ptHighest.y, ptSec.y)
                    && Utils.Equals(ptHighest.z, ptSec.z))
                {
                    dfOffset *= -1;
                }
            }

            return dfOffset;
        }

        /// <summary>
        /// Builds a frame for the connection: vAngleTopDir (X), vAngleSideDir (Y) and vAngleNorm
        /// (Z) of a CS placed at the cut plate origin. Z is the reversed plate Z axis of the
        /// secondary beam's cut. X follows the main beam's slope when its ends differ in height,
        /// and is otherwise derived from the global up vector; Y is Z cross X. The frame is turned
        /// by minus a quarter turn about Z when isMainBeamRotated, called with the beams swapped,
        /// reports true.
        /// </summary>
        public static void getAngleDirections(IBeam mainBeam, IBeam secBeam, 
            out IVector3d vAngleTopDir, out IVector3d vAngleNorm, out IVector3d vAngleSideDir)
        {
            vAngleTopDir = (IVector3d)new Vector3dClass();
            vAngleNorm = (IVector3d)new Vector3dClass();
            vAngleSideDir = (IVector3d)new Vector3dClass();

            // z up
            IVector3d vUp = (IVector3d)new Vector3dClass();
            vUp.Create(0, 0, 1);
            // angle csys
            ICS3d csAngle = (ICS3d)new CS3dClass();
            IVector3d vTemp;
            IVector3d v1 = (IVector3d)new Vector3dClass();
            IVector3d v2 = (IVector3d)new Vector3dClass();

            // compute top dir
            IPoint3d pt0 = mainBeam.StartPoint;
            IPoint3d pt1 = mainBeam.EndPoint;
            ICS3d csPlate = null, csSec2 = null;
            eBeamEnd end1 = default(eBeamEnd), end2 = default(eBeamEnd);
            // Sloped main beam: X runs from the lower end to the higher one, found with
            // getHighestPt along +Z and then -Z; vUp is restored afterwards.
            if (!Utils.Equals(pt0.z, pt1.z))
            {
                IPoint3d pt0Max, pt0Min;
                Utils.getHighestPt(pt0, pt1, vUp, out pt0Max);
                vUp.Multiply(-1);
                Utils.getHighestPt(pt0, pt1, vUp, out pt0Min);
                vUp.Multiply(-1);
                vTemp = pt0Max.Subtract(pt0Min);
                secBeam.getCutOuterCS(true, mainBeam, ref csPlate, ref csSec2, ref end1, ref end2, true);

                v1 = csPlate.ZAxis;
                v1.Multiply(-1);
            }
            else
            {
                // Level main beam: X is up cross Z when those are not parallel, otherwise the
                // beam's start-to-end direction. In both cases it is then reversed.
                vTemp = pt1.Subtract(pt0);

                bool beamIsRotated = false;
                isMainBeamRotated(mainBeam, secBeam, out beamIsRotated, true);
                if (beamIsRotated)
                    v1 = mainBeam.PhysicalCSStart.YAxis;
                else
                    v1 = mainBeam.PhysicalCSStart.ZAxis;

                // Whatever the rotation test chose, v1 is replaced here by the reversed plate Z
                // axis.
                secBeam.getCutOuterCS(true, mainBeam, ref csPlate, ref csSec2, ref end1, ref end2, true);
                v1 = csPlate.ZAxis;
                v1.Multiply(-1);

                bool isPar = vUp.IsParallelWith(v1);
                if (!isPar)
                    vTemp = vUp.CrossProduct(v1);
                vTemp.Multiply(-1);
            }

            // Y completes the frame as Z cross X; X and Z are not re-orthogonalised here.
            v2 = v1.CrossProduct(vTemp);
            csAngle.Origin = csPlate.Origin;
            csAngle.XAxis = vTemp;
            csAngle.YAxis = v2;
            csAngle.ZAxis = v1;

            bool bSecBeamFacesMainsWeb = false;
            isMainBeamRotated(secBeam, mainBeam, out bSecBeamFacesMainsWeb, true);

            if (bSecBeamFacesMainsWeb)
                csAngle.RotateCSAroundZ(-System.Math.PI / 2);

            vAngleTopDir.setFrom(csAngle.XAxis);
            vAngleNorm.setFrom(csAngle.ZAxis);
            vAngleSideDir.setFrom(csAngle.YAxis);
        }

        /// <summary>
        /// Fills dfEffM, dfEffN and dfEffT from the joint's loading cases in two passes. Values are
        /// only overwritten, so without a match the caller's values remain. The first pass takes
        /// the case named SimpleMaxTorsor, or SimpleMaxTorsor2 when nBeamIndex is 2, with exactly
        /// three efforts. The second pass, run only with detailed torsors, takes other cases whose
        /// getSecBeamIndex equals nBeamIndex, so a matching detailed case replaces the summary one.
        /// Within each pass the last match wins, and an exception ends that pass silently.
        /// </summary>
        public static void computeTheEfforts(IJointLoadingCases spJointLoadingCases, bool bUseDetailedTorsors,
                        ref double dfEffM, ref double dfEffN, ref double dfEffT, int nBeamIndex)
        {
            try
            {
                // A null or empty loading-case collection leaves the ref values untouched.
                if (spJointLoadingCases != null && spJointLoadingCases.Count > 0)
                {
                    for (int i = 0; i < spJointLoadingCases.Count; i++)
                    {
                        IJointLoadingCase lCurrentLoadingCase = (IJointLoadingCase)spJointLoadingCases[i];
                        IJointEfforts jointEfforts = lCurrentLoadingCase.JointEfforts;
                        string sIdentifier = lCurrentLoadingCase.Name;
                        string s2Beams = "SimpleMaxTorsor";
                        if (2 == nBeamIndex)
                            s2Beams += "2";

                        if (jointEfforts != null && sIdentifier == s2Beams)
                            if(jointEfforts.Count == 3)
                            {
                                // Effort indexes 0, 1 and 2 go to M, N and T in that order.
                                dfEffM = (double)((IJointEffort)jointEfforts[0]).value;
                                dfEffN = (double)((IJointEffort)jointEfforts[1]).value;
                                dfEffT = (double)((IJointEffort)jointEfforts[2]).value;
                            }
                    }
                }
            }
            catch (Exception)
            {

            }

            try
            {
                if (bUseDetailedTorsors && spJointLoadingCases != null && spJointLoadingCases.Count > 0)
                {
                    for (int i = 0; i < spJointLoadingCases.Count; i++)
                    {
                        IJointLoadingCase lCurrentLoadingCase = (IJointLoadingCase)spJointLoadingCases[i];
                        IJointEfforts jointEfforts = lCurrentLoadingCase.JointEfforts;
                        string sIdentifier = lCurrentLoadingCase.Name;
                        string s2Beams = "SimpleMaxTorsor";
                        string s2Beams1 = "SimpleMaxTorsor2";
                        string sPlate = "RowEfforts";
                        // Besides the index match, the names SimpleMaxTorsor, SimpleMaxTorsor2 and
                        // RowEfforts are excluded.
                        int nSecBeamIndex = getSecBeamIndex(sIdentifier);

                        if (jointEfforts != null && nSecBeamIndex == nBeamIndex)
                            if (sIdentifier != s2Beams && sIdentifier != s2Beams1 && sIdentifier != sPlate && jointEfforts.Count == 3)
                            {
                                dfEffM = (double)((IJointEffort)jointEfforts[0]).value;
                                dfEffN = (double)((IJointEffort)jointEfforts[1]).value;
                                dfEffT = (double)((IJointEffort)jointEfforts[2]).value;
                            }
                    }
                }
            }
            catch (Exception)
            {

            }

        }

        /// <summary>
        /// Collects per-case efforts for one beam into parallel lists, then turns them into arrays
        /// of equal length. With detailed torsors, the node effort sets of input object nBeamIndex
        /// are read first, then the per-beam loading cases. Without them, only the summary case
        /// SimpleMaxTorsor, SimpleMaxTorsor2 or SimpleMaxTorsor3 is read. Each source sits in its
        /// own try, so a failure stops that source but keeps what the others added.
        /// </summary>
        public static void computeTheEfforts(StressModuleJoint pCurJoint, IJointLoadingCases spJointLoadingCases, bool bUseDetailedTorsors,
            out double[] dfEffM, out double[] dfEffN, out double[] dfEffT, out string[] sCaseName, int nBeamIndex)
        {
            string sRowPointId = "";
            string sRowPointName = "";
            long nRowLocationSize = 0;
            ArrayList dfEffAxial = new ArrayList();
            ArrayList dfEffVu = new ArrayList();
            ArrayList dfEffVw = new ArrayList();
            ArrayList dfName = new ArrayList();

            try
            {
                if (bUseDetailedTorsors)
                {
                    // In detailed mode nBeamIndex selects the input object directly, with index 0
                    // being the first.
                    IBeam mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)pCurJoint).InputObjects)[nBeamIndex];
                    nRowLocationSize = ((IStressModuleJoint)pCurJoint).GetNodeInputObjectIds((IAstObject)mainBeam, ref sRowPointId, ref sRowPointName);
                    if (nRowLocationSize >= 1)
                    {
                        // Effort sets are read only when the object has at least one row location;
                        // the sRowPointId filled by GetNodeInputObjectIds addresses them.
                        long nNbEffortSets = ((IStressModuleJoint)pCurJoint).GetNodeEffortSetsLengthAtId(sRowPointId);

                        for (int iRow = 0; iRow < nNbEffortSets; iRow++)
                        {
                            // My goes to the list that later fills dfEffM, Fx to the one behind
                            // dfEffN and Fz to the one behind dfEffT; the case name comes from
                            // LoadingCase.
                            EffortSet effortSet = ((IStressModuleJoint)pCurJoint).GetNodeEffortSetAtId(sRowPointId, iRow);
                            dfName.Add(effortSet.LoadingCase);
                            dfEffVu.Add(effortSet.Fx);
                            dfEffVw.Add(effortSet.Fz);
                            dfEffAxial.Add(effortSet.My);

                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            try
            {
                if (spJointLoadingCases != null && !bUseDetailedTorsors && spJointLoadingCases.Count > 0)
                {
                    for (int i = 0; i < spJointLoadingCases.Count; i++)
                    {
                        IJointLoadingCase lCurrentLoadingCase = (IJointLoadingCase)spJointLoadingCases[i];
                        IJointEfforts jointEfforts = lCurrentLoadingCase.JointEfforts;
                        string sIdentifier = lCurrentLoadingCase.Name;
                        string s2Beams = "SimpleMaxTorsor";
                        // Summary case for this beam: index 2 appends 2 and index 3 appends 3 to
                        // the name. Efforts 0, 1 and 2 fill the M, N and T lists.
                        if(2 == nBeamIndex)
                            s2Beams += "2";
                        if (3 == nBeamIndex)
                            s2Beams += "3";
                        if (jointEfforts != null && sIdentifier == s2Beams)
                            if (jointEfforts.Count == 3)
                            {
                                dfName.Add(lCurrentLoadingCase.Name);
                                dfEffAxial.Add(((double)((IJointEffort)jointEfforts[0]).value));
                                dfEffVu.Add(((double)((IJointEffort)jointEfforts[1]).value));
                                dfEffVw.Add(((double)((IJointEffort)jointEfforts[2]).value));
                            }
                    }
                }
            }
            catch (Exception)
            {

            }

            try
            {
                char[] charSeparators = new char[] { '#', '@' };

                if (bUseDetailedTorsors && spJointLoadingCases != null && spJointLoadingCases.Count > 0)
                {
                    for (int i = 0; i < spJointLoadingCases.Count; i++)
                    {
                        IJointLoadingCase lCurrentLoadingCase = (IJointLoadingCase)spJointLoadingCases[i];
                        IJointEfforts jointEfforts = lCurrentLoadingCase.JointEfforts;
                        string sIdentifier = lCurrentLoadingCase.Name;
                        string s2Beams = "SimpleMaxTorsor";
                        string s2Beams1 = "SimpleMaxTorsor2";
                        string s2Beams3 = "SimpleMaxTorsor3";
                        string sPlate = "RowEfforts";
                        int nSecBeamIndex = getSecBeamIndex(sIdentifier);
                         
                        // With a single input object the name's index is lowered by one, so a case
                        // whose sixth character is 1 matches nBeamIndex 0.
                        if (((IAstObjectsArr)((IStressModuleJoint)pCurJoint).InputObjects).Count == 1)
                            nSecBeamIndex--;
                        
                        if (jointEfforts != null && nSecBeamIndex == nBeamIndex)
                            if (sIdentifier != s2Beams && sIdentifier != s2Beams1 && sIdentifier != s2Beams3 && sIdentifier != sPlate && jointEfforts.Count == 3)
                            {
                                // Only the text after the last # or @ is kept as the case name:
                                // A#B@LC1 becomes LC1.
                                string[] sTemp = lCurrentLoadingCase.Name.Split(charSeparators);
                                dfName.Add(sTemp[sTemp.Length - 1]);
                                dfEffAxial.Add(((double)((IJointEffort)jointEfforts[0]).value));
                                dfEffVu.Add(((double)((IJointEffort)jointEfforts[1]).value));
                                dfEffVw.Add(((double)((IJointEffort)jointEfforts[2]).value));
                            }
                    }
                }
            }
            catch (Exception)
            {

            }

            // Arrays are sized from the M list; every source adds to all four lists together, so
            // they have the same length.
            dfEffM = new double[dfEffAxial.Count];
            dfEffN = new double[dfEffAxial.Count];
            dfEffT = new double[dfEffAxial.Count];
            sCaseName = new string[dfEffAxial.Count];

            try
            {
                // Values round-trip through ToString and Double.Parse. If one parse fails, the
                // remaining entries stay 0 and null.
                for (int i = 0; i < dfEffAxial.Count; i++)
                {
                    sCaseName[i] = dfName[i].ToString();
                    dfEffM[i] = Double.Parse(dfEffAxial[i].ToString());
                    dfEffN[i] = Double.Parse(dfEffVu[i].ToString());
                    dfEffT[i] = Double.Parse(dfEffVw[i].ToString());
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Row-effort counterpart of computeTheEfforts with the same three sources, reading loading
        /// cases named RowEfforts instead of the summary and per-beam cases. Node effort sets are
        /// read exactly as there.
        /// </summary>
        public static void getRowEfforts(StressModuleJoint pCurJoint, IJointLoadingCases spJointLoadingCases, bool bUseDetailedTorsors,
            out double[] dfEffM, out double[] dfEffN, out double[] dfEffT, out string[] sCaseName, int nBeamIndex)
        {
            string sRowPointId = "";
            string sRowPointName = "";
            long nRowLocationSize = 0;
            ArrayList dfAxialRow = new ArrayList();
            ArrayList dfVuRow = new ArrayList();
            ArrayList dfVwRow = new ArrayList();
            ArrayList dfName = new ArrayList();

            try
            {
                if (bUseDetailedTorsors)
                {
                    IBeam mainBeam = (IBeam)((IAstObjectsArr)((IStressModuleJoint)pCurJoint).InputObjects)[nBeamIndex];
                    nRowLocationSize = ((IStressModuleJoint)pCurJoint).GetNodeInputObjectIds((IAstObject)mainBeam, ref sRowPointId, ref sRowPointName);
                    if (nRowLocationSize >= 1)
                    {
                        long nNbEffortSets = ((IStressModuleJoint)pCurJoint).GetNodeEffortSetsLengthAtId(sRowPointId);

                        for (int iRow = 0; iRow < nNbEffortSets; iRow++)
                        {
                            EffortSet effortSet = ((IStressModuleJoint)pCurJoint).GetNodeEffortSetAtId(sRowPointId, iRow);
                            dfName.Add(effortSet.LoadingCase);
                            dfVuRow.Add(effortSet.Fx);
                            dfVwRow.Add(effortSet.Fz);
                            dfAxialRow.Add(effortSet.My);

                        }
                    }
                }
            }
            catch (Exception)
            {

            }

            try
            {
                if (spJointLoadingCases != null && !bUseDetailedTorsors && spJointLoadingCases.Count > 0)
                {
                    for (int i = 0; i < spJointLoadingCases.Count; i++)
                    {
                        IJointLoadingCase lCurrentLoadingCase = (IJointLoadingCase)spJointLoadingCases[i];
                        IJointEfforts jointEfforts = lCurrentLoadingCase.JointEfforts;
                        string sIdentifier = lCurrentLoadingCase.Name;
                        string sPlate = "RowEfforts";
                        // Without detailed torsors, every RowEfforts case with three efforts is
                        // added, whatever nBeamIndex is.
                        if (jointEfforts != null && sIdentifier == sPlate)
                            if (jointEfforts.Count == 3)
                            {
                                dfName.Add(lCurrentLoadingCase.Name);
                                dfAxialRow.Add(((double)((IJointEffort)jointEfforts[0]).value));
                                dfVuRow.Add(((double)((IJointEffort)jointEfforts[1]).value));
                                dfVwRow.Add(((double)((IJointEffort)jointEfforts[2]).value));
                            }
                    }
                }
            }
            catch (Exception)
            {

            }

            try
            {
                char[] charSeparators = new char[] { '#', '@' };
                if (bUseDetailedTorsors && spJointLoadingCases != null && spJointLoadingCases.Count > 0)
                {
                    for (int i = 0; i < spJointLoadingCases.Count; i++)
                    {
                        IJointLoadingCase lCurrentLoadingCase = (IJointLoadingCase)spJointLoadingCases[i];
                        IJointEfforts jointEfforts = lCurrentLoadingCase.JointEfforts;
                        string sIdentifier = lCurrentLoadingCase.Name;
                        string sPlate = "RowEfforts";
                        // getSecBeamIndex gives 0 for RowEfforts, lowered to -1 for a joint with
                        // one input object. The detailed pass therefore adds these cases only when
                        // nBeamIndex equals that value.
                        int nSecBeamIndex = getSecBeamIndex(sIdentifier);

                        if (((IAstObjectsArr)((IStressModuleJoint)pCurJoint).InputObjects).Count == 1)
                            nSecBeamIndex--;
                        
                        if (jointEfforts != null && nSecBeamIndex == nBeamIndex)
                            if (sIdentifier == sPlate && jointEfforts.Count == 3)
                            {
                                string[] sTemp = lCurrentLoadingCase.Name.Split(charSeparators);
                                // Splitting on # and @ leaves RowEfforts unchanged, so that is the
                                // name stored.
                                dfName.Add(sTemp[sTemp.Length - 1]);
                                dfAxialRow.Add(((double)((IJointEffort)jointEfforts[0]).value));
                                dfVuRow.Add(((double)((IJointEffort)jointEfforts[1]).value));
                                dfVwRow.Add(((double)((IJointEffort)jointEfforts[2]).value));
                            }
                    }
                }
            }
            catch (Exception)
            {

            }

            dfEffM = new double[dfAxialRow.Count];
            dfEffN = new double[dfAxialRow.Count];
            dfEffT = new double[dfAxialRow.Count];
            sCaseName = new string[dfAxialRow.Count];

            try
            {
                for (int i = 0; i < dfAxialRow.Count; i++)
                {
                    sCaseName[i] = dfName[i].ToString();
                    dfEffM[i] = Double.Parse(dfAxialRow[i].ToString());
                    dfEffN[i] = Double.Parse(dfVuRow[i].ToString());
                    dfEffT[i] = Double.Parse(dfVwRow[i].ToString());
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Strength looked up by bolt type and grade; the final factor scales the stored value by
        /// 0.001, so 800 becomes 0.8.
        /// </summary>
        public static void getBoltNominalUltimateTensileStrength(string sBoltType, string sBoltGrade, out double boltNominalUltimateTensileStrength)
        {
            //Check in bolts variants 
            boltNominalUltimateTensileStrength = AstorJointsCalculation.Instance.getBoltNominalUltimateTensileStrength(sBoltType, sBoltGrade, false);

            //if not found, check in common bolts
            if (Utils.Equals(boltNominalUltimateTensileStrength, 0))
                boltNominalUltimateTensileStrength = AstorJointsCalculation.Instance.getBoltNominalUltimateTensileStrength(sBoltType, sBoltGrade, true);

            //converting from N/mm2 to KN/cm2
            boltNominalUltimateTensileStrength *= 0.001;
        }

        /// <summary>
        /// Tensile stress area by bolt type and diameter, looked up the same two ways as the
        /// strength but returned without scaling. A zero from both lookups is returned as zero.
        /// </summary>
        public static void getBoltTensileStressArea(string sBoltType, double dBoltDiameter, out double boltTensileStressArea)
        {
            //Check in bolts variants 
            boltTensileStressArea = AstorJointsCalculation.Instance.getBoltTensileStressArea(sBoltType, dBoltDiameter, false);

            //if not found, check in common bolts
            if (Utils.Equals(boltTensileStressArea, 0))
                boltTensileStressArea = AstorJointsCalculation.Instance.getBoltTensileStressArea(sBoltType, dBoltDiameter, true);
        }

        /// <summary>
        /// Profile table lookups are keyed on the internal class and section names;
        /// getPlasticCrossSectModulus and getSectionalArea use the same key.
        /// </summary>
        public static double getMomentOfInertia(IProfType beamProfType)
        {
            string classInternal, classUserDesignDescr, classEnglishDesignDescr;
            beamProfType.getSectionClass(out classUserDesignDescr, out classEnglishDesignDescr, out classInternal);
            string sectionInternal = beamProfType.getSectionName();

            return AstorProfiles.Instance.getMomentOfInertia(classInternal, sectionInternal);
        }

        /// <summary>
        /// bIsBeamRotated is passed through to the profile table lookup.
        /// </summary>
        public static double getPlasticCrossSectModulus(IProfType beamProfType, bool bIsBeamRotated)
        {
            string classInternal, classUserDesignDescr, classEnglishDesignDescr;
            beamProfType.getSectionClass(out classUserDesignDescr, out classEnglishDesignDescr, out classInternal);
            string sectionInternal = beamProfType.getSectionName();

            return AstorProfiles.Instance.getPlasticCrossSectModulus(classInternal, sectionInternal, bIsBeamRotated);
        }

        /// <summary>
        /// Frame on top of the secondary beam at its connected end. Z is the physical CS Z axis at
        /// that end, flipped when needed so its leading component is not negative. That component
        /// is z unless Z lies in the global XY plane, then y, then x. X is the CS X axis, reversed
        /// when the connection is at the beam start, and Y is Z cross X. The origin comes from the
        /// end CS.
        /// </summary>
        public static void getCoordSystemForTopOfSecondary(IBeam mainBeam, IBeam secBeam, out DSCGEOMCOMLib.CS3d cs)        
        {
            cs = new DSCGEOMCOMLib.CS3dClass();
            
            DSCGEOMCOMLib.Vector3d vNewX = new DSCGEOMCOMLib.Vector3dClass();
            DSCGEOMCOMLib.Vector3d vNewY = new DSCGEOMCOMLib.Vector3dClass();
            DSCGEOMCOMLib.Vector3d vNewZ = new DSCGEOMCOMLib.Vector3dClass();
            DSCGEOMCOMLib.Vector3d vCSXAxis = new DSCGEOMCOMLib.Vector3dClass();
            DSCGEOMCOMLib.Vector3d vCSYAxis = new DSCGEOMCOMLib.Vector3dClass();
            DSCGEOMCOMLib.Vector3d vCSZAxis = new DSCGEOMCOMLib.Vector3dClass();

            vCSXAxis.Create(1, 0, 0);
            vCSYAxis.Create(0, 1, 0);
            vCSZAxis.Create(0, 0, 1);

            eBeamEnd end1 = default(eBeamEnd), end2 = default(eBeamEnd);
            ICS3d csPlate = null, csSec2 = null;
            secBeam.getCutOuterCS(true, mainBeam, ref csPlate, ref csSec2, ref end1, ref end2, true);
            // get_PhysicalCSAt(end1) gives the CS at the end that meets the main beam.
            ICS3d secBeamCS = secBeam.get_PhysicalCSAt(end1);

            IVector3d vSecBeamOx = secBeamCS.ZAxis;

            double dXComp = 0;
            double dYComp = 0;
            double dZComp = 0;
            double dInit = 0;

            dXComp = vSecBeamOx.x;
            dYComp = vSecBeamOx.y;
            dZComp = vSecBeamOx.z;
            vCSXAxis.IsPerpendicularTo((DSCGEOMCOMLib.Vector3d)vSecBeamOx);
            bool bYpar = vCSYAxis.IsPerpendicularTo((DSCGEOMCOMLib.Vector3d)vSecBeamOx);
            bool bZPar = vCSZAxis.IsPerpendicularTo((DSCGEOMCOMLib.Vector3d)vSecBeamOx);
            if (!bZPar)
                dInit = dZComp;
            else if (!bYpar)
                dInit = dYComp;
            else
                dInit = dXComp;

            // A Z of (0, 0, -1) becomes (0, 0, 1); values above -1e-8 are left as they are.
            if (dInit < -0.00000001)
                vSecBeamOx.Multiply(-1);

            vSecBeamOx.Normalize();
            vNewZ.setFrom((DSCGEOMCOMLib.Vector3d)vSecBeamOx);

            IVector3d vYTop;
            vYTop = secBeamCS.XAxis;
            if (end1 == eBeamEnd.eBeamStart)
                vYTop.Multiply(-1);
            vYTop.Normalize();

            vNewX.setFrom((DSCGEOMCOMLib.Vector3d)vYTop);

            vNewY = vNewZ.CrossProduct(vNewX);
            vNewY.Normalize();

            cs.setFrom((DSCGEOMCOMLib.CS3d)secBeamCS);
            cs.XAxis = vNewX;
            cs.YAxis = vNewY;
            cs.ZAxis = vNewZ;

        }

        /// <summary>
        /// Stores the report's error count and the max and min capacity ratios, as percentages, in
        /// the joint's module data: a ratio of 0.85 is stored as 85.
        /// </summary>
        public static void SetParametersConnectionCapacity(StressModuleJoint pCurJoint,
                        INodeStressAppModule NSAModule, JointDesignReport Report)
        {
            ((IStressModuleJoint)pCurJoint).SetJointNSAModuleSpecificData(NSAModule, Report.ConnectionCapacity.NumberOfErrors, "ConnectionCapacityErrorsNumber");
            ((IStressModuleJoint)pCurJoint).SetJointNSAModuleSpecificData(NSAModule, Report.ConnectionCapacity.RatioMax * 100, "ConnectionCapacityMaxRatio");
            ((IStressModuleJoint)pCurJoint).SetJointNSAModuleSpecificData(NSAModule, Report.ConnectionCapacity.RatioMin * 100, "ConnectionCapacityMinRatio");
        }

        //point must be set on plane before running this method
        public static void projectAlongBeam(IBeam spBeam, IPlane spPlane, IPoint3d spReference, ref IPoint3d spToProject)
        {
            // Moves spToProject onto spPlane along the beam. For a bent beam, a circle through the
            // point around the arc centre, parallel to the arc, is intersected with spPlane and
            // the hit nearer spReference is taken. When the arc plane is parallel to spPlane, or
            // nothing is hit, the point stays put. For other beams the point moves along the mid
            // physical X axis unless that axis lies in the plane.
            IVector3d vNormPlane = spPlane.Normal;
            vNormPlane.Normalize();
            bool bIsKindOfBentBeam = false;
            bIsKindOfBentBeam = spBeam.IsKindOf( (eClassType)214 );	// eKBentBeam = 214
            if (bIsKindOfBentBeam)
            {
                IArc3d spSysLineArc = ((IBentBeam)spBeam).get_SystemlineArc3d(true);
                IVector3d spNormArc = spSysLineArc.Normal;
                spNormArc.Normalize();

                bool bIsParallelWith = false;
                bIsParallelWith = spNormArc.IsParallelWith( vNormPlane );
                if (!bIsParallelWith)
                {
                    IPlane spPlaneProj = (IPlane)new planeClass();
                    // The target circle lies in the plane through the point parallel to the arc,
                    // is centred on the arc centre's projection, and takes the point's distance as
                    // radius.
                    spPlaneProj.CreateFromPointAndNormal( spToProject, spNormArc );

                    IPoint3d spCenterProj = spSysLineArc.Center;
                    spCenterProj.orthoProject( spPlaneProj );

                    double dRadiusProj = 10;
                    dRadiusProj = spToProject.DistanceTo( spCenterProj );

                    IArc3d spProjArc = (IArc3d)new Arc3dClass();
                    spProjArc.CreateFromPointAndNormal( spCenterProj, spNormArc, dRadiusProj );

                    bool bIntersect = false;
                    int piCount = 0;
                    IPoint3d ppStart = null;
                    IPoint3d ppEnd = null;
                    bIntersect = spPlane.intersectWithArc( spProjArc, ref piCount, ref ppStart, ref ppEnd );
                    if (bIntersect)
                    {
                        // With two hits the one closer to spReference wins; ties go to ppEnd.
                        if (piCount > 1)
                        {
                            double dDistStart = 0;
                            double dDistEnd = 0;
                            dDistStart = ppStart.DistanceTo( spReference );
                            dDistEnd = ppEnd.DistanceTo( spReference );
                            if (dDistStart < dDistEnd)
                                spToProject.setFrom( ppStart );
                            else
                                spToProject.setFrom( ppEnd );
                        }
                        else
                        {
                            spToProject.setFrom( ppStart );
                        }
                    }
                }
            }
            else
            {
                ICS3d spSysPos = spBeam.PhysicalCSMid;
                IVector3d spRef = spSysPos.XAxis;
                spRef.Normalize();

                bool bIsPerpendicular = false;
                bIsPerpendicular = spRef.IsPerpendicularTo( vNormPlane );
                if (!bIsPerpendicular)
                    spToProject.Project( spPlane, spRef );
            }
        }

        //IBeam interface-based
        public static void getBeamCSAtPoint(IBeam spBeam, IPoint3d spPoint, ref ICS3d spCS)
        {
            // Physical CS of the beam at the point. The system CS is taken at the closest
            // system-line point. The system-to-physical offset, turned by the matrix that aligns
            // the start system CS with that CS, is added to its origin. spCS is replaced, not
            // filled in.
            ICS3d spSysPos = spBeam.getSysCSAt(eBeamEnd.eBeamStart);
            IMatrix3d spMatrix;

            IPoint3d spConvertedPoint = spBeam.getClosestPointToSystemline(spPoint);
            spCS = spBeam.getCSAtPoint(spConvertedPoint);

            spMatrix = spSysPos.SetToAlignCS(spCS);

            spConvertedPoint = spCS.Origin;
            IVector3d spMyOffset = spBeam.GetCurrentSys2Phys3dOffset();
            spMyOffset.TransformBy(spMatrix);
            spConvertedPoint.Add(spMyOffset);
            spCS.Origin = spConvertedPoint;
        }

        /// <summary>
        /// Profile outline placed in model space: first in system coordinates, then by the physical
        /// CS at mid, start (nLocation 1) or end (nLocation 2). Any other value means mid.
        /// </summary>
        public static void ComputeContourForBeam(IBeam mainBeam, int nLocation, out IAugPolygon3d outerContour)
        {
            IProfType uProf = (IProfType)new DSCPROFILESACCESSCOMLib.ProfTypeClass();
            uProf = mainBeam.getProfType();

            IMatrix3d matSys = mainBeam.getMatSysAsXY2Sys();

            // outer contour
            outerContour = (IAugPolygon3d)uProf.getOuterAugPolygon(true, 0.0001, false, false);
            outerContour.TransformBy(matSys);

            ICS3d csManufacturing = mainBeam.PhysicalCSMid;
            if (nLocation == 1)
            {
                csManufacturing = mainBeam.PhysicalCSStart;
            }
            else if (nLocation == 2)
            {
                csManufacturing = mainBeam.PhysicalCSEnd;
            }
            IMatrix3d matTmp = csManufacturing.Matrix3d;
            outerContour.TransformBy(matTmp);
        }
        /// <summary>
        /// Same key as getMomentOfInertia; returns the profile table's sectional area.
        /// </summary>
        public static double getSectionalArea(IProfType beamProfType)
        {
            double dAx = 0;
            // get the profId for the main beam
            string classInternal, classUserDesignDescr, classEnglishDesignDescr;
            beamProfType.getSectionClass(out classUserDesignDescr, out classEnglishDesignDescr, out classInternal);
            string sectionInternal = beamProfType.getSectionName();

            dAx = AstorProfiles.Instance.getSectionalArea(classInternal, sectionInternal);
            return dAx;
        }
        /// <summary>
        /// CS of the beam where its axis meets spPlane. The mid system origin is moved along the
        /// beam onto the plane, using the plane's point to choose between two hits on a bent beam,
        /// and getBeamCSAtPoint gives the CS there.
        /// </summary>
        public static void getBeamCSAtPlane(IBeam spBeam, IPlane spPlane, out ICS3d spCS)
        {
            ICS3d spSysPos = spBeam.getSysCSMid();

            IPoint3d spCenter = spSysPos.Origin;
            IPoint3d spReferenceForPositionning = spPlane.PointOnPlane;
            spCS = (ICS3d)new CS3dClass();

            //point on profile
            projectAlongBeam(spBeam, spPlane, spReferenceForPositionning, ref spCenter);

            //compute position
            getBeamCSAtPoint(spBeam, spCenter, ref spCS);

            //use new point to make sure there is no error due to the CS3d precison
            spCenter = spCS.Origin;
            projectAlongBeam(spBeam, spPlane, spReferenceForPositionning, ref spCenter);
            spCenter = spCS.Origin;
        }

        /// <summary>
        /// Shear and axial magnitudes of one secondary beam, split by the cut plate planes. Shear
        /// runs along the secondary Y axis, or along its Z axis for a front plate splice when
        /// isMainBeamRotated reports true. It is turned to point down and scaled by dVu. Axial
        /// force runs along the secondary X axis, reversed at a start connection, and is scaled by
        /// dPu. One copy of each is projected onto the plate XY and XZ planes, the other onto the
        /// YZ and XZ planes. The summed copies give dVuProj and dPuProj.
        /// </summary>
        public static void getCombinedForcesDataForFrontPlSplice(IBeam mainBeam, IBeam secBeam, ICS3d csPlate, bool bJointIsFrontPlSplice,
            double dVu, double dPu, out double dVuProj, out double dPuProj)
        {
            IPlane planeSectionXY = (IPlane)new planeClass();
            IPlane planeSectionXZ = (IPlane)new planeClass();
            IPlane planeSectionYZ = (IPlane)new planeClass();

            planeSectionXY.CreateFromPointAndNormal(csPlate.Origin, csPlate.ZAxis);
            planeSectionXZ.CreateFromPointAndNormal(csPlate.Origin, csPlate.YAxis);
            planeSectionYZ.CreateFromPointAndNormal(csPlate.Origin, csPlate.XAxis);

            // shear
            IVector3d vVu1;

            if (bJointIsFrontPlSplice)
            {
                bool bMainBeamRotated;
                isMainBeamRotated(mainBeam, secBeam, out bMainBeamRotated, true);

                if (!bMainBeamRotated)
                    vVu1 = secBeam.PhysicalCSMid.YAxis;
                else
                    vVu1 = secBeam.PhysicalCSMid.ZAxis;
            }
            else
            {
                vVu1 = secBeam.PhysicalCSMid.YAxis;
            }

            IVector3d vVu1Proj = (IVector3d)new Vector3dClass();
            vVu1Proj.setFrom(vVu1);
            vVu1.Normalize();

            if (vVu1.z > 0)
                vVu1.Multiply(-1);

            vVu1.Multiply(dVu);

            // The projected copy is reset after scaling, so the earlier setFrom only creates it.
            vVu1Proj.setFrom(vVu1);

            vVu1.Project(planeSectionXY);
            vVu1.Project(planeSectionXZ);
            vVu1Proj.Project(planeSectionYZ);
            vVu1Proj.Project(planeSectionXZ);

            // compression
            IVector3d vNu1 = secBeam.PhysicalCSMid.XAxis;
            IVector3d vNu1Proj = secBeam.PhysicalCSMid.XAxis;
            IVector3d vNu1Proj1 = secBeam.PhysicalCSMid.XAxis;
            vNu1.Normalize();

            eBeamEnd eEnd1 = default(eBeamEnd), eEnd2 = default(eBeamEnd);
            ICS3d plateCS = null, connCS = null;
            // The connected end decides the sign of the axial direction, as in
            // getCombinedForcesDataAtMain.
            secBeam.getCutOuterCS(false, mainBeam, ref plateCS, ref connCS, ref eEnd1, ref eEnd2, true);
            
            if (eEnd1 == eBeamEnd.eBeamStart)
            {
                vNu1.Multiply(-1);
                vNu1Proj1.Multiply(-1);
            }

            vNu1.Multiply(dPu);
            vNu1Proj.setFrom(vNu1);

            vNu1.Project(planeSectionXY);
            vNu1.Project(planeSectionXZ);
            vNu1Proj.Project(planeSectionYZ);
            vNu1Proj.Project(planeSectionXZ);
            vNu1Proj1.Project(planeSectionYZ);
            vNu1Proj1.Project(planeSectionXZ);

            IVector3d vDimXZProj = vVu1.Add(vNu1);
            IVector3d vDimNuProjXZProj = vVu1Proj.Add(vNu1Proj);

            dVuProj = vDimXZProj.Length;
            // dPuProj is negated when the projected sum does not run with the unit reference of
            // the axial direction.
            dPuProj = vDimNuProjXZProj.Length;

            //Check the direction
            if (!vNu1Proj1.IsCodirectionalWithTol(vDimNuProjXZProj, 0.1))
                dPuProj *= -1;
        }

        /// <summary>
        /// Returns one real root of x^4 + a3 x^3 + a2 x^2 + a1 x + a0 = 0. A root m of the
        /// resolvent cubic y^3 + a y^2 + b y + c, found with Cardano's formula, lets the quartic
        /// factor as (x^2 + s1 x + k3)(x^2 + s2 x + k4), with s1 + s2 = a3 and k3 k4 = a0. The
        /// larger root of the second factor is returned. For x^4 - 1, m = 0, sP1 = 1, s2 = 0 and k4
        /// = -1, so the result is 1. A negative value under any square root makes the result NaN.
        /// </summary>
        public static void solve4thDegrePolinom(double a3, double a2, double a1, double a0, out double solution)
        {
            double a = -a2;
            double b = a3 * a1 - 4 * a0;
            double c = a0 * (4 * a2 - a3 * a3) - a1 * a1;

            // Depressed cubic: substituting y = t - a/3 gives t^3 + p t + q.
            double p = b - (a * a) / 3;
            double q = (2 * a * a * a) / 27 - a * b / 3 + c;
            double reQ1 = -q / 2 + System.Math.Sqrt((q * q) / 4 + (p * p * p) / 27);
            double reQ2 = -q / 2 - System.Math.Sqrt((q * q) / 4 + (p * p * p) / 27);

            //here we need  cbrt(x) = +cbrt(x) if x > 0,
            //                     -cbrt(-x) if x <= 0
            double reU = System.Math.Pow(System.Math.Abs(reQ1), 1.0 / 3);
            double reV = System.Math.Pow(System.Math.Abs(reQ2), 1.0 / 3);

            if (reQ1 < 0)
                reU = -reU;

            if (reQ2 < 0)
                reV = -reV;


            double m = reU + reV - a / 3;
            double n = a3 / 2;
            double l = m / 2;
            // sP1 and sP2 make k3 k4 = a0 and s1 s2 + k3 + k4 = a2. When sP1 is non-zero, sP2 is
            // recomputed so that s1 k4 + s2 k3 = a1 also holds, with the right sign.
            double sP1 = System.Math.Sqrt(l * l - a0);
            double sP2 = System.Math.Sqrt(n * n - a2 + m);

            if (!Equals(sP1, 0))
                sP2 = (n * l - a1 / 2) / sP1;

            double s1 = n + sP2;
            double s2 = n - sP2;
            double k3 = l + sP1;
            double k4 = l - sP1;

            //result            
            double m2 = 0.5f * (-s2 + System.Math.Sqrt((s2 * s2) - 4 * k4));

            solution = m2;
        }

        /// <summary>
        /// Turns one vertical strip into polygons added to polysArray; an Area holds an x range and
        /// the indices of the edges crossing it. Fewer than two edges, or an odd number, yields
        /// nothing. Two edges form one four-sided piece between them. More edges are sorted with
        /// EdgesDataComparer by their height at the strip's middle and paired in sorted order,
        /// first with second and third with fourth. Each pair is handled by a recursive call.
        /// </summary>
        private static void getPolygonsFromArea(IPoint3dArray pts, IVertexInfoArray nfo, Area ha, double tol, ref List<IAugPolygon3d> polysArray)
        {
            IVector3d axisX = (IVector3d)new Vector3dClass();
            IVector3d axisY = (IVector3d)new Vector3dClass();
            IVector3d axisZ = (IVector3d)new Vector3dClass();
            axisX.Create(1, 0, 0);
            axisY.Create(0, 1, 0);
            axisZ.Create(0, 0, 1);

            int nNoOfEdges = ha.edgesIndices.Count;
            if (nNoOfEdges < 2 || nNoOfEdges % 2 != 0)
            {
                return;
            }
            else if (nNoOfEdges == 2)
            {
                IPoint3d[] arrayPts = new IPoint3d[2];            
                IPoint3d[] arrayMinMaxPts = new IPoint3d[2];
                IVertexInfo[] arrayVertInfo = new IVertexInfo[2];

                for (int i = 0; i < 2; i++)
                {
                    arrayPts[i] = (IPoint3d)new Point3dClass();
                    arrayMinMaxPts[i] = (IPoint3d)new Point3dClass();
                    arrayVertInfo[i] = (IVertexInfo)new vertexInfoClass();

                    // Each edge runs from point nEdgeIndex to the next point, wrapping to 0 after
                    // the last.
                    int nEdgeIndex = ha.edgesIndices[i];
                    IPoint3d pt1 = (IPoint3d)new Point3dClass();
                    IPoint3d pt2 = (IPoint3d)new Point3dClass();
                    IVertexInfo vertInfo = (IVertexInfo)new vertexInfoClass();

                    vertInfo.setFrom(nfo[nEdgeIndex]);
                    pt1.setFrom(pts[nEdgeIndex]);
                    pt2.setFrom(pts[(nEdgeIndex + 1) % pts.Count]);
                    // Edges are oriented left to right; reversing an arc edge also reverses its
                    // normal, so the bulge stays on the same side.
                    if (pt1.x > pt2.x)
                    {
                        IPoint3d ptTmp = (IPoint3d)new Point3dClass();
                        ptTmp.setFrom(pt1);
                        pt1.setFrom(pt2);
                        pt2.setFrom(ptTmp);

                        if (vertInfo.Type == eVertexInfoType.eVirtArc)
                            vertInfo.Normal.Multiply(-1);
                    }

                    arrayVertInfo[i].setFrom(vertInfo);
                    // The piece's corners lie on the strip bounds, with each edge's y evaluated at
                    // dStart and dEnd.
                    arrayPts[i].x = ha.dStart;
                    arrayMinMaxPts[i].x = ha.dEnd;

                    arrayPts[i].y = EvaluateYOnEdge(pt1, pt2, vertInfo, ha.dStart, Utils.Epsilon);
                    arrayMinMaxPts[i].y = EvaluateYOnEdge(pt1, pt2, vertInfo, ha.dEnd, Utils.Epsilon);

                    arrayMinMaxPts[i].z = 0;
                    arrayPts[i].z = 0;
                }

                bool bSwapData = false;


                // The lower edge must come first. Edges are compared by y at dStart, then at dEnd
                // if those tie, and for coincident ends by which way an arc edge bulges. Two
                // straight edges meeting at both ends enclose nothing and produce no piece.
                if (Utils.Equals(arrayPts[0].y, arrayPts[1].y))
                {
                    if (Utils.Equals(arrayMinMaxPts[0].y, arrayMinMaxPts[1].y))
                    {
                        if (arrayVertInfo[0].Type == eVertexInfoType.eVirtArc)
                        {
                            if (arrayVertInfo[0].Normal.DotProduct(axisZ) < 0)
                                bSwapData = true;
                        }
                        else if (arrayVertInfo[1].Type == eVertexInfoType.eVirtArc)
                        {
                            if (arrayVertInfo[1].Normal.DotProduct(axisZ) > 0)
                                bSwapData = true;
                        }
                        else
                        {
                            return;
                        }
                    }
                    else
                    {
                        if (arrayMinMaxPts[0].y > arrayMinMaxPts[1].y)
                            bSwapData = true;
                    }
                }
                else
                {
                    if (arrayPts[0].y > arrayPts[1].y)
                        bSwapData = true;
                }

                if (bSwapData)
                {
                    double dTemp;
                    dTemp = arrayPts[0].y;
                    arrayPts[0].y = arrayPts[1].y;
                    arrayPts[1].y = dTemp;

                    dTemp = arrayMinMaxPts[0].y;
                    arrayMinMaxPts[0].y = arrayMinMaxPts[1].y;
                    arrayMinMaxPts[1].y = dTemp;

                    IVertexInfo vertInfoTemp = (IVertexInfo)new vertexInfoClass();
                    vertInfoTemp.setFrom(arrayVertInfo[0]);
                    arrayVertInfo[0].setFrom(arrayVertInfo[1]);
                    arrayVertInfo[1].setFrom(vertInfoTemp);
                }

                IVertexInfo vertInfoStraight = (IVertexInfo)new vertexInfoClass();

                IAugPolyline3d poly = (IAugPolyline3d)new AugPolyline3dClass();

                // Vertices run lower-left, lower-right, upper-right, upper-left. The upper edge is
                // walked backwards, so its arc normal is reversed, and the vertical sides are
                // straight.
                poly.AppendNewVertex(arrayPts[0], arrayVertInfo[0], false);
                poly.AppendNewVertex(arrayMinMaxPts[0], vertInfoStraight, false);

                
                arrayVertInfo[1].Normal.Multiply(-1);
                poly.AppendNewVertex(arrayMinMaxPts[1], arrayVertInfo[1], false);
                poly.AppendNewVertex(arrayPts[1], vertInfoStraight, false);

                polysArray.Add(poly.CreatePolygon());

                return;
            }

            EdgeHeight[] edgesData = new EdgeHeight[nNoOfEdges];

            int nNoOfPoints = pts.Count;

            double dMidPoint = (ha.dStart + ha.dEnd) / 2;
            for (int i = 0; i < nNoOfEdges; i++)
            {
                EdgeHeight data = new EdgeHeight();
                int nEdgeIndex = ha.edgesIndices[i];
                data.nEdgeIndex = nEdgeIndex;

                IPoint3d pStart = (IPoint3d)new Point3dClass();
                pStart.setFrom(pts[nEdgeIndex]);
                IPoint3d pEnd = pts[(nEdgeIndex + 1) % nNoOfPoints];
                IVertexInfo vertInfo = nfo[nEdgeIndex];
                data.dHeight = EvaluateYOnEdge(pStart, pEnd, vertInfo, dMidPoint, tol);

                edgesData[i] = data;
            }

            System.Array.Sort(edgesData, new EdgesDataComparer());

            for (int i = 0; i < nNoOfEdges; i++)
            {
                Area subHz = new Area();
                subHz.edgesIndices = new List<int>();
                subHz.dStart = ha.dStart;
                subHz.dEnd = ha.dEnd;
                // i advances twice per iteration, pairing sorted edges 0 with 1, 2 with 3, and so
                // on.
                subHz.edgesIndices.Add(edgesData[i++].nEdgeIndex);
                subHz.edgesIndices.Add(edgesData[i].nEdgeIndex);
                getPolygonsFromArea(pts, nfo, subHz, tol, ref polysArray);
            }
            return;
        }
        /// <summary>
        /// Height of an edge at x = dXVal. A straight edge is interpolated linearly; an arc uses
        /// its circle. Centre (0, 0), radius 5 and x = 3 give 4 from the root, so y is -4 when the
        /// arc normal's z is positive and 4 otherwise. The absolute value keeps a slightly negative
        /// rounding result under the root from reaching Sqrt.
        /// </summary>
        private static double EvaluateYOnEdge(IPoint3d ptSt, IPoint3d ptEn, IVertexInfo vi, double dXVal, double tol)
        {
            if (vi.Type == eVertexInfoType.eVirtNone)
            {
                double slope = (ptEn.y - ptSt.y) / (ptEn.x - ptSt.x);
                return ptSt.y + (dXVal - ptSt.x) * slope;
            }
            else
            {
                IPoint3d center = vi.Center;
                double dx = dXVal - center.x;
                double det = System.Math.Abs(vi.Radius * vi.Radius - dx * dx);

                double dy = 0;
                if (Utils.Equals(det, 0))
                    dy = 0;
                else dy = System.Math.Sqrt(det);

                if (vi.Normal.z > 0)
                    dy *= -1;
                return center.y + dy;
            }
        }

        /// <summary>
        /// Summarises a strip for the plastic modulus as gravity centre, height measured along
        /// vSort, and width. A four-vertex piece with a right angle at vertex 1 uses its side
        /// lengths, the side parallel to vSort giving the height. Without that right angle, height
        /// is the extents' span along vSort and width is area divided by height. Other vertex
        /// counts leave height and width at their initial values.
        /// </summary>
        private static PolygonData getPolygonInfo(IAugPolygon3d polygon, IVector3d vSort)
        {
            PolygonData data = new PolygonData();
            double dArea = 0;
            data.ptGravity = polygon.GetGravityCenter(ref dArea);

            IPoint3dArray vertices = polygon.Vertices;
            if (vertices.Count == 4)
            {
                IVector3d vSide1 = vertices[0].Subtract(vertices[1]);
                IVector3d vSide2 = vertices[1].Subtract(vertices[2]);
                if (vSide1.IsPerpendicularToTol(vSide2, Utils.Epsilon))
                {
                    if (vSide1.IsParallelTo(vSort, Utils.Epsilon))
                    {
                        data.dHeight = vertices[0].DistanceTo(vertices[1]);
                        data.dWidth = vertices[0].DistanceTo(vertices[3]);
                    }
                    else
                    {
                        data.dWidth = vertices[0].DistanceTo(vertices[1]);
                        data.dHeight = vertices[0].DistanceTo(vertices[3]);
                    }
                }
                else
                {
                    IPlane planeBase = (IPlane)new planeClass();
                    planeBase.CreateFromPointAndNormal(polygon.Extents.MinPoint, vSort);
                    IPoint3d ptMax = (IPoint3d)new Point3dClass();
                    ptMax.setFrom(polygon.Extents.MaxPoint);
                    data.dHeight = planeBase.get_DistanceTo(ptMax);
                    data.dWidth = polygon.Area / data.dHeight;
                }
            }

            return data;
        }

        /// <summary>
        /// Cuts a valid polygon into vertical strips at every vertex x position and turns each
        /// strip into four-sided pieces; invalid input gives an empty list. Arc edges add their
        /// leftmost, rightmost, lowest and highest circle points as extra stops when these lie
        /// inside the arc's sweep. A sweep over the sorted points keeps a list of open edges. After
        /// each distinct x, the open edges form an Area starting there, and the previous Area ends
        /// there.
        /// </summary>
        public static void SplitPolygon(IAugPolygon3d inputPolygon, double tol, out List<IAugPolygon3d> polygons)
        {
            polygons = new List<IAugPolygon3d>();

            if (inputPolygon.Validity != ePolyValidity.eOk)
                return;
            
            // Margin by which an extreme point's angle must fall short of the sweep end to count
            // as inside the arc.
            double dAngularScanningStep = 0.0000001;

            IVector3d axisX = (IVector3d)new Vector3dClass();
            IVector3d axisY = (IVector3d)new Vector3dClass();
            axisX.Create(1, 0, 0);
            axisY.Create(0, 1, 0);


            IPoint3dArray pts = (IPoint3dArray)new Point3dArrayClass();
            IVertexInfoArray nfo = (IVertexInfoArray)new VertexInfoArrayClass();

            int nNoOfPoints = inputPolygon.Vertices.Count;
            for (int i = 0; i < nNoOfPoints; i++)
            {
                pts.Add(inputPolygon.Vertices[i]);
                nfo.Add(inputPolygon.VertexInfos[i]);
                if (inputPolygon.VertexInfos[i].Type != eVertexInfoType.eVirtNone)
                {
                    List<Extremes> extremePoints = new List<Extremes>();
                    IPoint3d ptCenter = inputPolygon.VertexInfos[i].Center;

                    IVector3d v1 = inputPolygon.Vertices[i].Subtract(ptCenter);//the edges' head
                    IVector3d v2 = inputPolygon.Vertices[(i + 1) % nNoOfPoints].Subtract(ptCenter);//the edges' tail

                    IVector3d vertInfoNorm = inputPolygon.VertexInfos[i].Normal;

                    // Sweep of the arc from its start vector to its end vector about the arc
                    // normal; zero means a full circle.
                    double angleMax = v1.GetAngleWithReference(v2, vertInfoNorm);

                    if (Utils.Equals(angleMax, 0))
                        angleMax = System.Math.PI * 2;

                    double dRadius = inputPolygon.VertexInfos[i].Radius;
                    double angle;
                    // The angle to the -x direction is the angle to +x shifted by half a turn.
                    // Each candidate is kept when it is non-zero and inside the sweep.
                    angle = (v1.GetAngleWithReference(axisX, vertInfoNorm) + System.Math.PI) % (2 * System.Math.PI);
                    if (!Utils.Equals(angle, 0) && angle + dAngularScanningStep < angleMax)
                    {
                        Extremes ex = new Extremes();
                        ex.dAngle = angle;
                        Utils.movePoint(ptCenter, axisX, -dRadius, out ex.ptExtreme);
                        extremePoints.Add(ex);
                    }
                    angle = v1.GetAngleWithReference(axisX, vertInfoNorm);
                    if (!Utils.Equals(angle, 0) && angle + dAngularScanningStep < angleMax)
                    {
                        Extremes ex = new Extremes();
                        ex.dAngle = angle;
                        Utils.movePoint(ptCenter, axisX, dRadius, out ex.ptExtreme);
                        extremePoints.Add(ex);
                    }
                    angle = (v1.GetAngleWithReference(axisY, vertInfoNorm) + System.Math.PI) % (2 * System.Math.PI);
                    if (!Utils.Equals(angle, 0) && angle + dAngularScanningStep < angleMax)
                    {
                        Extremes ex = new Extremes();
                        ex.dAngle = angle;
                        Utils.movePoint(ptCenter, axisY, -dRadius, out ex.ptExtreme);
                        extremePoints.Add(ex);
                    }
                    angle = v1.GetAngleWithReference(axisY, vertInfoNorm);
                    if (!Utils.Equals(angle, 0) && angle + dAngularScanningStep < angleMax)
                    {
                        Extremes ex = new Extremes();
                        ex.dAngle = angle;
                        Utils.movePoint(ptCenter, axisY, dRadius, out ex.ptExtreme);
                        extremePoints.Add(ex);
                    }

                    for (int j = 0; j < extremePoints.Count; j++)
                    {
                        // Extreme points are appended after all original vertices and carry the
                        // arc's vertex info.
                        pts.Add(extremePoints[j].ptExtreme);
                        nfo.Add(inputPolygon.VertexInfos[i]);
                    }
                }
            }

            bool bCatch = false;
            nNoOfPoints = pts.Count;
            VertData[] vertDataArray = new VertData[nNoOfPoints];

            // Straight edges with both ends at the same x are vertical and never bound a strip, so
            // they are marked used in advance: bUsedNext on the start point, and bUsedPrev on the
            // next point through bCatch. The closing edge from the last point to the first is
            // checked before the loop, so point 0 gets its flag.
            if (nfo[nNoOfPoints - 1].Type == eVertexInfoType.eVirtNone)
            {
                double dMirrorP = pts[nNoOfPoints - 1].x;
                double dMirrorN = pts[0].x;
                if (Utils.Equals(dMirrorP, dMirrorN))
                    bCatch = true;
            }

            for (int iP = 0; iP < nNoOfPoints; iP++)
            {
                VertData vd = new VertData();
                vd.pt = pts[iP];
                vd.nEdgeIndex = iP;
                vd.bUsedNext = false;
                if (bCatch == true)
                {
                    vd.bUsedPrev = true;
                    bCatch = false;
                }
                else
                    vd.bUsedPrev = false;
                if (nfo[iP].Type == eVertexInfoType.eVirtNone)
                {
                    double dMirrorP = pts[iP].x;
                    double dMirrorN = pts[(iP + 1) % nNoOfPoints].x;
                    if (Utils.Equals(dMirrorP, dMirrorN))
                    {
                        vd.bUsedNext = true;
                        bCatch = true;
                    }
                }
                vertDataArray[iP] = vd;
            }

            // VertDataComparer sets the sweep order; points with equal x are consumed together by
            // the inner loop.
            System.Array.Sort(vertDataArray, new VertDataComparer());

            List<Area> newHzAreas = new List<Area>();
            List<int> processedEdgeIndexes = new List<int>();
            // mirrorRefIncr repeats the body for every following point at the same x, advancing
            // iP, so one stop handles them all.
            for (int iP = 0; iP < nNoOfPoints; iP++)
            {
                bool mirrorRefIncr = true;

                Area ha = new Area();
                ha.edgesIndices = new List<int>();
                ha.dStart = vertDataArray[iP].pt.x;
                while (mirrorRefIncr == true)
                {
                    mirrorRefIncr = false;

                    int tempEdgeIndex = vertDataArray[iP].nEdgeIndex;

                    int sz = processedEdgeIndexes.Count;
                    // Scanning from the end, an open edge whose index equals this point's started
                    // here, and one whose successor index equals it ended here. Either is removed
                    // from the open list and marked used on this point.
                    for (int j = sz - 1; j >= 0; j--)
                    {
                        if (tempEdgeIndex == processedEdgeIndexes[j])
                        {
                            vertDataArray[iP].bUsedNext = true;
                            processedEdgeIndexes.RemoveAt(j);
                        }
                        else if (tempEdgeIndex == (processedEdgeIndexes[j] + 1) % nNoOfPoints)
                        {
                            vertDataArray[iP].bUsedPrev = true;
                            processedEdgeIndexes.RemoveAt(j);
                        }
                    }

                    // Edges on either side of the point that are not yet used are opened now.
                    if (!vertDataArray[iP].bUsedPrev)
                    {
                        int nPrevEdge = (tempEdgeIndex + nNoOfPoints - 1) % nNoOfPoints;
                        vertDataArray[iP].bUsedPrev = true;
                        processedEdgeIndexes.Add(nPrevEdge);
                    }
                    if (!vertDataArray[iP].bUsedNext)
                    {
                        int nCurrentEdge = tempEdgeIndex;
                        vertDataArray[iP].bUsedNext = true;
                        processedEdgeIndexes.Add(nCurrentEdge);
                    }
                    if ((iP + 1) < nNoOfPoints)
                    {
                        if (Utils.Equals(vertDataArray[(iP + 1) % nNoOfPoints].pt.x, vertDataArray[iP].pt.x))
                        {
                            mirrorRefIncr = true;
                            iP++;
                        }
                    }
                }

                // The strip opened at the previous stop ends at this stop's x.
                if (newHzAreas.Count != 0)
                {
                    Area tempArea = newHzAreas[newHzAreas.Count - 1];
                    tempArea.dEnd = ha.dStart;
                    newHzAreas[newHzAreas.Count - 1] = tempArea;
                }

                // For a 10 by 5 rectangle visited in x order, the stop at x = 0 opens the bottom
                // and top edges, giving one strip from 0 to 10 with those two edges. The stop at x
                // = 10 closes both and opens nothing.
                if (processedEdgeIndexes.Count != 0)
                {
                    for (int i = 0; i < processedEdgeIndexes.Count; i++)
                        ha.edgesIndices.Add(processedEdgeIndexes[i]);

                    newHzAreas.Add(ha);
                }
            }

            for (int iA = 0; iA < newHzAreas.Count; iA++)
            {
                getPolygonsFromArea(pts, nfo, newHzAreas[iA], tol, ref polygons);
            }

            // isPolygonValid returns true for pieces whose validity is not eOk, so RemoveAll drops
            // those.
            Predicate<IAugPolygon3d> myPredicate = isPolygonValid;
            polygons.RemoveAll(myPredicate);
        }

        /// <summary>
        /// True when the polygon is not eOk; SplitPolygon uses it as the removal predicate.
        /// </summary>
        public static bool isPolygonValid(IAugPolygon3d p)
        {
            if (p.Validity != ePolyValidity.eOk)
                return true;
            else
                return false;
        }
        /// <summary>
        /// New point at pt moved dist along the direction of vect, whatever vect's length: (1, 2,
        /// 0) with (0, 2, 0) and 3 gives (1, 5, 0). vect is left unchanged because a copy is
        /// normalised.
        /// </summary>
        public static void movePoint(IPoint3d pt, IVector3d vect, double dist, out IPoint3d ptRet)
        {
            IVector3d v = (IVector3d)new Vector3dClass();
            v.setFrom(vect);
            v.Normalize();
            v.Multiply(dist);
            double x0 = pt.x;
            double y0 = pt.y;
            double z0 = pt.z;
            double x1 = v.x;
            double y1 = v.y;
            double z1 = v.z;

            ptRet = (IPoint3d)new Point3dClass();
            ptRet.Create(x0 + x1, y0 + y1, z0 + z1);
        }

        /// <summary>
        /// Plastic modulus of a planar contour about a horizontal equal-area axis. First, a
        /// horizontal line started at the centroid's height is shifted for up to 200 rounds until
        /// the areas of pieces above and below the section centroid are within 0.1. If they then
        /// agree within Epsilon, the modulus is each side's area times its centre's distance,
        /// summed. Otherwise a rotated copy is split into strips and
        /// DistanceFromDatumLineToNeutralAxis computes the modulus.
        /// </summary>
        public static void GetPlasticModulus(IAugPolygon3d contour, out double dSectionPlasticModulus)
        {
            bool bSuccess = false;
            dSectionPlasticModulus = 0;

            if(!bSuccess)
            {
                IVector3d axisX = (IVector3d)new Vector3dClass();
                IVector3d axisY = (IVector3d)new Vector3dClass();
                axisX.Create(1, 0, 0);
                axisY.Create(0, 1, 0);



                // dSectionHeight holds the x span of the extents; the cutting line reaches one
                // unit beyond each side of it.
                double dSectionHeight = System.Math.Abs(contour.Extents.MinPoint.x - contour.Extents.MaxPoint.x);


                double dHz = 0;
                IPoint3d ptCenter = contour.GetGravityCenter(ref dHz);

                //get a line on the middle vertically of the extents


                IPoint3d ptMid = (IPoint3d)new Point3dClass();
                IVector3d vDiagonal = contour.Extents.MinPoint.Subtract(contour.Extents.MaxPoint);
                vDiagonal.Multiply(0.5);
                ptMid.setFrom(contour.Extents.MaxPoint);
                ptMid.Add(vDiagonal);

                IPlane spPlane = (IPlane)new planeClass();
                // The middle of the extents is moved to the centroid's height, so the first cut
                // passes through the centroid.
                spPlane.CreateFromPointAndNormal(ptCenter, axisY);

                ptMid.orthoProject(spPlane);

                IPoint3d ptFirst = (IPoint3d)new Point3dClass();
                IPoint3d ptSec = (IPoint3d)new Point3dClass();

                ptFirst.setFrom(ptMid);
                ptSec.setFrom(ptMid);

                ptFirst.x += dSectionHeight / 2 + 1;
                ptSec.x -= dSectionHeight / 2 + 1;


                IAugPolyline3d intersectPolyline = (IAugPolyline3d)new AugPolyline3dClass();
                intersectPolyline.AppendVertex(ptFirst);
                intersectPolyline.AppendVertex(ptSec);

                double dPlasticModulus1 = 0;
                double dPlasticModulus2 = 0;

                // GetGravityCenter returns each piece's area through its ref argument. Pieces
                // whose centre lies above the section centroid add to dPlasticModulus1, the rest
                // to dPlasticModulus2.
                IAugPolygonsArray dividedPolygons = contour.SeparateByPolyline(intersectPolyline, 0);

                for (int iPolys = 0; iPolys < dividedPolygons.Count; iPolys++)
                {
                    double dHeightTemp = 0;
                    IPoint3d ptDividedCenter = dividedPolygons[iPolys].GetGravityCenter(ref dHeightTemp);

                    if (ptDividedCenter.y > ptCenter.y)
                        dPlasticModulus1 += dHeightTemp;
                    else dPlasticModulus2 += dHeightTemp;
                }
                //compute plasticModulus

                if (!Equals(dPlasticModulus1, dPlasticModulus2))
                {
                    // At most 200 shifts; the loop also ends once the areas differ by less than
                    // 0.1.
                    int nExitCnt = 200;

                    while (!(System.Math.Abs(dPlasticModulus1 - dPlasticModulus2) < 0.1) && nExitCnt > 0)
                    {
                        nExitCnt--;
                        ILine3d intersectLine = (ILine3d)new Line3dClass();
                        intersectLine.CreateFromPoints(ptFirst, ptSec);
                        // The chord length of the line inside the contour is summed over sorted
                        // intersection pairs; no intersection ends the search.
                        IPoint3dArray intersectPoints = contour.IntersectWithCurve((ICurve3d)intersectLine);
                        Utils.SortPoints(ref intersectPoints, axisX);
                        double dLength = 0;
                        if (intersectPoints.Count == 0)
                            break;
                        else if (intersectPoints.Count == 2)
                            dLength += intersectPoints[0].DistanceTo(intersectPoints[1]);
                        else
                        {
                            for (int iPnts = 0; iPnts < intersectPoints.Count / 2; iPnts++)
                                dLength += intersectPoints[iPnts * 2].DistanceTo(intersectPoints[iPnts * 2 + 1]);
                        }
                        double dScale = 0;

                        // The line moves toward the larger side by that side's excess over half
                        // the total, divided by the chord length. Areas of 100 above and 140 below
                        // with a chord of 10 move it down by 2. While the trial point lies outside
                        // the contour's y range, the step is divided by 2, 3 and so on.
                        if (dPlasticModulus1 < dPlasticModulus2)
                        {
                            dScale = (dPlasticModulus2 - ((dPlasticModulus1 + dPlasticModulus2) / 2)) / dLength;
                            IPoint3d test = (IPoint3d)new Point3dClass();
                            test.setFrom(ptFirst);
                            test.y -= dScale;

                            double dMUcap = dScale;
                            // The divisor starts at 2 and is capped by the rounds still left in
                            // nExitCnt.
                            for (int cnt = 2; cnt < nExitCnt && (!Utils.DBLValueBetween(test.y, contour.Extents.MinPoint.y, contour.Extents.MaxPoint.y)); cnt++)
                            {
                                test.setFrom(ptFirst);
                                dMUcap = dScale / cnt;
                                test.y -= dMUcap;

                            }
                            ptFirst.y -= dMUcap;
                            ptSec.y -= dMUcap;

                        }
                        else
                        {
                            dScale = (dPlasticModulus1 - ((dPlasticModulus1 + dPlasticModulus2) / 2)) / dLength;
                            IPoint3d test = (IPoint3d)new Point3dClass();
                            test.setFrom(ptFirst);
                            test.y -= dScale;

                            double dMUcap = dScale;
                            for (int cnt = 2; cnt < nExitCnt && (!Utils.DBLValueBetween(test.y, contour.Extents.MinPoint.y, contour.Extents.MaxPoint.y)); cnt++)
                            {
                                test.setFrom(ptFirst);
                                dMUcap = dScale / cnt;
                                test.y += dMUcap;

                            }
                            ptFirst.y += dMUcap;
                            ptSec.y += dMUcap;

                        }
                        // The shifted line replaces the old one, and both sums are rebuilt from a
                        // fresh split.
                        intersectPolyline.Clear();
                        intersectPolyline.AppendVertex(ptFirst);
                        intersectPolyline.AppendVertex(ptSec);

                        dPlasticModulus1 = 0;
                        dPlasticModulus2 = 0;

                        dividedPolygons = contour.SeparateByPolyline(intersectPolyline, 0);

                        for (int iPolys = 0; iPolys < dividedPolygons.Count; iPolys++)
                        {
                            double dHeightTemp = 0;
                            IPoint3d ptDividedCenter = dividedPolygons[iPolys].GetGravityCenter(ref dHeightTemp);

                            if (ptDividedCenter.y > ptCenter.y)
                                dPlasticModulus1 += dHeightTemp;
                            else dPlasticModulus2 += dHeightTemp;
                        }

                    }
                }

                // A rectangle 10 wide and 20 tall splits at its centroid into two halves of area
                // 100, with centres 5 above and below, giving 100 * 5 + 100 * 5 = 1000.
                if (Equals(dPlasticModulus1, dPlasticModulus2))
                {
                    bSuccess = true;

                    // Pieces are grouped again by side so each group's combined centre can be
                    // found.
                    IAugPolygonsArray dividedPolygonsPos = (IAugPolygonsArray)new AugPolygonsArrayClass();
                    IAugPolygonsArray dividedPolygonsNeg = (IAugPolygonsArray)new AugPolygonsArrayClass();
                    IPoint3dArray dividedPolygonCenterPos = (IPoint3dArray)new Point3dArrayClass();
                    IPoint3dArray dividedPolygonCenterNeg = (IPoint3dArray)new Point3dArrayClass();
                    for (int i = 0; i < dividedPolygons.Count; i++)
                    {
                        double dDimension = 0;
                        IPoint3d ptDividedCenter = dividedPolygons[i].GetGravityCenter(ref dDimension);

                        if (ptDividedCenter.y > ptCenter.y)
                        {
                            dividedPolygonsPos.Add(dividedPolygons[i]);
                            dividedPolygonCenterPos.Add(ptDividedCenter);
                        }
                        else
                        {
                            dividedPolygonsNeg.Add(dividedPolygons[i]);
                            dividedPolygonCenterNeg.Add(ptDividedCenter);
                        }
                    }

                    IPoint3d posCenterOfGravity;
                    GetCombinedCenterOfGravity(dividedPolygonsPos, dividedPolygonCenterPos, out posCenterOfGravity);
                    IPoint3d negCenterOfGravity;
                    GetCombinedCenterOfGravity(dividedPolygonsNeg, dividedPolygonCenterNeg, out negCenterOfGravity);

                    IPlane neutralAxis = (IPlane)new planeClass();
                    // Projecting onto the plane through the centroid with normal X removes the x
                    // offset, leaving each group centre's vertical distance.
                    neutralAxis.CreateFromPointAndNormal(ptCenter, axisX);

                    posCenterOfGravity.orthoProject(neutralAxis);
                    negCenterOfGravity.orthoProject(neutralAxis);

                    dSectionPlasticModulus = (posCenterOfGravity.DistanceTo(ptCenter) * dPlasticModulus1) + (negCenterOfGravity.DistanceTo(ptCenter) * dPlasticModulus2);

                }

            }

            // Strip method, used when the equal-area line did not settle within Epsilon.
            if (!bSuccess)
            {
                ICS3d axisSys = (ICS3d)new CS3dClass();
                axisSys.RotateCSAroundZ(System.Math.PI / 2);
                IAugPolygon3d tempInitialPoly = (IAugPolygon3d)new AugPolygon3dClass();

                tempInitialPoly.setFrom(contour);
                // A copy is turned a quarter turn about Z and worked on; contour itself is not
                // transformed.
                tempInitialPoly.TransformBy(axisSys.Matrix3d);

                double dHZ = 0;
                IPoint3d ptCenter = tempInitialPoly.GetGravityCenter(ref dHZ);

                IPlane neutralAxis = (IPlane)new planeClass();
                neutralAxis.CreateFromPointAndNormal(ptCenter, axisSys.XAxis);


                List<IAugPolygon3d> processedPolygons;
                SplitPolygon(tempInitialPoly, Utils.Epsilon, out processedPolygons);
                List<PolygonData> HzAreasData = new List<PolygonData>();
                for (int i = 0; i < processedPolygons.Count; i++)
                {
                    // Strip heights are measured along the rotated Y axis, and each gravity centre
                    // is projected onto the plane through the centroid normal to the rotated X
                    // axis.
                    PolygonData tempAreaData = getPolygonInfo(processedPolygons[i], axisSys.YAxis);
                    tempAreaData.ptGravity.orthoProject(neutralAxis);
                    HzAreasData.Add(tempAreaData);
                }

                List<PolygonData> finalHzAreasData = new List<PolygonData>();
                // Strips whose projected centres share the same x within Epsilon are merged into
                // one entry. Its width is the sum of their widths and its height is the later
                // strip's.
                for (int i = 0; i < HzAreasData.Count; i++)
                {
                    PolygonData tempAreaData = HzAreasData[i];
                    bool getOut = false;
                    for (int j = 0; j < finalHzAreasData.Count; j++)
                    {
                        if (Equals(tempAreaData.ptGravity.x, finalHzAreasData[j].ptGravity.x))
                        {
                            getOut = true;
                            PolygonData updatedData = new PolygonData();
                            updatedData.dHeight = tempAreaData.dHeight;
                            updatedData.dWidth = tempAreaData.dWidth + finalHzAreasData[j].dWidth;
                            updatedData.ptGravity = tempAreaData.ptGravity;
                            finalHzAreasData[j] = updatedData;
                            break;
                        }
                    }
                    if (getOut == false)
                        finalHzAreasData.Add(HzAreasData[i]);
                }

                HzAreasData = finalHzAreasData;


                double totalLocalAxis;

                DistanceFromDatumLineToNeutralAxis(HzAreasData, out dSectionPlasticModulus, out totalLocalAxis);
            }

        }
        

        /// <summary>
        /// Area-weighted centre of several polygons, each with its given centre. No polygons give a
        /// newly created point, and one gives a copy of its centre. Areas 100 and 300 with centres
        /// at y 0 and 4 give a datum at 2 (the middle of the centres' extents). The weighted offset
        /// sum is 100 * -2 + 300 * 2 = 400, so the result is 2 + 400 / 400 = 3.
        /// </summary>
        public static void GetCombinedCenterOfGravity(IAugPolygonsArray polygons, IPoint3dArray ptsCenter, out IPoint3d ptCombined)
        {
            ptCombined = (IPoint3d)new Point3dClass();
            int nPolygonsNo = polygons.Count;

            if (nPolygonsNo < 1)
                return;

            if(nPolygonsNo == 1)
            {
                ptCombined.setFrom(ptsCenter[0]);
                return;
            }

            
            IVector3d normalsCondition = (IVector3d)new Vector3dClass();
            double dPolygonArea = 0;
            IExtents extents = (IExtents)new ExtentsClass();
            extents.ExtendByPoints(ptsCenter);
            
            IPoint3d datumPoint = (IPoint3d)new Point3dClass();
            IVector3d diag = extents.MinPoint.Subtract(extents.MaxPoint);
            diag.Multiply(0.5);
            datumPoint.setFrom(extents.MaxPoint);
            datumPoint.Add(diag);
            
            for (int i = 0; i < nPolygonsNo; i++)
            {                
                double dArea = polygons[i].Area;
                IVector3d diff = ptsCenter[i].Subtract(datumPoint);
                normalsCondition.x += dArea * diff.x;
                normalsCondition.y += dArea * diff.y;
                normalsCondition.z += dArea * diff.z;
                dPolygonArea += dArea;
            }

            ptCombined.x = datumPoint.x + normalsCondition.x / dPolygonArea;
            ptCombined.y = datumPoint.y + normalsCondition.y / dPolygonArea;
            ptCombined.z = datumPoint.z + normalsCondition.z / dPolygonArea;

        }

        /// <summary>
        /// Plastic modulus of strips stacked upward in list order, each with height, width and
        /// area. The strip where the running area reaches half the total holds the axis; it
        /// contributes w dt^2 / 2 + w (h - dt)^2 / 2, and every other strip contributes area times
        /// centre distance. A 10 by 2 strip of area 20 under a 2 by 10 strip of area 20 puts the
        /// axis at 2, giving 20 + 20 * 5 = 120. The list must not be empty.
        /// </summary>
        public static void DistanceFromDatumLineToNeutralAxis(List<PolygonData> polyDataInfos, out double dSectionPlasticModulus, out double distFromDatumLine)
        {
            dSectionPlasticModulus = 0;
            distFromDatumLine = 0;

            int nPolyDataSize = polyDataInfos.Count;

            //center of each component on the local axis
            double[] vertCenters = new double[nPolyDataSize];
            vertCenters[0] = polyDataInfos[0].dHeight / 2;
            // Strip centres stack: each is half the previous height plus the previous centre plus
            // half its own height.
            for (int k = 1; k < vertCenters.Length; k++)
                vertCenters[k] = polyDataInfos[k - 1].dHeight / 2 + vertCenters[k - 1] + polyDataInfos[k].dHeight / 2;

            double[] polyAreas = new double[nPolyDataSize];
            for (int k = 0; k < polyAreas.Length; k++)
                polyAreas[k] = polyDataInfos[k].Area;

            double[] dimHeightSum = new double[nPolyDataSize];
            dimHeightSum[0] = 0;
            for (int k = 1; k < dimHeightSum.Length; k++)
                dimHeightSum[k] = dimHeightSum[k - 1] + polyDataInfos[k - 1].dHeight;
            double[] polyAreasDimAreasSum = new double[nPolyDataSize];
            polyAreasDimAreasSum[0] = 0;
            for (int k = 1; k < polyAreasDimAreasSum.Length; k++)
                polyAreasDimAreasSum[k] = polyAreasDimAreasSum[k - 1] + polyAreas[k - 1];

            double totArea = 0;
            for (int k = 0; k < polyDataInfos.Count; k++)
                totArea += polyDataInfos[k].Area;
            
            double[] dt = new double[polyDataInfos.Count];
            // dt is the depth into strip k at which the area below reaches half the total.
            for (int k = 0; k < dt.Length; k++)
                dt[k] = (totArea / 2 - polyAreasDimAreasSum[k]) / polyDataInfos[k].dWidth;

            double localAxis = 0;
            double[] usePoly = new double[polyDataInfos.Count];
            for (int k = 0; k < usePoly.Length; k++)
            {
                // Only a strip with dt in (0, h] holds the axis; localAxis sums usePoly, which is
                // non-zero only for such a strip.
                if (dt[k] > 0 && dt[k] <= polyDataInfos[k].dHeight)
                    usePoly[k] = dimHeightSum[k] + dt[k];
                else usePoly[k] = 0;

                localAxis += usePoly[k];
            }

            double[] disLocal = new double[polyDataInfos.Count];
            for (int k = 0; k < disLocal.Length; k++)
            {
                // Strips without the axis use their centre's distance to localAxis; the axis strip
                // gets MaxValue here but uses its own formula below.
                if (usePoly[k] == 0)
                    disLocal[k] = localAxis - vertCenters[k];
                else disLocal[k] = double.MaxValue;
            }

            double[] polyPlast = new double[polyDataInfos.Count];
            for (int k = 0; k < polyPlast.Length; k++)
            {
                if (usePoly[k] == 0)
                    polyPlast[k] = System.Math.Abs(disLocal[k]) * polyAreas[k];
                else
                    polyPlast[k] = polyDataInfos[k].dWidth * System.Math.Pow(dt[k], 2) / 2 + polyDataInfos[k].dWidth * System.Math.Pow(polyDataInfos[k].dHeight - dt[k], 2) / 2;

                dSectionPlasticModulus += polyPlast[k];
            }

            distFromDatumLine = localAxis;
        }

        /// <summary>
        /// Inclusive range test that expects val1 as the lower bound: (5, 0, 10) is true and (5,
        /// 10, 0) is false.
        /// </summary>
        public static bool DBLValueBetween(double val, double val1, double val2)
        {
            if (val1 <= val && val <= val2)
                return true;
            else return false;
        }

        /// <summary>
        /// Returns false when the target cope point lies above the secondary beam's top, along
        /// vTopDir, by more than the main flange thickness; otherwise true. Option 0 targets the
        /// main top. Option 1, by nDepthOption 0 to 3, lowers the main top by the depth or by depth
        /// plus flange thickness, or lowers the secondary top by the depth or by the
        /// FitDistFlangeSide default. Any other nCopeOption returns false. With a flange of 10, a
        /// target 15 above gives false.
        /// </summary>
        public static bool autoCopeDoSomething(IStraightBeam mainBeam, IStraightBeam secBeam, IVector3d vTopDir, int nCopeOption, int nDepthOption, double dCopeDepth)
        {
            bool retVal = true;
            ICS3d csPlate = null;
            ICS3d csSec2 = null;
            eBeamEnd eEnd1 = default(eBeamEnd), eEnd2 = default(eBeamEnd);
            secBeam.getCutOuterCS(false, (IBeam)mainBeam, ref csPlate, ref csSec2, ref eEnd1, ref eEnd2, true);

            IPlane planeA = (IPlane)new planeClass();
            IPlane planeMu1 = (IPlane)new planeClass();

            planeA.CreateFromPointAndNormal(csPlate.Origin, csPlate.ZAxis);
            planeMu1.CreateFromPointAndNormal(mainBeam.PhysicalCSMid.Origin, mainBeam.PhysicalCSMid.XAxis);

            bool mainBeamRotated;
            // Each beam is tested against the other; the flag decides whether getBeamTop falls
            // back on half the height or half the width.
            isMainBeamRotated(mainBeam, secBeam, out mainBeamRotated, true);

            bool secBeamRotated;
            isMainBeamRotated(secBeam, mainBeam, out secBeamRotated, true);

            IPoint3d topMu, topMu2;
            getBeamTop(mainBeam, vTopDir, mainBeamRotated, out topMu);
            getBeamTop(secBeam, vTopDir, secBeamRotated, out topMu2);

            topMu.orthoProject(planeMu1);
            topMu.orthoProject(planeA);
            topMu2.orthoProject(planeMu1);
            topMu2.orthoProject(planeA);

            IPoint3d pt = (IPoint3d)new Point3dClass();
            switch (nCopeOption)
            {
                case 0:
                    pt.setFrom(topMu);
                    break;
                case 1:
                    switch (nDepthOption)
                    {
                        case 0:
                            Utils.movePoint(topMu, vTopDir, -dCopeDepth, out pt);
                            break;
                        case 1:
                            Utils.movePoint(topMu, vTopDir, -dCopeDepth - mainBeam.getProfType().getGeometricalData(eProfCommonData.eProfTf), out pt);
                            break;
                        case 2:
                            Utils.movePoint(topMu2, vTopDir, -dCopeDepth, out pt);
                            break;
                        case 3:
                        {
                            double dFitDist = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(203, "FitDistFlangeSide");
                            Utils.movePoint(topMu2, vTopDir, -dFitDist, out pt);
                        }
                            break;
                    }
                    break;
                default:
                    return false;
            }

            // vDist runs from the secondary top to the target point.
            IVector3d vDist = pt.Subtract(topMu2);

            if (vDist.IsCodirectionalWithTol(vTopDir, Utils.Epsilon) && !Utils.Equals(vDist.Length, 0))
            {                
                double dTf = mainBeam.getProfType().getGeometricalData(eProfCommonData.eProfTf);
                if (dTf < vDist.Length)
                    retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Top point of the beam along vTopDir. The line through the mid origin along vTopDir is
        /// intersected with the full-profile body. With two or more hits, the first after
        /// SortPoints is used. Otherwise the mid origin is moved by half the profile height for a
        /// rotated beam, or half its width.
        /// </summary>
        public static void getBeamTop(IStraightBeam mainBeam, IVector3d vTopDir, bool beamIsRotated, out IPoint3d ptTop)
        {
            IPoint3dArray topMu;

            try
            {
                IAstModeler mainModeler = mainBeam.getAstModeler(eBodyContext.eBodyContext_FullBeamProfile);
                ILine3d line = (ILine3d)new Line3dClass();
                line.CreateFromVectorAndPoint(mainBeam.PhysicalCSMid.Origin, vTopDir);
                topMu = mainModeler.intersectWithLine(line);
            }
            catch (Exception)
            {
                // Fallback when the body query throws: the line runs from the outline's first
                // vertex along vTopDir flattened onto the outline's plane, in the profile's own
                // coordinates.
                IAugPolygon3d beamContour = mainBeam.getProfType().getOuterAugPolygon(true, Utils.Epsilon, false, false);
                IPlane plane = (IPlane)new planeClass(); 
                plane.CreateFromPointAndNormal(beamContour.Vertices[0], beamContour.Normal());
                IVector3d orthoVectorOnPlane = (IVector3d)new Vector3dClass();
                orthoVectorOnPlane.setFrom(vTopDir);
                orthoVectorOnPlane.Project(plane);
                ILine3d line = (ILine3d)new Line3dClass();
                line.CreateFromVectorAndPoint(beamContour.Vertices[0], orthoVectorOnPlane);


                topMu = beamContour.IntersectWithCurve((ICurve3d)line);
            }

            ptTop = (IPoint3d)new Point3dClass();
            if (topMu.Count >= 2)
            {   //top of profile
                Utils.SortPoints(ref topMu, vTopDir);
                ptTop.setFrom(topMu[0]);
            }
            else
            {
                //top of the flange
                double h = mainBeam.getProfType().getGeometricalData(eProfCommonData.eProfH);
                double b = mainBeam.getProfType().getGeometricalData(eProfCommonData.eProfB);

                if (beamIsRotated)
                    Utils.movePoint(mainBeam.PhysicalCSMid.Origin, vTopDir, h / 2, out ptTop);
                else Utils.movePoint(mainBeam.PhysicalCSMid.Origin, vTopDir, b / 2, out ptTop);
            }
            
        }

        /// <summary>
        /// Profile outline placed at the beam's CS at point, or at mid when point is null.
        /// </summary>
        public static IAugPolygon3d getBeamContourAtPoint(IStraightBeam beam, IPoint3d point)
        {
            ICS3d csTalon;
            if (point == null)
                csTalon = beam.PhysicalCSMid;
            else
                csTalon = beam.getCSAtPoint(point);

            // The outline goes from profile coordinates to system coordinates, then to model space
            // by the chosen CS.
            IAugPolygon3d beamContour = beam.getProfType().getOuterAugPolygon(false, 0.0001, false, false);
            beamContour.TransformBy(beam.getMatSysAsXY2Sys());
            beamContour.TransformBy(csTalon.Matrix3d);

            return beamContour;
        }

        /// <summary>
        /// Of two points, returns the one with the smaller get_DistanceTo from the plane; ties
        /// return p2.
        /// </summary>
        public static void getClosestPointToPlane(IPlane spPlane, IPoint3d p1, IPoint3d p2, out IPoint3d ptRet)
        {
            double d1 = 0;
            double d2 = 0;
            d1 = spPlane.get_DistanceTo(p1);
            d2 = spPlane.get_DistanceTo(p2);
            ptRet = (IPoint3d)new Point3dClass();
            if (d1 < d2)
                ptRet.setFrom(p1);
            else
                ptRet.setFrom(p2);
        }
        /// <summary>
        /// Of two points, returns the one nearer ptInput; ties return p2.
        /// </summary>
        public static void getClosestPointTo(IPoint3d ptInput, IPoint3d p1, IPoint3d p2, out IPoint3d ptRet)
        {
            double d1 = 0;
            double d2 = 0;
            d1 = ptInput.DistanceTo(p1);
            d2 = ptInput.DistanceTo(p2);
            ptRet = (IPoint3d)new Point3dClass();
            if (d1 < d2)
                ptRet.setFrom(p1);
            else
                ptRet.setFrom(p2);
        }

        /// <summary>
        /// Moves a point 100 along v1 and asks getHighestPt which of it and the start lies further
        /// along v2. When the moved point wins, the dot product of v1 and v2 is positive, the
        /// distance is 0 and false is returned. A zero or negative dot product returns true. So v1
        /// = v2 = (1, 0, 0) gives false, and (1, 0, 0) with (-1, 0, 0) gives true.
        /// </summary>
        public static bool vectHaveSameDirection(IVector3d v1, IVector3d v2)
        {
            IPoint3d origin = (IPoint3d)new Point3dClass();
            IPoint3d ptDist = (IPoint3d)new Point3dClass();
            movePoint(origin, v1, 100, out ptDist);

            IPoint3d ptMax;

            getHighestPt(origin, ptDist, v2, out ptMax);
            double d1 = ptMax.DistanceTo(ptDist);

            if (Utils.Equals(d1, 0))
                return false;
            else
                return true;
        }

        /// <summary>
        /// Casts to IStraightBeam and compares the internal section class with strClass using
        /// ordinal, case-sensitive string equality.
        /// </summary>
        public static bool checkBeamClassName(IAstObject inputObject, string strClass)
        {
            string sectionClassInternal, sectionClassUserDescr, sectionClassEnglishDescr;
            ((IStraightBeam)inputObject).getProfType().getSectionClass(out sectionClassUserDescr, out sectionClassEnglishDescr, out sectionClassInternal);
            return sectionClassInternal.Equals(strClass);
        }

        /// <summary>
        /// Points count as equal when their Euclidean distance is strictly below dTolerance.
        /// </summary>
        public static bool pointsAreEqual(IPoint3d p1, IPoint3d p2, double dTolerance)
        {
            double norm = System.Math.Sqrt((p2.x - p1.x) * (p2.x - p1.x) + (p2.y - p1.y) * (p2.y - p1.y) + (p2.z - p1.z) * (p2.z - p1.z));
            if (norm < dTolerance)
                return true;
            else 
                return false;
        }

        /// <summary>
        /// Friction class 0 to 3 gives 0.5, 0.4, 0.3 or 0.2; any other class gives 0.
        /// </summary>
        public static double getFrictionCoefficient(int nFrictionClass)
        {
            double dfFrictionCoef = 0;
            switch (nFrictionClass)
            {
                case 0:
                    {
                        dfFrictionCoef = 0.5;
                        break;
                    }
                case 1:
                    {
                        dfFrictionCoef = 0.4;
                        break;
                    }
                case 2:
                    {
                        dfFrictionCoef = 0.3;
                        break;
                    }
                case 3:
                    {
                        dfFrictionCoef = 0.2;
                        break;
                    }
            }
            return dfFrictionCoef;
        }

        /// <summary>
        /// Linear search using pointsAreEqual at Epsilon; stops at the first match.
        /// </summary>
        public static bool Contains(IPoint3dArray ptsArray, IPoint3d pt)
        {
            bool bRetVal = false;

            for (int i = 0; i < ptsArray.Count; i++)
                if (Utils.pointsAreEqual(ptsArray[i], pt, Utils.Epsilon))
                {
                    bRetVal = true;
                    break;
                }

            return bRetVal;
        }

        /// <summary>
        /// Bent beams always report 2; other beams read the profile's top stiffener count.
        /// </summary>
        public static void GetNumberOfStiffeners(IBeam mainBeam, out int noStiffeners)
        {
            if (!mainBeam.IsKindOf(eClassType.eKBentBeam))
                noStiffeners = mainBeam.getProfType().getNumberOfStiffeners(eProfStiffenerType.eProfTopStiff);
            else
            {
                noStiffeners = 2;
            }
        }

        /// <summary>
        /// Rounds the plate width down to a multiple of the StiffenerFlangeIncrI default when it
        /// exceeds that step: 137 with a step of 10 becomes 130, while 8 stays 8.
        /// </summary>
        public static void RecalculateStiffenerWidth(ref double dPlateWidth)
        {
            double dFlangeStiffenerIncr = getDefaultDouble(0, "StiffenerFlangeIncrI");

            if (dPlateWidth > dFlangeStiffenerIncr)
            {
                int nTemp = (int)(dPlateWidth / dFlangeStiffenerIncr);
                dPlateWidth = ((double)(nTemp)) * dFlangeStiffenerIncr;
            }
        }

        /// <summary>
        /// Index into nine concrete class names; ids above 8 return an empty string and a negative
        /// id throws.
        /// </summary>
        public static string getConcreteClass(int nClassID)
        {
            string[] sArray = {"C12/15", "C16/20", "C20/25", "C25/30", "C30/37", "C35/45", "C40/50", "C45/55",  "C50/60"};
            if (nClassID > sArray.Length - 1)
                return "";
            return sArray[nClassID];
        }

        /// <summary>
        /// Splits a stored default into class and section with splitBeamsInternalName; a value
        /// without the separator gives two empty strings.
        /// </summary>
        public static void getDefaultProfile(int nID, string sSection, out string sectionClass, out string sectionSize)
        {
            splitBeamsInternalName(DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(nID, sSection), out sectionClass, out sectionSize);
        }
        
        /// <summary>
        /// Thin wrappers over the settings defaults, keyed by settings id and value name.
        /// </summary>
        public static double getDefaultDouble(int nID, string str)
        {
            return (double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(nID, str);
        }

        public static string getDefaultString(int nID, string str)
        {
            return DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(nID, str);
        }

        /// <summary>
        /// Settings id 402 stores the bolt standard under Standard and all other ids under Norm;
        /// the diameter and material names are the same for every id.
        /// </summary>
        public static void getBoltProperties(int nID, out double dDiameter, out string sStandard, out string sMaterial)
        {
            dDiameter = (double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(nID, "Diameter");
            if(nID == 402)
                sStandard = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(nID, "Standard");
            else
                sStandard = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(nID, "Norm");
            sMaterial = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(nID, "Material");
        }
        /// <summary>
        /// Plate thickness default from settings id 300.
        /// </summary>
        public static double getDefaultPlateThickness()
        {
            double dfThickness = 0;
            dfThickness = (double)DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble(300, "Thickness");
            return dfThickness;
        }

        /// <summary>
        /// Height of the secondary beam measured on the cut plate plane, starting from the profile
        /// height. The line through the mid origin along the beam's Z axis is intersected with its
        /// full-profile body. With two or more hits, the outermost pair, moved along the beam axis
        /// onto the cut plane, gives the height.
        /// </summary>
        public static double getSecBeamHeightAtShortening(IStraightBeam mainBeam, IStraightBeam secBeam)
        {
            double t1 = secBeam.getProfType().getGeometricalData(eProfCommonData.eProfH);
            double t3 = secBeam.getProfType().getGeometricalData(eProfCommonData.eProfTf);
            ICS3d tCS = null, tCS2 = null;
            eBeamEnd tEnd1 = default(eBeamEnd), tEnd2 = default(eBeamEnd);
            secBeam.getCutOuterCS(false, (IBeam)mainBeam, ref tCS, ref tCS2, ref tEnd1, ref tEnd2, true);
            
            try
            {
                IAstModeler modelSecBResised = secBeam.getAstModeler(eBodyContext.eBodyContext_FullBeamProfile);

                IPlane planeSecMainEx = (IPlane)new planeClass();
                planeSecMainEx.CreateFromPointAndNormal(tCS.Origin, tCS.ZAxis);

                ILine3d line = (ILine3d)new Line3dClass();
                line.CreateFromVectorAndPoint(secBeam.PhysicalCSMid.Origin, secBeam.PhysicalCSMid.ZAxis);
                IPoint3dArray points = modelSecBResised.intersectWithLine(line);

                if (points.Count > 1)
                {
                    Utils.SortPoints(ref points, secBeam.PhysicalCSMid.ZAxis);
                    IPoint3d kEm = (IPoint3d)new Point3dClass();
                    IPoint3d kEk = (IPoint3d)new Point3dClass();

                    kEm.setFrom(points[0]);
                    kEk.setFrom(points[points.Count - 1]);

                    kEm.Project(planeSecMainEx, secBeam.PhysicalCSMid.XAxis);
                    kEk.Project(planeSecMainEx, secBeam.PhysicalCSMid.XAxis);
                    
                    t1 = kEm.DistanceTo(kEk);

                    if (points.Count > 2)
                    {
                        double testDkpp = double.MaxValue;
                        double testDkk = double.MaxValue;

                        IPoint3d pTestDkpp = (IPoint3d)new Point3dClass();
                        IPoint3d pTestDkk = (IPoint3d)new Point3dClass();

                        pTestDkpp.setFrom(points[1]);
                        pTestDkpp.Project(planeSecMainEx, secBeam.PhysicalCSMid.XAxis);

                        testDkpp = kEm.DistanceTo(pTestDkpp);

                        if (points.Count > 3)
                        {
                            pTestDkk.setFrom(points[2]);
                            pTestDkk.Project(planeSecMainEx, secBeam.PhysicalCSMid.XAxis);

                            testDkk = pTestDkk.DistanceTo(kEk);
                        }
                        t3 = System.Math.Min(testDkpp, testDkk);
                    }
                }
            }
            catch (Exception)
            {
                IPlane planeOfProjection = (IPlane)new planeClass();
                planeOfProjection.CreateFromPointAndNormal(tCS.Origin, tCS.ZAxis);

                IVector3d temp = secBeam.PhysicalCSMid.XAxis;
                temp.Project(planeOfProjection);

                // Fallback when the body query throws: the profile height is divided by the sine
                // of the angle between the beam axis and its projection onto the cut plane, so a
                // sine of 0.5 turns 300 into 600.
                double sinAngle = System.Math.Sin(temp.GetAngle(secBeam.PhysicalCSMid.XAxis));

                if (sinAngle > Utils.Epsilon)
                {
                    t1 /= sinAngle;
                    t3 /= sinAngle;
                }
            }

            return t1;
        }

      

        /// <summary>
        /// Point at fraction of the way from p2 toward p1: 0 gives p2 and 1 gives p1. With p1 at
        /// (10, 0, 0), p2 at the origin and 0.25, the result is (2.5, 0, 0).
        /// </summary>
        public static void getRelaPoint(IPoint3d p1, IPoint3d p2, double fraction, out IPoint3d retPt)
        {
            IVector3d vAx1 = p1.Subtract(p2);

            vAx1.Multiply(fraction);
            retPt = (IPoint3d)new Point3dClass();
            retPt.setFrom(p2);
            retPt.Add(vAx1);
        }

        /// <summary>
        /// Replaces the polygon with the rectangle of its extents. The corners are min, max moved
        /// onto the plane through min with normal xAxis, max, and max moved onto the plane through
        /// min with normal yAxis. With global axes and extents (0,0) to (10,5), the corners are
        /// (0,0), (0,5), (10,5) and (10,0).
        /// </summary>
        public static void getHullPoly(ref IAugPolygon3d polygon, IVector3d xAxis, IVector3d yAxis)
        {
            IPlane pX2 = (IPlane)new planeClass();
            IPlane pY4 = (IPlane)new planeClass();

            pX2.CreateFromPointAndNormal(polygon.Extents.MinPoint, xAxis);
            pY4.CreateFromPointAndNormal(polygon.Extents.MinPoint, yAxis);

            IPoint3d p2 = polygon.Extents.MaxPoint;
            IPoint3d p4 = polygon.Extents.MaxPoint;
            p2.orthoProject(pX2);
            p4.orthoProject(pY4);

            IAugPolygon3d out_obb = (IAugPolygon3d)new AugPolygon3dClass();
            out_obb.AppendVertex(polygon.Extents.MinPoint);
            out_obb.AppendVertex(p2);
            out_obb.AppendVertex(polygon.Extents.MaxPoint);
            out_obb.AppendVertex(p4);
            out_obb.Reinitialize(true);

            polygon.setFrom(out_obb);
        }

        /// <summary>
        /// Builds a custom numeric format: Format("00", 7) uses {0:000} and gives 007.
        /// </summary>
        public static string Format(string format, int n)
        {
            return String.Format("{0:" + format + "0}", n);
        }

        /// <summary>
        /// Reads profile dimension kData from the object's profile, accessed through IStraightBeam.
        /// </summary>
        public static double getGeometricalData(IAstObject inputObject, eProfCommonData kData)
        {
            double geometricalData = 0;

            if (inputObject.IsKindOf(eClassType.eKBentBeam))
                geometricalData = ((IStraightBeam)inputObject).getProfType().getGeometricalData(kData);
            else
                geometricalData = ((IStraightBeam)inputObject).getProfType().getGeometricalData(kData);

            return geometricalData;
        }
    }
}
