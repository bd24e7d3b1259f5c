/*
 * WeldInfo holds the data of one weld group: seam count, thickness, effective, minimum and maximum
 * length, the connected objects' materials, and centroid and inertia values. One constructor takes
 * the lengths directly. Another derives them from a beam profile: ComputeWeldLengths builds a list
 * of segment lengths for the section type, and the static helpers reduce each segment by twice the
 * weld thickness. The other static helpers compute the centroid offsets of a three-strip weld and
 * the section modulus of two parallel weld strips. They build the strips as polygons and use their
 * areas and moments of inertia.
 */
using System;
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace EC3JointDesign {
    class WeldInfo {
        private int m_nNoSeams;
        private double m_dThickness;
        private double m_dMinimumLength;
        private double m_dMaximumLength;
        private double m_dEffectiveLength;
        /// <summary>
        /// Stored as given, never copied, so the caller's array and this field are the same object.
        /// </summary>
        Material[] m_ConnObjMaterial;

        // to summurize the welding bars
        private double m_dCx;
        private double m_dCy;
        private double m_dEccentricityOffset;

        private double m_dIx;
        private double m_dIy;


        // to name the weld
        private string m_sName;

        /// <summary>
        /// Defaults to one seam with all sizes zero and an empty material array rather than null.
        /// </summary>
        public WeldInfo() {
            m_nNoSeams = 1;
            m_dThickness = 0.0;
            m_dMinimumLength = 0.0;
            m_dMaximumLength = 0.0;
            m_dEffectiveLength = 0.0;
            m_dEccentricityOffset = 0.0;
            m_dCx = 0.0;
            m_dCy = 0.0;
            m_dIx = 0.0;
            m_dIy = 0.0;
            m_ConnObjMaterial = new Material[0];
        }

        /// <summary>
        /// The centroid, inertia and eccentricity fields are not set here and keep their default of
        /// zero.
        /// </summary>
        public WeldInfo(int _NoSeams, double _WeldThickness, double _EfectiveLength, double _MinimumLength, double _MaximumLength, params Material[] _ConnObjMaterial) {
            m_nNoSeams = _NoSeams;
            m_dThickness = _WeldThickness;
            m_dEffectiveLength = _EfectiveLength;
            m_dMinimumLength = _MinimumLength;
            m_dMaximumLength = _MaximumLength;
            m_ConnObjMaterial = _ConnObjMaterial;
        }

        /// <summary>
        /// The three lengths come from the beam's profile; for a section type other than I, U or C
        /// they all stay zero.
        /// </summary>
        public WeldInfo(int _NoSeams, double _WeldThickness, IBeam beam, Material[] _ConnObjMaterial, eBeamEffectiveLength _EffType) {
            m_nNoSeams = _NoSeams;
            m_dThickness = _WeldThickness;
            ComputeWeldLengths(beam, _WeldThickness, out m_dEffectiveLength, out m_dMinimumLength, out m_dMaximumLength, _EffType);
            m_dEccentricityOffset = 0.0;
            m_dCx = 0.0;
            m_dCy = 0.0;
            m_dIx = 0.0;
            m_dIy = 0.0;
            m_ConnObjMaterial = _ConnObjMaterial;
        }

        public int NoSeams {
            get { return m_nNoSeams; }
            set { m_nNoSeams = value; }
        }

        public double Thickness {
            get { return m_dThickness; }
            set { m_dThickness = value; }
        }

        public double MinimumLength {
            get { return m_dMinimumLength; }
            set { m_dMinimumLength = value; }
        }

        public double MaximumLength {
            get { return m_dMaximumLength; }
            set { m_dMaximumLength = value; }
        }

        public double EffectiveLength {
            get { return m_dEffectiveLength; }
            set { m_dEffectiveLength = value; }
        }

        public double EccentricityOffset {
            get { return m_dEccentricityOffset; }
            set { m_dEccentricityOffset = value; }
        }

        public double Ix {
            get { return m_dIx; }
            set { m_dIx = value; }
        }

        public double Iy {
            get { return m_dIy; }
            set { m_dIy = value; }
        }

        public double Cx {
            get { return m_dCx; }
            set { m_dCx = value; }
        }

        public double Cy {
            get { return m_dCy; }
            set { m_dCy = value; }
        }

        public Material[] ConnObjMaterial {
            get { return m_ConnObjMaterial; }
            set { m_ConnObjMaterial = value; }
        }

        public string Name {
            get { return m_sName; }
            set { m_sName = value; }
        }

        /// <summary>
        /// Finds the centroid of three strips of equal thickness: top and bottom strips lying along
        /// x, and a right strip of height dWeldLengthRight. Each strip's area times its centre
        /// coordinate is summed and divided by the total area dSum3. Example with top 100, bottom
        /// 100, right 200 and thickness 5: dSum3 = 2000, dSum = 52500 / 2000 = 26.25, so dCx =
        /// 26.25 - 100 = -73.75. dSum2 = 200000 / 2000 = 100, so dCy = 200 - 100 = 100. A zero
        /// thickness or all-zero lengths give 0/0, which is NaN.
        /// </summary>
        public static void ComponentOfRadialDistance(double dWeldLengthTop, double dWeldLengthBottom, double dWeldLengthRight, 
            double dWeldThickness, out double dCx, out double dCy) {
            dCx = 0.0;
            dCy = 0.0;

            double dSum = 0;
            double dSum2 = 0;
            double dSum3 = dWeldLengthTop + dWeldLengthBottom + dWeldLengthRight;
            dSum3 *= dWeldThickness;

            dSum = Math.Pow(dWeldLengthTop, 2) * dWeldThickness / 2 + Math.Pow(dWeldLengthBottom, 2) * dWeldThickness / 2 + dWeldLengthRight * dWeldThickness * dWeldThickness / 2;
            dSum /= dSum3;

            // The top strip's centre is at dWeldLengthRight + t/2, the bottom strip's centre at
            // -t/2, and the right strip's centre at half its length.
            dSum2 = dWeldLengthTop * dWeldThickness * (dWeldLengthRight + dWeldThickness / 2) - dWeldLengthBottom * dWeldThickness * dWeldThickness / 2 + dWeldLengthRight *
            dWeldThickness * dWeldLengthRight / 2;
            dSum2 /= dSum3;

            dCy = dWeldLengthRight - dSum2;
            dCx = dSum - dWeldLengthTop;
        }

        /// <summary>
        /// Returns the summed inertia of two weld strips divided by the largest distance to their
        /// combined centroid. The moment about the flange-parallel direction uses Ix and the other
        /// uses Iy. Each strip adds its own inertia plus its area times the square of its distance
        /// to the combined centroid, less half the thickness. Example with front welds, length 100,
        /// height 200 and thickness 5: the strips start at y = 0 and y = -210, and the centroid is
        /// at -105. Each strip then adds 500 × 102.5², and the sum is divided by 105.
        /// </summary>
        public static double GetWeldingAssemblySectionModulus(IVector3d xAxis, IVector3d yAxis, double dWeldLength, double height, double weldThickness, bool bFrontWelds, eLoadDirection loadDir) {
            // the drawing point for essentialy the weld configuration is the center of gravity of the welds
            // the distances are based on this referential 
            // from this point draw the rectangle in plane 1
            IPoint3d pt0 = new Point3dClass();
            pt0.Create(0, 0, 0);
            IPoint3d pt1;
            Utils.movePoint(pt0, xAxis, -dWeldLength, out pt1);
            IPoint3d pt2;
            Utils.movePoint(pt1, yAxis, -weldThickness, out pt2);
            IPoint3d pt3;
            Utils.movePoint(pt2, xAxis, dWeldLength, out pt3);
            IPoint3d pt6;
            // The second strip starts height below the far edge of the first, so height is the
            // clear gap between the two strips.
            Utils.movePoint(pt3, yAxis, -height, out pt6);

            // from this point draw the rectangle in plane 2
            IPoint3d pt4;
            Utils.movePoint(pt6, yAxis, -weldThickness, out pt4);
            IPoint3d pt5;
            Utils.movePoint(pt4, xAxis, -dWeldLength, out pt5);
            IPoint3d pt7;
            Utils.movePoint(pt5, yAxis, weldThickness, out pt7);

            IAugPolygon3d poly1 = new AugPolygon3dClass();
            IAugPolygon3d poly2 = new AugPolygon3dClass();
            poly1.AppendVertex(pt0);
            poly1.AppendVertex(pt1);
            poly1.AppendVertex(pt2);
            poly1.AppendVertex(pt3);
            poly2.AppendVertex(pt4); poly2.AppendVertex(pt5); poly2.AppendVertex(pt7); poly2.AppendVertex(pt6);

            // 2. General COmputation
            // ======================
            IAugPolygonsArray polys = new AugPolygonsArrayClass();
            polys.Add(poly1);
            polys.Add(poly2);

            IPoint3d meanCOG = (IPoint3d)null; // the global COG of the poly1 & poly2 (combined)
            IPoint3dArray delegCOGsLocal = new Point3dArrayClass();
            double[] Ixs_local = new double[2], Iys_local = new double[2];
            double[] As_local = new double[2];
            for (int i = 0; i < polys.Count; i++) {
                // get the local individual moments of inertia and the delegated COGs
                polys[i].GetMomentsOfInertia(ref Ixs_local[i], ref Iys_local[i], ref As_local[i], ref meanCOG);
                delegCOGsLocal.Add(meanCOG);
            }

            // determine the combined lever arm of the welds group
            Utils.GetCombinedCenterOfGravity(polys, delegCOGsLocal, out meanCOG);

            double Wyy_min = 0;
            double dmax = 0, dist = 0;

            for (int i = 0; i < polys.Count; i++) {
                // For front welds the lever arm is the distance from the plane through each
                // strip's first vertex, with normal yAxis, to the group centroid. Otherwise no
                // transfer term is added, and the divisor is half the weld length.
                if (bFrontWelds) {
                    IPlane xPlane = new planeClass();
                    xPlane.CreateFromPointAndNormal(polys[i].Vertices[0], yAxis);
                    dist = xPlane.get_DistanceTo(meanCOG);
                    dmax = Math.Max(dist, dmax);
                } else {
                    dist = 0.0;
                    dmax = Math.Max(dWeldLength / 2, dmax);
                }

                Wyy_min += (loadDir == eLoadDirection.kParallelWithFlange ? Ixs_local[i] : Iys_local[i]) +
                    polys[i].Area * Math.Pow(dist - weldThickness / 2, 2);
            }
            Wyy_min /= dmax;
            return Wyy_min;
        }

        /// <summary>
        /// Returns effective length as sum of all arguments, decreased for 2 * weldThickness 
        /// (to obtain net lenght from computed length)
        /// .
        /// </summary>
        /// <returns>The sum of all segments, decreased for 2*WeldThickness.</returns>
        /// <param name="weldLength">Length of all weld segments.</param>
        /// <param name="weldThickness">Weld thickness.</param>
        public static double getEfectiveWeldLength(List<double> weldLength, double weldThickness) {
            double dLength = 0.0;
            if (weldLength.Count > 0) {
                dLength = 0;
                for (int i = 0; i < weldLength.Count; i++) {
                    dLength += weldLength[i] - 2 * weldThickness;
                }
            }
            return dLength;
        }

        /// <summary>
        /// List.Sort reorders the caller's list in place; the result is the first element after
        /// sorting, less twice the thickness, or 0 for an empty list.
        /// </summary>
        public static double getMinimumWeldLength(List<double> weldLength, double weldThickness) {
            if (weldLength.Count != 0) {
                weldLength.Sort(new DoubleComparer(eSortType.kAscending));
                return weldLength[0] - 2 * weldThickness;
            } else
                return 0.0;
        }

        /// <summary>
        /// Same as the minimum helper, but sorted the other way; the caller's list is reordered
        /// here as well.
        /// </summary>
        public static double getMaximumWeldLength(List<double> weldLength, double weldThickness) {
            if (weldLength.Count != 0) {
                weldLength.Sort(new DoubleComparer(eSortType.kDescending));
                return weldLength[0] - 2 * weldThickness;
            } else
                return 0.0;
        }

        private void ComputeWeldLengths(IBeam beam, double WeldThickness, out double dEffectiveLength, out double dMinimumLength, out double dMaximumLength, eBeamEffectiveLength _EffType) {
            List<double> weldLength;
            ProfileData ProfData = new ProfileData(beam);
            dEffectiveLength = 0.0;
            dMinimumLength = 0.0;
            dMaximumLength = 0.0;
            switch (ProfData.SectionType) {
                case "I":
                    weldLength = new List<double>();
                    if (_EffType == eBeamEffectiveLength.kFlange) {
                        weldLength.Add(ProfData.W);
                        weldLength.Add((ProfData.W - ProfData.tw) / 2 - ProfData.R);
                        weldLength.Add((ProfData.W - ProfData.tw) / 2 - ProfData.R);
                    } else
                        weldLength.Add(ProfData.H - 2 * ProfData.tf - 2 * ProfData.R);
                    // The effective sum is taken first, and the sorts in the two calls below do
                    // not change it, since a sum does not depend on order.
                    dEffectiveLength = WeldInfo.getEfectiveWeldLength(weldLength, WeldThickness);
                    dMinimumLength = WeldInfo.getMinimumWeldLength(weldLength, WeldThickness);
                    dMaximumLength = WeldInfo.getMaximumWeldLength(weldLength, WeldThickness);
                    return;
                // U and C sections have a single inner flange piece, W - tw - R, beside the full
                // width.
                case "U":
                case "C":
                    weldLength = new List<double>();
                    if (_EffType == eBeamEffectiveLength.kFlange) {
                        weldLength.Add(ProfData.W);
                        weldLength.Add(ProfData.W - ProfData.tw - ProfData.R);
                    } else
                        weldLength.Add(ProfData.H - 2 * ProfData.tf - 2 * ProfData.R);
                    dEffectiveLength = WeldInfo.getEfectiveWeldLength(weldLength, WeldThickness);
                    dMinimumLength = WeldInfo.getMinimumWeldLength(weldLength, WeldThickness);
                    dMaximumLength = WeldInfo.getMaximumWeldLength(weldLength, WeldThickness);
                    return;
                // Any other section type leaves all three lengths at zero.
                default:
                    return;
            }
        }

    } // class
} // namespace
