/*
 * Declares a COM-visible interface with a fixed GUID; its settable properties are the only inputs
 * the parameterless Execute can get through it, and UpdDerivedObject is read-only.
 */
using System.Runtime.InteropServices;

namespace TorviTo
{
    [ComVisible(true)]
    [Guid("94F5A8B3-5FD6-3C83-B95F-3AD503F2F246")]
    public interface AstBomStarterInterface
    {
        int ModelExtractKey { get; set; }
        int TemplateKey { get; set; }
        int TemplateLocation { get; set; }
        string ModelPath { get; set; }
        string ModelName { get; set; }
        int CommunicationCode { get; set; }
        string DetailFullPathName { get; set; }
        DSCROOTSCOMLib.UpdReqDerivedObject UpdDerivedObject { get; }
        void Execute();
    }
}
