/*
 * Tests checking out panels, tree items and folders once the drawing's database is connected to
 * multi-user work. Each test makes a fresh Drawing, which notes the host's command history count,
 * so drawing.Commands lists only the commands that test ran. ReadOnlyInWorkingDb and
 * PartialCOInWorkingDb are set on model objects to stand for not checked out and partly checked
 * out. The tests then check the commands ProjectExplorerCommands sends and what
 * ProjectExplorerInquirer reports afterwards, and several check that no document lock or
 * transaction is left open.
 */
using System.Collections.Generic;
using GCSNetLib;
using Welvidex.ProjectExplorer;
using Xunit;

namespace Program.Tests
{
    public class CheckOutTests
    {
        [Fact]
        public void CheckOutPanel_TakesThePanelsTreeObjectWhenConnected()
        {
            var drawing = new Drawing();
            // With the level tree read-only, the panel counts as not checked out; while the
            // database is not connected, the check-out is refused and the inquiry still says no.
            drawing.Structure.LevelTreeObject.ReadOnlyInWorkingDb = true;

            Assert.False(ProjectExplorerCommands.CheckOutPanel(Drawing.StructureName, TreeViewType.kLevel));
            Assert.False(ProjectExplorerInquirer.IsPanelCheckedOut(Drawing.StructureName, TreeViewItemType.kLevel));

            // Connecting the database is what lets the same check-out go through.
            drawing.Document.CurrentDatabase.ConnectedToMultiuser = true;
            Assert.True(ProjectExplorerInquirer.IsDwgConnectedToDatabase());
            Assert.True(ProjectExplorerCommands.CheckOutPanel(Drawing.StructureName, TreeViewType.kLevel));

            // The check-out's command is the second one recorded since the drawing was made, so
            // one other command comes before it in this test.
            CommandRecord command = drawing.Commands[1];
            Assert.Equal("AstM4XRefGetStructure", command.Name);
            Assert.Equal("complete", command.Parameters.GetParam("Mode"));
            Assert.Equal("nofilter", command.Parameters.GetParam("Choice"));
            // The object list handed to the host holds just the level tree object's id; the cast
            // is needed because GetParam's result is not typed as a list.
            Assert.Equal(new[] { drawing.Structure.LevelTreeObject.objectId() }, (List<ObjectId>)command.Parameters.GetParam("ModelObjects"));
            Assert.True(ProjectExplorerInquirer.IsPanelCheckedOut(Drawing.StructureName, TreeViewItemType.kLevel));
            Assert.True(Drawing.Released);
        }

        [Fact]
        public void StructuresPanel_IsTheStructureList()
        {
            var drawing = new Drawing();
            drawing.Document.CurrentDatabase.ConnectedToMultiuser = true;
            // The structures panel is backed by the building structure manager's list object, not
            // by any one structure's tree object.
            BuildingStructureListObject list = BuildingStructureManager.getBuildingStructureManager().ListObject;
            list.ReadOnlyInWorkingDb = true;

            // The panel is asked about with an empty structure name and the kBuilding item type,
            // while the check-out names the kStructure panel type.
            Assert.False(ProjectExplorerInquirer.IsPanelCheckedOut("", TreeViewItemType.kBuilding));
            Assert.True(ProjectExplorerCommands.CheckOutPanel("", TreeViewType.kStructure));

            Assert.Equal(new[] { list.objectId() }, (List<ObjectId>)drawing.Commands[0].Parameters.GetParam("ModelObjects"));
            Assert.True(ProjectExplorerInquirer.IsItemCheckedOut("", "", TreeViewItemType.kBuilding));
        }

        [Fact]
        public void CheckOutObject_PartlyOrWhole()
        {
            var drawing = new Drawing();
            drawing.Document.CurrentDatabase.ConnectedToMultiuser = true;
            // StackLevels returns the levels in name order, so index 0 is Level 1, at altitude 0.
            LevelObject level = drawing.StackLevels(3000, "Level 1")[0];
            level.ReadOnlyInWorkingDb = true;

            // The last argument true asks for a partial check-out, sent as Mode "partial"; the
            // item then counts as partially checked out but not as checked out.
            Assert.True(ProjectExplorerCommands.CheckOutObject(Drawing.StructureName, "Level 1", TreeViewItemType.kLevel, true));
            Assert.Equal("partial", drawing.Commands[0].Parameters.GetParam("Mode"));
            Assert.True(ProjectExplorerInquirer.IsItemPartiallyCheckedOut(Drawing.StructureName, "Level 1", TreeViewItemType.kLevel));
            Assert.False(ProjectExplorerInquirer.IsItemCheckedOut(Drawing.StructureName, "Level 1", TreeViewItemType.kLevel));

            // The structure entry checks out the structure itself, whatever the name.
            Assert.True(ProjectExplorerCommands.CheckOutObject(Drawing.StructureName, "Level 1", TreeViewItemType.Structure, false));
            // The second command's object list holds the structure's own id rather than the
            // level's.
            Assert.Equal(new[] { drawing.Structure.objectId() }, (List<ObjectId>)drawing.Commands[1].Parameters.GetParam("ModelObjects"));

            // An unknown item name returns false and sends nothing, leaving the count at the two
            // check-outs above.
            Assert.False(ProjectExplorerCommands.CheckOutObject(Drawing.StructureName, "No such level", TreeViewItemType.kLevel, false));
            Assert.Equal(2, drawing.Commands.Count);
        }

