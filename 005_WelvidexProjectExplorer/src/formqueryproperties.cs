/*
 * A dialog window for naming a query. It enables OK only when the trimmed name is non-empty and
 * either new or the same as the name the dialog was opened with. The constructor keeps the opening
 * name and the list of existing names, builds the controls, sets localized labels and an image,
 * and then fills the name box. Filling the box fires the text-changed validation for the starting
 * value. QueryName returns the trimmed text, and the OK and Cancel handlers set DialogResult to
 * true or false.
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
    /// Interaction logic for FormQueryProperties.xaml
    /// </summary>
    public partial class FormQueryProperties : Window
    {
        #region Atributes

        /// <summary>
        /// Names already taken. List.Contains matches strings exactly and with case, so "Q1" and
        /// "q1" are different names.
        /// </summary>
        private List<String> ExistingItems;
        /// <summary>
        /// The opening name. It passes validation even when ExistingItems contains it, so the
        /// dialog can be confirmed without a rename.
        /// </summary>
        private String InitialName;

        #endregion

        #region Constructor

        public FormQueryProperties(bool isPanelLocked, String queryName, List<String> existingItems)
        {
            // Both fields must be set before the name box is filled below, because that raises
            // TextChanged, which reads them.
            this.InitialName = queryName;
            this.ExistingItems = existingItems;

            InitializeComponent();

            this.Icon = Utils.GetImageFromResource("AdvanceSteel", this);

            this.initializeGUI();

            // This assignment runs the validation once, so OK already reflects the starting name
            // when the window opens.
            this.ControlNameValue.Text = queryName;

            // Locking the panel disables the name label and box, and QueryName then returns the
            // opening name, trimmed.
            this.ControlNameText.IsEnabled = isPanelLocked == false;
            this.ControlNameValue.IsEnabled = isPanelLocked == false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns the query name
        /// </summary>
        public String QueryName
        {
            // Trimming matches the validation, so "  Bolts " is returned as "Bolts".
            get { return this.ControlNameValue.Text.Trim(); }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Configure GUI
        /// </summary>
        private void initializeGUI()
        {
            // A single try wraps every label, so an exception leaves the failing control and all
            // later ones at their XAML values.
            try
            {
                this.Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringQueryProperties, "Query properties"));

                // The image is looked up with this window passed to Utils.GetImageFromResource,
                // the same way the icon is.
                this.ImageQueryProperties.Source = Utils.GetImageFromResource("QueryPropertiesForm", this);

                this.ControlNameText.Text = Utils.ReadPrompt(Strings.StringName, "Name");

                this.ControlNameText.ToolTip = Utils.ReadPrompt(Strings.StringQueryNameTooltip, "The name of the query");

                // The leading underscore sets the access key, giving Alt+O, Alt+C and Alt+H for
                // the three buttons.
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
                // For a window shown with ShowDialog, setting DialogResult to true closes it and
                // becomes ShowDialog's return value.
                this.DialogResult = true;
                this.Close();
            }
            catch (Exception exception)
            {
                ExceptionHandler.Handle(exception);
            }

            // The routed event is marked handled after the catch, so it stops bubbling whether or
            // not closing succeeded.
            e.Handled = true;
        }

        /// <summary>
        /// When Cancel button is pressed
        /// </summary>
        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A false DialogResult closes the dialog and tells the caller the name should not
                // be applied.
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
            // A null Windows Forms owner selects that showHelp overload for the shared topic key.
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
                // Guards against the handler running before InitializeComponent has assigned both
                // named controls.
                if (this.ControlNameValue != null && this.buttonOK != null)
                {
                    // Empty text turns OK off directly. Text made only of spaces reaches the trim
                    // below and is then accepted only when InitialName is empty too.
                    if (string.IsNullOrEmpty(this.ControlNameValue.Text) == false)
                    {
                        String currentName = this.ControlNameValue.Text.Trim();
                        // With existing names Q1 and Q2 and opening name Q1: "Q3" enables OK here,
                        // " Q2" trims to a taken, different name and is disabled, and "Q1" fails
                        // here but matches InitialName next.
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

            // The event is marked handled even when validation threw.
            e.Handled = true;
        }

        #endregion

    }
}
