using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Threading;
using GCSNetLib;
using Welvidex.ProjectExplorer;

namespace Host
{
    /// <summary>
    /// The host's part for the project explorer (005): a drawing with a building structure in the host's model,
    /// the two docked panels made through AssemblyInterface, and the messages and events the host sends them.
    /// </summary>
    public static partial class Program
    {
        private const int MessageStructuresSeparated = 1, MessageWorkPlanesSeparated = 2, MessageStructuresJoined = 3, MessageWorkPlanesJoined = 4;
        private const int MessageDocumentToBeDestroyed = 101, MessageDocumentBecomeCurrent = 102;
        private const int WM_USER = 0x400, WM_ADD_REMOVE = WM_USER + 100, WM_MINIMIZE_CONTROL = WM_USER + 101, WM_MAXIMIZE_CONTROL = WM_USER + 102;

        /// <summary>
        /// explorer [structure name]: opens a drawing holding a structure with three levels, a user work plane,
        /// a group, a query and some model objects, and shows the structures and work-planes panels in a window,
        /// handling their join/separate and collapse messages as the host's control bar does. Needs WPF (Windows).
        /// </summary>
        private static int Explorer(string[] args)
        {
            string structureName = args.Length > 0 ? args[0] : "Structure 1";
            if (Type.GetType("System.Windows.Application, PresentationFramework, Version=4.0.0.0, Culture=neutral, PublicKeyToken=31bf3856ad364e35", false) == null)
            {
                Console.WriteLine("explorer: the project explorer's panels are WPF controls, and WPF is not available here (it runs on Windows only).");
                Console.WriteLine("explorer-model runs the panels' model commands and queries without WPF.");
                return 3;
            }
            Document document = SeedDrawing(structureName);
            Console.WriteLine("Drawing " + document.Pointer + ": structure '" + structureName + "' with levels " + string.Join(", ", ProjectExplorerInquirer.GetLevels(structureName)) + ".");
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try { ShowExplorerWindow(); }
                catch (Exception e) { failure = e; }
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            thread.Join();
            if (failure != null)
                throw failure;
            Console.WriteLine("Commands the panels ran: " + string.Join(", ", CastorCommand.History.ConvertAll(c => c.Name)));
            return 0;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ShowExplorerWindow()
        {
            var app = new System.Windows.Application { ShutdownMode = System.Windows.ShutdownMode.OnMainWindowClose };
            app.Resources.MergedDictionaries.Add(new ProjectExplorerResources());

            var grid = new System.Windows.Controls.Grid();
            grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            grid.ColumnDefinitions.Add(new System.Windows.Controls.ColumnDefinition());
            var window = new System.Windows.Window { Title = "Project explorer", Width = 640, Height = 720, Content = grid };
            IntPtr bar = new System.Windows.Interop.WindowInteropHelper(window).EnsureHandle();

            // The host's control bar creates both panels joined, then tells them which drawing is current.
            StructuresControlContainer structures = AssemblyInterface.CreateStructuresControl(bar, false, false);
            WorkPlanesControlContainer workPlanes = AssemblyInterface.CreateWorkPlanesControl(bar, false, false);
            System.Windows.Controls.Grid.SetColumn(workPlanes, 1);
            grid.Children.Add(structures);
            grid.Children.Add(workPlanes);
            AssemblyInterface.NotifyControl(structures, MessageDocumentBecomeCurrent, 0);
            AssemblyInterface.NotifyControl(workPlanes, MessageDocumentBecomeCurrent, 0);

            bool joined = true;
            System.Windows.Interop.HwndSource.FromHwnd(bar).AddHook((IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled) =>
            {
                if (msg == WM_ADD_REMOVE)
                {
                    joined = !joined;
                    AssemblyInterface.NotifyControl(structures, joined ? MessageStructuresJoined : MessageStructuresSeparated, 0);
                    AssemblyInterface.NotifyControl(workPlanes, joined ? MessageWorkPlanesJoined : MessageWorkPlanesSeparated, bar.ToInt64());
                    handled = true;
                }
                else if (msg == WM_MINIMIZE_CONTROL || msg == WM_MAXIMIZE_CONTROL)
                {
                    workPlanes.Height = msg == WM_MINIMIZE_CONTROL ? 60 : double.NaN;
                    handled = true;
                }
                return IntPtr.Zero;
            });
            // When the drawing closes, the host tells both panels which document goes (by its pointer).
            window.Closing += (sender, e) =>
            {
                long pointer = DocumentManager.getCurrentDocument().Pointer;
                AssemblyInterface.NotifyControl(structures, MessageDocumentToBeDestroyed, pointer);
                AssemblyInterface.NotifyControl(workPlanes, MessageDocumentToBeDestroyed, pointer);
            };
            // The commands the panels run raise the host's start and end events, and the panels refresh on them.
            app.Run(window);
        }

        /// <summary>
        /// explorer-model [structure name] [level height in mm, default C0_LevelHeight] [levels] [model objects] [connected]: does, without WPF, what the
        /// panels ask of the host's model: makes the structure, stacks the levels one above the other, makes a
        /// user work plane and attaches the selected objects to it, removes the selected object from a group and
        /// adds it back, checks out a panel (only a drawing connected to the multi-user database, "connected", can), deletes the top level; prints the model after each step.
        /// </summary>
        private static int ExplorerModel(string[] args)
        {
            string structureName = args.Length > 0 ? args[0] : "Structure 1";
            // Without a height, the level creation form's default: the product's default level height.
            double height = args.Length > 1 ? double.Parse(args[1], CultureInfo.InvariantCulture) : DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
            int levels = args.Length > 2 ? int.Parse(args[2], CultureInfo.InvariantCulture) : 3;
            int objects = args.Length > 3 ? int.Parse(args[3], CultureInfo.InvariantCulture) : 4;

            Document document = Document.Open();
            document.CurrentDatabase.UnitsSet = new DotNetRoots.Units.UnitsSet();
            DocumentManager.CurrentDocument = document;
            document.CurrentDatabase.ConnectedToMultiuser = args.Length > 4 && args[4] == "connected";
            for (int i = 0; i < objects; i++)
                document.CurrentDatabase.AddModelObject();

            if (ProjectExplorerCommands.CreateStructure(structureName) == null)
                return Fail("the structure '" + structureName + "' could not be made");
            ProjectExplorerCommands.ActivateStructure(structureName);
            Console.WriteLine("Structures: " + string.Join(", ", ProjectExplorerInquirer.GetStructures().ConvertAll(s => s.Parent.GetStructureName(s))) + "; active: " + ProjectExplorerInquirer.GetActiveStructureName());

            string below = "";
            double altitude = 0;
            for (int i = 0; i < levels; i++)
            {
                string name = "Level " + ProjectExplorerInquirer.GetNextLevelIndex(structureName);
                if (ProjectExplorerCommands.CreateLevelAbove(structureName, name, height, below, altitude) == null)
                    return Fail("the level '" + name + "' could not be made");
                ProjectExplorerInquirer.SetLastLevelIndex(structureName, ProjectExplorerInquirer.GetNextLevelIndex(structureName));
                below = name;
                altitude += height;
            }
            ProjectExplorerCommands.ActivateLevel(structureName, below);
            foreach (string name in ProjectExplorerInquirer.GetLevels(structureName))
            {
                LevelObject level = ProjectExplorerInquirer.GetLevelObject(structureName, name);
                double absolute = 0, relative = 0;
                level.CalculateMainPlaneAbsoluteHeight(ref absolute);
                level.CalculateMainPlaneHeight(ref relative);
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0}: altitude {1} mm, {2} mm above {3}; work plane '{4}'; model view {5}; base level: {6}",
                    name, absolute, relative, level.LevelBelow != null ? level.Parent.GetStructureItemName(level.LevelBelow) : "the ground",
                    level.MainWorkingPlane.Parent.GetStructureItemName(level.MainWorkingPlane), level.ModelView != null ? "yes" : "no",
                    ProjectExplorerInquirer.LevelHasABaseLevel(structureName, name) ? "yes" : "no"));
            }
            BuildingStructureObject bso = BuildingStructureManager.getBuildingStructureManager().CurrentBSO;
            Console.WriteLine("Current level: " + bso.LevelTreeObject.GetStructureItemName(bso.CurrentLevel));

