// Small enum of the part, written from its callers.
namespace EC3JointDesign
{
    public enum HaunchLengthChoice
    {
        LENGTHWITHCHAMFERS = 0,
    }
}
