// Stand-in for the CAD host's ActiveX grid (AxASTCONTROLSLib.AxAstOCXGrid) as a plain Windows Forms grid: a fixed
// title row, rows of 20 pixels, typed numeric columns, cells that can be enabled or locked, and an event when a cell is edited.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace AxASTCONTROLSLib
{
    public class AxAstOCXGrid : UserControl, ISupportInitialize
    {
        private readonly DataGridView m_grid = new DataGridView();

        public AxAstOCXGrid()
        {
            m_grid.Dock = DockStyle.Fill;
            m_grid.AllowUserToAddRows = false;
            m_grid.AllowUserToDeleteRows = false;
            m_grid.RowHeadersVisible = false;
            m_grid.ColumnHeadersVisible = false;
            // rows of 20 pixels and no border, as the pages size the grid (20 pixels a row)
            m_grid.RowTemplate.Height = 20;
            m_grid.AllowUserToResizeRows = false;
            m_grid.BorderStyle = BorderStyle.None;
            m_grid.CellEndEdit += (s, e) =>
            {
                m_focusRow = e.RowIndex;
                if (OnGridCellEdited != null) OnGridCellEdited(this, new _DAstOCXGridEvents_OnGridCellEditedEvent(e.RowIndex, e.ColumnIndex));
            };
            m_grid.CellEnter += (s, e) => m_focusRow = e.RowIndex;
            Controls.Add(m_grid);
        }

        private int m_focusRow;
        public event _DAstOCXGridEvents_OnGridCellEditedEventHandler OnGridCellEdited;
        public AxHost.State OcxState { get; set; }

        public int ColumnCount
        {
            get { return m_grid.ColumnCount; }
            set { m_grid.ColumnCount = value; }
        }

        public int RowCount
        {
            get { return m_grid.RowCount; }
            set { m_grid.RowCount = value; }
        }

        public int FixedRowCount { get; set; }

        public DataGridView Grid { get { return m_grid; } }

        public void DeleteAllItems() { m_grid.Rows.Clear(); }
        public void ExpandToFit() { m_grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill; }
        public int GetFocusCellRow() { return m_focusRow; }

        public void set_ItemTextValue(int row, int column, string text) { m_grid[column, row].Value = text; }

        public void set_ItemDoubleValue(int row, int column, double value) { m_grid[column, row].Value = value.ToString(CultureInfo.InvariantCulture); }

        public double get_ItemDoubleValue(int row, int column)
        {
            double d;
            return double.TryParse(Convert.ToString(m_grid[column, row].Value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0;
        }

        /// <summary>Lets the user edit the cell (1) or locks it (0).</summary>
        public void EnableCell(int row, int column, int enable) { m_grid[column, row].ReadOnly = enable == 0; }

        public void set_ColumnType(int column, ASTCONTROLSLib.eColumnType type) { }
        public void set_DataTypeForColumn(int column, ASTCONTROLSLib.eColumnDataType type) { }
        public void set_ColumnUnits(int column, ASTCONTROLSLib.eColumnUnitType type) { }

        /// <summary>What a user's edit of a cell does: the cell takes the text, gets the focus, and the edit is reported.</summary>
        public void EditCell(int row, int column, string text)
        {
            m_grid[column, row].Value = text;
            m_focusRow = row;
            if (OnGridCellEdited != null) OnGridCellEdited(this, new _DAstOCXGridEvents_OnGridCellEditedEvent(row, column));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}
