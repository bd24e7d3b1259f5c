// Small enum of the part, written from its callers.
namespace EC3JointDesign
{
    public enum SELECTED_BEAM
    {
        FirstSecondaryBeam = 0,
        SecondSecondaryBeam = 1,
    }
}
