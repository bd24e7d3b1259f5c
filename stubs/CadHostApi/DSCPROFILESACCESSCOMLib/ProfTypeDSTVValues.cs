// Stand-in for the CAD host profiles type holding a profile's gauge distances.
namespace DSCPROFILESACCESSCOMLib
{
    public class ProfTypeDSTVValues : IProfTypeDSTVValues
    {
        public double W1 { get; set; }
        public double W2 { get; set; }
        public double W3 { get; set; }
    }
}