            List<ObjectId> model = document.CurrentDatabase.ModelObjects;
            document.Selection.Clear();
            document.Selection.AddRange(model.GetRange(0, Math.Min(2, model.Count)));
            ProjectExplorerCommands.CreateUserWorkPlane("");
            string userPlane = ProjectExplorerInquirer.GetUserWorkPlanesNames(structureName).Find(n => true);
            ProjectExplorerCommands.AddElementsToWorkPlane(structureName, userPlane);
            ProjectExplorerCommands.ActivateWorkPlane(userPlane, true);
            WorkingPlane plane = ProjectExplorerInquirer.GetWorkPlaneObject(structureName, userPlane);
            List<string> linkMethods;
            DotNetRoots.DatabaseAccess.AstorBase.Instance.GetWorkingPlaneLinkMethods(out linkMethods);
            Console.WriteLine("User work planes: " + string.Join(", ", ProjectExplorerInquirer.GetUserWorkPlanesNames(structureName)) + "; upper work plane: " + ProjectExplorerInquirer.GetCurrentWorkingPlaneName(true)
                + "; objects linked to it: " + document.CurrentDatabase.GetLinkedObjects(plane).Count + "; link method: " + linkMethods[plane.WorkingPlaneLinkBehavior()]);

            if (model.Count == 0)
                Console.WriteLine("No model objects: the group steps are skipped.");
            else
            {
                // A group the user made earlier, holding every model object.
                ObjectsGroup group = ObjectsGroup.create(bso.GroupsTreeObject, "Group 1");
                group.AddObjects(model);
                document.Selection.Clear();
                document.Selection.Add(model[0]);
                ProjectExplorerCommands.RemoveElementsFromGroup(structureName, "Group 1");
                Console.WriteLine("Group 1 after removing the selected object: " + group.getObjectsIDs().Count + " of " + model.Count + " objects");
                try
                {
                    ProjectExplorerCommands.AddElementsToGroup(structureName, "Group 1");
                    Console.WriteLine("Group 1 after adding the selected object back: " + group.getObjectsIDs().Count + " objects");
                }
                catch (TypeLoadException e)
                {
                    // Adding first gives the focus back to the drawing through the panels' utilities, whose class
                    // holds the WPF panels and so can't load where WPF is missing.
                    Console.WriteLine("Adding to Group 1 needs WPF here: " + e.Message);
                }
            }

