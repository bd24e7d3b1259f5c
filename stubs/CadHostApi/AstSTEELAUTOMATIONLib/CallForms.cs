// Stand-in for the CAD host API: the by-ref / out forms of beam and polygon calls that COM interop lets callers pass
// either way (C# can't overload on ref against out, so the other form is an extension method).
using DSCGEOMCOMLib;

namespace AstSTEELAUTOMATIONLib
{
    public static class CallForms
    {
        public static void getRefAxisWCS(this IBeam beam, eProfRefAxis axis, ref IPoint3d point, ref IVector3d direction)
        {
            IPoint3d p; IVector3d d;
            beam.getRefAxisWCS(axis, out p, out d);
            point = p; direction = d;
        }

        public static void getCutOuterCS(this IBeam beam, bool atStart, IBeam other, out ICS3d cs1, out ICS3d cs2, out eBeamEnd conj1, out eBeamEnd conj2, bool flag = false)
        {
            cs1 = cs2 = null; conj1 = conj2 = 0;
            beam.getCutOuterCS(atStart, other, ref cs1, ref cs2, ref conj1, ref conj2, flag);
        }

        public static void GetMomentsOfInertia(this AugPolygon3dClass polygon, ref double ixx, ref double iyy, ref double ixy, ref IPoint3d center)
        {
            ((IAugPolygon3d)polygon).GetMomentsOfInertia(ref ixx, ref iyy, ref ixy, ref center);
        }
    }
}
