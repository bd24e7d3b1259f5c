/*
 * Keeps one structures control per building structure manager inside a WPF content control and
 * switches among them as the current document changes. Controls are held in a dictionary keyed by
 * the manager pointer; when the active layout is not the model, one shared placeholder control is
 * shown instead. Activation looks up the current manager's control, creates it if missing,
 * publishes it through Utils.CurrentStructuresControl and makes it the Content, hiding the
 * previous one. Deletion drops a mapping when its document goes away, and the visibility switch
 * pushes the joined or separated state to every held control.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GCSNetLib;

namespace Welvidex.ProjectExplorer
{
    public class StructuresControlContainer : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Host window handle given to every StructuresControl created here.
        /// </summary>
        IntPtr parentControlBarHandle;
        /// <summary>
        /// Single-mode flag for new controls; SetWorkPlanesVisibility changes existing controls
        /// directly and does not update this field.
        /// </summary>
        bool single;
        /// <summary>
        /// Shown whenever the active layout is not the model; created on first need and never put
        /// in the map, so DeleteStructuresControl never removes it.
        /// </summary>
        StructuresControl emptyStructureControl = null;
        /// <summary>
        /// Manager pointer to control; entries are added on creation and removed only by
        /// DeleteStructuresControl.
        /// </summary>
        Dictionary<IntPtr, StructuresControl> buildingStructuresMap = new Dictionary<IntPtr, StructuresControl>();

        public StructuresControlContainer(IntPtr parentHandle, bool isSingle, bool collapsed)
        {
            parentControlBarHandle = parentHandle;
            single = isSingle;
            ActivateCurrentStructuresControl();
        }

        /// <summary>
        /// Returns null when the manager pointer is zero or not yet mapped; it never creates a
        /// control and never returns the placeholder.
        /// </summary>
        public StructuresControl GetCurrentStructuresControl()
        {
            StructuresControl structureControl = null;

            IntPtr structureManager = ProjectExplorerInquirer.GetCurrentBuildingStructureManager();

            if (structureManager != IntPtr.Zero)
            {
                buildingStructuresMap.TryGetValue(structureManager, out structureControl);
            }
            return structureControl;
        }

        /// <summary>
        /// Works inside a BeginSafeCode/EndSafeCode bracket. If anything throws, EndSafeCode is
        /// skipped, HandleSafeCode receives the exception and the method returns whatever control
        /// was assigned before the throw, possibly null.
        /// </summary>
        public StructuresControl CreateCurrentStructuresControl()
        {
            StructuresControl structureControl = null;

            try
            {
                LocalTransactionManager.BeginSafeCode();
                IntPtr structureManager = ProjectExplorerInquirer.GetCurrentBuildingStructureManager();

                // Only in the model layout is a control tied to a manager; all other layouts share
                // the placeholder.
                if (AcadUtilities.isActiveLayoutModel() == true)
                {
                    // A control already mapped to this manager (including a zero manager, which
                    // the lookup skips) is reused, so Add only runs for a new key.
                    if (!buildingStructuresMap.TryGetValue(structureManager, out structureControl))
                    {
                        structureControl = new StructuresControl(parentControlBarHandle, single, false);
                        buildingStructuresMap.Add(structureManager, structureControl);
                    }
                }
                else
                {
                    if (emptyStructureControl == null)
                    {
                        emptyStructureControl = new StructuresControl(parentControlBarHandle, single,false);
                    }
                    structureControl = emptyStructureControl;
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return structureControl;
        }

        public void ActivateCurrentStructuresControl()
        {
            StructuresControl structureControl = this.GetCurrentStructuresControl();
            if (null == structureControl)
            {
                // GetCurrentStructuresControl skips a zero manager, so in the model layout a zero
                // manager always reaches this call, which then reuses its mapped entry.
                structureControl = this.CreateCurrentStructuresControl();
            }

            // Published even when null, so NotifyControl's update message acts on whatever this
            // container last activated.
            Utils.CurrentStructuresControl = structureControl;

            // The previous content is hidden only when it is a StructuresControl; other non-null
            // content stays until the assignment below replaces it.
            if (null != this.Content && this.Content != structureControl)
            {
                StructuresControl CurrentContent = this.Content as StructuresControl;
                if (CurrentContent != null)
                {
                    CurrentContent.Visibility = System.Windows.Visibility.Hidden;

                    this.Content = null;
                }
            }

            if (null != structureControl)
            {
                // A control hidden by an earlier switch is shown and re-enabled when it becomes
                // current again.
                if (structureControl.Visibility == Visibility.Hidden)
                {
                    structureControl.Visibility = Visibility.Visible;
                    structureControl.IsEnabled = true;
                }
                if (this.Content != structureControl)
                {
                    this.Content = structureControl;
                }
                // The child is sized to match the container, not the other way round.
                if (this.Height != structureControl.Height)
                {
                    structureControl.Height = this.Height;
                }
                if (this.Width != structureControl.Width)
                {
                    structureControl.Width = this.Width;
                }
            }
        }

        /// <summary>
        /// Clears Content first if the mapped control is on display; an unknown id does nothing,
        /// and the placeholder is never affected.
        /// </summary>
        public void DeleteStructuresControl(long managerId)
        {
            StructuresControl stControl = null;
            IntPtr structureManager = new IntPtr(managerId);
            if (buildingStructuresMap.TryGetValue(structureManager, out stControl) == true)
            {
                if (this.Content == stControl)
                {
                    this.Content = null;
                }
                buildingStructuresMap.Remove(structureManager);
            }
        }

        /// <summary>
        /// true shows the work planes button and clears single mode, false hides the button and
        /// sets single mode, on every mapped control and the placeholder, each first resized to the
        /// container.
        /// </summary>
        public void SetWorkPlanesVisibility(bool bVisible)
        {
            foreach (KeyValuePair<IntPtr, StructuresControl> potKVP in buildingStructuresMap)
            {
                if (potKVP.Value != null)
                {
                    if (potKVP.Value.Height != this.Height)
                    {
                        potKVP.Value.Height = this.Height;
                    }
                    if (potKVP.Value.Width != this.Width)
                    {
                        potKVP.Value.Width = this.Width;
                    }

                    if (bVisible == true)
                    {
                        potKVP.Value.ShowWorkPlanesButton();
                        potKVP.Value.SetIsSingle(false);
                    }
                    else
                    {
                        potKVP.Value.HideWorkPlanesButton();
                        potKVP.Value.SetIsSingle(true);
                    }
                }

            }

            if (emptyStructureControl != null)
            {
                if (emptyStructureControl.Height != this.Height)
                {
                    emptyStructureControl.Height = this.Height;
                }
                if (emptyStructureControl.Width != this.Width)
                {
                    emptyStructureControl.Width = this.Width;
                }
                if (bVisible == true)
                {
                    emptyStructureControl.ShowWorkPlanesButton();
                    emptyStructureControl.SetIsSingle(false);
                }
                else
                {
                    emptyStructureControl.HideWorkPlanesButton();
                    emptyStructureControl.SetIsSingle(true);
                }
            }
        }
    }
}
