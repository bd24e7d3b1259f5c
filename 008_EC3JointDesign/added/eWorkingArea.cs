// Small enum of the part, written from its callers.
namespace EC3JointDesign
{
    public enum eWorkingArea
    {
        kElasticNon = 0,
        kGrossArea = 1,
        kNetArea = 2,
        kNetArea2 = 3,
    }
}
