// Small enum of the part, written from its callers.
namespace EC3JointDesign
{
    public enum Emerret_PartialPenetrationBevelWeldType
    {
        ThroatSize = 0,
    }
}
