// Small enum of the part, written from its callers.
namespace EC3JointDesign
{
    public enum BHInterface
    {
        NO = 0,
        YES = 1,
    }
}
