// Stands in for the host model's level (GCSNetLib.LevelObject): a storey of a structure with its main work plane and
// its own model view (in the structure's work-plane and model-view trees, under the level's name) and the level it
// stands on.
using System;
using System.Collections.Generic;

namespace GCSNetLib
{
    public class LevelObject : BuildingStructureItem
    {
        /// <summary>
        /// Makes a level whose main plane lies horizontally at the altitude. With levelAbove given, the new level
        /// goes in below it (taking its base level); with levelBelow given, the new level stands on that one.
        /// </summary>
        public static LevelObject Create(BuildingStructureTreeObject tree, string name, double altitude, LevelObject levelAbove, LevelObject levelBelow)
        {
            if (tree == null)
                throw new ArgumentNullException("tree");
            BuildingStructureObject structure = tree.Structure;
            if (structure.WorkingPlaneTreeObject.GetStructureItem(name) != null || structure.ModelViewsTreeObject.GetStructureItem(name) != null)
                throw new ArgumentException("A work plane or model view named '" + name + "' exists already.");

            var level = new LevelObject();
            tree.AddItem(level, name);

            level.MainWorkingPlane = WorkingPlane.Create(structure.WorkingPlaneTreeObject, name, altitude);
            level.MainWorkingPlane.ReferencingLevel = level;
            level.ModelView = new ModelViewObject { Level = level };
            structure.ModelViewsTreeObject.AddItem(level.ModelView, name);

            if (levelAbove != null)
            {
                level.LevelBelow = levelAbove.LevelBelow;
                levelAbove.LevelBelow = level;
            }
            else
                level.LevelBelow = levelBelow;
            return level;
        }

        public WorkingPlane MainWorkingPlane { get; private set; }

        public ModelViewObject ModelView { get; private set; }

        /// <summary>The level this one stands on (its base level); null for a level on the ground.</summary>
        public LevelObject LevelBelow { get; set; }

        /// <summary>The levels that stand on this one.</summary>
        public List<LevelObject> LevelsAbove
        {
            get
            {
                var above = new List<LevelObject>();
                if (Parent != null)
                    foreach (BuildingStructureItem item in Parent.StructureItems)
                        if (item is LevelObject && ((LevelObject)item).LevelBelow == this)
                            above.Add((LevelObject)item);
                return above;
            }
        }

        public override eObjectType Type()
        {
            return eObjectType.kBuildLevel;
        }

        /// <summary>The main plane's altitude; returns 0 when the level has no main plane.</summary>
        public int CalculateMainPlaneAbsoluteHeight(ref double height)
        {
            if (MainWorkingPlane == null)
                return 0;
            height = MainWorkingPlane.getAltitude();
            return 1;
        }

        /// <summary>The main plane's height above the base level's main plane (its altitude when there is none).</summary>
        public int CalculateMainPlaneHeight(ref double height)
        {
            double own = 0, below = 0;
            if (CalculateMainPlaneAbsoluteHeight(ref own) == 0)
                return 0;
            if (LevelBelow != null && LevelBelow.CalculateMainPlaneAbsoluteHeight(ref below) == 0)
                return 0;
            height = own - below;
            return 1;
        }

        public void MoveMainPlaneToAbsoluteHeight(double height)
        {
            if (MainWorkingPlane != null)
                MainWorkingPlane.setAltitude(height);
        }

        /// <summary>Deletes the level with its main plane and model view; the levels on it then stand on its base level.</summary>
        public override void delFromDb()
        {
            BuildingStructureObject structure = Parent != null ? Parent.Structure : null;
            foreach (LevelObject above in LevelsAbove)
                above.LevelBelow = LevelBelow;
            if (MainWorkingPlane != null && !MainWorkingPlane.IsErased)
                MainWorkingPlane.delFromDb();
            if (ModelView != null && !ModelView.IsErased)
                ModelView.delFromDb();
            if (structure != null && structure.CurrentLevel == this)
                structure.CurrentLevel = null;
            base.delFromDb();
        }
    }
}
