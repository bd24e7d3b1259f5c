/*
 * Computes the height hf for the apex haunch joint and defines the struct that carries the joint's
 * input values. getHf starts from the secondary beam height minus its flange. When
 * fillerData.nSide2 is nonzero, it builds the haunch flange line from the first beam's mid
 * coordinate system and measures that line's angle to the second beam's X axis. It then adds the
 * haunch height minus half the haunch flange thickness, with that thickness measured along the
 * beam axis. It reads m_joint.InputObjects[0] and [1], m_dHaunchLength and m_dHaunchHeight, so
 * these must be set before the call.
 */
using System;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{	
	public partial class ApexSingleHaunchDesign: INodeStressAppModule
	{
		/// <summary>
		/// With nSide2 equal to 0 the result is height minus flange, e.g. height 400 and flange 20
		/// give 380.
		/// </summary>
		private double getHf(JointFillerData fillerData, double dSecBeamHeight, double dSecBeamFlange)
		{
		    double dHf = dSecBeamHeight - dSecBeamFlange;
		    if (0 != fillerData.nSide2) {
		        IBeam beam1 = (IBeam)m_joint.InputObjects[0];
		        IBeam beam2 = (IBeam)m_joint.InputObjects[1];        

		        IVector3d vDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
		        IVector3d vBisectingDir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
		 
		        IPoint3d ptPlateSideDown, ptPlateSideUp;
		        IVector3d vPlateWebNormal, vPlateFlangeNormal, vPlateThicknessDir;         		        
		        IPlane pPlanePlateFlangeLeft;
		        
		        GetPlateDirections(fillerData, out vPlateWebNormal, out vPlateFlangeNormal, out vPlateThicknessDir, out ptPlateSideDown, out ptPlateSideUp, out pPlanePlateFlangeLeft);
		        
		        vDir = beam1.PhysicalCSMid.ZAxis;
		        vBisectingDir = beam1.PhysicalCSMid.XAxis;
		        IPoint3d ptHaunchWebSideDown = beam1.PhysicalCSMid.Origin;
		        IPoint3d ptHaunchWebSideUp = beam1.PhysicalCSMid.Origin;     

		        vBisectingDir.Normalize();
		        // Normalizing before scaling puts the up point exactly one haunch length from the
		        // origin along the first beam's X axis.
		        vBisectingDir.Multiply(m_dHaunchLength);
		        ptHaunchWebSideUp.Add(vBisectingDir);

		        IPlane pProjPlane = (IPlane)new DSCGEOMCOMLib.planeClass();
		        // Both points are moved along the first beam's Z axis onto the plane through the
		        // first beam's origin whose normal is the second beam's Z axis.
		        pProjPlane.CreateFromPointAndNormal(beam1.PhysicalCSMid.Origin, beam2.PhysicalCSMid.ZAxis);
		        ptHaunchWebSideDown.Project(pProjPlane, vDir);      
		        ptHaunchWebSideUp.Project(pProjPlane, vDir);                	

		        vDir.Normalize();
		        // Normalizing first makes the downward shift, against Z, exactly the haunch
		        // height.
		        vDir.Multiply(-m_dHaunchHeight);
		        ptHaunchWebSideDown.Add(vDir);

		        // The unit vector from the up point to the down point gives the direction of the
		        // haunch flange line.
		        IVector3d vHaunch = ptHaunchWebSideDown.Subtract(ptHaunchWebSideUp);
		        vHaunch.Normalize();

		        //calculate angle between
		        double psi = vHaunch.GetAngle(beam2.PhysicalCSMid.XAxis);
		        // These two steps fold the angle into 0..pi/2 so its cosine is not negative, e.g.
		        // 5pi/4 becomes 3pi/4 and then pi/4.
		        if (psi > Math.PI) {
		            psi = 2 * Math.PI - psi;
		        }
		        if (psi > Math.PI/2) {
		            psi = Math.PI - psi;
		        }
		        double dPlateThicknessTrimmedX = 0;
		        // A value of 1 takes the thickness t of the rolled section named by sHaunchClass1
		        // and sHaunchSection1. Dividing by cos(psi) gives the thickness along the beam
		        // axis, e.g. t = 10 at psi = 60 degrees gives 20.
		        if (1 == fillerData.nSide2) {
		            IProfType beamProfileAsPType = ((IBeam)m_joint.InputObjects[1]).getProfType();
		            beamProfileAsPType.createProfType(fillerData.sHaunchClass1, fillerData.sHaunchSection1);
		            double dPlateThicknessReal = beamProfileAsPType.getGeometricalData(eProfCommonData.ePCD_T /*t*/);
		            dPlateThicknessTrimmedX = dPlateThicknessReal / Math.Cos(psi);               
		        } else {
		            // Any other nonzero nSide2 uses the entered flange plate thickness instead of
		            // a rolled section.
		            dPlateThicknessTrimmedX = fillerData.dFlangePlateThickness1 / Math.Cos(psi);
		        }
		        // Example: height 400, flange 20, haunch height 300 and trimmed thickness 20 give
		        // 400 - 10 + 300 - 10 = 680.
		        dHf = dSecBeamHeight - dSecBeamFlange / 2 + m_dHaunchHeight - dPlateThicknessTrimmedX / 2;
		    }
		    return dHf;
		}

		
		/// <summary>
		/// Plain value struct of joint inputs, passed to getHf by value. Of its fields, only
		/// nSide2, sHaunchClass1, sHaunchSection1 and dFlangePlateThickness1 are read in this
		/// method.
		/// </summary>
		private struct JointFillerData
		{	
		    public double dEndPlateThickness;  	    
		    public double dConstructionGap;    

		    public double       dEndPlateLength; /*mm*/
		    public int          nEndPlateWidthChoice;
		    public double       dEndPlateWidth;  /*mm*/
		    public double       dEndPlateProjLeft;   /*mm*/
		    public double       dEndPlateProjRight;  /*mm*/
		    public double       dAngle;
		    public int          nBisectingLine;
		    public double       dEndPlateProjTop;    /*mm*/
		    public double       dEndPlateProjBottom; /*mm*/
		    public int          nSide1;
		    /// <summary>
		    /// In getHf, 0 keeps the height without the haunch, 1 takes the haunch thickness from a
		    /// rolled section, and any other value takes it from dFlangePlateThickness1.
		    /// </summary>
		    public int          nSide2;
		    
		    // Haunch data as input 
		    public int          nHeightHaunchChoice;    /*0=Height 1=Angle:0/1*/
		    public string       sHaunchClass1;  /*Class of rolled section for Haunch (optional;empty=constructed)*/
		    public string       sHaunchSection1; /*Name of rolled section for Haunch (optional);evtl. auf Plattenhoehe*/
		    public double       dHaunchHeight;
		    public double       dHaunchLength;
		    public int          nLengthHaunchChoice1;
		    public double       dHaunchChamfer1; /*Haunch chamfer, distance from web/heigt=0.5h in direction of the haunch length*/
		    public double       dHaunchChamfer2; /*Haunch chamfer, angle of left chamfer or Haunch web cutting towards H-beam flange*/
		    public double       dHaunchChamfer3; /*Haunch chamfer, angle of right chamfer or Haunch web cutting towards H-beam flange*/

		    //Upper_Plate_Left data as input
		    public int          nSameAsRafter1; /*1 = same as Haunch flange for Upper_Plate_Right*/
		    public double       dFlangePlateWidth1;
		    /// <summary>
		    /// getHf divides this by cos(psi) when nSide2 is neither 0 nor 1.
		    /// </summary>
		    public double       dFlangePlateThickness1;
		    public double       dWebPlateThickness1;
		    public double       dAdditionalPlateThickness;
		    public int          nAdditionalPlateUnderHaunch;
		    
		    //bolts input
		    public double dBoltsDiameter;
		    public string sBoltsType;
		    public string sBoltsGrade;
		    public double dHoleTolerance;
		    public double dBoltsHorDistance;
		    public int nBoltsNumberPerSide;
		    public double dBoltsIntermDistance;                
		    public int nBoltsDistanceToPreviousBolt;	
		    public double dBoltsGroup1Distance;
		    public double dBoltsGroup1LinesDist;
		    public int nBoltsGroup1LinesNumber;
		    public double dBoltsGroup2Distance;
		    public double dBoltsGroup2LinesDist;
		    public int nBoltsGroup2LinesNumber;
		    public double dBoltsGroup3Distance;
		    public double dBoltsGroup3LinesDist;
		    public int nBoltsGroup3LinesNumber;
		    public double dBoltsGroup4Distance;
		    public double dBoltsGroup4LinesDist;
		    public int nBoltsGroup4LinesNumber;
		    public int nBoltsGroup1Reinforcement;
		    public int nBoltsGroup2Reinforcement;
		    public int nBoltsGroup3Reinforcement;
		    public int nBoltsGroup4Reinforcement;
		    public double dBoltsReinforcementPlateThickness;
		    
		    //welds - input
		    public double dEndPlWebWeldSize;
		    public double dEndPlFlangeTopWeldSize;
		    public double dHaunchWebEndPlWeldSize;
		    public int nHaunchWebEndPlWeldType; // 0 for 1/2 HV . . . 15 for fillet weld size 15.0
		    public double dHaunchFlangeBottomEndPlSize;
		    public int nHaunchFlangeBottomEndPlType; 
		    public double dHaunchWebMemberWeldSize;
		    public int nHaunchWebMemberWeldType; 
		    
		    //stiffeners - input
		    public double dThicknessStiffener1;
		    public double dThicknessStiffener2;
		    public int nJustification1;
		    public int nStiffenerType1;
		    public int nStiffenerType2;
		    public int nCornerFinish;
		    public double dChamferSize;
		    public double dLengthStiffener1;
		    public double dLengthStiffener2;
		    public int nSloped1;
		    public int nSloped2;
		    public int nStiffenerSide;
		    public int nStiffenerMember;
		    public double dBeamStiffenerThickness;
		    public double dBeamStiffenerOffset;
		};
	}
}
