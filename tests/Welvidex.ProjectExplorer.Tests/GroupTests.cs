/*
 * Tests of the group commands: adding and removing the selection, hiding and showing all groups,
 * and checking out a group. Each test creates groups under the structure's groups tree object,
 * makes and selects new model objects through Drawing, runs one ProjectExplorerCommands method and
 * then checks the group's contents, its visibility or the host commands recorded since the drawing
 * was made.
 */
using System.Collections.Generic;
using GCSNetLib;
using Welvidex.ProjectExplorer;
using Xunit;

namespace Program.Tests
{
    public class GroupTests
    {
        /// <summary>
        /// Only this test in the file is a WpfFact, so it is skipped where PresentationFramework
        /// can't be loaded.
        /// </summary>
        [WpfFact]
        public void AddElementsToGroup_GroupTakesTheSelectedElements()
        {
            var drawing = new Drawing();
            ObjectsGroup group = ObjectsGroup.create(drawing.Structure.GroupsTreeObject, "Group 1");
            // SelectNewObjects adds three objects to the database and makes them the whole
            // selection, which is what AddElementsToGroup takes.
            List<ObjectId> selected = drawing.SelectNewObjects(3);

            ProjectExplorerCommands.AddElementsToGroup(Drawing.StructureName, "Group 1");

            Assert.Equal(selected, group.getObjectsIDs());
            // The last command recorded is checked, so any commands run earlier in the test don't
            // matter.
            CommandRecord command = drawing.Commands[drawing.Commands.Count - 1];
            Assert.Equal("AstM11CommAddToGroup", command.Name);
            Assert.Equal("Group 1", command.Parameters.GetParam("groupName"));
            Assert.Equal(Drawing.StructureName, command.Parameters.GetParam("structureName"));
        }

        [Fact]
        public void RemoveElementsFromGroup_GroupGivesUpTheSelectedElements()
        {
            var drawing = new Drawing();
            ObjectsGroup group = ObjectsGroup.create(drawing.Structure.GroupsTreeObject, "Group 1");
            List<ObjectId> objects = drawing.SelectNewObjects(3);
            // The objects join the group directly, with no command, before the selection is
            // narrowed to the first two.
            group.AddObjects(objects);
            drawing.Select(objects.GetRange(0, 2));

            ProjectExplorerCommands.RemoveElementsFromGroup(Drawing.StructureName, "Group 1");

            // Only the unselected third object stays in the group.
            Assert.Equal(new[] { objects[2] }, group.getObjectsIDs());
            CommandRecord command = drawing.Commands[drawing.Commands.Count - 1];
            Assert.Equal("AstM11CommRemoveFromGroup", command.Name);
            Assert.Equal("Group 1", command.Parameters.GetParam("groupName"));
            Assert.Equal(Drawing.StructureName, command.Parameters.GetParam("structureName"));

            // An unknown group runs no command.
            ProjectExplorerCommands.RemoveElementsFromGroup(Drawing.StructureName, "No such group");
            // Single proves that building the group recorded no command, so the one command is the
            // removal above.
            Assert.Single(drawing.Commands);
        }

        [Fact]
        public void TurnAllGroupsOnOff_HidesAndShowsEveryGroupsElements()
        {
            var drawing = new Drawing();
            ObjectsGroup first = ObjectsGroup.create(drawing.Structure.GroupsTreeObject, "Group 1");
            ObjectsGroup second = ObjectsGroup.create(drawing.Structure.GroupsTreeObject, "Group 2");
            // Each SelectNewObjects call replaces the selection: Group 1 gets two objects and
            // Group 2 one.
            first.AddObjects(drawing.SelectNewObjects(2));
            second.AddObjects(drawing.SelectNewObjects(1));

            ProjectExplorerCommands.TurnAllGroupsOnOff(Drawing.StructureName, false);

            // Visible is an integer flag, 0 for off and 1 for on.
            Assert.Equal(0, first.Visible);
            Assert.Equal(0, second.Visible);
            // Turning all off hides the members of every group: 2 + 1 = 3 hidden objects.
            Assert.Equal(3, drawing.Document.CurrentDatabase.HiddenObjects.Count);

            ProjectExplorerCommands.TurnAllGroupsOnOff(Drawing.StructureName, true);

            Assert.Equal(1, first.Visible);
            // Turning all on again empties the hidden set.
            Assert.Empty(drawing.Document.CurrentDatabase.HiddenObjects);
        }

        [Fact]
        public void CheckOutGroup_TakesTheGroupWholeAndItsElementsPartly()
        {
            var drawing = new Drawing();
            drawing.Document.CurrentDatabase.ConnectedToMultiuser = true;
            ObjectsGroup group = ObjectsGroup.create(drawing.Structure.GroupsTreeObject, "Group 1");
            // The read-only group counts as not checked out; its members are added only after
            // this.
            group.ReadOnlyInWorkingDb = true;
            List<ObjectId> objects = drawing.SelectNewObjects(2);
            group.AddObjects(objects);
            Assert.False(ProjectExplorerInquirer.IsItemCheckedOut(Drawing.StructureName, "Group 1", TreeViewItemType.kGroups));
            Assert.False(ProjectExplorerInquirer.IsGroupContentCheckedOut(Drawing.StructureName, "Group 1"));

            // One call checks out the group object completely and then its members partly.
            Assert.True(ProjectExplorerCommands.CheckOutGroup(Drawing.StructureName, "Group 1"));

            List<CommandRecord> commands = drawing.Commands;
            // Exactly two commands, in that order: the whole group first, then the partial
            // check-out of its two members.
            Assert.Equal(2, commands.Count);
            Assert.Equal("complete", commands[0].Parameters.GetParam("Mode"));
            Assert.Equal(new[] { group.objectId() }, (List<ObjectId>)commands[0].Parameters.GetParam("ModelObjects"));
            Assert.Equal("partial", commands[1].Parameters.GetParam("Mode"));
            Assert.Equal(objects, (List<ObjectId>)commands[1].Parameters.GetParam("ModelObjects"));
            Assert.True(ProjectExplorerInquirer.IsItemCheckedOut(Drawing.StructureName, "Group 1", TreeViewItemType.kGroups));
            Assert.True(ProjectExplorerInquirer.IsGroupContentCheckedOut(Drawing.StructureName, "Group 1"));
            Assert.True(Drawing.Released);
        }
    }
}
