// Stands in for the host's ODBC table cursor over the rules database (AstorRules): a table is read
// whole, rows are found by column criteria, and the current row's cells are read by column index.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace DSCODBCCOMLib
{
    public class OdbcTable
    {
        private DataTable m_Table;
        private DataRow m_Current;
        private readonly List<KeyValuePair<int, object>> m_Criteria = new List<KeyValuePair<int, object>>();

        public string TableName { get; private set; }

        public void SetCurrent(string TableName)
        {
            m_Table = RulesDatabase.Instance.ReadTable(TableName);
            this.TableName = TableName;
            m_Current = null;
            m_Criteria.Clear();
        }

        public void AddSearchCriteria(int Column, object Value)
        {
            m_Criteria.Add(new KeyValuePair<int, object>(Column, Value));
        }

        /// <summary>
        /// Makes the first row meeting every criterion the current row and returns its key (column 0),
        /// or -1 when none does. The criteria are used up by the search.
        /// </summary>
        public object Search()
        {
            var criteria = m_Criteria.ToArray();
            m_Criteria.Clear();
            foreach (DataRow row in Rows())
            {
                bool all = true;
                foreach (var c in criteria)
                    if (!SameValue(row[c.Key], c.Value))
                    {
                        all = false;
                        break;
                    }
                if (all)
                {
                    m_Current = row;
                    return row[0];
                }
            }
            m_Current = null;
            return -1;
        }

        /// <summary>Makes the row whose key (column 0) is Key the current row.</summary>
        public void SetCurrentKey(object Key)
        {
            m_Current = null;
            foreach (DataRow row in Rows())
                if (SameValue(row[0], Key))
                {
                    m_Current = row;
                    return;
                }
            throw new InvalidOperationException("No row with key " + Key + " in table " + TableName + ".");
        }

        public object GetAt(int Column)
        {
            if (m_Current == null)
                throw new InvalidOperationException("No current row in table " + TableName + ".");
            return m_Current[Column];
        }

        private DataRowCollection Rows()
        {
            if (m_Table == null)
                throw new InvalidOperationException("No current table.");
            return m_Table.Rows;
        }

        private static bool SameValue(object Cell, object Value)
        {
            if (Cell == null || Cell is DBNull || Value == null)
                return (Cell == null || Cell is DBNull) && Value == null;
            double a, b;
            if (double.TryParse(Convert.ToString(Cell, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out a)
                && double.TryParse(Convert.ToString(Value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out b))
                return a == b;
            return string.Equals(Convert.ToString(Cell, CultureInfo.InvariantCulture), Convert.ToString(Value, CultureInfo.InvariantCulture), StringComparison.OrdinalIgnoreCase);
        }
    }
}
