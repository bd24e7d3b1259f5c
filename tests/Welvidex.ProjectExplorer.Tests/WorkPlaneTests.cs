/*
 * Tests of the working plane commands: creating a user plane, linking and unlinking the selection,
 * and making a plane the current upper or lower plane. Each test stacks levels through Drawing,
 * whose main planes take the level names, and checks the host commands, the links recorded in the
 * database and the plane names read back.
 */
using System.Collections.Generic;
using GCSNetLib;
using Welvidex.ProjectExplorer;
using Xunit;

namespace Program.Tests
{
    public class WorkPlaneTests
    {
        [Fact]
        public void CreateUserWorkPlane_HostMakesAPlaneListedAmongTheUsersOnes()
        {
            var drawing = new Drawing();
            drawing.StackLevels(3000, "Level 1");

            // A null folder is sent to the host as an empty Folder parameter.
            ProjectExplorerCommands.CreateUserWorkPlane(null);

            // Assert.Single returns the one command recorded since the drawing was made.
            CommandRecord command = Assert.Single(drawing.Commands);
            Assert.Equal("AstM11CommCreateWorkingPlane", command.Name);
            Assert.Equal("", command.Parameters.GetParam("Folder"));
            // The level's main plane is not a user plane.
            Assert.Equal(new[] { "Work plane 1" }, ProjectExplorerInquirer.GetUserWorkPlanesNames(Drawing.StructureName));
        }

        [Fact]
        public void AddAndRemoveElements_LinkTheSelectionToThePlane()
        {
            var drawing = new Drawing();
            drawing.StackLevels(3000, "Level 1");
            List<ObjectId> selected = drawing.SelectNewObjects(2);
            // A level's main plane is found by the level's name.
            WorkingPlane plane = ProjectExplorerInquirer.GetWorkPlaneObject(Drawing.StructureName, "Level 1");

            ProjectExplorerCommands.AddElementsToWorkPlane(Drawing.StructureName, "Level 1");

            // The selected objects end up linked to the plane in the database.
            Assert.Equal(selected, drawing.Document.CurrentDatabase.GetLinkedObjects(plane));
            Assert.Equal("Level 1", drawing.Commands[0].Parameters.GetParam("workingPlaneName"));
            Assert.True(Drawing.Released);

            // Narrowing the selection to the first object makes the removal unlink only that one.
            drawing.Select(selected.GetRange(0, 1));
            ProjectExplorerCommands.RemoveElementsFromWorkPlane(Drawing.StructureName, "Level 1");

            Assert.Equal(new[] { selected[1] }, drawing.Document.CurrentDatabase.GetLinkedObjects(plane));
            Assert.Equal("AstM11CommDetachObjectsFromWorkingPlane", drawing.Commands[1].Name);
        }

        [Fact]
        public void ActivateWorkPlane_SetsTheUpperOrLowerPlane()
        {
            var drawing = new Drawing();
            drawing.StackLevels(3000, "Level 1", "Level 2");

            // The call without a second argument sets the plane read back with true.
            Assert.True(ProjectExplorerCommands.ActivateWorkPlane("Level 2"));
            Assert.True(ProjectExplorerCommands.ActivateWorkPlane("Level 1", false));

            Assert.Equal("Level 2", ProjectExplorerInquirer.GetCurrentWorkingPlaneName(true));
            Assert.Equal("Level 1", ProjectExplorerInquirer.GetCurrentWorkingPlaneName(false));

            // A read-only plane is refused; an empty name clears the plane.
            ProjectExplorerInquirer.GetWorkPlaneObject(Drawing.StructureName, "Level 1").ReadOnlyInWorkingDb = true;
            // The read-only plane is refused, and the upper plane stays Level 2.
            Assert.False(ProjectExplorerCommands.ActivateWorkPlane("Level 1", true));
            Assert.Equal("Level 2", ProjectExplorerInquirer.GetCurrentWorkingPlaneName(true));
            // An empty name is accepted and clears the lower plane.
            Assert.True(ProjectExplorerCommands.ActivateWorkPlane("", false));
            Assert.Equal("", ProjectExplorerInquirer.GetCurrentWorkingPlaneName(false));
        }
    }
}
