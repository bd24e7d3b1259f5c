// Stand-in for the RTF engine's enum GrRtfEngineBorderStyleConstants.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineBorderStyleConstants { rtfEngineBorderSingle }
}