        [Fact]
        public void FolderCheckOutStatus_CountsItemsAndSubFolders()
        {
            var drawing = new Drawing();
            LevelObject[] levels = drawing.StackLevels(3000, "Level 1", "Level 2", "Level 3");
            BuildingStructureTreeObjectData root = ProjectExplorerInquirer.GetTreeRoot(Drawing.StructureName, TreeViewType.kLevel);
            // Outer takes every child of the root, the three levels; ToArray takes a copy first,
            // since Folder removes each node from the root as it goes.
            BuildingStructureTreeObjectData outer = Folder(root, "Outer", root.Childs.ToArray());
            // Inner, inside Outer, then takes Level 2 and Level 3 away from Outer, so Outer holds
            // Level 1 and Inner.
            Folder(outer, "Inner", ProjectExplorerInquirer.GetTreeNode(root, "Level 2"), ProjectExplorerInquirer.GetTreeNode(root, "Level 3"));

            // Not connected, the folder reports kNotConnected whatever its levels are.
            Assert.Equal(FolderCheckOutStatus.kNotConnected, ProjectExplorerInquirer.GetFolderCheckOutStatus(Drawing.StructureName, "Outer", TreeViewType.kLevel));

            drawing.Document.CurrentDatabase.ConnectedToMultiuser = true;
            // Connected with nothing read-only, every level counts as checked out.
            Assert.Equal(FolderCheckOutStatus.kAllCheckedOut, ProjectExplorerInquirer.GetFolderCheckOutStatus(Drawing.StructureName, "Outer", TreeViewType.kLevel));

            levels[0].ReadOnlyInWorkingDb = true;
            levels[1].ReadOnlyInWorkingDb = true;
            levels[2].PartialCOInWorkingDb = true;
            // Level 1 and Level 2 read-only and Level 3 only partly checked out: Outer reports
            // none checked out.
            Assert.Equal(FolderCheckOutStatus.kNoneCheckedOut, ProjectExplorerInquirer.GetFolderCheckOutStatus(Drawing.StructureName, "Outer", TreeViewType.kLevel));

            // A partly checked-out sub folder settles the outer folder, and the document is left unlocked.
            levels[1].ReadOnlyInWorkingDb = false;
            // Inner now holds a checked-out Level 2 and a partial Level 3, and that decides Outer
            // even though Level 1 is still read-only.
            Assert.Equal(FolderCheckOutStatus.kSomeCheckedOut, ProjectExplorerInquirer.GetFolderCheckOutStatus(Drawing.StructureName, "Outer", TreeViewType.kLevel));
            Assert.True(Drawing.Released);
            // An unknown folder name also gives kNotConnected while the database is connected.
            Assert.Equal(FolderCheckOutStatus.kNotConnected, ProjectExplorerInquirer.GetFolderCheckOutStatus(Drawing.StructureName, "No such folder", TreeViewType.kLevel));
        }

        /// <summary>A folder made in the parent, holding the nodes moved into it.</summary>
        private static BuildingStructureTreeObjectData Folder(BuildingStructureTreeObjectData parent, string name, params BuildingStructureTreeObjectData[] nodes)
        {
            // The folder is filled while detached and only joined to the parent at the end.
            BuildingStructureTreeObjectData folder = BuildingStructureTreeObjectData.CreateNewNode();
            folder.Name = name;
            foreach (BuildingStructureTreeObjectData node in nodes)
            {
                // Each node is found again by name from the level tree's root and removed from
                // whatever parent holds it, so a node already moved into an earlier folder can be
                // moved on.
                ProjectExplorerInquirer.GetTreeParentNode(ProjectExplorerInquirer.GetTreeRoot(Drawing.StructureName, TreeViewType.kLevel), node.Name).RemoveChild(node);
                // Inserting at Childs.Count appends, keeping the nodes in the order given.
                folder.InsertChild(node, folder.Childs.Count);
            }
            // The new folder goes last among the parent's children.
            parent.InsertChild(folder, parent.Childs.Count);
            return folder;
        }
    }
}
