/*
 * Keeps the project explorer's structures and work planes controls in step with host commands by
 * listening to static events raised by GCSNetLib.EventsHandler. When a command starts, both
 * controls are disabled. When a command ends or is canceled, or a full refresh is requested, both
 * are refreshed through Utils, and the end of the model selection command also expands the queries
 * expander. Every handler changes a control only on that control's dispatcher thread: it runs
 * directly when already there and otherwise waits on Dispatcher.Invoke. Any exception goes to
 * ExceptionHandler.HandleSafeCode.
 */
using System;
using System.Windows;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// Database reactor
    /// </summary>
    public class DatabaseReactor
    {
        #region Constructor

        /// <summary>
        /// The events are static, so these subscriptions keep this instance reachable, and nothing
        /// here removes them. Constructing a second reactor would make each handler run twice per
        /// event.
        /// </summary>
        public DatabaseReactor()
        {
            // The start, end and cancel events each pass the command name, but only the end
            // handler uses it.
            GCSNetLib.EventsHandler.CommandStarted += EventsHandler_CommandStarted;
            GCSNetLib.EventsHandler.CommandEnded += EventsHandler_CommandEnded;
            GCSNetLib.EventsHandler.CommandCanceled += EventsHandler_CommandCanceled;

            // This event has no arguments and leads to the same two refreshes as a cancel.
            GCSNetLib.EventsHandler.RefreshProjectExplorer += EventsHandler_RefreshProjectExplorer;
        }

        #endregion

        #region Methods

        /// <summary>
        /// When a command starts
        /// </summary>
        private void EventsHandler_CommandStarted(String name)
        {
            // One try covers both controls, so an exception while updating the structures control
            // also skips the work planes control for this event.
            try
            {
                if (Utils.CurrentStructuresControl != null)
                {
                    // CheckAccess is true only on the thread that owns the control. WPF controls
                    // may be changed only from that thread, so any other caller marshals the same
                    // work through Invoke.
                    if (Utils.CurrentStructuresControl.Dispatcher.CheckAccess())
                    {
                        //Disable the structures group
                        Utils.CurrentStructuresControl.IsEnabled = false;
                    }
                    else
                    {
                        // Invoke is synchronous, so the thread raising the event waits here until
                        // the UI thread has disabled the control.
                        Utils.CurrentStructuresControl.Dispatcher.Invoke(new Action(() =>
                            {
                                //Disable the structures group
                                Utils.CurrentStructuresControl.IsEnabled = false;
                            }));
                    }
                }

                // This control is checked on its own because it is reached through its own
                // Dispatcher and may be null while the structures control is not.
                if (Utils.CurrentWorkPlanesControl != null)
                {
                    if (Utils.CurrentWorkPlanesControl.Dispatcher.CheckAccess())
                    {
                        //Disable the work planes control
                        Utils.CurrentWorkPlanesControl.IsEnabled = false;
                    }
                    else
                    {
                        Utils.CurrentWorkPlanesControl.Dispatcher.Invoke(new Action(() =>
                            {
                                //Disable the work planes control
                                Utils.CurrentWorkPlanesControl.IsEnabled = false;
                            }));
                    }
                }
            }
            catch (Exception e)
            {
                // HandleSafeCode passes the exception to Handle and then calls
                // LocalTransactionManager.EndSafeCode.
                ExceptionHandler.HandleSafeCode(e);
            }
        }


        /// <summary>
        /// When a command is canceled
        /// </summary>
        private void EventsHandler_CommandCanceled(String name)
        {
            try
            {
                // A null control is skipped without error, and the work planes control is still
                // refreshed.
                if (Utils.CurrentStructuresControl != null)
                {
                    if (Utils.CurrentStructuresControl.Dispatcher.CheckAccess())
                    {
                        //Refresh the structures control
                        Utils.RefreshStructuresControl();
                    }
                    else
                    {
                        // The lambda runs the same refresh on the owning thread while the calling
                        // thread blocks until it returns.
                        Utils.CurrentStructuresControl.Dispatcher.Invoke(new Action(() =>
                            {
                                //Refresh the structures control
                                Utils.RefreshStructuresControl();
                            }));
                    }
                }

                if (Utils.CurrentWorkPlanesControl != null)
                {
                    if (Utils.CurrentWorkPlanesControl.Dispatcher.CheckAccess())
                    {
                        //Refresh the work planes control
                        Utils.RefreshWorkPlanesControl();
                    }
                    else
                    {
                        Utils.CurrentWorkPlanesControl.Dispatcher.Invoke(new Action(() =>
                            {
                                //Refresh the work planes control
                                Utils.RefreshWorkPlanesControl();
                            }));
                    }
                }
            }
            catch (Exception e)
            {
                // The same exception path as the start handler, so EndSafeCode is also reached
                // when a refresh fails.
                ExceptionHandler.HandleSafeCode(e);
            }
        }


        /// <summary>
        /// When a command ends
        /// </summary>
        private void EventsHandler_CommandEnded(String name)
        {
            try
            {
                if (Utils.CurrentStructuresControl != null)
                {
                    if (Utils.CurrentStructuresControl.Dispatcher.CheckAccess())
                    {
                        //Refresh the structures control
                        Utils.RefreshStructuresControl();

                        //For model selection, show the queries       
                        if (name == "ASTM4COMMMODELSELECTION")
                        {
                            // The queries expander is opened after the refresh has completed. The
                            // name test is an exact, case-sensitive string comparison, so any
                            // other command name, including a differently cased one, gets only the
                            // refresh.
                            Utils.CurrentStructuresControl.expanderQueries.IsExpanded = true;
                        }
                    }
                    else
                    {
                        // The lambda captures name, so the same model-selection test runs on the
                        // UI thread.
                        Utils.CurrentStructuresControl.Dispatcher.Invoke(new Action(() =>
                            {
                                //Refresh the structures control
                                Utils.RefreshStructuresControl();

                                //For model selection, show the queries       
                                if (name == "ASTM4COMMMODELSELECTION")
                                {
                                    Utils.CurrentStructuresControl.expanderQueries.IsExpanded = true;
                                }
                            }));
                    }
                }

                // The work planes control is refreshed whatever the command name was.
                if (Utils.CurrentWorkPlanesControl != null)
                {
                    if (Utils.CurrentWorkPlanesControl.Dispatcher.CheckAccess())
                    {
                        //Refresh the work planes control
                        Utils.RefreshWorkPlanesControl();
                    }
                    else
                    {
                        Utils.CurrentWorkPlanesControl.Dispatcher.Invoke(new Action(() =>
                            {
                                //Refresh the work planes control
                                Utils.RefreshWorkPlanesControl();
                            }));
                    }
                }
            }
            catch (Exception e)
            {
                ExceptionHandler.HandleSafeCode(e);
            }
        }


        /// <summary>
        /// Refresh the project explorer completelly
        /// </summary>
        private void EventsHandler_RefreshProjectExplorer()
        {
            // The steps are the same as in the cancel handler, but this method matches the
            // parameterless RefreshProjectExplorer event.
            try
            {
                if (Utils.CurrentStructuresControl != null)
                {
                    if (Utils.CurrentStructuresControl.Dispatcher.CheckAccess())
                    {
                        //Refresh the structures control
                        Utils.RefreshStructuresControl();
                    }
                    else
                    {
                        Utils.CurrentStructuresControl.Dispatcher.Invoke(new Action(() =>
                            {
                                //Refresh the structures control
                                Utils.RefreshStructuresControl();
                            }));
                    }
                }

                if (Utils.CurrentWorkPlanesControl != null)
                {
                    if (Utils.CurrentWorkPlanesControl.Dispatcher.CheckAccess())
                    {
                        //Refresh the work planes control
                        Utils.RefreshWorkPlanesControl();
                    }
                    else
                    {
                        Utils.CurrentWorkPlanesControl.Dispatcher.Invoke(new Action(() =>
                            {
                                //Refresh the work planes control
                                Utils.RefreshWorkPlanesControl();
                            }));
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in either refresh ends here and also calls EndSafeCode.
                ExceptionHandler.HandleSafeCode(e);
            }
        }
        #endregion
    }
}
