/*
 * Declares the shared enumerations for joint types, report formats, check targets, units, bolts,
 * steel and sort order. It also declares small value structs for geometry and haunch weld data.
 * Several enums give a second name to an existing member, so both names hold the same integer,
 * compare equal and cannot be separate case labels in one switch.
 */
using System.Collections.Generic;
using AstSTEELAUTOMATIONLib;

namespace EC3JointDesign {
    /// <summary>
    /// Enumeration with all Eurocode joint options (to design) available.
    /// </summary>
    public enum EC3Joints {
        ShearPlate,
        ClipAngle,
        MomentEndPlate,
        SingleSideEndPlate,
        ClipAngleSkewed,
        FlangeHaunch,
        SingleGusset,
        DoubleGusset,
        TripleGusset,
        BasePlateCut,
        ApexSingleHaunch,
        DoubleSideClipAngle,
        BasePlate,
        TubeBasePlate,
        CornerBasePlate,
        HSSBracingComplex,
        SpliceJoint,
        /// <summary>
        /// Takes the value of FlangeHaunch rather than a new one, so ToString on that value may
        /// yield either name; code that maps names to joints must treat the two as one joint.
        /// </summary>
        HaunchEndPlate = FlangeHaunch
    }

    public enum eDetailedReportFormat {
        RTF,
        HTML,
        /// <summary>
        /// Same value as HTML, so a test for rfHTML also matches HTML.
        /// </summary>
        rfHTML = HTML
    }

    public enum eTextReportFormat {
        ShortTxt,
        LongTxt,
        // names the modules use for the long (conclusion) text report
        ConclusionTxt = LongTxt, DetailedTxt = LongTxt, CompleteTxt = LongTxt, TxtFileReport = LongTxt
    }

    public enum CheckState {
        kOK,
        kNotOK,
        kUnkown
    }

    /// <summary>
    /// Any method that takes a name and any number of object arguments and returns a Symbol can be
    /// bound here; the extra arguments arrive as one object array.
    /// </summary>
    public delegate Symbol EvaluateFunctionDelegate(string name, params object[] args);

    public enum eCheckType {
        kNone,
        kOnBeam,
        kOnColumn,
        kOnAngle,
        kOnGusset,
        kOnSandwich,
        kOnTabPlate,
        kOnPlate
    }

    public enum DesignSystem {
        Metric,
        Imperial,
        // the bolt hole's name for the system with the 2 mm clearance
        ASDWSD = Metric
    } ;

    public enum eLoadDirection {
        kParallelWithWeb,
        kParallelWithFlange,
        // the corner base plate's name for the first load direction
        kDoubleBendingMoment = kParallelWithWeb,
    }

    public enum eVerification {
        kColumnBending,
        kEndPlateBending
    }

    public enum eBeamEffectiveLength {
        kFlange,
        kWeb
    }

    public enum eBoltThreadCondition {
        Threaded,
        Unthreaded
    }

    public enum eBoltsOption {
        Normal,
        Preloaded,
        /// <summary>
        /// NonPreloaded equals Normal, so this enum has only two distinct values.
        /// </summary>
        NonPreloaded = Normal
    }

    public enum eSlipResistant {
        ServiceabilityLimitState,
        UltimateLimitState
    }

    public enum eSortType {
        kAscending,
        kDescending
    }

    public enum eStandardEN {
        EN_10025,
        EN_10025_5,
        /// <summary>
        /// Shares the value of EN_10025_5, so the two cannot be told apart at run time.
        /// </summary>
        EN_10025_1 = EN_10025_5
    }

    public enum eSteel {
        kExposed,
        kNotExposed,
        Embedded = kNotExposed
    }

    #region enum UnitType
    public enum UnitType {
        kDistance,
        kAngle,
        kWeight,
        kArea,
        kVolume,
        kForce,
        kMoment,
        kWeightPerDistance,
        kAreaPerDistance,
        kStress,
        kSectionModulus,
        kMomentInertia,
        kRotationalStiffness
    }
    #endregion

     #region QType
     public enum QType {
         Variable,
         Value,
         Operator,
         Function,
         Result,
         Bracket,
         Comma,
         Error
     }

     /// <summary>
     /// This struct and the three below have no access modifier, so they are internal to the
     /// assembly.
     /// </summary>
     struct EdgeHeight {
         public double dHeight;
         public int nEdgeIndex;
     }

     struct VertData {
         public IPoint3d pt;
         public int nEdgeIndex;
         public bool bUsedNext;
         public bool bUsedPrev;
     }

     /// <summary>
     /// In a default Area, edgesIndices is null; it must be given a list before items are added.
     /// </summary>
     struct Area {
         public double dStart;
         public double dEnd;
         public List<int> edgesIndices;
     }

     struct Extremes {
         public double dAngle;
         public IPoint3d ptExtreme;
     }
     #endregion

     #region struct HaunchData
    /// <summary>
    /// Copying this struct copies only the reference in dWeldLength_FlangePlate, so every copy
    /// shares one list.
    /// </summary>
    public struct HaunchData {
        public double dWeldThickness_WebSecBeam;
        public double dWeldLength_WebSecBeam;
        public int nNoSeams_WebSecBeam;

        public double dWeldThickness_WebPlate;
        public double dWeldLength_WebPlate;
        public int nNoSeams_WebPlate;

        public double dWeldThickness_FlangePlate;
        public List<double> dWeldLength_FlangePlate;
        public int nNoSeams_FlangePlate;

        public double dWeldThickness_WebFlange;
        public double dWeldLength_WebFlange;
        public int nNoSeams_WebFlange;

        public double dFfHEd_sloped;
        public double dFfHEd;
        public double dFfBEd_sloped;
        public double dBeta;
    }
     #endregion

}
