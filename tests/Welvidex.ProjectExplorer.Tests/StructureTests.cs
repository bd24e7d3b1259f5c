/*
 * Tests of structure creation, activation and deletion, of the level tree inquiries, of switching
 * queries and of the model view commands. Each test starts from a Drawing holding Structure 1 and
 * checks what ProjectExplorerInquirer then reports and which host commands were recorded. One test
 * clears the current document to show that commands and inquiries then give empty results.
 */
using System.Collections.Generic;
using GCSNetLib;
using Welvidex.ProjectExplorer;
using Xunit;

namespace Program.Tests
{
    public class StructureTests
    {
        [Fact]
        public void Structures_AreMadeActivatedAndDeleted()
        {
            var drawing = new Drawing();

            // A second structure is created and made active.
            BuildingStructureObject second = ProjectExplorerCommands.CreateStructure("Structure 2");
            ProjectExplorerCommands.ActivateStructure("Structure 2");

            // GetStructures lists structures in creation order.
            Assert.Equal(new[] { drawing.Structure, second }, ProjectExplorerInquirer.GetStructures());
            Assert.Equal("Structure 2", ProjectExplorerInquirer.GetActiveStructureName());

            // DeleteStructure returns null even when it deletes.
            Assert.Null(ProjectExplorerCommands.DeleteStructure("Structure 2"));
            Assert.Equal(new[] { drawing.Structure }, ProjectExplorerInquirer.GetStructures());
            // Deleting the active structure leaves no active one: the name is empty rather than
            // falling back to Structure 1.
            Assert.Equal("", ProjectExplorerInquirer.GetActiveStructureName());
            // A name already in use gives null.
            Assert.Null(ProjectExplorerCommands.CreateStructure(Drawing.StructureName));
            Assert.True(Drawing.Released);
        }

        [Fact]
        public void NoDrawing_CommandsAndInquiriesGiveNothing()
        {
            new Drawing();
            // The structure stays in the document, but with no current document the calls find
            // nothing.
            DocumentManager.CurrentDocument = null;

            Assert.Empty(ProjectExplorerInquirer.GetStructures());
            Assert.Null(ProjectExplorerCommands.CreateStructure("Structure 2"));
            // With no current document, the manager pointer comes back as IntPtr.Zero.
            Assert.Equal(System.IntPtr.Zero, ProjectExplorerInquirer.GetCurrentBuildingStructureManager());
            Assert.True(Drawing.Released);
        }

        [Fact]
        public void TreeInquiries_FindFoldersItemsAndParents()
        {
            var drawing = new Drawing();
            drawing.StackLevels(3000, "Level 1", "Level 2");
            BuildingStructureTreeObjectData root = ProjectExplorerInquirer.GetTreeRoot(Drawing.StructureName, TreeViewType.kLevel);
            // A folder holding Level 2, as the folder form and a drag and drop leave it.
            BuildingStructureTreeObjectData folder = BuildingStructureTreeObjectData.CreateNewNode();
            folder.Name = "Upper floors";
            // Level 2 is moved into the new folder, and the folder goes in first among the root's
            // children.
            BuildingStructureTreeObjectData level2 = ProjectExplorerInquirer.GetTreeNode(root, "Level 2");
            root.RemoveChild(level2);
            folder.InsertChild(level2, 0);
            root.InsertChild(folder, 0);
            // Writing the edited root back makes the inquiries below see the folder.
            ProjectExplorerInquirer.SetTreeRoot(Drawing.StructureName, TreeViewType.kLevel, root);

            // GetFolders lists only the folder nodes, not the levels.
            Assert.Equal(new[] { "Upper floors" }, ProjectExplorerInquirer.GetFolders(Drawing.StructureName, TreeViewType.kLevel));
            Assert.Same(folder, ProjectExplorerInquirer.GetTreeParentNode(root, "Level 2"));
            // The root has no parent, so the lookup gives null.
            Assert.Null(ProjectExplorerInquirer.GetTreeParentNode(root, root.Name));
            // The search looks inside folders too and finds both levels; the level tree holds no
            // items of type kGroups.
            List<BuildingStructureItem> levels = ProjectExplorerInquirer.GetAllItemsOfType(Drawing.StructureName, TreeViewType.kLevel, TreeViewItemType.kLevel);
            Assert.Equal(2, levels.Count);
            Assert.Empty(ProjectExplorerInquirer.GetAllItemsOfType(Drawing.StructureName, TreeViewType.kLevel, TreeViewItemType.kGroups));

            // The node is found by name even though it sits inside a folder.
            ProjectExplorerCommands.RemoveTreeNode(Drawing.StructureName, TreeViewType.kLevel, "Level 2");

            Assert.Empty(folder.Childs);
            Assert.Single(ProjectExplorerInquirer.GetAllItemsOfType(Drawing.StructureName, TreeViewType.kLevel, TreeViewItemType.kLevel));
        }

        [Fact]
        public void TurnAllQueriesOnOff_SwitchesEveryQuery()
        {
            var drawing = new Drawing();
            ObjectsQuery first = ObjectsQuery.create(drawing.Structure.QueriesTreeObject, "Query 1");
            ObjectsQuery second = ObjectsQuery.create(drawing.Structure.QueriesTreeObject, "Query 2");

            // Turning all queries off sets Visible to 0 on each of them.
            ProjectExplorerCommands.TurnAllQueriesOnOff(Drawing.StructureName, false);

            Assert.Equal(0, first.Visible);
            Assert.Equal(0, second.Visible);
            Assert.Same(first, ProjectExplorerInquirer.GetQueriesObject(Drawing.StructureName, "Query 1"));
        }

        [Fact]
        public void ModelViewCommands_AskTheHost()
        {
            var drawing = new Drawing();

            // Neither command takes a structure; both go straight to the host.
            ProjectExplorerCommands.CreateModelView();
            ProjectExplorerCommands.ShowModelViewProperties();

            Assert.Equal("AstM11CommCreateModelView", drawing.Commands[0].Name);
            Assert.Equal("AstM4CommMultiEdit", drawing.Commands[1].Name);
            // The properties command is the host's multi-edit command, with a fixed ClassId
            // parameter.
            Assert.Equal(1405, drawing.Commands[1].Parameters.GetParam("ClassId"));
        }
    }
}
