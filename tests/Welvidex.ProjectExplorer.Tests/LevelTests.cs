/*
 * Tests of level creation, activation, deletion and the level index. Levels are made with
 * CreateLevelAbove and CreateLevelBelow, directly or through Drawing.StackLevels, which puts each
 * level one height above the one before and names the previous level as its base. The tests then
 * check altitudes, the level below, the level's working plane and model view, the host commands
 * sent and the undo marks, and that every lock and transaction is released.
 */
using GCSNetLib;
using Welvidex.ProjectExplorer;
using Xunit;

namespace Program.Tests
{
    public class LevelTests
    {
        [Fact]
        public void CreateLevelAbove_LandsAtTheAltitudeWithItsModelViewAndWorkPlane()
        {
            var drawing = new Drawing();
            drawing.StackLevels(3000, "Level 1");
            // The undo mark count is read after Level 1 exists, so only Level 2's creation is
            // measured: it adds exactly one mark.
            int undoMarks = DocumentManager.UndoMarks;

            // Level 2 goes on Level 1, with height 3000 and altitude 3000.
            LevelObject level = ProjectExplorerCommands.CreateLevelAbove(Drawing.StructureName, "Level 2", 3000, "Level 1", 3000);

            Assert.NotNull(level);
            Assert.Equal(new[] { "Level 1", "Level 2" }, ProjectExplorerInquirer.GetLevels(Drawing.StructureName));
            Assert.Same(level, ProjectExplorerInquirer.GetLevelObject(Drawing.StructureName, "Level 2"));
            double altitude = 0, height = 0;
            // Both calculations return 1 and write into the ref argument; each comes to 3000 here,
            // compared to 6 decimal places.
            Assert.Equal(1, level.CalculateMainPlaneAbsoluteHeight(ref altitude));
            Assert.Equal(3000, altitude, 6);
            Assert.Equal(1, level.CalculateMainPlaneHeight(ref height));
            Assert.Equal(3000, height, 6);
            // The base level becomes LevelBelow, and the inquiries see the link from both ends.
            Assert.Same(ProjectExplorerInquirer.GetLevelObject(Drawing.StructureName, "Level 1"), level.LevelBelow);
            Assert.True(ProjectExplorerInquirer.LevelHasABaseLevel(Drawing.StructureName, "Level 2"));
            Assert.True(ProjectExplorerInquirer.LevelIsABaseLevel(Drawing.StructureName, "Level 1"));

            // Each level owns a main working plane and a model view, and each of them points back
            // at the level.
            WorkingPlane plane = ProjectExplorerInquirer.GetWorkPlaneObject(Drawing.StructureName, "Level 2");
            Assert.Same(level.MainWorkingPlane, plane);
            Assert.Same(level, plane.ReferencingLevel);
            Assert.True(plane.horizontal());
            Assert.Same(level.ModelView, ProjectExplorerInquirer.GetModelViewObject(Drawing.StructureName, "Level 2"));
            Assert.Same(level, level.ModelView.Level);

            Assert.Equal(undoMarks + 1, DocumentManager.UndoMarks);
            Assert.True(Drawing.Released);
        }

        [Fact]
        public void CreateLevelBelow_GoesInUnderTheReferenceLevel()
        {
            var drawing = new Drawing();
            // Level 1 sits at altitude 0 and Level 2 at 3000.
            LevelObject[] levels = drawing.StackLevels(3000, "Level 1", "Level 2");

            // Level 1a is placed at 1500, halfway between the two levels.
            LevelObject level = ProjectExplorerCommands.CreateLevelBelow(Drawing.StructureName, "Level 1a", 1500, 1500, "Level 2");

            double altitude = 0;
            level.CalculateMainPlaneAbsoluteHeight(ref altitude);
            Assert.Equal(1500, altitude, 6);
            // The new level goes in between: its base is Level 1, and Level 2 now rests on it.
            Assert.Same(levels[0], level.LevelBelow);
            Assert.Same(level, levels[1].LevelBelow);
            // GetLevels lists levels in creation order, not by altitude.
            Assert.Equal(new[] { "Level 1", "Level 2", "Level 1a" }, ProjectExplorerInquirer.GetLevels(Drawing.StructureName));
        }

