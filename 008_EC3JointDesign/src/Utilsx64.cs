using System.Runtime.InteropServices;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign
{
    /// <summary>
    /// P/Invoke bindings for the 64-bit build of the native joint utilities. The DLL is loaded by
    /// file name at the first call, so it must sit where the process can find it, and a 32-bit
    /// process would fail to load it. Every signature here must match Utilsx86 so callers can pick
    /// a class by process bitness.
    /// </summary>
    class Utilsx64
    {
        #region Joint's Utilities
        // constants
        private const string strJointUtilitiesDLL = "JointsUtilities9x64.dll";

        // Import C dll
        [DllImport(strJointUtilitiesDLL, EntryPoint = "SortPoints")]
        public static extern void SortPoints(ref IPoint3dArray points, IVector3d vector);

        // Import C dll
        [DllImport(strJointUtilitiesDLL, EntryPoint = "GetGaugeLinesDist")]
        public static extern void GetGaugeLinesDist(IBeam beam, out double gaugeDist, bool bLargestDist);

        // Import C dll - Use this for checking the standard reaction detailing configuration
        [DllImport(strJointUtilitiesDLL, EntryPoint = "getDistPlFromUpperFl_SSEndPLate")]
        public static extern void getDistPlFromUpperFl_SSEndPLate(IStressModuleJoint pCurSMJoint, IStraightBeam mainBeam, IStraightBeam secBeam, ref double dDistPlFromUpperFl);

        // Import C dll
        [DllImport(strJointUtilitiesDLL, EntryPoint = "checkIfAutocopeIsEnabled")]
        public static extern void checkIfAutocopeIsEnabled(ref int isTop, ref int isBottom, int nConnType, IBeam mainBeam, IBeam secBeam);

        // Import C dll - Use this for checking column splice position
        [DllImport(strJointUtilitiesDLL, EntryPoint = "getIntersectionPoint")]
        public static extern void getIntersectionPoint(IAstObjectsArr inputObjects, out IPoint3d intersectionPoint, IPoint3d ucsOrigin);

        // Import C dll - Use this for checking if the secondary beam overlaps with main beam flanges
        [DllImport(strJointUtilitiesDLL, EntryPoint = "getBeamFacePlane")]
        public static extern void getBeamFacePlane(IStraightBeam mainBeam, IStraightBeam secBeam, out IPlane plFace);

        // Import C dll - Use this function to check on which side of the spPoint the spBeam is located
        [DllImport(strJointUtilitiesDLL, EntryPoint = "getAxisDirWithRefPoint")]
        public static extern void getAxisDirWithRefPoint(IPoint3d spPoint, IStraightBeam spBeam, out IVector3d vXAxis);

        #endregion
    }
    /// <summary>
    /// P/Invoke bindings for the 32-bit build of the native joint utilities, mirroring Utilsx64
    /// entry point for entry point. Any change to a signature here has to be made in both classes,
    /// or one platform would call the native export with a mismatched stack. The COM interface
    /// parameters are marshalled with the default interop rules, so argument order and by-ref or
    /// out modifiers must follow the native export exactly.
    /// </summary>
    class Utilsx86
    {
        #region Joint's Utilities
        // constants
        private const string strJointUtilitiesDLL = "JointsUtilities9x86.dll";

        // Import C dll
        [DllImport(strJointUtilitiesDLL, EntryPoint = "SortPoints")]
        public static extern void SortPoints(ref IPoint3dArray points, IVector3d vector);

        // Import C dll
        [DllImport(strJointUtilitiesDLL, EntryPoint = "GetGaugeLinesDist")]
        public static extern void GetGaugeLinesDist(IBeam beam, out double gaugeDist, bool bLargestDist);

        // Import C dll - Use this for checking the standard reaction detailing configuration
        [DllImport(strJointUtilitiesDLL, EntryPoint = "getDistPlFromUpperFl_SSEndPLate")]
        public static extern void getDistPlFromUpperFl_SSEndPLate(IStressModuleJoint pCurSMJoint, IStraightBeam mainBeam, IStraightBeam secBeam, ref double dDistPlFromUpperFl);

        // Import C dll
        [DllImport(strJointUtilitiesDLL, EntryPoint = "checkIfAutocopeIsEnabled")]
        public static extern void checkIfAutocopeIsEnabled(ref int isTop, ref int isBottom, int nConnType, IBeam mainBeam, IBeam secBeam);

        // Import C dll - Use this for checking column splice position
        [DllImport(strJointUtilitiesDLL, EntryPoint = "getIntersectionPoint")]
        public static extern void getIntersectionPoint(IAstObjectsArr inputObjects, out IPoint3d intersectionPoint, IPoint3d ucsOrigin);

        // Import C dll - Use this for checking if the secondary beam overlaps with main beam flanges
        [DllImport(strJointUtilitiesDLL, EntryPoint = "getBeamFacePlane")]
        public static extern void getBeamFacePlane(IStraightBeam mainBeam, IStraightBeam secBeam, out IPlane plFace);

        // Import C dll - Use this function to check on which side of the spPoint the spBeam is located
        [DllImport(strJointUtilitiesDLL, EntryPoint = "getAxisDirWithRefPoint")]
        public static extern void getAxisDirWithRefPoint(IPoint3d spPoint, IStraightBeam spBeam, out IVector3d vXAxis);

        #endregion
    }
}
