// Stand-in for the CAD host profiles type DSCPROFILESACCESSCOMLib.IProfTypeDSTVValues: the gauge distances (w1..w3).
namespace DSCPROFILESACCESSCOMLib
{
    public interface IProfTypeDSTVValues : AstSTEELAUTOMATIONLib.IProfTypeDSTVValues
    {
    }
}
