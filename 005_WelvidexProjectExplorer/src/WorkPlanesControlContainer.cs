/*
 * Keeps one work planes control per building structure manager inside a WPF content control and
 * swaps in the one for the current document. Controls live in a dictionary keyed by the manager
 * pointer; non-model layouts share one placeholder control. Activation looks up or creates the
 * control, publishes it through Utils.CurrentWorkPlanesControl, makes it the Content and refreshes
 * it. The remaining methods delete a document's control or push single mode, a new parent handle
 * or the separated style to the mapped controls.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using GCSNetLib;

namespace Welvidex.ProjectExplorer
{
    public class WorkPlanesControlContainer : System.Windows.Controls.UserControl
    {
        IntPtr parentControlBarHandle;
        bool single;
        /// <summary>
        /// Collapsed flag given to every WorkPlanesControl created here, the placeholder included.
        /// </summary>
        bool collapsed;
        /// <summary>
        /// Never in the map, so SetStructuresVisibility, SetParent, SetSeparatedStyle and
        /// DeleteWorkPlanesControl do not reach it.
        /// </summary>
        WorkPlanesControl emptyWorkPlanesControl = null;
        Dictionary<IntPtr, WorkPlanesControl> buildingWorkPlanesMap = new Dictionary<IntPtr, WorkPlanesControl>();

        public WorkPlanesControlContainer(IntPtr parentHandle, bool isSingle, bool isCollapsed)
        {
            parentControlBarHandle = parentHandle;
            single = isSingle;
            collapsed = isCollapsed;
            ActivateCurrentWorkPlanesControl();
        }

        /// <summary>
        /// Returns the mapped control, or null for a zero or unmapped manager; it never creates
        /// one.
        /// </summary>
        public WorkPlanesControl GetCurrentWorkPlanesControl()
        {
            WorkPlanesControl workPlaneControl = null;

            IntPtr structureManager = ProjectExplorerInquirer.GetCurrentBuildingStructureManager();

            if (structureManager != IntPtr.Zero)
            {
                buildingWorkPlanesMap.TryGetValue(structureManager, out workPlaneControl);
            }
            return workPlaneControl;
        }

        /// <summary>
        /// Uses the same bracket as the structures container: on an exception EndSafeCode is
        /// skipped, HandleSafeCode receives it and the return is whatever control was assigned
        /// before the throw, possibly null.
        /// </summary>
        public WorkPlanesControl CreateCurrentWorkPlanesControl()
        {
            WorkPlanesControl workPlaneControl = null;

            try
            {
                LocalTransactionManager.BeginSafeCode();
                IntPtr structureManager = ProjectExplorerInquirer.GetCurrentBuildingStructureManager();
                // All layouts other than the model share the placeholder control.
                if (AcadUtilities.isActiveLayoutModel() == true)
                {
                    // A control already mapped to this manager (including a zero manager, which
                    // the lookup skips) is reused, so Add only runs for a new key.
                    if (!buildingWorkPlanesMap.TryGetValue(structureManager, out workPlaneControl))
                    {
                        workPlaneControl = new WorkPlanesControl(parentControlBarHandle, single, collapsed);
                        buildingWorkPlanesMap.Add(structureManager, workPlaneControl);
                    }
                }
                else
                {
                    if (emptyWorkPlanesControl == null)
                    {
                        emptyWorkPlanesControl = new WorkPlanesControl(parentControlBarHandle, single, collapsed);
                    }
                    workPlaneControl = emptyWorkPlanesControl;
                }

                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }

            return workPlaneControl;
        }

        public void ActivateCurrentWorkPlanesControl()
        {
            WorkPlanesControl workPlaneControl = this.GetCurrentWorkPlanesControl();
            if (null == workPlaneControl)
            {
                workPlaneControl = this.CreateCurrentWorkPlanesControl();
            }

            // Set even when null, for NotifyControl's update message.
            Utils.CurrentWorkPlanesControl = workPlaneControl;

            if (null != this.Content && this.Content != workPlaneControl)
            {
                WorkPlanesControl CurrentContent = this.Content as WorkPlanesControl;
                if (CurrentContent != null)
                {
                    CurrentContent.Visibility = System.Windows.Visibility.Hidden;

                    this.Content = null;
                }
            }

            if (null != workPlaneControl)
            {
                if (workPlaneControl.Visibility == Visibility.Hidden)
                {
                    workPlaneControl.Visibility = Visibility.Visible;
                    workPlaneControl.IsEnabled = true;
                }
                if (this.Content != workPlaneControl)
                {
                    this.Content = workPlaneControl;
                }
                if (this.Height != workPlaneControl.Height)
                {
                    workPlaneControl.Height = this.Height;
                }
                if (this.Width != workPlaneControl.Width)
                {
                    workPlaneControl.Width = this.Width;
                }
                // The control gets Update on every activation, even when it was already the
                // content.
                workPlaneControl.Update();
            }
        }

        /// <summary>
        /// Clears Content first if the mapped control is shown; an unknown id does nothing.
        /// </summary>
        public void DeleteWorkPlanesControl(long managerId)
        {
            WorkPlanesControl wpControl = null;
            IntPtr structureManager = new IntPtr(managerId);
            if (buildingWorkPlanesMap.TryGetValue(structureManager, out wpControl) == true)
            {
                if (this.Content == wpControl)
                {
                    this.Content = null;
                }
                buildingWorkPlanesMap.Remove(structureManager);
            }
        }

        /// <summary>
        /// Besides resizing each control to the container, only single mode changes: true clears
        /// it, false sets it.
        /// </summary>
        public void SetStructuresVisibility(bool bVisible)
        {
            foreach (KeyValuePair<IntPtr, WorkPlanesControl> potKVP in buildingWorkPlanesMap)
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
                        potKVP.Value.SetIsSingle(false);
                    }
                    else
                    {
                        potKVP.Value.SetIsSingle(true);
                    }
                }
            }
        }

        /// <summary>
        /// Stores the handle so controls created later receive it, then re-parents every mapped
        /// control.
        /// </summary>
        public void SetParent(IntPtr parent)
        {
            parentControlBarHandle = parent;
            foreach (KeyValuePair<IntPtr, WorkPlanesControl> potKVP in buildingWorkPlanesMap)
            {
                if (potKVP.Value != null)
                {
                    potKVP.Value.SetParent(parent);
                }
            }
        }

        /// <summary>
        /// Forwards the flag to each mapped control; nothing is stored, so this class does not pass
        /// it to controls created later.
        /// </summary>
        public void SetSeparatedStyle(bool separated)
        {
            foreach (KeyValuePair<IntPtr, WorkPlanesControl> potKVP in buildingWorkPlanesMap)
            {
                if (potKVP.Value != null)
                {
                    potKVP.Value.SetSeparatedStyle(separated);
                }
            }
        }
    }
}
