// Stand-in for the RTF engine's enum GrRtfEngineBorderTypeConstants.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineBorderTypeConstants { rtfEngineBorderTypeAll }
}
