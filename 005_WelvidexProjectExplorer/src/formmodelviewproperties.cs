/*
 * A dialog window for editing a model view name. It shows an image, localized labels and a help
 * button, and allows OK only for a trimmed, non-empty name that is not already taken by another
 * item. The constructor records the opening name and the existing names, builds the controls, then
 * fills the name box. Filling the box runs the text-changed check once, so the OK state matches
 * the starting name before the window appears. ModelViewName returns the trimmed box text, and
 * DialogResult tells OK from Cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using DotNetRoots;
using System.Collections.Generic;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// Interaction logic for FormModelViewProperties.xaml
    /// </summary>
    public partial class FormModelViewProperties : Window
    {
        #region Atributes

        /// <summary>
        /// The names of the other items. The check uses List.Contains, an exact, case-sensitive
        /// match, so "View 1" and "view 1" are different.
        /// </summary>
        private List<String> ExistingItems;
        /// <summary>
        /// The starting name, which stays acceptable even though it is likely present in
        /// ExistingItems.
        /// </summary>
        private String InitialName;

        #endregion

        #region Constructor

        public FormModelViewProperties(bool isPanelLocked, String modelViewName, List<String> existingItems)
        {
            // These are assigned before InitializeComponent because the TextChanged handler reads
            // both, and it fires when the box is filled below.
            this.InitialName = modelViewName;
            this.ExistingItems = existingItems;

            this.InitializeComponent();

            this.Icon = Utils.GetImageFromResource("AdvanceSteel", this);

            // Labels are loaded before the name text is set, so a failure here does not stop the
            // box from receiving its value.
            this.initializeGUI();

            this.ControlNameValue.Text = modelViewName;

            // A locked panel disables the name label and box. ModelViewName then returns the
            // unchanged starting name, trimmed.
            this.ControlNameText.IsEnabled = isPanelLocked == false;
            this.ControlNameValue.IsEnabled = isPanelLocked == false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the model view name
        /// </summary>
        public String ModelViewName
        {
            // The trim matches the check in ControlNameValue_TextChanged, so "  Top " is returned
            // as "Top".
            get { return this.ControlNameValue.Text.Trim(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Configure GUI
        /// </summary>
        private void initializeGUI()
        {
            // All assignments share one try, so if one prompt or image read throws, that control
            // and every later one keep their XAML values.
            try
            {
                this.Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringModelViewProperties, "Model view properties"));

                // The image resource is looked up through this window, as the icon is in the
                // constructor.
                this.ImageModelViewProperties.Source = Utils.GetImageFromResource("ModelViewPropertiesForm", this);

                this.ControlNameText.Text = Utils.ReadPrompt(Strings.StringName, "Name");

                this.ControlNameText.ToolTip = Utils.ReadPrompt(Strings.StringModelViewNameTooltip, "The name of the model view");

                // In WPF content, an underscore makes the next letter the access key, so Alt+O,
                // Alt+C and Alt+H press these buttons.
                this.buttonOK.Content = Utils.ReadPrompt(Strings.StringOK, "_OK");
                this.buttonCancel.Content = Utils.ReadPrompt(Strings.StringCancel, "_Cancel");
                this.buttonHelp.Content = Utils.ReadPrompt(Strings.StringHelp, "_Help");
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// When OK button is pressed
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult closes a window opened with ShowDialog, and ShowDialog
                // returns true to the caller.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            // Stops the click from bubbling further up the element tree. It runs after the catch,
            // so it also applies when closing failed.
            e.Handled = true;
        }

        /// <summary>
        /// When Cancel button is pressed
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // ShowDialog returns false, and the caller can tell this apart from an OK.
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            e.Handled = true;
        }

        /// <summary>
        /// When Help button is pressed
        /// </summary>
        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            // The cast null picks the showHelp overload that takes a Windows Forms Control as
            // owner.
            try
            {
                //Help
                AstHelp.showHelp((System.Windows.Forms.Control)null, "AstM11CommCreateProjectExplorer");
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            e.Handled = true;
        }

        /// <summary>
        /// When Name text changes
        /// </summary>
        private void ControlNameValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                // Both controls are null-checked because TextChanged can fire while
                // InitializeComponent is still assigning named elements.
                if (this.ControlNameValue != null && this.buttonOK != null)
                {
                    // Empty text disables OK. Whitespace-only text is trimmed below and then
                    // passes only if InitialName is also empty.
                    if (string.IsNullOrEmpty(this.ControlNameValue.Text) == false)
                    {
                        String currentName = this.ControlNameValue.Text.Trim();
                        // With existing names V1 and V2 and starting name V1: "V3" enables OK
                        // here, "V2 " trims to a taken name that is not the starting one and is
                        // disabled, and "V1" is rejected here but accepted by the next test.
                        if (string.IsNullOrEmpty(currentName) == false && ExistingItems.Contains(currentName) == false)
                        {
                            this.buttonOK.IsEnabled = true;
                        }
                        else if (this.InitialName == currentName)
                        {
                            this.buttonOK.IsEnabled = true;
                        }
                        else
                        {
                            this.buttonOK.IsEnabled = false;
                        }
                    }
                    else
                        this.buttonOK.IsEnabled = false;
                }
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            // The event is always marked handled, including after an exception.
            e.Handled = true;
        }

        #endregion

    }
}
