// Stand-in for the RTF engine's GrRtfEngineBorderTypeConstants (RTFENGINECOMLib): which sides of a cell get a border.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineBorderTypeConstants
    {
        rtfEngineBorderTypeAll
    }
}
