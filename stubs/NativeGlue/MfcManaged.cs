// Stands in for MFC's managed helper Microsoft.VisualC.MFC.CWinFormsEventsHelper (from the MFC Windows
// Forms support), which holds the hosted Control of a CWinFormsControl.
namespace Microsoft.VisualC.MFC
{
    public class CWinFormsEventsHelper
    {
        public System.Windows.Forms.Control Control { get; set; }
    }
}
