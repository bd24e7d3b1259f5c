// Stand-in for the CAD host profiles type DSCPROFILESACCESSCOMLib.ProfTypeClass (the coclass of ProfType).
namespace DSCPROFILESACCESSCOMLib
{
    public class ProfTypeClass : ProfType
    {
        public ProfTypeClass() { }
        public ProfTypeClass(string section) : base(section) { }
    }
}
