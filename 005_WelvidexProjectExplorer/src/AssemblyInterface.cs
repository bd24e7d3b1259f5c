/*
 * Builds the project explorer's two WPF panels, structures and work planes, and routes integer
 * messages from the host to them. The two factory methods create a container bound to a host
 * window handle; each container immediately shows the control for the current building structure
 * manager. NotifyControl maps each message code to a container action: separating or joining the
 * panels, deleting a document's controls, switching to the current document, or relaying out the
 * current controls. The containers publish their current controls through Utils, and the update
 * message reads them back from there. Every UI call runs on the target control's dispatcher
 * thread.
 */
using System;
using System.Windows.Controls;

namespace Welvidex.ProjectExplorer
{
    public class AssemblyInterface
    {
        /// <summary>
        /// Codes 1 to 4 switch a container between separated and joined layout in NotifyControl;
        /// for work planes the separated and joined cases also re-parent the container to the
        /// handle in param.
        /// </summary>
        const int MessageStructuresControlSeparated = 1;
        const int MessageWorkPlanesControlSeparated = 2;
        const int MessageStructuresControlJoined = 3;
        const int MessageWorkPlanesControlJoined = 4;


        /// <summary>
        /// Codes 100 to 103 cover document switching, document destruction and refresh; a code with
        /// no case in NotifyControl is ignored.
        /// </summary>
        const int MessageDocumentActivated = 100;
        const int MessageDocumentToBeDestroyed = 101;
        const int MessageDocumentBecomeCurrent = 102;
        const int MessageUpdateProjectExplorer = 103;

        /// <summary>
        /// Set by the first call to either factory; later calls find it non-null and keep it, and
        /// no code here clears it.
        /// </summary>
        static DatabaseReactor DBReactor;

        /// <summary>
        /// The new container's constructor activates the current manager's control at once, so the
        /// returned container already has content.
        /// </summary>
        public static StructuresControlContainer CreateStructuresControl(IntPtr parentHandle, bool isSingle, bool collapsed)
        {
            if (DBReactor == null)
            {
                DBReactor = new DatabaseReactor();
            }
            return new StructuresControlContainer(parentHandle, isSingle,collapsed);
        }

        /// <summary>
        /// Same as CreateStructuresControl for work planes; here the collapsed flag is stored by
        /// the container and passed to every WorkPlanesControl it creates.
        /// </summary>
        public static WorkPlanesControlContainer CreateWorkPlanesControl(IntPtr parentHandle, bool isSingle, bool collapsed)
        {
            if (DBReactor == null)
            {
                DBReactor = new DatabaseReactor();
            }
            return new WorkPlanesControlContainer(parentHandle, isSingle, collapsed);
        }