            bool checkedOut = ProjectExplorerCommands.CheckOutPanel(structureName, TreeViewType.kLevel);
            Console.WriteLine("Levels panel checked out: " + (checkedOut ? "yes" : "no") + " (multi-user database connected: " + (ProjectExplorerInquirer.IsDwgConnectedToDatabase() ? "yes" : "no") + ")");
            Console.WriteLine("Levels tree's check-out status: " + ProjectExplorerInquirer.GetFolderCheckOutStatus(structureName,
                ProjectExplorerInquirer.GetTreeRoot(structureName, TreeViewType.kLevel).Name, TreeViewType.kLevel));

            ProjectExplorerCommands.DeleteLevel(structureName, below, false);
            Console.WriteLine("After deleting " + below + ": levels " + string.Join(", ", ProjectExplorerInquirer.GetLevels(structureName))
                + "; level items in the tree: " + ProjectExplorerInquirer.GetAllItemsOfType(structureName, TreeViewType.kLevel, TreeViewItemType.kLevel).Count);

            Console.WriteLine("Host commands run: " + string.Join(", ", CastorCommand.History.ConvertAll(c => c.Name + "=" + c.Result)));
            Console.WriteLine("Undo marks: " + DocumentManager.UndoMarks + "; document locks left: " + DocumentManager.LockCount + "; open transactions: " + TransactionManager.Depth);
            return 0;
        }

        /// <summary>A drawing made current, holding a structure as a user would have built it.</summary>
        private static Document SeedDrawing(string structureName)
        {
            Document document = Document.Open();
            document.CurrentDatabase.UnitsSet = new DotNetRoots.Units.UnitsSet();
            DocumentManager.CurrentDocument = document;
            BuildingStructureManager manager = BuildingStructureManager.getBuildingStructureManager();
            BuildingStructureObject bso = BuildingStructureObject.Create(manager.ListObject, structureName);
            manager.CurrentBSO = bso;
            LevelObject below = null;
            for (int i = 0; i < 3; i++)
                below = LevelObject.Create(bso.LevelTreeObject, "Level " + i, i * 3000.0, null, below);
            bso.LevelTreeObject.GuiIndex = 3;
            bso.CurrentLevel = below;
            WorkingPlane.Create(bso.WorkingPlaneTreeObject, "Work plane 1", 1500);
            ModelViewObject.Create(bso.ModelViewsTreeObject, "Model view 1");
            ObjectsQuery.create(bso.QueriesTreeObject, "Query 1");
            ObjectsGroup group = ObjectsGroup.create(bso.GroupsTreeObject, "Group 1");
            for (int i = 0; i < 4; i++)
                document.CurrentDatabase.AddModelObject();
            group.AddObjects(document.CurrentDatabase.ModelObjects);
            return document;
        }

        private static int Fail(string message)
        {
            Console.Error.WriteLine("explorer-model: " + message + ".");
            return 1;
        }
    }
}
