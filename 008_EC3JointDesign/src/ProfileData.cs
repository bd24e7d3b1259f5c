/*
 * Reads a beam's cross-section once, in the constructor, through the steel automation interfaces,
 * and caches raw dimensions and derived values for joint checks. Raw dimensions are copied first.
 * A section type code from Utils.getBeamType then adjusts them. Only after that are area, length,
 * inertia, plastic modulus, shear area and slenderness worked out, because the two private helpers
 * read the fields already filled. Every property reads its cached field.
 */
using System;
using AstSTEELAUTOMATIONLib;
using DSCGEOMCOMLib;

namespace EC3JointDesign
{
	class ProfileData
	{
        private double m_dfHeight;
        private double m_dfWidth;
        private double m_dfWebThickness;
        private double m_dfFlangeThickness;
        private double m_dfKDistance;
        private double m_dfRadiusWeb;
        private string m_sSectionType;

        private double m_dSectionalArea;
        private double m_dLength;
        private double m_dMomentOfInertia;
        private double m_dSectionPlasticModulus;
        private double m_dShearArea;
        private Material m_BeamMaterial;

        private double m_dWebSlenderness;
        private double m_dFlangeSlenderness;

		public ProfileData(AstSTEELAUTOMATIONLib.IBeam beam)
		{
            AstSTEELAUTOMATIONLib.IProfType profType = beam.getProfType();

            m_dfHeight = profType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.ePCD_HEIGHT);
            m_dfWidth = profType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.ePCD_WIDTH);
            m_dfWebThickness = profType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.ePCD_WEBTHICKNESS);
            m_dfFlangeThickness = profType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.ePCD_FLANGETHICKNESS);
            // Flange thickness plus root radius, taken before the "F" override below, so for "F"
            // sections it keeps the profile's own flange thickness rather than the width.
            m_dfKDistance = profType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.ePCD_FLANGETHICKNESS) + profType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.ePCD_RADIUSWEB);
            m_dfRadiusWeb = profType.getGeometricalData(AstSTEELAUTOMATIONLib.eProfCommonData.ePCD_RADIUSWEB);
            m_sSectionType = Utils.getBeamType(beam);

	        // For type "F" both thicknesses become the width; neither helper has an "F" case, so
	        // shear area and slenderness come out as zero for it.
	        if (m_sSectionType == "F")
	        {
		        m_dfWebThickness = m_dfWidth;
		        m_dfFlangeThickness = m_dfWidth;
	        }

            m_dSectionalArea = Utils.getSectionalArea(profType);

            // If Utils reports a zero area, the area of the profile's outer polygon is used
            // instead.
            if (Utils.Equals(m_dSectionalArea, 0.0))
                m_dSectionalArea = ((IAugPolygon3d)profType.getOuterAugPolygon(true, 0.0, false, false)).Area;

            // Straight-line distance between the origins of the physical start and end coordinate
            // systems.
            m_dLength = beam.PhysicalCSStart.Origin.DistanceTo(beam.PhysicalCSEnd.Origin);
            m_dMomentOfInertia = Utils.getMomentOfInertia(profType);
            m_dSectionPlasticModulus = Utils.getPlasticCrossSectModulus(profType, true);
            // Must stay after the area and dimension assignments, since both helpers read those
            // fields.
            m_dShearArea = ComputeShearArea();
            ComputeSlendernessRatio();

            m_BeamMaterial = new Material(((IEqualPartObject)beam).Material.ToString());
		}

        
        /// <summary>
        /// Picks a formula by section type from the fields set in the constructor; any type without
        /// a case, such as "F", returns 0.
        /// </summary>
        private double ComputeShearArea()
        {
            double dShearArea = 0;
            switch (this.m_sSectionType)
            {
                case "D":
                case "O":
                    // Example: area 3141.6 gives 2 × 3141.6 / π ≈ 2000.
                    dShearArea = 2 * this.m_dSectionalArea / Math.PI;
                    break;
                case "T":
                    // Removes one full flange (width × flange thickness) and keeps 90% of the
                    // rest; area 2000, width 100, tf 10 gives 0.9 × 1000 = 900.
                    dShearArea = 0.9 * (m_dSectionalArea - m_dfWidth * this.m_dfFlangeThickness);
                    break;
		        case "Q":
                case "H":
                    // Share of the area proportional to height: area 100, height 300, width 200
                    // gives 100 × 300 / 500 = 60.
                    dShearArea = m_dSectionalArea * m_dfHeight / (m_dfWidth + m_dfHeight);
                    break;
                case "I":
			        // Removes both flanges, then adds back web thickness plus two root radii over
			        // one flange thickness; area 5000, width 150, tf 10, tw 7, r 15 gives 5000 −
			        // 3000 + 370 = 2370.
			        dShearArea = this.m_dSectionalArea - 2 * m_dfWidth * m_dfFlangeThickness + (m_dfWebThickness + 2 * m_dfRadiusWeb) * m_dfFlangeThickness;
                    break;
                case "C":
                case "U":
			        // Same as "I" but with only one root radius added back.
			        dShearArea = this.m_dSectionalArea - 2 * m_dfWidth * m_dfFlangeThickness + (m_dfWebThickness + m_dfRadiusWeb) * m_dfFlangeThickness;
                    break;
            }

            return dShearArea;
        }

        /// <summary>
        /// Writes both slenderness fields in place instead of returning a value; the default case
        /// zeroes them.
        /// </summary>
        private void ComputeSlendernessRatio()
        {
            switch (this.m_sSectionType)
            {
                case "D":
                case "O":
                    m_dWebSlenderness = this.m_dfHeight;
                    m_dFlangeSlenderness = this.m_dfHeight;
                    break;
                case "T":
                    m_dWebSlenderness = this.m_dfHeight - m_dfRadiusWeb;
                    m_dFlangeSlenderness = (m_dfWidth - 2 * m_dfRadiusWeb - m_dfWebThickness) / 2;
                    break;
                case "Q":
                case "H":
                    // For "Q" and "H", both the web and the flange lose a flange thickness and a
                    // root radius at each end.
                    m_dWebSlenderness = this.m_dfHeight - 2 * (m_dfFlangeThickness + m_dfRadiusWeb);
                    m_dFlangeSlenderness = this.m_dfWidth - 2 * (m_dfFlangeThickness + m_dfRadiusWeb);
                    break;
                case "I":
                    // Height 300, tf 10, r 15 gives a web of 300 − 50 = 250; width 150, tw 7 gives
                    // a flange outstand of (150 − 30 − 7) / 2 = 56.5.
                    m_dWebSlenderness = this.m_dfHeight - 2 * (m_dfFlangeThickness + m_dfRadiusWeb);
                    m_dFlangeSlenderness = (this.m_dfWidth - 2 * m_dfRadiusWeb - m_dfWebThickness) / 2;
                    break;
                case "C":
                case "U":
                    m_dWebSlenderness = m_dfHeight - 2 * (m_dfFlangeThickness + m_dfRadiusWeb);
                    // One-sided outstand: width less the web thickness and a single root radius.
                    m_dFlangeSlenderness = m_dfWidth - m_dfWebThickness - m_dfRadiusWeb;
                    break;
		        default:
                    m_dWebSlenderness = 0;
                    m_dFlangeSlenderness = 0;
			        break;	        
            }
        }


        /// <summary>
        /// Setters only overwrite the cached field; ShearArea and the slenderness values are not
        /// recomputed.
        /// </summary>
        public double H
         {
             get { return m_dfHeight; }
             set { m_dfHeight = value; }
         }
 
         public double R
         {
             get { return m_dfRadiusWeb; }
             set { m_dfRadiusWeb = value; }
         }  
         
         public double W
         {
             get { return m_dfWidth; }
             set { m_dfWidth = value; }
         }
 
         public double tw
         {
             get { return m_dfWebThickness; }
             set { m_dfWebThickness = value; }
         }
 
         public double tf
         {
             get { return m_dfFlangeThickness; }
             set { m_dfFlangeThickness = value; }
         }

         public double k
         {
             get { return m_dfKDistance; }
             set { m_dfKDistance = value; }
         }

         public string SectionType
         {
             get { return m_sSectionType; }
             set { m_sSectionType = value; }
         }

         public double SectionalArea
         {
             get { return m_dSectionalArea; }
             set { m_dSectionalArea = value; }
         }

         public double Length
         {
             get { return m_dLength; }
             set { m_dLength = value; }
         }

         public double MomentOfInertia
         {
             get { return m_dMomentOfInertia; }
             set { m_dMomentOfInertia = value; }
         }

         public double SectionPlasticModulus
         {
             get { return m_dSectionPlasticModulus; }
             set { m_dSectionPlasticModulus = value; }
         }

         public double ShearArea
         {
             get { return m_dShearArea; }
             set { m_dShearArea = value; }
         }

         public Material Material
         {
             get { return m_BeamMaterial; }
             set { m_BeamMaterial = value; }
         }

         /// <summary>
         /// Read-only; only ComputeSlendernessRatio sets it, during construction.
         /// </summary>
         public double WebSlenderness
         {
             get { return m_dWebSlenderness; }
         }

         public double FlangeSlenderness
         {
             get { return m_dFlangeSlenderness; }
         }
    }
}
