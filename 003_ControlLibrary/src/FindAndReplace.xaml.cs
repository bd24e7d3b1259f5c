/*
 * A find-and-replace dialog that collects search and replacement text in two editable combo boxes
 * and raises events for the host to act on; it does no searching itself. Typed strings are kept as
 * history in each combo box's item list, with duplicates skipped, when Enter is pressed or a
 * button acts. The Find, Replace and Replace All buttons do nothing while the find box is empty.
 * Otherwise they record history and then raise FindNext, Replace or ReplaceAll. Close and Cancel
 * hide the window rather than close it, so the same instance can be shown again, and each
 * activation raises GetFocus.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace ControlLibrary
{
    /// <summary>
    /// Interaction logic for FindAndReplace.xaml
    /// </summary>
    public partial class FindAndReplace : Window
    {
        /// <summary>
        /// Each event is raised with EventArgs.Empty, so handlers receive no search or replacement
        /// text in the arguments.
        /// </summary>
        public event FindNextEventHandler FindNext;
        public event ReplaceEventHandler Replace;
        public event ReplaceAllEventHandler ReplaceAll;
        public event GetFocusEventHandler GetFocus;
        /// <summary>
        /// The null check raises FindNext only when a handler is attached, which avoids a
        /// NullReferenceException when none is.
        /// </summary>
        protected virtual void OnFindNext()
        {
            if (FindNext != null)
                FindNext(this, EventArgs.Empty);
        }
        protected virtual void OnReplace()
        {
            if (Replace != null)
                Replace(this, EventArgs.Empty);
        }
        protected virtual void OnReplaceAll()
        {
            if (ReplaceAll != null)
                ReplaceAll(this, EventArgs.Empty);
        }
        protected virtual void OnGetFocus()
        {
            if (GetFocus != null)
                GetFocus(this, EventArgs.Empty);
        }
        public FindAndReplace()
        {
            InitializeComponent();

            // Making both boxes editable lets the user type new text instead of picking only from
            // the stored history.
            this.cboFind.IsEditable = true;
            this.cboFind.KeyUp += new KeyEventHandler(cboFind_KeyUp);
            this.cboReplace.IsEditable = true;
            this.cboReplace.KeyUp += new KeyEventHandler(cboReplace_KeyUp);
        }

        /// <summary>
        /// On Enter, the typed replacement text is added to the history unless an identical string
        /// is already listed. No emptiness check is made here, so an empty string can also be added
        /// once.
        /// </summary>
        void cboReplace_KeyUp(object sender, KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                if (!this.cboReplace.Items.Contains((string)this.cboReplace.Text))
                {
                    this.cboReplace.Items.Add(this.cboReplace.Text);
                }
            }
        }

        void cboFind_KeyUp(object sender, KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (e.Key == Key.Return || e.Key == Key.Enter)
            {
                if (!this.cboFind.Items.Contains((string)this.cboFind.Text))
                {
                    this.cboFind.Items.Add(this.cboFind.Text);
                }
            }
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            // FindName returns the close button only if the window's template defines a part with
            // that name. When the part is missing, no close handler is attached.
            Button closeBtn = Template.FindName("BnClose", this) as Button;
            if (closeBtn != null)
            {
                closeBtn.Click += new RoutedEventHandler(CloseClick);
            }
            // The named border stands in for a title bar, so pressing the left mouse button on it
            // lets the window be dragged.
            Border dummyBorder = Template.FindName("DummyTitleBar", this) as Border;
            if (dummyBorder != null)
            {
                dummyBorder.MouseLeftButtonDown += new MouseButtonEventHandler(TitleBarDrag);
            }
        }

        private void TitleBarDrag(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left mouse button to be down, which is why it is wired to
            // MouseLeftButtonDown.
            DragMove();
        }

        /// <summary>
        /// Hiding keeps the window instance and its combo box history for the next time it is
        /// shown.
        /// </summary>
        private void CloseClick(object sender, RoutedEventArgs e) { Hide(); }

        private void buttonFind_Click(object sender, RoutedEventArgs e)
        {
            // With an empty search term the method returns without touching the history or raising
            // FindNext.
            if (this.cboFind.Text != "")
            {
                if (!this.cboFind.Items.Contains((string)this.cboFind.Text))
                {
                    this.cboFind.Items.Add(this.cboFind.Text);
                }
                OnFindNext();
            }
        }

        private void buttonReplace_Click(object sender, RoutedEventArgs e)
        {
            if (this.cboFind.Text != "")
            {
                if (!this.cboFind.Items.Contains((string)this.cboFind.Text))
                {
                    this.cboFind.Items.Add(this.cboFind.Text);
                }
                // Only the find box is checked for emptiness, so an empty replacement is still
                // recorded and used.
                if (!this.cboReplace.Items.Contains((string)this.cboReplace.Text))
                {
                    this.cboReplace.Items.Add(this.cboReplace.Text);
                }
                OnReplace();
            }
        }

        private void buttonReplaceAll_Click(object sender, RoutedEventArgs e)
        {
            if (this.cboFind.Text != "")
            {
                if (!this.cboFind.Items.Contains((string)this.cboFind.Text))
                {
                    this.cboFind.Items.Add(this.cboFind.Text);
                }
                if (!this.cboReplace.Items.Contains((string)this.cboReplace.Text))
                {
                    this.cboReplace.Items.Add(this.cboReplace.Text);
                }
                OnReplaceAll();
            }
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Hide();
        }

        private void Window_Activated(object sender, EventArgs e)
        {
            // GetFocus is raised on every activation, not only the first.
            OnGetFocus();
        }
    }
}
