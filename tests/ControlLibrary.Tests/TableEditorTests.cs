using System.Data;
using System.Linq;
using DotNetRoots.DatabaseAccess;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>The table editor's save: the grid's rows written back, each found by all of its original cells.</summary>
    public class TableEditorTests
    {
        [Fact]
        public void AnEditOfARowWithAnEmptyCellIsSaved()
        {
            string unused = TestData.Folder;
            AstorBase db = AstorBase.Instance;
            string[] allColumns = { "Name", "Description" };
            DataTable notes = Load(db);
            notes.Rows.Add("Empty note", null);
            TableWriter.Save(db, notes, "Notes", allColumns);

            notes = Load(db);
            notes.Select("Name = 'Empty note'").Single()["Name"] = "Edited note";
            TableWriter.Save(db, notes, "Notes", allColumns);

            Assert.Single(Load(db).Select("Name = 'Edited note' AND Description IS NULL"));
            Assert.Empty(Load(db).Select("Name = 'Empty note'"));
        }

        /// <summary>The table as the editor loads it.</summary>
        private static DataTable Load(AstorBase db)
        {
            db.ResetCache();
            return db.ReadTable("Notes").Copy();
        }
    }
}
