using System.Windows.Controls;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Input;

namespace ControlLibrary
{
    public class CustomDataGrid : DataGrid
    {
        /// <summary>
        /// A class-level binding covers every instance and routes Paste to the virtual handlers, so
        /// subclasses can override them.
        /// </summary>
        static CustomDataGrid()
        {
            // Create a binding and associate it with the CustomDataGrid class.
            CommandManager.RegisterClassCommandBinding(
                typeof(CustomDataGrid), new CommandBinding(
                    ApplicationCommands.Paste,
                    OnExecutedPaste, OnCanExecutePaste));
        }

        /// <summary>
        /// The binding is registered only for CustomDataGrid, so the target is always one.
        /// </summary>
        private static void OnCanExecutePaste(object target, CanExecuteRoutedEventArgs args)
        {
            ((CustomDataGrid)target).OnCanExecutePaste(args);
        }

        /// <summary>
        /// This virtual method is called when ApplicationCommands.Paste command query its state.
        /// </summary>
        protected virtual void OnCanExecutePaste(CanExecuteRoutedEventArgs args)
        {
            // Check the current cell.
            if (CurrentCell.Item != null && CurrentCell.Column != null)
            {
                // Enabled the Command.
                args.CanExecute = true;
            }

            // Set the routed event as being handled and don't allow any other
            // controls the DataGrid is hosted in to also handle the event.
            args.Handled = true;
        }

        /// <summary>
        /// This static function is to bind ApplicationCommands.Paste command 
        /// and mapped to the OnExecutedPaste virtual function.
        /// </summary>
        private static void OnExecutedPaste(object target, ExecutedRoutedEventArgs args)
        {
            ((CustomDataGrid)target).OnExecutedPaste(args);
        }

        /// <summary>
        /// This virtual method is called when ApplicationCommands.Paste command is executed.
        /// </summary>
        protected virtual void OnExecutedPaste(ExecutedRoutedEventArgs args)
        {
            // Parse the clipboard data.
            List<string[]> clipboardData = ClipboardHelper.ParseClipboardData();

            // Call OnPastingCellClipboardContent for each cell
            bool emptyrow = false;
            int currentRow = Items.IndexOf(CurrentItem);
            int maxRow = Items.Count - 1;
            // With full-row selection, paste always starts at the first column. Otherwise it
            // starts at the current column.
            int currentColumn = (SelectionUnit != DataGridSelectionUnit.FullRow) ? CurrentColumn.DisplayIndex : 0;
            int maxColumn = Columns.Count - 1;
            // Clipboard rows fill grid rows from the current row downward. The loop stops at
            // whichever runs out first: grid rows or clipboard rows.
            for (int rowIndex = 0, i = currentRow; i <= maxRow && rowIndex < clipboardData.Count; i++, rowIndex++)
            {
                // Reaching the last row while rows can be added appends a new item. maxRow grows
                // only if clipboard rows remain. For example, starting at row 2 with maxRow 3 and
                // three clipboard rows, each AddNew adds one item, so the third clipboard row
                // lands in row 4.
                if (CanUserAddRows && i == maxRow)
                {
                    ICollectionView view = CollectionViewSource.GetDefaultView(Items);
                    IEditableCollectionView collectionView = view as IEditableCollectionView;
                    if (collectionView != null)
                    {
                        emptyrow = true;
                        collectionView.AddNew();
                        if (rowIndex + 1 < clipboardData.Count)
                        {
                            maxRow = Items.Count - 1;
                        }
                    }
                }
                else if (Items[i] == CollectionView.NewItemPlaceholder)
                {
                    continue;
                }

                // Extra clipboard cells past the last column are dropped, and so are cells beyond
                // this clipboard row's length.
                for (int columnIndex = 0, j = currentColumn; j <= maxColumn && columnIndex < clipboardData[rowIndex].Length; j++, columnIndex++)
                {
                    // Columns are addressed by display order, so values follow the on-screen
                    // column arrangement.
                    DataGridColumn column = ColumnFromDisplayIndex(j);
                    // A cell that rejects its value stays unchanged, and pasting continues with
                    // the next cell.
                    try
                    {
                        column.OnPastingCellClipboardContent(Items[i], clipboardData[rowIndex][columnIndex]);
                    }
                    catch { }
                }
            }

            // This runs only when rows were added. It resets the selection to the cell or row
            // where the paste began, then commits the edit.
            if (emptyrow)
            {
                UnselectAll();
                UnselectAllCells();
                CurrentItem = Items[currentRow];
                if (SelectionUnit == DataGridSelectionUnit.FullRow)
                {
                    this.SelectedItem = Items[currentRow];
                }
                else if (SelectionUnit == DataGridSelectionUnit.CellOrRowHeader || SelectionUnit == DataGridSelectionUnit.Cell)
                {
                    this.SelectedCells.Add(new DataGridCellInfo(Items[currentRow], ColumnFromDisplayIndex(currentColumn)));
                }
                CommitEdit();
            }
        }
    }
}
