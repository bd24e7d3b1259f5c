using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using ControlLibrary;
using ControlLibrary.Defaults;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.Units;

namespace Host
{
    /// <summary>
    /// The manager's (parts 003/004) jobs that run without its WPF window: what its pages do below their controls.
    /// </summary>
    public static partial class Program
    {
        /// <summary>manager-prompt CLASS ID: reads the prompt database as the program does at start, prints one prompt.</summary>
        private static int ManagerPrompt(string[] args)
        {
            OleDbReader.Initialize();
            var promptClass = (OleDbReader.PromptClass)Enum.Parse(typeof(OleDbReader.PromptClass), args[0]);
            Console.WriteLine(OleDbReader.ReadPrompt(args[1], promptClass));
            return 0;
        }

        /// <summary>manager-news ADDRESS: a tip number or an RSS address, as the news strip reads it.</summary>
        private static int ManagerNews(string[] args)
        {
            OleDbReader.Initialize();
            var service = new AstRssFeedService(args[0]) { IsEnabled = true };
            List<AstFeedData> items = service.GetLatest();
            Console.WriteLine("Channel: " + service.Channel);
            foreach (AstFeedData item in items ?? new List<AstFeedData>())
                Console.WriteLine(item.Title + (item.Url == null ? "" : "  <" + item.Url + ">"));
            return items == null ? 1 : 0;
        }

        /// <summary>manager-units KIND [VALUE]: the units window's list of a kind, and the value (in the base unit) shown in each.</summary>
        private static int ManagerUnits(string[] args)
        {
            AstorBase db = AstorBase.Instance;
            string display, value;
            DataTable units;
            switch (args[0].ToLowerInvariant())
            {
                case "distance": units = db.GetUnitsOfDistanceTable(out display, out value); break;
                case "angle": units = db.GetUnitsOfAngleTable(out display, out value); break;
                case "area": units = db.GetUnitsOfAreaTable(out display, out value); break;
                case "weight": units = db.GetUnitsOfWeightTable(out display, out value); break;
                case "stress": units = db.GetUnitsOfStressTable(out display, out value); break;
                case "density": units = db.GetUnitsOfDensityTable(out display, out value); break;
                case "volume": units = db.GetUnitsOfVolumeTable(out display, out value); break;
                default: Console.Error.WriteLine("kinds: distance angle area weight stress density volume"); return 2;
            }
            double shown = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : 1.0;
            foreach (DataRow row in units.Rows)
            {
                int basis = db.GetUnitsBasisType(row);
                var set = new UnitsSet();
                set.SetUnit(Unit.eUnitType.eLength, (Unit.eSystemUnits)basis, 3, 0, db.GetUnitsFactor(row, basis));
                Console.WriteLine(row[display] + "\tbasis " + basis + "\tfactor " + db.GetUnitsFactor(row, basis).ToString(CultureInfo.InvariantCulture) +
                    "\t" + shown.ToString(CultureInfo.InvariantCulture) + " = " + set.GetUnit(Unit.eUnitType.eLength).GetDisplayString(shown));
            }
            return 0;
        }

        /// <summary>manager-studs-export FILE STANDARD [GRADE DIAMETER]: the studs editor's export.</summary>
        private static int ManagerStudsExport(string[] args)
        {
            string grade = args.Length > 2 ? args[2] : "";
            double diameter = args.Length > 3 ? double.Parse(args[3], CultureInfo.InvariantCulture) : 0;
            AstorBase.Instance.ExportStudEditorStuds(args[0], args[1], grade, diameter);
            Console.WriteLine("Wrote " + args[0]);
            return 0;
        }

        /// <summary>manager-studs-import FILE: the studs editor's import; prints the standards afterwards.</summary>
        private static int ManagerStudsImport(string[] args)
        {
            AstorBase.Instance.ImportStudEditorStuds(args[0]);
            DataTable standards = AstorBase.Instance.getStudStandard(out string name, out _);
            Console.WriteLine("Standards: " + string.Join(", ", standards.Rows.Cast<DataRow>().Select(r => r[name])));
            return 0;
        }

        /// <summary>manager-defaults-export FILE: the defaults editor's export of the current defaults.</summary>
        private static int ManagerDefaultsExport(string[] args)
        {
            var tables = new DataSet();
            foreach (string db in new[] { "Default_INT", "Default_DBL", "Default_STR",
                "Default_SubGroups", "Default_Groups", "Default_GroupAssignment" })
            {
                DataTable table = AstorSettings.Instance.ReadTable(db).Copy();
                table.TableName = db;
                tables.Tables.Add(table);
            }
            DefaultsFiler.WriteTableToFile(tables, args[0]);
            Console.WriteLine("Wrote " + args[0]);
            return 0;
        }

        /// <summary>manager-defaults-import FILE PROFILE: the defaults editor's import of a file as a new profile.</summary>
        private static int ManagerDefaultsImport(string[] args)
        {
            AstorSettings settings = AstorSettings.Instance;
            var tables = new List<DataTable>
            {
                settings.ReadTable("Default_INT").Clone(), settings.ReadTable("Default_DBL").Clone(), settings.ReadTable("Default_STR").Clone()
            };
            DefaultsFiler.ReadTableFromFile(ref tables, args[0], args[1]);
            settings.AddDefaultsTable(tables[0], "Default_INT");
            settings.AddDefaultsTable(tables[1], "Default_DBL");
            settings.AddDefaultsTable(tables[2], "Default_STR");
            settings.AddProfile(args[1]);
            Console.WriteLine("Profiles: " + string.Join(", ", settings.GetDefaultsProfiles()));
            foreach (DataTable table in tables.Take(3))
                Console.WriteLine(table.TableName + ": " + table.Rows.Count + " values");
            return 0;
        }

        /// <summary>
        /// manager-licence: the licence wizard's start (its wrapper reading the licence store, as InitTrustedStorage
        /// does), refused by the stand-in.
        /// </summary>
        private static int ManagerLicence(string[] args)
        {
            OleDbReader.Initialize();
            var licences = new LicenceWrapper();
            bool read = string.IsNullOrEmpty(licences.LastError);
            Console.WriteLine("Licence store read: " + read + "; " + licences.LastError);
            Console.WriteLine("Licences: " + licences.LicencesOk + " ok, " + licences.LicencesBorrowed + " borrowed, " + licences.LicencesRepair + " to repair");
            return read ? 0 : 1;
        }
    }
}
