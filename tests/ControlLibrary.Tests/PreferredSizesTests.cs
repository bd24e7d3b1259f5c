/*
 * Exercises AstorCurrentAddIn's preferred-size queries against the test copies of the databases.
 * The constructor reads TestData.Folder to set up those copies before taking the add-in singleton.
 * Countries chains the add-in's country table and used list through AstorBase's filter. The
 * side-bar test walks category, group and table lookups. The profile test copies profile 1's sizes
 * into a new profile, then deletes that profile.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DotNetRoots.DatabaseAccess;
using Xunit;

namespace ControlLibrary.Tests
{
    /// <summary>
    /// The preferred sizes editor below its window: the countries its list offers, the categories of its side bar,
    /// and a profile duplicated and deleted by its buttons.
    /// </summary>
    public class PreferredSizesTests
    {
        private readonly AstorCurrentAddIn m_addIn;

        public PreferredSizesTests()
        {
            // Reading Folder points ODBC and the registry at the copies before the singleton opens
            // any database.
            string unused = TestData.Folder;
            m_addIn = AstorCurrentAddIn.Instance;
        }

        private string[] Countries(bool all)
        {
            // With all true the data give two countries, and with false only International. The
            // used list is what the filter narrows by.
            DataTable full = m_addIn.getPreferredSizesProfileCountries(all, out string used);
            DataTable shown = AstorBase.Instance.getFilteredCountryTableForPS(full, used, out string id, out string name);
            // The column names come back as out values, so rows are read by the returned name
            // rather than a fixed column.
            return shown.Rows.Cast<DataRow>().Select(r => (string)r[name]).ToArray();
        }

        [Fact]
        public void TheDefaultAuthorIsOfferedEveryCountryAndOthersTheCountriesWithProfiles()
        {
            Assert.Equal(new[] { "International", "United Kingdom" }, Countries(true));
            Assert.Equal(new[] { "International" }, Countries(false));
        }

        [Fact]
        public void TheSideBarListsEachCategorysGroupsWithTheTableTheirSizesComeFrom()
        {
            var groups = new List<string>();
            int id = 0, groupId = 0, tableId = 0;
            string name = null;
            // Categories are addressed by index and their groups by category id and index. Each
            // group must map to a table id, whose info gives the database, table and key column.
            for (int i = 0; i < m_addIn.getPreferredSizesCategoryCount(); i++)
            {
                m_addIn.getPreferredSizesCategory(i, ref id, ref name);
                for (int j = 0; j < m_addIn.getPreferredSizesCategoryAssignmentCount(id); j++)
                {
                    string group = m_addIn.getPreferredSizesCategoryAssignment(id, j, ref groupId);
                    Assert.True(m_addIn.getPreferredSizesGroupByforCategoryTable(groupId, ref tableId));
                    m_addIn.getPreferredSizesTableInfo(tableId, out string table, out string database, out string key, out string describe, out string sort);
                    groups.Add(name + "/" + group + ": " + database + "." + table + "." + key);
                }
            }
            Assert.Equal(new[] { "Sections/Section classes: AstorProfiles.ProfileSubtypes.SubtypeName",
                "Gratings/Standard gratings: AstorGratings.GratingStandardMaster.ClassName" }, groups);
        }

        [Fact]
        public void AProfileDuplicatedHasTheSizesOfItsSourceAndIsGoneWithThemWhenDeleted()
        {
            // The returned id of the new profile is used for the copy, the checks and the delete.
            int copy = m_addIn.AddPreferredSizesProfile("Copy", 1);
            m_addIn.DuplicatePreferredSizesProfileItems(1, copy);
            Assert.Contains("Copy", Profiles());
            Assert.Equal(Sizes(1), Sizes(copy));

            // Deleting the profile also removes its size rows, while those of profile 1 remain.
            m_addIn.DeleteProfile(copy);
            Assert.DoesNotContain("Copy", Profiles());
            Assert.Empty(Sizes(copy));
            Assert.NotEmpty(Sizes(1));
        }

        private IEnumerable<string> Profiles()
        {
            return m_addIn.getPreferredSizesProfiles(1, out string id, out string name).Rows.Cast<DataRow>().Select(r => (string)r[name]);
        }

        private string[] Sizes(int profile)
        {
            // Sizes are listed as TypeID:KeyValue in ID order, so equal arrays mean the same items
            // in the same order.
            return m_addIn.GetPreferredSizesItems().Select("ProfileID = " + profile, "ID").Select(r => r["TypeID"] + ":" + r["KeyValue"]).ToArray();
        }
    }
}
