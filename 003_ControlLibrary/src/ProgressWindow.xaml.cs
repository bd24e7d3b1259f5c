/*
 * Modal progress dialog that runs a worker delegate, passing itself as the IProgressContext
 * through which the worker reports progress. The constructor starts the work, on a new thread or
 * on the calling thread, and then blocks in ShowDialog. Step and Finish post their UI changes
 * through the window's Dispatcher with BeginInvoke, so a worker thread can call them. The worker
 * should call SetSteps before stepping, because each step advances the bar by range divided by
 * steps.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Threading;
using System.Windows.Threading;

namespace ControlLibrary
{
    public partial class ProgressWindow : Window, IProgressContext
    {
        #region  Private Members

        /// <summary>
        /// No shown code sets this, so Canceled reads false.
        /// </summary>
        private bool            canceled;
        private ProgressWorkerDelegate  workDelegate;

        /// <summary>
        /// These start as prompt keys and InitializePrompts replaces them with text, before any
        /// work can call Step.
        /// </summary>
        private string          waitText = "IDS_PROGRESS_WAIT";
        private string          statusText = "IDS_PROGRESS_STATUS";

        #endregion  Private Members

        #region Public Members
        /// <summary>
        /// Number of Step calls expected to fill the bar; it stays zero until SetSteps is called.
        /// </summary>
        public double           steps;
        /// <summary>
        /// Used as the progress bar's maximum. Each step adds a fraction of it.
        /// </summary>
        public double           range = 1000.0;

        #endregion Public Members

        #region Accessors

        public bool Canceled
        {
            get { return canceled; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// With no delegate no work starts, and the dialog stays open until something else closes
        /// it.
        /// </summary>
        public ProgressWindow()
            : this(null)
        {
        }

         public ProgressWindow(ProgressWorkerDelegate workDelegate)
             : this( workDelegate, true )
         {
         }

        /// <summary>
        /// InitializePrompts runs before the work starts, so the worker's steps always use the
        /// loaded texts.
        /// </summary>
        public ProgressWindow(ProgressWorkerDelegate workDelegate, bool startInBackground)
        {
            this.workDelegate = workDelegate;

            // Required to initialize variables
            InitializeComponent();

            InitializePrompts();

            // Requires a main window to exist; its title becomes this dialog's title.
            Owner = Application.Current.MainWindow;
            Title = Owner.Title;

            // Progress Show Steps
            Progress.Maximum = range;

            // Start the work in background
            if ( workDelegate != null )
            {
                if ( startInBackground )
                {
                    System.Threading.Thread workerThread = new System.Threading.Thread(StartWork);
                    workerThread.Start();
                }
                else
                {
                      // On the calling thread the work completes before ShowDialog opens the
                      // window. The updates it posted with BeginInvoke are then processed by the
                      // dialog's message loop.
                      StartWork();
                }
            }

            // Open Window
            ShowDialog();
        }

        void StartWork()
        {
            workDelegate(this);
        }
        #endregion Constructor


        void InitializePrompts()
        {
            waitText = OleDbReader.ReadPrompt(waitText, OleDbReader.PromptClass.BridetraApplications);
            statusText = OleDbReader.ReadPrompt(statusText, OleDbReader.PromptClass.BridetraApplications);
        }


        #region IProgressContext Members

        public void SetSteps(double step)
        {
            steps = step;
        }

        public void Step()
        {
            Step( string.Empty );
        }

        /// <summary>
        /// An empty status shows the wait text. Otherwise the status prompt and the given text are
        /// joined with one space.
        /// </summary>
        public void Step(string status)
        {
            // invoke a Delegate to update the progress text
            if (string.IsNullOrEmpty(status))
            {
                status = waitText;
            }
            else
            {
                status = statusText + " " + status;
            }

            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate(object e)
            {
                StatusText.SetValue(TextBlock.TextProperty, status);
            }), null);
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new System.Threading.SendOrPostCallback(delegate(object e)
            {
                // With range 1000 and SetSteps(4), each call adds 250, so the bar reaches 1000
                // after four steps. The ProgressBar coerces any further value back to its Maximum.
                Progress.SetValue(RangeBase.ValueProperty, Progress.Value + range / steps);
            }), null);
        }

        #endregion IProgressContext Members

        /// <summary>
        /// Close is posted rather than called directly, so the worker thread can call Finish.
        /// Closing ends ShowDialog, which returns control to the constructor's caller.
        /// </summary>
        public void Finish()
        {
            this.Dispatcher.BeginInvoke(DispatcherPriority.Background, new SendOrPostCallback(delegate(object e)
            {
                Close();
            }), null);
        }
    }
}
