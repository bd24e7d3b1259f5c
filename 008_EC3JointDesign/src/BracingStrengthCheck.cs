/*
 * Checks a bracing member against an axial force and writes each formula, its values and the
 * result to a JointDesignReport. The constructor stores the collaborators, replaces a null bolt
 * pattern, takes the thickness and height at the gusset from the profile, and reads the partial
 * safety factors once. The write-only setters can then override these values, and they must be
 * called before Check to have any effect. Check picks the sub-checks from the sign of the force
 * and the joint type, and combines their states with bitwise OR.
 */
namespace EC3JointDesign {
	using System;
	using DotNetRoots;
	using DotNetRoots.DatabaseAccess;

	/// <summary>
	/// Contains the checks for the joints strength.
	/// </summary>
	class BracingStrengthCheck {
		/// <summary>
		/// Formatter built from the units manager; every values paragraph is formatted through it,
		/// directly or through GenericString.
		/// </summary>
		private UnitFormattableString m_UnitFormattableString;

		/// <summary>
		/// The output report.
		/// </summary>
		private JointDesignReport m_Report;

		/// <summary>
		/// The bolt pattern.
		/// </summary>
		private RectangularBoltPattern m_BoltPattern;

		/// <summary>
		/// The design system.
		/// </summary>
		private DesignSystem m_DesignSystem;

		/// <summary>
		/// Joint type
		/// </summary>
		private EC3Joints m_EC3Joint;

		/// <summary>
		/// The material of the bracings and the gusset plate.
		/// </summary>
		private Material m_BracingMaterial;

		/// <summary>
		/// The bracing's profile data.
		/// </summary>
		private ProfileData m_BracingProfData;

		/// <summary>
		/// Multiplier on every resistance below. It defaults to 1 and can be changed through
		/// NumberOfIdenticalConnObjs.
		/// </summary>
		private int m_nNumberOfIdenticalConnObjs;
		/// <summary>
		/// Thickness used for the hole deduction in TensionUltimateCheck. Block tearing uses the
		/// profile's tw directly and ignores this field.
		/// </summary>
		private double m_dBracingThicknessAtGusset;
		/// <summary>
		/// Used only in the single-shear-plane block tearing branch, to get the section beyond the
		/// bolts (the y term).
		/// </summary>
		private double m_dBracingHeightAtGusset;
		/// <summary>
		/// Added to SectionalArea in the tension and compression yielding checks only, not in the
		/// ultimate or block tearing checks.
		/// </summary>
		private double m_dAdditionalArea;
		/// <summary>
		/// Net area read only by TensionUltimateCheckHSS. The constructor never assigns it, so it
		/// stays 0.0 unless BracingNetTensionedArea is set before Check.
		/// </summary>
		private double m_dBracingNetTensionArea;
		/// <summary>
		/// Both factors are read once here, so later changes to the stored safety factors do not
		/// reach an existing instance.
		/// </summary>
		private double m_dGammaM0;
		private double m_dGammaM2;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="UM">The units manager.</param>
		/// <param name="_DesignSystem">The design system.</param>
		///  <param name="_Report">The report.</param>
		/// <param name="_Pattern">The bolt pattern.</param>
		/// <param name="_BracingProfData">The bracing's profile data.</param>
		/// <param name="_BracingMaterial">The material of the bracing and the gusset plate.</param>
		public BracingStrengthCheck(EC3Joints _EC3Joint,
									UnitsManager UM, 
									JointDesignReport _Report,
									DesignSystem _DesignSystem,
									RectangularBoltPattern _Pattern,
									ProfileData _BracingProfData,
									Material _BracingMaterial)
		{
			m_EC3Joint				= _EC3Joint;
			m_Report				= _Report;
			m_BoltPattern			= _Pattern;
			// Substitutes a pattern built from the design system, so the later reads of nh, nv,
			// BoltDiameter and Hole do not dereference null.
			if(m_BoltPattern==null){
				m_BoltPattern = new RectangularBoltPattern(_DesignSystem,0,0,0.0,2);
			}
			m_UnitFormattableString	= new UnitFormattableString(UM);
			m_DesignSystem			= _DesignSystem;
			m_BracingProfData		= _BracingProfData;
			m_BracingMaterial		= _BracingMaterial;

			m_nNumberOfIdenticalConnObjs = 1;
			// Defaults are taken from the profile's web thickness and overall height; the setters
			// below can override them.
			m_dBracingThicknessAtGusset	= m_BracingProfData.tw;
			m_dBracingHeightAtGusset	= m_BracingProfData.H;
			m_dAdditionalArea			= 0.0;
			m_dGammaM0					= AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM0");
			m_dGammaM2					= AstorJointsCalculation.Instance.getPartialSafetyFactors("gammaM2");
		}


