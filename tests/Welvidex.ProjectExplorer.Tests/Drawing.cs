using System;
using System.Collections.Generic;
using GCSNetLib;
using Welvidex.ProjectExplorer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Program.Tests
{
    /// <summary>
    /// A new drawing made current in the host's model, holding one structure that the project explorer's own
    /// command made, with helpers that act as the host or the panels do.
    /// </summary>
    internal sealed class Drawing
    {
        public const string StructureName = "Structure 1";

        public Drawing()
        {
            Document = Document.Open();
            Document.CurrentDatabase.UnitsSet = new DotNetRoots.Units.UnitsSet();
            DocumentManager.CurrentDocument = Document;
            Structure = ProjectExplorerCommands.CreateStructure(StructureName);
            ProjectExplorerCommands.ActivateStructure(StructureName);
            FirstCommand = CastorCommand.History.Count;
        }

        public Document Document { get; }

        public BuildingStructureObject Structure { get; }

        /// <summary>The index in the host's command history of the first command this drawing's test ran.</summary>
        public int FirstCommand { get; }

        /// <summary>The host commands run since the drawing was made.</summary>
        public List<CommandRecord> Commands
        {
            get { return CastorCommand.History.GetRange(FirstCommand, CastorCommand.History.Count - FirstCommand); }
        }

        /// <summary>Levels made as the level creation form does, each one height above the one before.</summary>
        public LevelObject[] StackLevels(double height, params string[] names)
        {
            var levels = new LevelObject[names.Length];
            double altitude = 0;
            for (int i = 0; i < names.Length; i++)
            {
                levels[i] = ProjectExplorerCommands.CreateLevelAbove(StructureName, names[i], height, i > 0 ? names[i - 1] : "", altitude);
                altitude += height;
            }
            return levels;
        }

        /// <summary>New model objects, selected by the user.</summary>
        public List<ObjectId> SelectNewObjects(int count)
        {
            var ids = new List<ObjectId>();
            for (int i = 0; i < count; i++)
                ids.Add(Document.CurrentDatabase.AddModelObject());
            Select(ids);
            return ids;
        }

        public void Select(IEnumerable<ObjectId> ids)
        {
            Document.Selection.Clear();
            Document.Selection.AddRange(ids);
        }

        /// <summary>True when no document lock or transaction is left open.</summary>
        public static bool Released
        {
            get { return DocumentManager.LockCount == 0 && TransactionManager.Depth == 0; }
        }
    }

    /// <summary>A test that needs WPF to load (the panels' utilities hold WPF controls): skipped where it can't.</summary>
    internal sealed class WpfFactAttribute : FactAttribute
    {
        public WpfFactAttribute()
        {
            if (Type.GetType("System.Windows.Controls.UserControl, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", false) == null)
                Skip = "WPF (PresentationFramework) is not available here; it runs on Windows.";
        }
    }
}
