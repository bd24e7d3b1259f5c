// Stand-in for the RTF engine's GrRtfEngineBorderStyleConstants (RTFENGINECOMLib): the line of a cell border.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineBorderStyleConstants
    {
        rtfEngineBorderSingle
    }
}