		/// <summary>
		/// Performs the strength checks: bracings and bolt group.
		/// </summary>
		public CheckState Check(double dN)
		{
			CheckState state = CheckState.kOK;

			m_Report.AddSection(Prompts.Instance["JCheckBracing"]);

			// Forces at or below 1e-6, including zero, take the compression branch on |dN|. For
			// example, dN = 0 is compared with the full compression resistance.
			if(dN > 0.000001) {
				// Checking for yield capacity under tension.
				state |= TensionYieldingCheck(dN);
                // Only HSSBracingComplex uses the externally supplied net area; every other joint
                // type derives its net area from the bolt holes.
                if (m_EC3Joint == EC3Joints.HSSBracingComplex)
                {
                    // Checking for ultimate tensile capacity.
					state |= TensionUltimateCheckHSS(dN);
                }
                else
                {
                    // Checking for ultimate tensile capacity.
                    state |= TensionUltimateCheck(dN);
                }

				// Block tearing needs at least one bolt column (nh) and at least one bolt row
				// (nv).
				if( m_BoltPattern.nh > 0 && m_BoltPattern.nv>0){
					// Check the block tearing resistance
					state |= BlockTearingCheck(dN);
				}
			}else{
				// Compression yielding check
				state |= CompressionYieldingCheck(Math.Abs(dN));
			}
			return state;
		}


		private UnitFormattableString GenericString{
			get{
				return m_UnitFormattableString;
			}
		}


		/// <summary>
		/// The resistance is n·(A+Aadd)·fy/γM0. For example, n=2, A=1000, Aadd=0, fy=235 and
		/// γM0=1.0 give 470000, which is compared with |dN|.
		/// </summary>
		private CheckState CompressionYieldingCheck(double dN)
		{									 
			CheckState state = CheckState.kOK;
			
			m_Report.AddSubSection(Prompts.Instance["JCheckBracing_ComprYield"]);
			
			m_Report.AddParagraph(Prompts.Instance["JCheckBracing_ComprYield_Formula"]);
			
			m_Report.AddParagraph(Prompts.Instance["JCheckBracing_ComprYield_Formula_Extended"]);
			
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_ComprYield_Formula_Vals"],
				dN,
				m_nNumberOfIdenticalConnObjs,
				(m_BracingProfData.SectionalArea+m_dAdditionalArea),
				m_BracingMaterial.Fy,
				m_dGammaM0));
			
			// The report's Inequality call compares the force with the resistance and supplies the
			// returned state.
			state = m_Report.Inequality("Inequality_Force", 
				dN ,
				m_nNumberOfIdenticalConnObjs*(m_BracingProfData.SectionalArea+m_dAdditionalArea)
				*m_BracingMaterial.Fy/m_dGammaM0);

