using System.Windows.Forms;
using System;
using System.Collections.Generic;
using System.Data;

namespace DotNetRoots.DatabaseAccess
{
    /// <summary>
    /// The product database AstorRules, reached through ODBC (data source of the same name).
    /// </summary>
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
