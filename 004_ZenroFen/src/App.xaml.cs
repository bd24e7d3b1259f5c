/*
 * Starts the application by clearing the log, then initializing the prompt reader, the environment
 * paths and the filer, in that order; any startup exception is logged and not rethrown. An
 * unhandled dispatcher exception has its fields copied into a crash window, which is shown without
 * blocking.
 */
using System;
using System.Windows;
using ControlLibrary;

namespace ZenroFen
{
    public partial class App : Application
    {
        public App()
        {
            try
            {
                Utilities.LogClear();
                OleDbReader.Initialize();
                DependencyResolver.SetEnvironmentPaths();
                Utilities.InitializeFiler();
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
            }

        }

        private void Bridetra_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            BridetraExceptionHandler errHandler = new BridetraExceptionHandler();
            errHandler.textExceptionMessage.Text = e.Exception.Message;
            errHandler.textExceptionSource.Text = e.Exception.Source;
            errHandler.textExceptionData.Text = (e.Exception.Data != null) ? e.Exception.Data.ToString() : string.Empty;
            errHandler.textInnerException.Text = (e.Exception.InnerException) != null ? e.Exception.InnerException.ToString() : string.Empty;
            errHandler.textExceptionStackTrace.Text = e.Exception.StackTrace;
            errHandler.textExceptionTargetSite.Text = (e.Exception.TargetSite) != null ? e.Exception.TargetSite.ToString() : string.Empty;

            errHandler.Show();
            // Marking the exception handled stops WPF from ending the application, so the crash
            // window stays open and its buttons decide what happens next.
            e.Handled = true;

        }
    }
}
