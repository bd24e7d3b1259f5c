// Stand-in for the RTF engine's GrRtfEngineAccessModeConstants (RTFENGINECOMLib): how a document is opened.
namespace RTFENGINECOMLib
{
    public enum GrRtfEngineAccessModeConstants
    {
        /// <summary>A new document is written; CloseDocument saves it.</summary>
        rtfEngineAccessModeWrite
    }
}
