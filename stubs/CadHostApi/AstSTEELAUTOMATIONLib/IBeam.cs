// Stands in for the host's beam interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface IBeam : IAstObject
    {
        IProfType getProfType();
        ICS3d PhysicalCSStart { get; }
        ICS3d PhysicalCSMid { get; }
        ICS3d PhysicalCSEnd { get; }
        ICS3d getSysCSStart();
        ICS3d getSysCSMid();
        ICS3d getSysCSEnd();
        double StartLengthOffset { get; set; }
        double EndLengthOffset { get; set; }
        bool CrossSectionMirrored { get; }
        IPoint3d StartPoint { get; }
        IPoint3d EndPoint { get; }
        ICS3d cs { get; }
        void getRefAxisWCS(eProfRefAxis RefAxis, ref IPoint3d Point, ref IVector3d Direction);
        void getPhysMinMaxPointOnSystemline(ref IPoint3d MinPoint, ref IPoint3d MaxPoint, ref IPoint3d MidPoint);
    }
}
