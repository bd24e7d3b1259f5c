/*
 * Builds a table editor with a title, an optional table list, a grid with generated columns and
 * Save and Reload buttons beside a status text. A table selection, including the first one the
 * constructor makes, calls Load, which resets the database cache, reads the table and binds a copy
 * to the grid. Save commits the row being edited, writes the copy through TableWriter with the key
 * columns the callback gives for that table, then loads again. Errors on either path are logged
 * and shown in the status text rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using DotNetRoots.DatabaseAccess;

namespace ControlLibrary
{
    /// <summary>
    /// The plain editor of one table of a product database: the rows in a grid (add, change, delete), written back
    /// with Save, read again with Reload. With several tables offered, a list above the grid picks the table.
    /// </summary>
    public class DatabaseTableEditor : UserControl
    {
        private readonly DatabaseAccessBasis m_database;
        /// <summary>
        /// Called on each Save with the current table's name, so each table can be saved by its own
        /// keys.
        /// </summary>
        private readonly Func<string, string[]> m_keyColumns;
        private readonly ComboBox m_tables = new ComboBox { Margin = new Thickness(0, 0, 0, 6), MinWidth = 240, HorizontalAlignment = HorizontalAlignment.Left };
        private readonly DataGrid m_grid = new DataGrid { AutoGenerateColumns = true, CanUserAddRows = true, CanUserDeleteRows = true };
        private readonly TextBlock m_status = new TextBlock { Margin = new Thickness(8, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
        /// <summary>
        /// The copy the grid edits; it stays null until a Load succeeds, and Save does nothing
        /// before then.
        /// </summary>
        private DataTable m_table;

        /// <param name="database">The database the tables are in.</param>
        /// <param name="tables">The tables offered; one table hides the list.</param>
        /// <param name="keyColumns">The columns that find a table's rows when they are saved.</param>
        /// <param name="titlePrompt">The prompt of the editor's title.</param>
        protected DatabaseTableEditor(DatabaseAccessBasis database, IList<string> tables, Func<string, string[]> keyColumns, string titlePrompt)
        {
            m_database = database;
            m_keyColumns = keyColumns;

            var save = new Button { Content = OleDbReader.ReadPrompt("IDS_TE_SAVE", OleDbReader.PromptClass.BridetraControl), MinWidth = 80 };
            var reload = new Button { Content = OleDbReader.ReadPrompt("IDS_TE_RELOAD", OleDbReader.PromptClass.BridetraControl), MinWidth = 80, Margin = new Thickness(6, 0, 0, 0) };
            save.Click += (sender, e) => Save();
            reload.Click += (sender, e) => Load();
            var buttons = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(0, 6, 0, 0) };
            buttons.Children.Add(save);
            buttons.Children.Add(reload);
            buttons.Children.Add(m_status);

            var title = new TextBlock { Text = OleDbReader.ReadPrompt(titlePrompt, OleDbReader.PromptClass.BridetraControl), FontSize = 16, Margin = new Thickness(0, 0, 0, 6) };
            var root = new DockPanel { Margin = new Thickness(10) };
            DockPanel.SetDock(title, Dock.Top);
            DockPanel.SetDock(m_tables, Dock.Top);
            DockPanel.SetDock(buttons, Dock.Bottom);
            root.Children.Add(title);
            root.Children.Add(m_tables);
            root.Children.Add(buttons);
            // The grid is added last, so the DockPanel's last child fill gives it the space the
            // docked parts leave.
            root.Children.Add(m_grid);
            Content = root;

            foreach (string table in tables)
                m_tables.Items.Add(table);
            // With a single table the list is hidden but still holds and selects that table, so
            // TableName works.
            m_tables.Visibility = tables.Count > 1 ? Visibility.Visible : Visibility.Collapsed;
            // The handler is attached before SelectedIndex is set, so that setting makes the first
            // Load; with no tables nothing is loaded and TableName stays null.
            m_tables.SelectionChanged += (sender, e) => Load();
            if (tables.Count > 0)
                m_tables.SelectedIndex = 0;
        }

        public string TableName
        {
            get { return m_tables.SelectedItem as string; }
        }

        private void Load()
        {
            try
            {
                if (TableName == null)
                    return;
                m_database.ResetCache();
                // The grid edits a copy, so changes reach the database only through Save.
                m_table = m_database.ReadTable(TableName).Copy();
                m_table.TableName = TableName;
                m_grid.ItemsSource = m_table.DefaultView;
                m_status.Text = string.Empty;
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
                m_status.Text = ex.Message;
            }
        }

        private void Save()
        {
            try
            {
                if (m_table == null)
                    return;
                // A row still being edited would otherwise not be in m_table when it is written.
                m_grid.CommitEdit(DataGridEditingUnit.Row, true);
                TableWriter.Save(m_database, m_table, TableName, m_keyColumns(TableName));
                // Loading after the write shows the table as stored; when the write throws, this
                // Load is skipped and the grid keeps the unsaved edits.
                Load();
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
                m_status.Text = ex.Message;
            }
        }
    }
}
