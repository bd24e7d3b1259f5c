/*
 * A modal dialog that shows a folder's name for editing together with a read-only icon and message
 * for the folder's check-out state. The constructor stores the status, the sibling names and the
 * original name before the controls exist, then fills the labels and loads the current name. While
 * the user types, the name handler enables OK only for a name that is usable. The caller reads
 * FolderName after the dialog closes with a true result.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Linq;

using GCSNetLib;
using System.Windows.Threading;
using System.Windows.Media.Effects;
using System.Runtime.CompilerServices;
using System.Windows.Interop;

namespace Welvidex.ProjectExplorer
{
    public partial class FormFolderProperties : Window
    {
        #region Variables
        /// <summary>
        /// Picks which status text and icon initializeGUI shows, so it must be assigned before
        /// initializeGUI runs in the constructor.
        /// </summary>
        private FolderCheckOutStatus CheckOutStatus;
        /// <summary>
        /// Names the OK button rejects; the caller's list is kept and read again on every name
        /// change.
        /// </summary>
        private List<string> ExistingItems;
        /// <summary>
        /// Lets the folder keep its own name even when that name is also in ExistingItems.
        /// </summary>
        private string InitialName;
        #endregion

        #region Constructor
        public FormFolderProperties(FolderCheckOutStatus checkOutStatus, bool isPanelLocked, string folderName, List<string> existingItems, bool readOnly)
        {
            // These fields are assigned before any text is put into the name box because the name
            // handler reads ExistingItems and InitialName.
            this.InitialName = folderName;
            this.CheckOutStatus = checkOutStatus;
            this.ExistingItems = existingItems;
            InitializeComponent();
            this.Icon = Utils.GetImageFromResource("AdvanceSteel", this);
            initializeGUI();
            ControlNameValue.Text = folderName;

            // Either flag alone makes the name read-only; OK and Cancel stay usable, so the caller
            // gets the unchanged name back.
            ControlNameValue.IsEnabled = !isPanelLocked && !readOnly;
        }
        #endregion

        #region Public interface
        /// <summary>
        /// Trimmed on read, so "  Beams " comes back as "Beams", which is the same form the name
        /// handler checks.
        /// </summary>
        public string FolderName
        {
            get
            {
                return ControlNameValue.Text.Trim();
            }
        }
        #endregion

        #region Private methods

        private void initializeGUI()
        {
            try
            {
                this.Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringFolderProperties, "Folder properties"));
                ImageFolderProperties.Source = Utils.GetImageFromResource("FolderPropertiesForm", this);
                ControlNameText.Text = Utils.ReadPrompt(Strings.StringName, "Name");

                // Any status other than the three handled cases hides both the status text and the
                // icon instead of showing a default message.
                switch (CheckOutStatus)
                {
                    case FolderCheckOutStatus.kAllCheckedOut:
                        ControlCheckOutStatusText.Text = Utils.ReadPrompt(Strings.StringFolderCheckOutStatusAll, "All the contents are checked-out.");
                        ImageCheckOutStatus.Source = Utils.GetImageFromResource("FolderCheckOutStatusAll", this);
                        break;
                    case FolderCheckOutStatus.kNoneCheckedOut:
                        ControlCheckOutStatusText.Text = Utils.ReadPrompt(Strings.StringFolderCheckOutStatusNone, "Contents are not checked-out.");
                        ImageCheckOutStatus.Source = Utils.GetImageFromResource("FolderCheckOutStatusNone", this);
                        break;
                    case FolderCheckOutStatus.kSomeCheckedOut:
                        ControlCheckOutStatusText.Text = Utils.ReadPrompt(Strings.StringFolderCheckOutStatusSome, "Some of the contents are not checked-out.");
                        ImageCheckOutStatus.Source = Utils.GetImageFromResource("FolderCheckOutStatusSome", this);
                        break;
                    default:
                        ControlCheckOutStatusText.Visibility = Visibility.Hidden;
                        ImageCheckOutStatus.Visibility = Visibility.Hidden;
                        break;
                }

                ControlNameText.ToolTip = Utils.ReadPrompt(Strings.StringFolderNameTooltip, "The name of the folder");
                ControlCheckOutStatusText.ToolTip = Utils.ReadPrompt(Strings.StringFolderCheckOutStatusTooltip, "The check out status of the folder");

                this.buttonOK.Content = Utils.ReadPrompt(Strings.StringOK, "_OK");
                this.buttonCancel.Content = Utils.ReadPrompt(Strings.StringCancel, "_Cancel");
                this.buttonHelp.Content = Utils.ReadPrompt(Strings.StringHelp, "_Help");
            }
            catch (System.Exception ex)
            {
                // An error while setting labels is reported and the dialog still opens, possibly
                // with some labels left unset.
                ExceptionHandler.Handle(ex);
            }
        }
        #endregion

        #region Event handlers
        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // The true result is what the caller checks before reading FolderName.
                this.DialogResult = true;
                this.Close();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = false;
                this.Close();
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        private void buttonHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                DotNetRoots.AstHelp.showHelp(null, "AstM11CommCreateProjectExplorer");
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// OK is enabled when the trimmed name is non-empty and not taken, or when it equals
        /// InitialName. Example with ExistingItems {"A","B"} and InitialName "A": "C" enables OK,
        /// "B" disables it, and "A" enables it through the second branch. Text of only spaces trims
        /// to empty and disables OK unless InitialName is also empty.
        /// </summary>
        private void ControlNameValue_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                // Both controls are checked for null because the handler can run while the
                // window's content is still being built.
                if (null != ControlNameValue && null != buttonOK)
                {
                    if (!string.IsNullOrEmpty(ControlNameValue.Text))
                    {
                        string name = ControlNameValue.Text.Trim();
                        if (!string.IsNullOrEmpty(name) && !ExistingItems.Contains(name))
                        {
                            buttonOK.IsEnabled = true;
                        }
                        else if (InitialName == name)
                        {
                            buttonOK.IsEnabled = true;
                        }
                        else
                        {
                            buttonOK.IsEnabled = false;
                        }
                    }
                    else
                    {
                        buttonOK.IsEnabled = false;
                    }
                }
            }
            catch (System.Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Selecting the whole name before focusing lets the first keystroke replace the old name.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            ControlNameValue.SelectAll();
            ControlNameValue.Focus();
        }
        #endregion
    }
}
