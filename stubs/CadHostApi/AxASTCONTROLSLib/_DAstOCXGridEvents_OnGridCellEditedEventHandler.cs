// Stand-in for the CAD host's grid control event delegate (AxASTCONTROLSLib).
namespace AxASTCONTROLSLib
{
    public delegate void _DAstOCXGridEvents_OnGridCellEditedEventHandler(object sender, _DAstOCXGridEvents_OnGridCellEditedEvent e);
}
