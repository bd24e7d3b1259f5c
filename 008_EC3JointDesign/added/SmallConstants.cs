using System;

namespace EC3JointDesign
{
    /// <summary>Tolerances and constants of the geometry code.</summary>
    static class eConstants
    {
        public const double EPS = 1e-6;
        public const double EPS_GEOM = 1e-4;
        public const double TWOPI = 2 * Math.PI;
    }

    /// <summary>The weld set-up of a cover plate: welded on both sides.</summary>
    static class WeldConfig
    {
        public const int kWT = 2;
    }

    /// <summary>The result of the stiffeners check that means it passed.</summary>
    static class SWCheckResult
    {
        public const CheckState Success = CheckState.kOK;
    }

    /// <summary>Values of the flange-haunch joint parameters (0 none/off, 1 present/on).</summary>
    static class FlangeHaunchData
    {
        public const int nNone = 0;
        public const int nHaunchNone = 0;
        public const int nStiff1Type_none = 0;
        public const int nStiff3Type_none = 0;
        public const int nStiff4Type_none = 0;
        public const int nWebDoublerSide_none = 0;
        public const int nBoltReinf_ON = 1;
        public const int bS2_present = 1;
        public const int bOutsideStiffenerPresent = 1;
    }

    /// <summary>The default settings sections of the product's objects (bolts 401, butt welds 800, beam joints 0).</summary>
    static class AstorDB
    {
        public enum BoltType { asBolt = 401 }
        public enum WeldingType { asBWeld = 800 }
        public enum Joint2BeamType { asJnt2Beams = 0 }
    }
}