        [Fact]
        public void CreateLevel_MissingStructureOrBaseLevel()
        {
            var drawing = new Drawing();

            // An unknown structure gives null and adds nothing to the real structure.
            Assert.Null(ProjectExplorerCommands.CreateLevelAbove("No such structure", "Level 1", 3000, "", 0));
            Assert.Empty(ProjectExplorerInquirer.GetLevels(Drawing.StructureName));

            // A base level that can't be found leaves the new level on the ground.
            LevelObject level = ProjectExplorerCommands.CreateLevelAbove(Drawing.StructureName, "Level 1", 3000, "No such level", 3000);
            Assert.NotNull(level);
            // The new level is created all the same, with no level below it.
            Assert.Null(level.LevelBelow);
            Assert.False(ProjectExplorerInquirer.LevelHasABaseLevel(Drawing.StructureName, "Level 1"));

            // A second level of the same name is refused by the model; the safe-code block still ends.
            Assert.Null(ProjectExplorerCommands.CreateLevelAbove(Drawing.StructureName, "Level 1", 3000, "", 6000));
            // Even after the refused creation, no document lock or transaction is left open.
            Assert.True(Drawing.Released);
        }

        [Fact]
        public void ActivateLevel_RefusesAReadOnlyLevelAndClearsOnAnUnknownName()
        {
            var drawing = new Drawing();
            LevelObject[] levels = drawing.StackLevels(3000, "Level 1", "Level 2");

            // Activating a level makes it the structure's current level.
            Assert.True(ProjectExplorerCommands.ActivateLevel(Drawing.StructureName, "Level 2"));
            Assert.Same(levels[1], drawing.Structure.CurrentLevel);

            levels[0].ReadOnlyInWorkingDb = true;
            // A read-only level is refused and the current level stays as it was.
            Assert.False(ProjectExplorerCommands.ActivateLevel(Drawing.StructureName, "Level 1"));
            Assert.Same(levels[1], drawing.Structure.CurrentLevel);

            // An unknown name still returns true, but clears the current level to null.
            Assert.True(ProjectExplorerCommands.ActivateLevel(Drawing.StructureName, "No such level"));
            Assert.Null(drawing.Structure.CurrentLevel);
        }

        [Fact]
        public void DeleteLevel_RunsTheHostCommandWithTheLevelAndTheDeleteFlag()
        {
            var drawing = new Drawing();
            LevelObject[] levels = drawing.StackLevels(3000, "Level 1", "Level 2");
            drawing.SelectNewObjects(2);
            // The two new objects are linked to Level 2's working plane, so they count as on that
            // level.
            ProjectExplorerCommands.AddElementsToWorkPlane(Drawing.StructureName, "Level 2");

            // Passing true is sent to the host as deleteObjectsOnLevel 1.
            ProjectExplorerCommands.DeleteLevel(Drawing.StructureName, "Level 2", true);

            CommandRecord command = drawing.Commands[drawing.Commands.Count - 1];
            Assert.Equal("AstM11CommDeleteLevel", command.Name);
            Assert.Equal("Level 2", command.Parameters.GetParam("levelName"));
            Assert.Equal(1, command.Parameters.GetParam("deleteObjectsOnLevel"));
            Assert.Equal(new[] { "Level 1" }, ProjectExplorerInquirer.GetLevels(Drawing.StructureName));
            Assert.Null(ProjectExplorerInquirer.GetWorkPlaneObject(Drawing.StructureName, "Level 2"));
            Assert.Null(ProjectExplorerInquirer.GetModelViewObject(Drawing.StructureName, "Level 2"));
            // With the flag set, the objects on the level go too, leaving the database with none.
            Assert.Empty(drawing.Document.CurrentDatabase.ModelObjects);

            // An unknown level runs no command.
            int count = drawing.Commands.Count;
            ProjectExplorerCommands.DeleteLevel(Drawing.StructureName, "Level 2", false);
            // The count is unchanged because Level 2 no longer exists.
            Assert.Equal(count, drawing.Commands.Count);
        }

        [Fact]
        public void LevelIndex_IsKeptOnTheLevelTree()
        {
            var drawing = new Drawing();
            int next = ProjectExplorerInquirer.GetNextLevelIndex(Drawing.StructureName);

            // Setting the last index to n makes the next index n + 1.
            ProjectExplorerInquirer.SetLastLevelIndex(Drawing.StructureName, next);

            Assert.Equal(next + 1, ProjectExplorerInquirer.GetNextLevelIndex(Drawing.StructureName));
            // The index is stored as the level tree object's GuiIndex.
            Assert.Equal(next + 1, drawing.Structure.LevelTreeObject.GuiIndex);
        }
    }
}