        /// <summary>
        /// Each case tests control with an as-cast, so a message sent with the other container type
        /// does nothing for that case. Each UI call runs directly when the caller is on the
        /// control's dispatcher thread, otherwise through Dispatcher.Invoke, which blocks the
        /// caller until the action has run. param means a parent window handle for the work planes
        /// separate and join messages and a native document for document destruction; the other
        /// cases don't read it.
        /// </summary>
        public static void NotifyControl(UserControl control, int message, Int64 param)
        {
            switch (message)
            {
                // Relayouts the current controls from Utils, whatever control was passed; each
                // relayout runs on that control's dispatcher.
                case MessageUpdateProjectExplorer:
                    {
                        var currentStructuresControl = Utils.CurrentStructuresControl;
                        if (null != currentStructuresControl)
                        {
                            // WPF elements may only be used on their dispatcher's thread;
                            // CheckAccess is true there, and any other thread takes the Invoke
                            // branch.
                            if (currentStructuresControl.Dispatcher.CheckAccess())
                            {
                                currentStructuresControl.UpdateLayout();
                            }
                            else
                            {
                                currentStructuresControl.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        currentStructuresControl.UpdateLayout();
                                    }
                                    )
                                );
                            }
                        }
                        // The work planes control is refreshed independently; either reference may
                        // be null, for example after a document-destroy message cleared both.
                        var currentWorkPlanesControl = Utils.CurrentWorkPlanesControl;
                        if (null != currentWorkPlanesControl)
                        {
                            if (currentWorkPlanesControl.Dispatcher.CheckAccess())
                            {
                                currentWorkPlanesControl.UpdateLayout();
                            }
                            else
                            {
                                currentWorkPlanesControl.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        currentWorkPlanesControl.UpdateLayout();
                                    }
                                    )
                                );
                            }
                        }
                    }
                    break;

                case MessageStructuresControlSeparated:
                    {
                        // For the structures container only the work planes button and single mode
                        // change; param is not read.
                        StructuresControlContainer structuresContainer = control as StructuresControlContainer;
                       if (structuresContainer != null)
                        {
                            if (structuresContainer.Dispatcher.CheckAccess())
                            {
                                // false hides the work planes button and sets single mode on every
                                // mapped structures control and on the placeholder control.
                                structuresContainer.SetWorkPlanesVisibility(false);
                            }
                            else
                            {
                                structuresContainer.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        structuresContainer.SetWorkPlanesVisibility(false);
                                    }
                                    )
                                );
                            }
                        }
                    }
                    break;
                case MessageWorkPlanesControlSeparated:
                    {
                        WorkPlanesControlContainer workPlanesContainer = control as WorkPlanesControlContainer;
                        if (workPlanesContainer != null)
                        {
                            if (workPlanesContainer.Dispatcher.CheckAccess())
                            {
                                // Order inside the action: set single mode on each work planes
                                // control, re-parent them all to the control bar whose handle
                                // arrives in param, then apply the separated style.
                                workPlanesContainer.SetStructuresVisibility(false);
                                // param carries a native window handle as a 64-bit integer; new
                                // IntPtr(long) throws OverflowException in a 32-bit process when
                                // the value does not fit.
                                IntPtr parentControlBarHandle = new IntPtr(param);
                                workPlanesContainer.SetParent(parentControlBarHandle);
                                workPlanesContainer.SetSeparatedStyle(true);
                            }
                            else
                            {
                                workPlanesContainer.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        workPlanesContainer.SetStructuresVisibility(false);
                                        IntPtr parentControlBarHandle = new IntPtr(param);
                                        workPlanesContainer.SetParent(parentControlBarHandle);
                                        workPlanesContainer.SetSeparatedStyle(true);
                                    }
                                    )
                                );
                            }
                        }
                    }
                    break;

                case MessageStructuresControlJoined:
                    {
                        StructuresControlContainer structuresContainer = control as StructuresControlContainer;
                        if (structuresContainer != null)
                        {
                            if (structuresContainer.Dispatcher.CheckAccess())
                            {
                                // Joining reverses the separated case: the work planes button is
                                // shown again and single mode is cleared.
                                structuresContainer.SetWorkPlanesVisibility(true);
                            }
                            else
                            {
                                structuresContainer.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        structuresContainer.SetWorkPlanesVisibility(true);
                                    }
                                    )
                                );
                            }
                        }
                    }
                    break;

                case MessageWorkPlanesControlJoined:
                    {
                        WorkPlanesControlContainer workPlanesContainer = control as WorkPlanesControlContainer;
                        if (workPlanesContainer != null)
                        {
                            if (workPlanesContainer.Dispatcher.CheckAccess())
                            {
                                // The same three steps as the separated case with the opposite
                                // flags; the new parent handle again comes from param.
                                workPlanesContainer.SetStructuresVisibility(true);
                                IntPtr parentControlBarHandle = new IntPtr(param);
                                workPlanesContainer.SetParent(parentControlBarHandle);
                                workPlanesContainer.SetSeparatedStyle(false);
                            }
                            else
                            {
                                workPlanesContainer.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        workPlanesContainer.SetStructuresVisibility(true);
                                        IntPtr parentControlBarHandle = new IntPtr(param);
                                        workPlanesContainer.SetParent(parentControlBarHandle);
                                        workPlanesContainer.SetSeparatedStyle(false);
                                    }
                                    )
                                );
                            }
                        }
                    }
                    break;

                case MessageDocumentToBeDestroyed:
                    {
                        // Cleared before the deletes, so a later update message finds null and
                        // skips the relayout until a container is activated again.
                        Utils.CurrentStructuresControl = null;
                        Utils.CurrentWorkPlanesControl = null;
                        StructuresControlContainer structuresContainer = control as StructuresControlContainer;
                        WorkPlanesControlContainer workPlanesContainer = control as WorkPlanesControlContainer;
                        // param is the native document being destroyed; its building manager id is
                        // read here on the calling thread and captured by the lambdas below.
                        GCSNetLib.Document document = new GCSNetLib.Document();
                        document.setDocument(param);
                        // The delete methods turn this id back into an IntPtr map key; if no
                        // control is mapped under it, nothing is removed.
                        Int64 managerId = document.getBuildingManagerObjectIdAsOldId();
                        if (structuresContainer != null)
                        {
                            if (structuresContainer.Dispatcher.CheckAccess())
                            {
                                structuresContainer.DeleteStructuresControl(managerId);
                            }
                            else
                            {
                                structuresContainer.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        structuresContainer.DeleteStructuresControl(managerId);
                                    }
                                    )
                                );
                            }
                        }
                        if (workPlanesContainer != null)
                        {
                            if (workPlanesContainer.Dispatcher.CheckAccess())
                            {
                                workPlanesContainer.DeleteWorkPlanesControl(managerId);
                            }
                            else
                            {
                                workPlanesContainer.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        workPlanesContainer.DeleteWorkPlanesControl(managerId);
                                    }
                                    )
                                );
                            }
                        }
                    }
                    break;
                case MessageDocumentBecomeCurrent:
                    {
                        // Both casts are tried, but one control argument can match only one of the
                        // two container types, so only that container re-activates.
                        StructuresControlContainer structuresContainer = control as StructuresControlContainer;
                        WorkPlanesControlContainer workPlanesContainer = control as WorkPlanesControlContainer;
                        if (structuresContainer != null)
                        {
                            if (structuresContainer.Dispatcher.CheckAccess())
                            {
                                // Looks up or creates the control for the now-current document and
                                // swaps it into the container.
                                structuresContainer.ActivateCurrentStructuresControl();
                            }
                            else
                            {
                                structuresContainer.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        structuresContainer.ActivateCurrentStructuresControl();
                                    }
                                    )
                                );
                            }
                        }
                        if (workPlanesContainer != null)
                        {
                            if (workPlanesContainer.Dispatcher.CheckAccess())
                            {
                                workPlanesContainer.ActivateCurrentWorkPlanesControl();
                            }
                            else
                            {
                                workPlanesContainer.Dispatcher.Invoke(new Action(
                                    () =>
                                    {
                                        workPlanesContainer.ActivateCurrentWorkPlanesControl();
                                    }
                                    )
                                );
                            }
                        }
                    }
                    break;
            }
        }
    }
}
