// Stand-in for the CAD host API type AstSTEELAUTOMATIONLib.IProfTypeDSTVValues: the gauge distances (w1..w3) of a profile.
namespace AstSTEELAUTOMATIONLib
{
    public interface IProfTypeDSTVValues
    {
        double W1 { get; }
        double W2 { get; }
        double W3 { get; }
    }
}