			return state;
		}

		private CheckState BlockTearingCheck(double dN)
		{
			CheckState state = CheckState.kOK;
			m_Report.AddSubSection(Prompts.Instance["JCheck_ShearTear"]);
			
			// Block shear checks

			double hRadial, harea, hShear, hCol;
			// Hole diameter is the bolt diameter plus the hole tolerance, and it is deducted once
			// per hole crossed.
			double dia = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;
			int shear_planes;

			// The choice rests only on the SectionType string: "W" and "T" get two shear planes,
			// and any other value gets one.
			if(m_BracingProfData.SectionType=="W" || m_BracingProfData.SectionType=="T"){
				//I or H profile or T profile
				shear_planes = 2;
			}else{
				// Tubular or L profile
				shear_planes = 1;
			}
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula"],shear_planes));
			
			if(shear_planes == 2){
                m_Report.AddParagraph(Prompts.Instance["JCheckBracing_BlockTear_Formula1_Extended"]);
				hRadial = 0.0;
				// The net tension area is Cols[nh] plus (nh−1)·Cols[1], minus (nh−0.5) holes,
				// times tw. With nh=2, Cols[2]=40, Cols[1]=60 and dia=22, this gives (40+60−33)·tw
				// = 67·tw. IntermedDistCols must have at least nh+1 entries.
				if( m_BoltPattern.nh>1){
					hRadial = (m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]+(m_BoltPattern.nh-1)*m_BoltPattern.IntermedDistCols[1]
						-(m_BoltPattern.nh-0.5)*dia)* m_BracingProfData.tw ;			
				}else{
					hRadial = (m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
						-(m_BoltPattern.nh-0.5)*dia)* m_BracingProfData.tw ;			
				}
				hShear = 0.0;
				// The net shear area is Rows[0] plus (nv−1)·Rows[1], minus (nv−0.5) holes, times
				// tw. With nv=3, Rows[0]=40, Rows[1]=70 and dia=22, this gives (40+140−55)·tw =
				// 125·tw.
				if(m_BoltPattern.nv > 1){
					//More than 1 lines
					hShear = (m_BoltPattern.IntermedDistRows[0] + (m_BoltPattern.nv-1)*m_BoltPattern.IntermedDistRows[1]
						-(m_BoltPattern.nv-0.5)*dia)* m_BracingProfData.tw ;
				}else{
					//One line
					hShear = (m_BoltPattern.IntermedDistRows[0]
						- (m_BoltPattern.nv-0.5)*dia)* m_BracingProfData.tw ;
				}
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula1_Vals"],
					dN,
					m_nNumberOfIdenticalConnObjs,
					m_BracingMaterial.Fu,
					hRadial,
					m_dGammaM2,
					m_BracingMaterial.Fy,
					hShear,
					m_dGammaM0,
					Math.Sqrt(3.0)));
                // With two planes, the tension part carries a factor of 0.5: n·(0.5·fu·Ant/γM2 +
                // fy·Anv/(γM0·√3)).
                state = m_Report.Inequality("Inequality_Force", dN,
					m_nNumberOfIdenticalConnObjs * (0.5* m_BracingMaterial.Fu * hRadial / m_dGammaM2 + m_BracingMaterial.Fy*hShear /(m_dGammaM0*Math.Sqrt(3.0)))
					);
			}else{
                m_Report.AddParagraph(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Extended"]);
				hRadial = 0.0;
				// The tension area is the smaller of the strip on one side (x) and the rest of the
				// height (y). With nh=2, Cols[0]=30, Cols[2]=40, dia=22 and H=200,
				// x=(40+30−22)·tw=48·tw and y=(200−40−30−22)·tw=108·tw, so 48·tw is used.
				if( m_BoltPattern.nh>1){
					// In tension with at least two bolts in the direction perpendicular to the axis of the bracing.
					double x = (m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]+m_BoltPattern.IntermedDistCols[0]
						+ (m_BoltPattern.nh-2)*m_BoltPattern.IntermedDistCols[1]
						-(m_BoltPattern.nh-1)*dia)* m_BracingProfData.tw ;
					double y = (m_dBracingHeightAtGusset
						-m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
						-m_BoltPattern.IntermedDistCols[0]
						-(m_BoltPattern.nh-1) * dia)* m_BracingProfData.tw ;			
					hRadial = Math.Min(x,y);
				}else{
					// In tension with one bolt in the direction perpendicular to the axis of the bracing.
					double x = (m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
						+m_BoltPattern.IntermedDistCols[0])* m_BracingProfData.tw ;
					// With a single column no hole is deducted from either strip. The strip is
					// split only by the two outer distances.
					double y = (m_dBracingHeightAtGusset
						-m_BoltPattern.IntermedDistCols[m_BoltPattern.nh]
						-m_BoltPattern.IntermedDistCols[0])* m_BracingProfData.tw ;			
					hRadial = Math.Min(x,y);
				}

				// Shear area

				hShear = 0.0;

				if(m_BoltPattern.nv > 1){
					//More than 1 lines
					hShear = (m_BoltPattern.IntermedDistRows[0] + (m_BoltPattern.nv-1)*m_BoltPattern.IntermedDistRows[1]
						-(m_BoltPattern.nv-0.5)*dia)* m_BracingProfData.tw ;
				}else{
					//One line
					hShear = (m_BoltPattern.IntermedDistRows[0]
						- (m_BoltPattern.nv-0.5)*dia)* m_BracingProfData.tw ;
				}
				// With two or more columns there are two shear paths, so the shear area is
				// doubled.
				if(m_BoltPattern.nh > 1){
					hShear *= 2.0;
				}

				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_BlockTear_Formula2_Vals"],
					dN,
					m_nNumberOfIdenticalConnObjs,
					m_BracingMaterial.Fu,
					hRadial,
					m_dGammaM2,
					m_BracingMaterial.Fy,
					hShear,
					m_dGammaM0,
					Math.Sqrt(3.0)));
                // Unlike the two-plane case, the full tension term is used here, without the 0.5
                // factor.
                state = m_Report.Inequality("Inequality_Force", dN,
					m_nNumberOfIdenticalConnObjs * ( m_BracingMaterial.Fu * hRadial / m_dGammaM2 + m_BracingMaterial.Fy*hShear /(m_dGammaM0*Math.Sqrt(3)))
					);
			}
			return state;
		}



		/// <summary>
		/// Checks the tension yielding (in the bracings).
		/// </summary>
		/// <returns>The check state.</returns>
		private CheckState TensionYieldingCheck(double dN)
		{
			CheckState state = CheckState.kOK;
			m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonYield"]);

			m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula"]);
			m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonYield_Formula_Extended"]);

			m_Report.AddParagraph(m_UnitFormattableString.Format(Prompts.Instance["JCheckBracing_TensonYield_Formula_Vals"],
                dN,
				m_nNumberOfIdenticalConnObjs,
				(m_BracingProfData.SectionalArea+m_dAdditionalArea),
				m_BracingMaterial.Fy,
				m_dGammaM0));

			state = m_Report.Inequality("Inequality_Force", 
                dN ,
				m_nNumberOfIdenticalConnObjs*(m_BracingProfData.SectionalArea+m_dAdditionalArea)
				*m_BracingMaterial.Fy/m_dGammaM0);

			return state;
		}


		/// <summary>
		/// Tension ultimate check of the bracings.
		/// </summary>
		/// <returns>The check state.</returns>
		private CheckState TensionUltimateCheck(double dN)
		{
			CheckState state = CheckState.kOK;
			m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);

			m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula"]);

			// Without bolts in both directions there are no holes, so the deduction below becomes
			// zero.
			double dia = m_BoltPattern.BoltDiameter + m_BoltPattern.Hole.SafetyTolerance;
			if(m_BoltPattern.nh==0 || m_BoltPattern.nv==0){
				dia = 0.0;
			}

			double A = m_BracingProfData.SectionalArea;

			// For a "W" section with H ≠ W, A is rebuilt as min(H,W)·(tw+tf)+tf·tw. For example,
			// H=200, W=100, tw=6 and tf=8 give 100·14+48 = 1448.
			if(m_BracingProfData.SectionType=="W" && m_BracingProfData.H != m_BracingProfData.W){
				// Rectangular hollow section profile.
				// In this case the webs are assumed to be the thinner sides.
				A = Math.Min(m_BracingProfData.H,m_BracingProfData.W)*(m_BracingProfData.tw+m_BracingProfData.tf)
					+ m_BracingProfData.tf*m_BracingProfData.tw;
			}

			// The else branch is reached only for a "W" section whose nh is nonzero and not above
			// 1, with nonzero nv.
			if(m_BracingProfData.SectionType !="W" || m_BoltPattern.nh > 1 || m_BoltPattern.nh==0 || m_BoltPattern.nv==0 ){
				// Tubular or L profile or in case of I profile connected with 2 or more bolts across the bracing's axis.
				m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Extended"]);
				// The net area subtracts one hole per column across the width: A − nh·dia·t.
				double anetT = A - m_BoltPattern.nh*dia*m_dBracingThicknessAtGusset;
				m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Vals"],
                    dN,
					m_nNumberOfIdenticalConnObjs,
					anetT,
					m_BracingMaterial.Fu,
					m_dGammaM2));
				
				// The resistance is reduced by 0.9: 0.9·n·Anet·fu/γM2.
				state = m_Report.Inequality("Inequality_Force",
                    dN,
					0.9*m_nNumberOfIdenticalConnObjs*anetT*m_BracingMaterial.Fu/m_dGammaM2);
			}else{
				// I profile connected with a single column of bolts across the bracing's axis.
				int NumberOfBolts = (int)Convert.ToInt64(m_BoltPattern.nh*m_BoltPattern.nv);
				// A single bolt uses the edge distance e2 = Cols[1], with resistance
				// n·2·(e2−0.5·dia)·t·fu/γM2.
				if(NumberOfBolts == 1){
					m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula2_Extended"]);
					
					// The edge distance e2 across the axis is taken from the column distances.
					double e2 = m_BoltPattern.IntermedDistCols[1];
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula2_Vals"],
                        dN,
						m_nNumberOfIdenticalConnObjs,
						e2,
						dia,
						m_dBracingThicknessAtGusset,
						m_BracingMaterial.Fu,
						m_dGammaM2));
                    state = m_Report.Inequality("Inequality_Force",
                        dN,
						m_nNumberOfIdenticalConnObjs*2*(e2-0.5*dia)*m_dBracingThicknessAtGusset*m_BracingMaterial.Fu/m_dGammaM2);
				}else if(NumberOfBolts == 2){
					double e2 = m_BoltPattern.IntermedDistCols[1];
					double u;
					// The reduction factor runs linearly from 0.4 at e2 ≤ 2.5·dia to 0.7 at e2 ≥
					// 5·dia. With dia=22 and e2=82.5, u = 0.3·27.5/55+0.4 = 0.55.
					if(e2 <= 2.5*dia){
						u = 0.4;
					}else if(e2 >= 5.0*dia){
						u = 0.7;
					}else{
						u = 0.3*(e2-2.5*dia)/(2.5*dia)+0.4;
					}

					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula3_Extended"],2));

					double anetT = A - m_BoltPattern.nh*dia*m_dBracingThicknessAtGusset;
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula3_Vals"],
                        dN,
						m_nNumberOfIdenticalConnObjs,
						u,
						anetT,
						m_BracingMaterial.Fu,
						m_dGammaM2));
					
					state = m_Report.Inequality("Inequality_Force",
                        dN,
						m_nNumberOfIdenticalConnObjs*u*anetT*m_BracingMaterial.Fu/m_dGammaM2);
				}else{
					double e2 = m_BoltPattern.IntermedDistCols[1];
					double u;
					// Three or more bolts use 0.5 to 0.7 instead. The same dia=22 and e2=82.5 give
					// u = 0.2·0.5+0.5 = 0.6.
					if(e2 <= 2.5*dia){
						u = 0.5;
					}else if(e2 >= 5.0*dia){
						u = 0.7;
					}else{
						u = 0.2*(e2-2.5*dia)/(2.5*dia)+0.5;
					}

					// The value 3 is passed for any count above two.
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula3_Extended"],3));

					double anetT = A - m_BoltPattern.nh*dia*m_dBracingThicknessAtGusset;
					m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula3_Vals"],
                        dN,
						m_nNumberOfIdenticalConnObjs,
						u,
						anetT,
						m_BracingMaterial.Fu,
						m_dGammaM2));
					
					state = m_Report.Inequality("Inequality_Force",
                        dN,
						m_nNumberOfIdenticalConnObjs*u*anetT*m_BracingMaterial.Fu/m_dGammaM2);
				}
			}
			return state;
		}





		/// <summary>
		/// Tension ultimate check of the bracings.
		/// </summary>
		/// <returns>The check state.</returns>
		private CheckState TensionUltimateCheckHSS(double dN)
		{
			// The net area is taken as supplied, with no hole deduction here. It keeps the same
			// 0.9 factor as the general case.
			CheckState state = CheckState.kOK;
			m_Report.AddSubSection(Prompts.Instance["JCheckBracing_TensonUltim"]);
			
			m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula"]);

			m_Report.AddParagraph(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Extended"]);
			
			m_Report.AddParagraph(GenericString.Format(Prompts.Instance["JCheckBracing_TensonUltim_Formula1_Vals"],
				dN,
				m_nNumberOfIdenticalConnObjs,
				m_dBracingNetTensionArea,
				m_BracingMaterial.Fu,
				m_dGammaM2));
			
			state = m_Report.Inequality("Inequality_Force",
				dN,
				0.9*m_nNumberOfIdenticalConnObjs*m_dBracingNetTensionArea*m_BracingMaterial.Fu/m_dGammaM2);
			
			return state;
		}



		/// <summary>
		/// The setters are write-only and only change fields read by later Check calls.
		/// </summary>
		public int NumberOfIdenticalConnObjs{
			set{
				m_nNumberOfIdenticalConnObjs = value;		  
			}
		}

		public double BracingThicknessAtGusset{
			set{
				m_dBracingThicknessAtGusset = value;
			}
		}

		public double BracingHeightAtGusset{
			set{
				m_dBracingHeightAtGusset = value;
			}
		}

		/// <summary>
		/// Added to the sectional area in both yielding checks.
		/// </summary>
		public double AdditionalArea{
			set{
				m_dAdditionalArea = value;
			}
		}

		/// <summary>
		/// Must be set before Check for HSSBracingComplex joints. Otherwise a net area of 0 is
		/// used.
		/// </summary>
		public double BracingNetTensionedArea{
			set{
				m_dBracingNetTensionArea = value;
			}
		}

	};
}
