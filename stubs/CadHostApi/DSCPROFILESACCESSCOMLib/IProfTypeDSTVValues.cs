// Stand-in for the CAD host profiles type DSCPROFILESACCESSCOMLib.IProfTypeDSTVValues: the gauge distances (w1..w3).
namespace DSCPROFILESACCESSCOMLib
{
    public interface IProfTypeDSTVValues
    {
        double W1 { get; }
        double W2 { get; }
        double W3 { get; }
    }
}
