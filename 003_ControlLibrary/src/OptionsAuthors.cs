/*
 * A modal-style window whose labels, title and buttons get their text from OleDbReader prompts
 * keyed by the constants below, and whose template may supply a custom close button and a
 * draggable title strip. Status reports true only when the window was closed through the OK
 * button; the close button, Escape and Cancel all close it with Status left false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Markup;
using ControlLibrary.Properties;

namespace ControlLibrary {
    // ---------------------------------------------------------------------------
    public partial class OptionsAuthors : Window {
        /// <summary>
        /// Prompt keys passed to OleDbReader.ReadPrompt. The last two are read from the
        /// applications prompt class, the others from the control class.
        /// </summary>
        private readonly string IDS_WND_CREATE_AUTHOR = "IDS_WND_CREATE_AUTHOR";
        private readonly string IDS_WND_EDIT_AUTHOR_NAME = "IDS_WND_EDIT_AUTHOR_NAME";
        private readonly string IDS_WND_EDIT_AUTHOR_TEXT = "IDS_WND_EDIT_AUTHOR_TEXT";
        private readonly string IDS_WND_AUTHOR_TITLE = "IDS_WND_AUTHOR_TITLE";
        private readonly string IDS_OK = "IDS_OK";
        private readonly string IDS_CANCEL = "IDS_CANCEL";

        // ---------------------------------------------------------------------------
        public bool Status {
            // Read this after the window has closed; it is set in BnOkClick just before Close.
            get {
                return status;
            }
        }

        // ---------------------------------------------------------------------------
        private void InitializePrompts() {
            Title = OleDbReader.ReadPrompt(IDS_WND_AUTHOR_TITLE, OleDbReader.PromptClass.BridetraControl);
            LblAuthor.Text = OleDbReader.ReadPrompt(IDS_WND_CREATE_AUTHOR, OleDbReader.PromptClass.BridetraControl);
            LblKey.Text = OleDbReader.ReadPrompt(IDS_WND_EDIT_AUTHOR_NAME, OleDbReader.PromptClass.BridetraControl);
            LblText.Text = OleDbReader.ReadPrompt(IDS_WND_EDIT_AUTHOR_TEXT, OleDbReader.PromptClass.BridetraControl);
            BnOk.Content = OleDbReader.ReadPrompt(IDS_OK, OleDbReader.PromptClass.BridetraApplications);
            BnCancel.Content = OleDbReader.ReadPrompt(IDS_CANCEL, OleDbReader.PromptClass.BridetraApplications);
        }

        // ---------------------------------------------------------------------------
        public OptionsAuthors() {
            // InitializeComponent must run first so the named labels and buttons exist when the
            // prompts are assigned to them.
            InitializeComponent();
            InitializePrompts();
        }

        // ---------------------------------------------------------------------------
        private void WindowLoaded(object sender, RoutedEventArgs e) {
            // The close button and title strip come from the window template, so they are looked
            // up only after load and are simply skipped when the template lacks them.
            Button BnClose = Template.FindName("BnClose", this) as Button;
            if (BnClose != null) BnClose.Click += CloseClick;
            Border BorderDummyTitleBar = Template.FindName("DummyTitleBar", this) as Border;
            if (BorderDummyTitleBar != null) BorderDummyTitleBar.MouseLeftButtonDown += TitleBarDrag;
        }

        /// <summary>
        /// DragMove lets the borderless title strip move the window while the left button is held.
        /// </summary>
        private void TitleBarDrag(object sender, MouseButtonEventArgs e) {
            DragMove();
        }

        // ---------------------------------------------------------------------------
        private void CloseClick(object sender, RoutedEventArgs e) {
            Close();
        }

        // ---------------------------------------------------------------------------
        private void KeyUpFired(object sender, KeyEventArgs e) {
            // Only Escape closes the window, but every key release is marked handled, so none
            // bubbles further.
            if (e.Key == Key.Escape) {
                Close();
            }
            e.Handled = true;
        }

        // ---------------------------------------------------------------------------
        private void BnOkClick(object sender, RoutedEventArgs e) {
            // Status is set before Close so a caller waiting on the window sees true once it
            // returns.
            status = true;
            Close();
        }

        /// <summary>
        /// Status stays false, which is the same outcome as the close button or Escape.
        /// </summary>
        private void BnCancelClick(object sender, RoutedEventArgs e) {
            Close();
        }

        // ---------------------------------------------------------------------------
        private bool status = false;
    }
}
