// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IBeam.
using System;
using System.Collections.Generic;
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public interface IBeam : IAstObject
    {
        object Id { get; }
        IRole RoleObject { get; }
        Point3dClass StartPoint { get; }
        Point3dClass EndPoint { get; }
        double SystemlineLength { get; }
        double BeamOffsetX { get; }
        CS3dClass cs { get; }
        CS3dClass PhysicalCSStart { get; }
        CS3dClass PhysicalCSEnd { get; }
        CS3dClass PhysicalCSMid { get; }
        DSCPROFILESACCESSCOMLib.ProfTypeClass getProfType();
        IAstModeler getAstModeler(eBodyContext context);
        void getRefAxisWCS(eProfRefAxis axis, out IPoint3d point, out IVector3d direction);
        void getCutOuterCS(bool atStart, IBeam other, ref ICS3d cs1, ref ICS3d cs2, ref eBeamEnd conj1, ref eBeamEnd conj2, bool flag = false);
        void getCutMiterCS(int end, IBeam other, ref ICS3d cs1, ref ICS3d cs2, ref eBeamEnd type1, ref eBeamEnd type2);
        Matrix3dClass getMatSysAsXY2Sys();
        CS3dClass getCSAtPoint(IPoint3d point);
        CS3dClass get_PhysicalCSAt(eBeamEnd end);
        eBeamEnd get_EndAt(IPoint3d point);
        CS3dClass getSysCSAt(eBeamEnd end);
        CS3dClass getSysCSMid();
        Point3dClass getClosestPointToSystemline(IPoint3d point);
        Vector3dClass GetCurrentSys2Phys3dOffset();
        CS3dClass getSysCSStart();
        CS3dClass getSysCSEnd();
        double StartLengthOffset { get; set; }
        double EndLengthOffset { get; set; }
        bool CrossSectionMirrored { get; }
        void getPhysMinMaxPointOnSystemline(ref IPoint3d minPoint, ref IPoint3d maxPoint, ref IPoint3d midPoint);
    }
}
