using System;
using System.Data;
using System.Windows.Forms;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>The rule tables of the product's dialogs (RULE_* tables: ID, Text, in ID order).</summary>
    public class AstorRules : DatabaseAccessBasis
    {
        private static AstorRules s_instance;

        private AstorRules() : base("AstorRules")
        {
        }

        public static AstorRules Instance
        {
            get { return s_instance ?? (s_instance = new AstorRules()); }
        }

        /// <summary>Replaces the combo's items with the texts of the table's rows.</summary>
        public void fillComboWithItemsFromTable(string table, ref ComboBox combo)
        {
            combo.Items.Clear();
            DataRow[] rows = ReadTable(table).Select("", "ID");
            foreach (DataRow r in rows)
                combo.Items.Add(Convert.ToString(r["Text"]));
        }
    }
}
