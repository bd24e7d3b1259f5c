// Stands in for the host's role attribute codes (numbers as the rules' comments give them).
namespace AstSTEELAUTOMATIONLib
{
    public enum eAttributeCodes
    {
        kBeamAttribute_BF_MeasureOffset = 0,
        kBeamAttribute_SagRodsWrtMomentAxis = 1,
        kBeamAttribute_BF_ApexOffset = 2,
        kBeamAttribute_Supports = 3,
        kBeamAttribute_BF_SequenceOffset = 4,
        kBeamAttribute_SagRodsOnChord = 6,
        kBeamAttribute_BF_StreetUnCodedOffset = 7,
        kBeamAttribute_InPlaneRotation = 18,
        kBeamAttribute_StartLengthOffsetWrtGeometry = 19,
        kBeamAttribute_BF_UnCodedOffset = 20,
        kBeamAttribute_EndLengthOffsetWrtGeometry = 21,
        kBeamAttribute_BF_RefSide = 22,
        kBeamAttribute_Lacing = 25,
        kBeamAttribute_Defaultkneebrace = 26,
        kBeamAttribute_BF_PlateConnection_Start = 27,
        kBeamAttribute_BF_PlateConnection_End = 28,
        kBeamAttribute_BF_ProductNumber = 29,
        kBeamAttribute_BF_To_BF_Connection = 30,
        kBeamAttribute_BF_SequenceNumber = 31,
        kBeamAttribute_BF_ConstructionType = 32,
        kBoltAttribute_SubAssembly = 193,
        kBoltAttribute_UpperPlateGradeIndex = 194,
        kBoltAttribute_Standard = 196,
        kBoltAttribute_Length = 197,
        kBoltAttribute_CleatAngle = 199,
        kBoltAttribute_CleatIndex = 200,
        kBoltAttribute_BF_BoltAssembly = 201,
        kBoltAttribute_BF_UserDefinedFlag = 202,
        kBoltAttribute_PunchThroughHoleFlag = 205,
        kWeldAttribute_Size = 300,
        kWeldAttribute_Length = 301,
        kWeldAttribute_Throat = 302,
        kFillerMaterial = 310,
        kDimension1 = 311,
        kDimension2 = 312
    }
}
