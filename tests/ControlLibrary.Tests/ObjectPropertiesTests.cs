using System.Data;
using System.Linq;
using DotNetRoots.DatabaseAccess;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>The object properties editor: a user's material applied to the add-in database and deleted from it.</summary>
    public class ObjectPropertiesTests
    {
        [Fact]
        public void AMaterialAppliedIsListedWithTheBaseOnesUntilDeleted()
        {
            string unused = TestData.Folder;
            AstorBase db = AstorBase.Instance;
            AstorCurrentAddIn addIn = AstorCurrentAddIn.Instance;
            addIn.ModifyMaterialTable("S460M", "S460M", 1, "7.85E-09", "-", "ME1", "S460M-dwg", "460", "540", "210000");

            // The editor copies the add-in's rows by position into the base table and reads their values from it.
            DataTable materials = db.GetMaterialTable();
            DataRow row = materials.NewRow();
            row.ItemArray = addIn.GetMaterialTable().Select("ID = 'S460M'").Single().ItemArray;
            db.GetMaterialRowValues(row, out string id, out string name, out int group, out string density, out string remark,
                out string drawing, out string fy, out string fu, out string e);
            Assert.Equal(new object[] { "S460M", 1, "7.85E-09", "S460M-dwg", "460", "540", "210000" }, new object[] { name, group, density, drawing, fy, fu, e });

            addIn.DeleteFromMaterialTable("S460M");
            Assert.Empty(addIn.GetMaterialTable().Select("ID = 'S460M'"));
        }
    }
}
