// Stand-in for the CAD host's grid control event arguments (AxASTCONTROLSLib): the edited cell.
namespace AxASTCONTROLSLib
{
    public class _DAstOCXGridEvents_OnGridCellEditedEvent
    {
        public _DAstOCXGridEvents_OnGridCellEditedEvent(int row, int column) { nRow = row; nColumn = column; }
        public int nRow;
        public int nColumn;
    }
}
