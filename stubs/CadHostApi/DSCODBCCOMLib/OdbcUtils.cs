// Stands in for the host's database helpers: prompt texts (AstorControl GUI_PRP / UPS_PRP) and
// object defaults (AstorRules table ObjectDefaults: ClassType, Name, Value).
using System;
using System.Data;
using System.Globalization;
using DotNetRoots.DatabaseAccess;

namespace DSCODBCCOMLib
{
    public class OdbcUtils
    {
        public string GetGUIString(int Id)
        {
            return AstCrtlDb.Instance.readGUI_PRP(Id);
        }

        public string GetUPSString(int Id)
        {
            return AstCrtlDb.Instance.readUPS_PRP(Id);
        }

        public double GetDefaultDouble(int ClassType, string Name)
        {
            return Convert.ToDouble(GetDefault(ClassType, Name), CultureInfo.InvariantCulture);
        }

        public int GetDefaultInt(int ClassType, string Name)
        {
            return Convert.ToInt32(GetDefault(ClassType, Name), CultureInfo.InvariantCulture);
        }

        public string GetDefaultString(int ClassType, string Name)
        {
            return Convert.ToString(GetDefault(ClassType, Name), CultureInfo.InvariantCulture);
        }

        private static object GetDefault(int ClassType, string Name)
        {
            DataTable t = RulesDatabase.Instance.Query("SELECT Value FROM ObjectDefaults WHERE ClassType = ? AND Name = ?", ClassType, Name);
            if (t.Rows.Count == 0)
                throw new ArgumentException("No default " + Name + " for class " + ClassType + ".");
            return t.Rows[0][0];
        }
    }
}
