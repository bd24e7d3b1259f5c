/*
 * Shows crash details in a window whose labels and title are read from prompt keys in the Crash
 * prompt class. The caller fills the detail text boxes after construction. The buttons then close
 * just this window, kill the whole process, or write those texts to a temp log file and open
 * Explorer on it. The close button and title-bar dragging are wired at load time to elements found
 * in the window's template.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.IO;
using System.Diagnostics;
using ControlLibrary;

namespace ZenroFen
{
    public partial class BridetraExceptionHandler : Window
    {
        // prompt keys for all controls
        private string crashText = "IDS_CRASH_TEXT";
        private string crashIgnore = "IDS_CRASH_IGNORE";
        private string crashCloseApp = "IDS_CRASH_CLOSEAPP";
        private string crashSaveErr = "IDS_CRASH_SAVEERR";
        private string crashExcMessage = "IDS_CRASH_EXCMESSAGE";
        private string crashExcSource = "IDS_CRASH_EXCSOURCE";
        private string crashExcData = "IDS_CRASH_EXCDATA";
        private string crashExcInner = "IDS_CRASH_EXCINNER";
        private string crashExcStack = "IDS_CRASH_EXCSTACK";
        private string crashExcTarget = "IDS_CRASH_EXCTARGET";
        private string crashTitle = "IDS_CRASH_TITLE";
        public BridetraExceptionHandler()
        {
            // InitializeComponent must run first so that the named controls exist before
            // InitializePrompts sets their text.
            InitializeComponent();
            InitializePrompts();
        }

        private void InitializePrompts()
        {
            // assign prompts for all controls
            errorText.Text = OleDbReader.ReadPrompt(crashText, OleDbReader.PromptClass.Crash);
            bnIgnore.Content = OleDbReader.ReadPrompt(crashIgnore, OleDbReader.PromptClass.Crash);
            bnCloseApp.Content = OleDbReader.ReadPrompt(crashCloseApp, OleDbReader.PromptClass.Crash);
            bnSaveError.Content = OleDbReader.ReadPrompt(crashSaveErr, OleDbReader.PromptClass.Crash);
            errorExceptionMessage.Text = OleDbReader.ReadPrompt(crashExcMessage, OleDbReader.PromptClass.Crash);
            errorExceptionSource.Text = OleDbReader.ReadPrompt(crashExcSource, OleDbReader.PromptClass.Crash);
            errorExceptionData.Text = OleDbReader.ReadPrompt(crashExcData, OleDbReader.PromptClass.Crash);
            errorInnerException.Text = OleDbReader.ReadPrompt(crashExcInner, OleDbReader.PromptClass.Crash);
            errorExceptionStackTrace.Text = OleDbReader.ReadPrompt(crashExcStack, OleDbReader.PromptClass.Crash);
            errorExceptionTargetSite.Text = OleDbReader.ReadPrompt(crashExcTarget, OleDbReader.PromptClass.Crash);
            Title = OleDbReader.ReadPrompt(crashTitle, OleDbReader.PromptClass.Crash);
        }
        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // The close button and title bar belong to the control template, so they are looked up
            // by name once the window has loaded. A template without either name leaves that
            // behavior unwired.
            var bnClose = Template.FindName("BnClose", this) as System.Windows.Controls.Button;
            if (bnClose != null)
            {
                bnClose.Click += new RoutedEventHandler(CloseClick);
            }
            var titlebar = Template.FindName("DummyTitleBar", this) as System.Windows.Controls.Border;
            if (titlebar != null)
            {
                titlebar.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);
            }
        }

        /// <summary>
        /// DragMove needs the left button to be pressed, which holds because this handler is
        /// attached only to MouseLeftButtonDown.
        /// </summary>
        private void TitleBarDrag(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }
        private void CloseClick(object sender, RoutedEventArgs e)
        {
            this.Close();
            // Marks the click handled so the routed event stops bubbling after the window closes.
            e.Handled = true;
        }

        private void SaveErrorClick(object sender, RoutedEventArgs e)
        {
            string tempPath = Path.GetTempPath();
            // Nothing is written if the temp path comes back empty.
            if (tempPath.Length > 0)
            {
                // A name such as error638000000000000000.log comes from the current tick count, so
                // repeated saves get different files.
                string fileName = "error";
                fileName += DateTime.Now.Ticks.ToString();
                fileName += ".log";
                StreamWriter sw = File.CreateText(tempPath + fileName);
                sw.WriteLine(textExceptionMessage.Text);
                sw.WriteLine();
                sw.WriteLine(textExceptionSource.Text);
                sw.WriteLine();
                sw.WriteLine(textExceptionData.Text);
                sw.WriteLine();
                sw.WriteLine(textInnerException.Text);
                sw.WriteLine();
                sw.WriteLine(textExceptionStackTrace.Text);
                sw.WriteLine();
                sw.WriteLine(textExceptionTargetSite.Text);
                sw.WriteLine();
                sw.Close();
                string openExplorerCmd;
                // Explorer's /select switch opens the folder with the new file highlighted. The
                // quotes keep a path containing spaces intact.
                openExplorerCmd = "/select, \"" + tempPath + fileName + "\"";
                Process.Start("explorer.exe", openExplorerCmd);
            }


        }

        private void CloseAppClick(object sender, RoutedEventArgs e)
        {
            // Ends the process at once, skipping normal application shutdown.
            Process.GetCurrentProcess().Kill();

        }

        private void IgnoreClick(object sender, RoutedEventArgs e)
        {
            // Ignore only closes this window, and the application keeps running.
            CloseClick(sender, e);
        }
    }
}
