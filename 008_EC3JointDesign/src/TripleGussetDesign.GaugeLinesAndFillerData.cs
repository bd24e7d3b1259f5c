/*
 * Measures a distance on the profile of one diagonal of the triple gusset joint and writes the
 * input members and column forces to the report. computeDistToGaugeLines4Angles picks a member by
 * index and builds planes from its coordinate system and reference axes. It then uses
 * splitGaugePoints and pointsOnSameSideOfPlane to keep the profile draft points that lie across a
 * flange plane, takes the first of them after sorting with getHighestPt, and measures from a
 * flange reference point. setInputBeamData creates the unit formatter that GenericString returns,
 * and addColumnForcesValues formats through it. Both parts pick members from m_joint.InputObjects
 * the same way: index 0, index 1, Count / 2 and Count - 1.
 */
using System;
using System.Windows.Forms;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
  public partial class TripleGussetDesign : INodeStressAppModule, INodeStressAppModuleExtension
  {
    /// <summary>
    /// Method which retruns the value of the distance we need to determine
    /// the highest point of the beam of diagonal n? which attached the wbending gusset plate for the bottom-left bolts
    /// </summary>
    /// <param name="nDiagIndex">index of the diagonal beam</param>
    /// <returns>>Value of the distance</returns>
    double computeDistToGaugeLines4Angles(int nDiagIndex)
    {
      double valDist = 0;
      IBeam beamDiag1 = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0];
      IBeam beamDiagn;
      // Index 1 selects input object 1, index 2 the object at Count / 2, and any other index the
      // last object. With four inputs this gives objects 1, 2 and 3, while with three inputs Count
      // / 2 is also 1. beamDiag1 is always object 0, which setInputBeamData reports as the column.
      switch (nDiagIndex)
      {
        case 1:
          beamDiagn = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[1];
          break;
        case 2:
          beamDiagn = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count / 2];
          break;
        default:
          beamDiagn = (IBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count - 1];
          break;
      }

      ICS3d csDiag1 = beamDiag1.PhysicalCSStart;
      ICS3d csDiagn = beamDiagn.PhysicalCSStart;

      IVector3d vXDiag1 = csDiag1.XAxis;
      IVector3d vXDiagn = csDiagn.XAxis;

      IVector3d vProjected = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

      IVector3d vDiagnX = csDiagn.XAxis;
      IVector3d vDiagnY = csDiagn.YAxis;
      IVector3d vDiagnZ = csDiagn.ZAxis;

      ICS3d cuttedDiag1 = null;
      ICS3d cuttedDiagn = null;
      eBeamEnd beamEnd1 = default(eBeamEnd);
      eBeamEnd beamEndn = default(eBeamEnd);
      // Fills the cut coordinate systems of both members and the end of each that meets the other;
      // the origin of cuttedDiag1 is used next as the base point.
      beamDiagn.getCutOuterCS(false, beamDiag1, ref cuttedDiag1, ref cuttedDiagn, ref beamEnd1, ref beamEndn, true);
      // When the end found is kEnd_I, the chosen member's axis is reversed before the cross
      // products below, which reverses their results too.
      if (beamEnd1 == eBeamEnd.kEnd_I)
      {
        vXDiagn.Multiply(-1);
      }

      IPoint3d ptDiag1 = cuttedDiag1.Origin;

      // The first cross product is normal to the plane of both member axes. Crossing again gives a
      // direction in that plane at right angles to the first member's axis, and this becomes the
      // normal of plDiag1.
      vProjected = vXDiag1.CrossProduct(vXDiagn);
      vXDiagn = vXDiag1.CrossProduct(vProjected);

      IPlane plDiag1 = (IPlane)new DSCGEOMCOMLib.planeClass();
      IPlane hspPlane = (IPlane)new DSCGEOMCOMLib.planeClass();

      plDiag1.CreateFromPointAndNormal(ptDiag1, vXDiagn);

      vDiagnY.Project(plDiag1);

      // Picks the layout for the rest of the method. If the member's projected Y axis lies along
      // the common normal, the Z axis and the right-bottom-flange point drive the planes;
      // otherwise the Y axis and the left-bottom-web point do.
      bool bParallelToAx = vDiagnY.IsParallelWith(vProjected);

      // Re-read because Project was applied to vDiagnY, and the planes below need the unprojected
      // Y axis.
      vDiagnY = csDiagn.YAxis;

      IProfType prof = beamDiagn.getProfType();

      IPoint3dArray draftPts = prof.getDraftLines();

      IPoint3dArray ListPoints = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
      int countPts, k;

      for(k=0, countPts=(int)draftPts.Count; k<countPts;k++)
      {
        IPoint3d ptAfterTransformation = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
        ptAfterTransformation=draftPts[k];

        // Each draft point is transformed first by the matrix from getMatSysAsXY2Sys and then by
        // the mid physical CS matrix; matrix products do not commute, so swapping them would give
        // other points.
        IMatrix3d mtxAsXY2SysTransform = beamDiagn.getMatSysAsXY2Sys();
        ptAfterTransformation.TransformBy(mtxAsXY2SysTransform);

        IMatrix3d mtxMidCS = beamDiagn.PhysicalCSMid.Matrix3d;
        ptAfterTransformation.TransformBy(mtxMidCS);      
      }
     

      IVector3d vOffsetYdir = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();


      IPlane plLeftBottomFlange = (IPlane)new DSCGEOMCOMLib.planeClass();
      IPlane hspPlane2 = (IPlane)new DSCGEOMCOMLib.planeClass();

      // Overwrites ptDiag1 with the left-bottom-flange reference point. From here on it is the
      // base of every measured vector, not the cut origin.
      beamDiagn.getRefAxisWCS(eProfRefAxis.kProfRefAxisLeftBottomFlange, ref ptDiag1, ref vOffsetYdir);

      IPoint3d ptLeftTopFlange = null;

      if (bParallelToAx)
      {
        // ptLeftTopFlange holds the left-top-flange point only long enough to place the split
        // plane. It is then reused for the second reference point, whose offset from ptDiag1 is
        // measured below.
        beamDiagn.getRefAxisWCS(eProfRefAxis.kProfRefAxisLeftTopFlange, ref ptLeftTopFlange, ref vOffsetYdir);
        plLeftBottomFlange.CreateFromPointAndNormal(ptLeftTopFlange, vDiagnZ);
        beamDiagn.getRefAxisWCS(eProfRefAxis.kProfRefAxisRightBottomFlange, ref ptLeftTopFlange, ref vOffsetYdir);
        hspPlane.CreateFromPointAndNormal(ptDiag1, vDiagnY);
      }
      else
      {
        beamDiagn.getRefAxisWCS(eProfRefAxis.kProfRefAxisLeftTopFlange, ref ptLeftTopFlange, ref vOffsetYdir);
        plLeftBottomFlange.CreateFromPointAndNormal(ptLeftTopFlange, vDiagnY);
        beamDiagn.getRefAxisWCS(eProfRefAxis.kProfRefAxisLeftBottomWeb, ref ptLeftTopFlange, ref vOffsetYdir);
        hspPlane.CreateFromPointAndNormal(ptDiag1, vDiagnZ);
      }

      // The default measure is the vector from the left-bottom-flange point to the second
      // reference point of the chosen branch; it is also the sort direction passed to
      // getHighestPt.
      vOffsetYdir = ptLeftTopFlange.Subtract(ptDiag1);
      // With no draft points, ListPoints stays the empty array created above, so the next block is
      // skipped and the reference-point vector is kept.
      if ((int)draftPts.Count > 0)
      {
        splitGaugePoints(draftPts, ptDiag1, plLeftBottomFlange, out ListPoints);
      }
      if ((int)ListPoints.Count > 0)
      {
        getHighestPt(ListPoints, vOffsetYdir, out ptLeftTopFlange);

        // Moves the chosen draft point along the member's X axis onto a plane through ptDiag1, so
        // that only its offset within the section counts.
        hspPlane2.CreateFromPointAndNormal(ptDiag1, vDiagnX);
        ptLeftTopFlange.Project(hspPlane2, vDiagnX);

        vOffsetYdir = ptDiag1.Subtract(ptLeftTopFlange);
      }

      // Projecting onto hspPlane removes the component along the normal chosen by the branch
      // before the parallel test.
      vOffsetYdir.Project(hspPlane);

      bool bTest;
      
      if (!bParallelToAx)
        bTest = vOffsetYdir.IsParallelWith(vDiagnY);
      else
        bTest = vOffsetYdir.IsParallelWith(vDiagnZ);

      // If the offset lies along the expected axis, its length is the result. Otherwise half the
      // distance to the reference point is used, so points 180 apart give 90.
      if (bTest)
        valDist = vOffsetYdir.Length;
      else
      {
        if (bParallelToAx)
          beamDiagn.getRefAxisWCS(eProfRefAxis.kProfRefAxisRightBottomFlange, ref ptLeftTopFlange, ref vOffsetYdir);
        else
          beamDiagn.getRefAxisWCS(eProfRefAxis.kProfRefAxisLeftBottomWeb, ref ptLeftTopFlange, ref vOffsetYdir);
        vOffsetYdir = ptLeftTopFlange.Subtract(ptDiag1);
        valDist = vOffsetYdir.Length;
        valDist *= 0.5;
      }

      return valDist;
    }

    /// <summary>
    /// Method which split the lines between the lowest and the highest points regarding a splitted plane which cut in 2 parts the beam object
    /// </summary>
    /// <param name="ptsGauge">set of gauge coordinates</param>
    /// <param name="ptKLowLeft">point coordinates which indicates the low left of the beam object</param>
    /// <param name="plSplit">the plane use to split the gauge points regarding the web or the bottom flange</param>
    /// <param name="ptsGaugeSplitted">returned set of gauge points splitted by the plane</param>

    void splitGaugePoints(IPoint3dArray ptsGauge, IPoint3d ptKLowLeft, IPlane plSplit, out IPoint3dArray ptsGaugeSplitted)
    {
      // Each call returns a new array, and an empty input gives an empty array. Points on the same
      // side as ptKLowLeft are dropped, so only the points across plSplit are kept.
      ptsGaugeSplitted = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();
      bool bPointsOnSameSideOfPlane;

      for (int k = 0, nMaxCount =(int)ptsGauge.Count ; k < nMaxCount; k++)
      {
        IPoint3d ptTest = ptsGauge[k];
        pointsOnSameSideOfPlane(plSplit, ptKLowLeft, ptTest, out bPointsOnSameSideOfPlane);
        if (!bPointsOnSameSideOfPlane)
          ptsGaugeSplitted.Add(ptTest);
      }
    }

    /// <summary>
    /// Method determining if 2 points are or not on the same side od the plane.
    /// </summary>
    /// <param name="plane">plane to be projected</param>
    /// <param name="pt1">First point</param>
    /// <param name="pt2">Second point</param>
    /// <param name="bPointsOnSameSide">out variable of Tag if 2 points are on the same side</param>

    void pointsOnSameSideOfPlane(IPlane plane, IPoint3d pt1, IPoint3d pt2, out bool bPointsOnSameSide)
    {
      IVector3d vect1 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();
      IVector3d vect2 = (IVector3d)new DSCGEOMCOMLib.Vector3dClass();

      IPoint3d ptOrigin1 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
      IPoint3d ptOrigin2 = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

      // Copies are projected so that pt1 and pt2 keep their positions for the subtractions below.
      ptOrigin1.setFrom(pt1);
      ptOrigin2.setFrom(pt2);

      //creating the origin of the vector (projection on the plane)
      ptOrigin1.orthoProject(plane);
      ptOrigin2.orthoProject(plane);

      //creating the vector
      vect1 = pt1.Subtract(ptOrigin1);
      // Each vector runs from the foot of the perpendicular to its point, so it points away from
      // the plane on that point's side. For the plane z = 0, points (0,0,5) and (3,1,2) give
      // (0,0,5) and (0,0,2), which are codirectional; (3,1,-2) gives (0,0,-2), which is not.
      vect2 = pt2.Subtract(ptOrigin2);

      //if 2 points are on the same side of the plane, the 2 vectors are colinear
      bool bTestValue = vect1.IsCodirectionalWithTol(vect2, 0.001);

      // Codirectional within the 0.001 tolerance means the same side, while parallel vectors
      // pointing in opposite directions count as opposite sides.
      if (bTestValue)
      {
        bPointsOnSameSide = true;
        return;
      }
      bPointsOnSameSide = false;
    }

    /// <summary>
    /// Method which return the coordinates of the highest point of a cluster of points regarding a vector
    /// </summary>
    /// <param name="points">Array of points coordinates</param>
    /// <param name="vector">Vector which is the projection vector to select the highest point</param>
    /// <returns>coordinates of the highest point</returns>
    void getHighestPt(IPoint3dArray points, IVector3d vector,out IPoint3d ptHighest)
    {
      // This starting point is replaced by element 0 after sorting, which needs at least one
      // point; the caller in this file calls only with a non-empty list.
      ptHighest = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();

      IPoint3dArray ptsToSort = (IPoint3dArray)new DSCGEOMCOMLib.Point3dArrayClass();

      //fill the point array
      for (int k = 0; k < (int)points.Count; k++)
      {

        // Points are copied into a separate array so that the sort neither reorders nor changes
        // the caller's array.
        IPoint3d pointIn = points[k];
        IPoint3d pointOut = (IPoint3d)new DSCGEOMCOMLib.Point3dClass();
        pointOut.setFrom(pointIn);
        ptsToSort.Add(pointOut);
      }

      //sorting of the point array
      Utils.SortPoints(ref ptsToSort, vector);
      //storing the highest point regarding the previous list
      ptHighest = ptsToSort[0];
    }
    /// <summary>
    /// Method allowing to add Column effort
    /// </summary>
    /// <param name="Report">Report</param>
    /// <param name="nTorsorsIndex">index of the torsor used for effort calculation</param>
    private void addColumnForcesValues(JointDesignReport Report, int nTorsorsIndex)
    {
        // Each value is read at nTorsorsIndex from m_dfMc, m_dfNc and m_dfVc, so all three must
        // hold that index. The values are formatted through GenericString, so unit placeholders in
        // the prompts use the joint's units.
        Report.AddSection(Prompts.Instance["JColumnEfforts"]);
        Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_M"], new object[] { this.m_dfMc[nTorsorsIndex] }));
        Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_N"], new object[] { this.m_dfNc[nTorsorsIndex] }));
        Report.AddParagraph(GenericString.Format(Prompts.Instance["JColumnEfforts_V"], new object[] { this.m_dfVc[nTorsorsIndex] }));
    }
      
    #region Report for support input data
    /// <summary>
    /// Method which sets the report with the adequate values for tripe gusseted Diagonals of a Warren truss joint
    /// </summary>
    /// <param name="Report">JointDesignReport</param>
    private void setInputBeamData(JointDesignReport Report)
    {
      // Builds the unit formatter from m_joint.Units; GenericString returns it, both here and in
      // addColumnForcesValues.
      m_UnitFormattableString = new UnitFormattableString(new UnitsManager(m_joint.Units));
       
      Report.SubTitle = Prompts.Instance["Standard"];
      Report.AddDescription(Prompts.Instance["TripleGusset_ReportTitle"] + " " + Prompts.Instance["Description"]);
      string ProfileName = "";
      string AstID = "";
      // Input object 0 is reported as the column, with m_ColumnMaterial.
      AstID = Utils.GetAstID((StressModuleJoint)m_joint, (IBeam)((IAstObjectsArr)m_joint.InputObjects)[0]);
      ProfileName = ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[0]).getProfType().getRunname();
      Report.AddSubSection(GenericString.Format(Prompts.Instance["Column"], new object[] { ProfileName, AstID, this.m_ColumnMaterial.MaterialRunName }));
      AstID = Utils.GetAstID((StressModuleJoint)m_joint, (IBeam)((IAstObjectsArr)m_joint.InputObjects)[1]);
      ProfileName = ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[1]).getProfType().getRunname();
      // Diagonals are numbered 1, 2 and 3 and paired with m_DiagonalMaterial[0], [1] and [2].
      // Their input objects are 1, Count / 2 and Count - 1, the same choice
      // computeDistToGaugeLines4Angles makes.
      Report.AddSubSection(GenericString.Format(Prompts.Instance["Diagonal_n"], new object[] { 1, ProfileName, AstID, this.m_DiagonalMaterial[0].MaterialRunName }));
      AstID = Utils.GetAstID((StressModuleJoint)m_joint, (IBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count / 2]);
      ProfileName = ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count / 2]).getProfType().getRunname();
      Report.AddSubSection(GenericString.Format(Prompts.Instance["Diagonal_n"], new object[] { 2, ProfileName, AstID, this.m_DiagonalMaterial[1].MaterialRunName }));
      AstID = Utils.GetAstID((StressModuleJoint)m_joint, (IBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count - 1]);
      ProfileName = ((IBeam)((IAstObjectsArr)m_joint.InputObjects)[(int)((IAstObjectsArr)m_joint.InputObjects).Count - 1]).getProfType().getRunname();
      Report.AddSubSection(GenericString.Format(Prompts.Instance["Diagonal_n"], new object[] { 3, ProfileName, AstID, this.m_DiagonalMaterial[2].MaterialRunName }));
    }
      #endregion

    #region misc properties
    /// <summary>
    /// Property redLine format for floating value with value in SU
    /// </summary>
    private UnitFormattableString GenericString { get { return m_UnitFormattableString; } }
      #endregion

    /// <summary>
    /// Holds the joint's plate, bolt, weld, stiffener and end-plate settings as public fields with
    /// no logic. Being a struct, it is copied whole on assignment or when passed by value, so
    /// changes to a copy do not reach the original.
    /// </summary>
    private struct JointFillerData
    {
      public double dPlateThickness;
      public double dDist2Diag1;
      public double dDist2Diag2;
      public double dDist2Diag3;
      public double dGap;
      public int nShape;
      public int nGussetPlCentered;
      public double dGDDiameter;
      public string sGDBoltsStandard;
      public string sGDBoltsMaterial;
      public string sGDBoltsSet;
      /// <summary>
      /// Bolt line and column counts come in one pair per diagonal, numbered 1 to 3 like the
      /// diagonals in setInputBeamData.
      /// </summary>
      public int nGDNoLinesDiag1;
      public int nGDNoColumnsDiag1;
      public int nGDNoLinesDiag2;
      public int nGDNoColumnsDiag2;
      public int nGDNoLinesDiag3;
      public int nGDNoColumnsDiag3;
      public double dDistBoltDiag1;
      public double dIntermedDistLines1;
      public double dDistBoltGusset1;
      public double dEdgeDist1;
      public double dIntermedDistCols1;
      public double dDistBoltDiag2;
      public double dIntermedDistLines2;
      public double dDistBoltGusset2;
      public double dEdgeDist2;
      public double dIntermedDistCols2;
      public double dDistBoltDiag3;
      public double dIntermedDistLines3;
      public double dDistBoltGusset3;
      public double dEdgeDist3;
      public double dIntermedDistCols3;
      public double dProjection1;
      public double dProjection2;
      public double dProjection3;
      public double dProjection4;
      public int nParallelGussetPlate;
      public double dHeight;
      public double dProjection8;
      public double dProjection9;
      public double dProjection5;
      public double dProjection6;
      public double dProjection7;
      public double dLength;
      public int nDiagGussetWeldLocation1;
      public int nDiagGussetWeldLocation2;
      public int nDiagGussetWeldLocation3;
      public double dDiagGussetWeldTh1;
      public double dDiagGussetWeldTh2;
      public double dDiagGussetWeldTh3;
      public double dWeldLength1;
      public double dWeldLength2;
      public double dWeldLength3;
      public double dBeamGussetWeldTh;
      public int nBeamGussetWeldLocation;
      public int nStiffener;
      public double dStiffThickness;
      public int nBGConnectionType;
      public double dBGDiameter;
      public string sBGBoltsStandard;
      public string sBGBoltsMaterial;
      public string sBGBoltsSet;
      public int nBoltsInGroup1Along;
      public double dDist4Gr1;
      public int nBoltsInGroup2Along;
      public double dDist4Gr2;
      public int nBoltsPositionAlong;
      public double dDistBtwGroups;
      public double dDistGussetBoltAlong;
      public double dOffset;
      public int nCreateBoltsInside;
      public double dTrusquinage;
      public int nNoBoltsAcross;
      public double dDistBtwBoltsAcross;
      public double dDistGussetBoltAcross;
      public int nCreateEndPlatePg9;
      public double dThicknessPg9;
      public int nWidthLayoutPg9;
      public double dWidthPg9;
      public double dWidthOffset1Pg9;
      public double dWidthOffset2Pg9;
      public int nHeightLayoutPg9;
      public double dHeightPg9;
      public double dHeightOffset1Pg9;
      public double dHeightOffset2Pg9;
      public int nBoltLayout;
      public int nBoltsOnGaugeLine;
      public double dGauge;
      public double dEdgeDistance1;
      public double dEdgeDistance2;
      public double dOffset1;
      public int nNumberOfBolts;
      public double dIntermediateDistance;
      public double dEdgeDistance3;
      public double dEdgeDistance4;
      public double dOffset2;
      public double dBoltsDiameter;
      public string sBoltsStandard;
      public string sBoltsMaterial;
      public string sBoltsSet;
      public int nSlottedParts;
      public int nSlotDirection;
      public double dSlotOffset;
      public double dSlotLength;
    }
  }
}
