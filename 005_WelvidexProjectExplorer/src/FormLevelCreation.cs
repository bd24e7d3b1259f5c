/*
 * A WPF dialog that collects the name, altitude, height and reference level for a new level to be
 * created above or below the building. The constructor lists candidate reference levels filtered
 * by direction, takes a start height from either the held value or the C0_LevelHeight setting, and
 * derives the altitude from the reference level's altitude; only after that does it attach the
 * altitude and height change handlers. Those handlers keep altitude equal to reference altitude
 * plus height when creating above, and minus height when creating below. The ChangingHeight and
 * ChangingAltitude flags stop the two handlers from feeding each other, and ChangingSelection
 * silences the radio and combo handlers during code-driven updates. The system menu gains items
 * that toggle whether direction and height carry over to the next dialog through Utils statics,
 * plus a "Use defaults" entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DotNetRoots.DatabaseAccess;
using System.Windows;
using System.Windows.Controls;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// A class for the "Create Level" form in the Project Explorer
    /// </summary>
    public partial class FormLevelCreation : Window
    {
        /// <summary>
        /// Static, and filled with the localized "Level" prompt by InitializeGUI. The constructor
        /// reads it to build the proposed name, so InitializeGUI must run first; for index 3 this
        /// gives "Level 3".
        /// </summary>
        private static string DefaultLevelName = "";
        /// <summary>
        /// Name of the structure that was active when the dialog opened. The altitude and plane
        /// queries run against it.
        /// </summary>
        private string CurrentBSOName;
        /// <summary>
        /// Start height: the held Utils value when height holding is on, otherwise the
        /// C0_LevelHeight setting. UseDefaults reloads it from the setting.
        /// </summary>
        private double DefaultHeight;
        /// <summary>
        /// Localized "&lt;None&gt;" entry, always added as the last combo item. Code compares the
        /// selected string against it to detect that no reference level is chosen, and
        /// ReferenceLevel then returns "".
        /// </summary>
        private static string NoReferenceLevel;
        /// <summary>
        /// Static direction flag, set by the constructor and the radio handlers and returned by
        /// IsCreateAbove. On OK it is copied to Utils when direction holding is on.
        /// </summary>
        private static bool CreateAbove;
        /// <summary>
        /// Last committed values, exposed as LevelAltitude and LevelHeight. The handlers use them
        /// to restore a rejected entry, such as a negative height or an altitude on the wrong side
        /// of the reference.
        /// </summary>
        private double CurrentAltitude, CurrentHeight;
        /// <summary>
        /// Names of every level item in the active structure. A name found in this list disables
        /// OK.
        /// </summary>
        private List<string> AllTreeItems;
        /// <summary>
        /// Re-entrancy guards. While a height handler writes the altitude, the altitude handlers
        /// return at once, and the reverse also holds, so one edit never bounces back and forth.
        /// </summary>
        private bool ChangingAltitude = false, ChangingHeight = false;
        private double ReferenceLevelAltitude;
        private bool IsParallel;
        private string SelectedItem;
        /// <summary>
        /// True while the constructor or a radio handler is changing controls. While it is set, the
        /// radio Checked handlers and SelectionChanged return immediately instead of rebuilding
        /// lists or recomputing values mid-update.
        /// </summary>
        private bool ChangingSelection;
        /// <summary>
        /// Per-direction memory of height and reference level. Switching between the Above and
        /// Below radios restores whatever was last entered for that direction.
        /// </summary>
        private double PreviousLvlAboveHeight, PreviousLvlBelowHeight;
        private string PreviousLvlAboveBaseLevel, PreviousLvlBelowBaseLevel;

        public FormLevelCreation(string referenceLevelName, int currentLevelIndex, string currentBSOName, bool createAbove)
        {
            // Raised before any control is touched, so setting IsChecked and SelectedItem below
            // cannot start the radio or selection handlers against a half-built form.
            ChangingSelection = true;
            string activeStructureName = ProjectExplorerInquirer.GetActiveStructureName();
            // Loaded before InitializeComponent, so the list already exists if name validation
            // runs while the XAML is being applied.
            AllTreeItems = ProjectExplorerInquirer.GetAllItems(activeStructureName, TreeViewType.kLevel);
            InitializeComponent();
            // The system menu can only be changed once the window has a native handle, so it is
            // done in the Loaded handler.
            this.Loaded += Window_Loaded;
            //Initilize radio buttons
            RadioLevelAbove.IsEnabled = true;
            RadioLevelBelow.IsEnabled = true;
            CurrentBSOName = activeStructureName;

            // With direction holding on, the last confirmed direction is reused; otherwise the
            // dialog always starts in "above" mode.
            if (Utils.HoldCreateAbove)
            {
                CreateAbove = Utils.lastLevelAbove;
            }
            else
            {
                CreateAbove = true;
            }
            // The assignment returns the value it sets, so the two radios always end up opposite
            // each other.
            RadioLevelBelow.IsChecked = !(RadioLevelAbove.IsChecked = CreateAbove);

            if (Utils.HoldHeight)
            {
                DefaultHeight = Utils.FormLevelCreationDefaultHeight;
            }
            else
            {
                DefaultHeight = AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
            }

            // InitializeGUI chooses its labels by CreateAbove and sets DefaultLevelName, so it
            // must run after the direction is decided and before the name is composed.
            InitializeGUI();

            if (CreateAbove)
            {
                ImageLevelCreation.Source = Utils.GetImageFromResource("CreateLevelAboveForm", this);
            }
            else
            {
                ImageLevelCreation.Source = Utils.GetImageFromResource("CreateLevelBelowForm", this);
            }

            ControlNameValue.Text = DefaultLevelName + " " + currentLevelIndex.ToString();
            List<string> validBaseLevelNames = new List<string>();
            GCSNetLib.BuildingStructureTreeObjectData rootItem;
            rootItem = ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel);
            // GetSubItems fills the list through the ref parameter.
            ProjectExplorerInquirer.GetSubItems(rootItem, false, true, ref validBaseLevelNames);

            ControlReferenceLevelValue.Items.Clear();
            
            if (validBaseLevelNames != null)
            {
                foreach (string levelName in validBaseLevelNames)
                {
                    // In "above" mode, levels that already serve as a base level are left out. In
                    // "below" mode, levels that already have a base level are left out.
                    if (CreateAbove)
                    {
                        if (!ProjectExplorerInquirer.LevelIsABaseLevel(activeStructureName, levelName))
                        {
                            ControlReferenceLevelValue.Items.Add(levelName);
                        }
                    }
                    else
                    {
                        if (!ProjectExplorerInquirer.LevelHasABaseLevel(activeStructureName, levelName))
                        {
                            ControlReferenceLevelValue.Items.Add(levelName);
                        }
                    }
                }
            }

            //Add a NONE element in the combo-box
            NoReferenceLevel = Utils.ReadPrompt(Strings.StringNone, "<None>");
            // Because "<None>" is added last, Items[0] is the first eligible level, or "<None>"
            // itself when no level qualifies.
            ControlReferenceLevelValue.Items.Add(NoReferenceLevel);

            // A null or empty reference name selects "<None>" and seeds the remembered reference
            // level for both directions.
            if (String.IsNullOrEmpty(referenceLevelName))
            {
                ControlReferenceLevelValue.SelectedItem = NoReferenceLevel;
                PreviousLvlAboveBaseLevel = NoReferenceLevel;
                PreviousLvlBelowBaseLevel = NoReferenceLevel;
            }
            else
            {
                ControlReferenceLevelValue.SelectedItem = referenceLevelName;
                PreviousLvlAboveBaseLevel = referenceLevelName;
                PreviousLvlBelowBaseLevel = referenceLevelName;
            }

            // A requested reference level that was filtered out leaves nothing selected, so the
            // first item is used instead.
            if(ControlReferenceLevelValue.SelectedItem == null)
            {
                ControlReferenceLevelValue.SelectedItem = ControlReferenceLevelValue.Items[0] as string;
            }

            //Set values for Altitude, Height
            string levelToBeUsed = ControlReferenceLevelValue.SelectedItem as string;
            ControlReferenceLevelValue.SelectedValue = levelToBeUsed;
            bool isReferenceLevelPlanParallelWithXoY = false;
            double secondLevelAltitude;
            {
                // The inquirer queries are wrapped between BeginSafeCode and EndSafeCode.
                LocalTransactionManager.BeginSafeCode();
                isReferenceLevelPlanParallelWithXoY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, levelToBeUsed);
                // An altitude is read only for a reference level whose plane is parallel to XoY;
                // any other level counts as altitude 0.
                if (isReferenceLevelPlanParallelWithXoY)
                {
                    secondLevelAltitude = 0;
                    ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, levelToBeUsed, out secondLevelAltitude);
                }
                else
                {
                    secondLevelAltitude = 0;
                }
                LocalTransactionManager.EndSafeCode();
            }
            ReferenceLevelAltitude = secondLevelAltitude;

            ControlHeightValue.AllowNegativeValues = false;
            // With no usable reference, altitude and height are set to 0, and the height box is
            // disabled and cleared.
            if (levelToBeUsed == NoReferenceLevel || !isReferenceLevelPlanParallelWithXoY)
            {
                ControlAltitudeValue.DoubleValue = 0;
                ControlHeightValue.DoubleValue = 0;
                ControlHeightValue.IsEnabled = false;
                ControlHeightValue.Empty();
            }
            else
            {
                // Example: a reference altitude of 3.0 and a default height of 2.8 give an
                // altitude of 5.8 in "above" mode and 0.2 in "below" mode.
                if (CreateAbove)
                {
                    ControlAltitudeValue.DoubleValue = secondLevelAltitude + DefaultHeight;
                }
                else
                {
                    ControlAltitudeValue.DoubleValue = secondLevelAltitude - DefaultHeight;
                }
                ControlHeightValue.DoubleValue = DefaultHeight;
            }
            // The starting values seed both the committed state and the per-direction memory.
            CurrentHeight = ControlHeightValue.DoubleValue;
            PreviousLvlAboveHeight = CurrentHeight;
            PreviousLvlBelowHeight = CurrentHeight;
            CurrentAltitude = ControlAltitudeValue.DoubleValue;

            // These handlers are attached in code only after the initial values are written, so
            // those writes cannot trigger a recomputation.
            ControlAltitudeValue.TextChanged += ControlAltitudeValue_TextChanged;
            ControlHeightValue.TextChanged += ControlHeightValue_TextChanged;
            ControlAltitudeValue.ValueChanged += ControlAltitudeValue_ValueChanged;
            ControlHeightValue.ValueChanged += ControlHeightValue_ValueChanged;
            this.IsParallel = isReferenceLevelPlanParallelWithXoY;
            this.SelectedItem = levelToBeUsed;

            ChangingSelection = false;
        }

        /// <summary>
        /// The name is trimmed, matching how ControlNameValue_TextChanged checks for duplicates.
        /// </summary>
        public string LevelName
        {
            get
            {
                return ControlNameValue.Text.Trim();
            }
        }

        public double LevelHeight
        {
            get
            {
                return CurrentHeight;
            }
        }

        public double LevelAltitude
        {
            get
            {
                return CurrentAltitude;
            }
        }

        /// <summary>
        /// Returns "" when "&lt;None&gt;" is selected; otherwise returns the selected level name.
        /// </summary>
        public string ReferenceLevel
        {
            get
            {
                if(NoReferenceLevel == ControlReferenceLevelValue.SelectedValue.ToString())
                {
                    return "";
                }
                else
                {
                    return ControlReferenceLevelValue.SelectedValue.ToString();
                }
            }
        }

        public bool IsCreateAbove()
        {
            return CreateAbove;
        }

        /// <summary>
        /// Fills the title, labels, tooltips and button captions from localized prompts. The height
        /// and reference-level labels follow CreateAbove as it stands now. Any exception is passed
        /// to ExceptionHandler, so the dialog still opens.
        /// </summary>
        private void InitializeGUI()
        {
            try
            {
                Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringLevelCreation, "Create level"));
                ControlNameText.Text = Utils.ReadPrompt(Strings.StringName, "Name");
                ControlAltitudeText.Text = Utils.ReadPrompt(Strings.StringAltitude, "1. Altitude");

                if (CreateAbove)
                {
                    ControlHeightText.Text = Utils.ReadPrompt(Strings.StringHeight, "2. Height");
                    ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringBaseLevel, "3. Base level");
                    ControlReferenceLevelText.ToolTip = Utils.ReadPrompt(Strings.StringBaseLevelTooltip, "A level used as reference for the current level.");
                    ControlHeightText.ToolTip = Utils.ReadPrompt(Strings.StringHeightTooltip, "The distance from this level main workplane to the workplane of the Base Level.");
                }
                else
                {
                    ControlHeightText.Text = Utils.ReadPrompt(Strings.StringTopLevelHeight, "2. Top level height");
                    ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringTopLevel, "3. Top level");
                    ControlReferenceLevelText.ToolTip = Utils.ReadPrompt(Strings.StringTopLevelTooltip, "A level used as reference for the current level.");
                    ControlHeightText.ToolTip = Utils.ReadPrompt(Strings.StringTopLevelHeightTooltip, "The distance from this level main workplane to the workplane of the level above.");
                }
                
                buttonOK.Content = Utils.ReadPrompt(Strings.StringOK, "_OK"); ;
                buttonCancel.Content = Utils.ReadPrompt(Strings.StringCancel, "_Cancel");
                buttonHelp.Content = Utils.ReadPrompt(Strings.StringHelp, "_Help");

                DefaultLevelName = Utils.ReadPrompt(Strings.StringLevel, "Level");

                RadioLevelAbove.Content = Utils.ReadPrompt(Strings.StringAddLevelAbove, "Add level above the building");
                RadioLevelBelow.Content = Utils.ReadPrompt(Strings.StringAddLevelBelow, "Add level below the building");
                ControlNameText.ToolTip = Utils.ReadPrompt(Strings.StringLevelNameTooltip, "The name of the level");
                ControlAltitudeText.ToolTip = Utils.ReadPrompt(Strings.StringAltitudeTooltip, "The distance from this level main workplane to the WCS origin.");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Reloads the setting height into both direction memories, then runs the Above handler
        /// directly so the combo, height and altitude are rebuilt for "above" mode. The null event
        /// args are passed on to ControlHeightValue_ValueChanged, which checks e for null.
        /// </summary>
        private void UseDefaults()
        {
            DefaultHeight = AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
            PreviousLvlAboveHeight = DefaultHeight;
            PreviousLvlBelowHeight = DefaultHeight;
            RadioLevelAbove_Checked(null, null);
            RadioLevelAbove.IsChecked = true;
        }

        /// <summary>
        /// Stores the confirmed height for the next dialog, but only when height holding is on.
        /// </summary>
        private void SetDefaultHeight(double newDefHeight)
        {
            if (Utils.HoldHeight)
            {
                //Because of the precision loss we need this direct check 
                Utils.FormLevelCreationDefaultHeight = newDefHeight != 0 ? newDefHeight : AstorSettings.Instance.GetDefaultDouble("C0_LevelHeight");
            }
        }

        /// <summary>
        /// Stores the confirmed direction for the next dialog, but only when direction holding is
        /// on.
        /// </summary>
        private void SetDefaultCreateAbove(bool newDefCreateAbove)
        {
            if (Utils.HoldCreateAbove)
            {
                Utils.lastLevelAbove = newDefCreateAbove;
            }
        }

        /// <summary>
        /// The direction and height are stored before closing, and only on OK; Cancel leaves the
        /// held values unchanged.
        /// </summary>
        private void buttonOK_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = true;
                SetDefaultCreateAbove(CreateAbove);
                SetDefaultHeight(CurrentHeight);
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                this.DialogResult = false;
                this.Close();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Switches the form to "above" mode and rebuilds the combo with the base-level filter. It
        /// then restores the reference level last chosen in this mode, or Items[0] if that level is
        /// no longer listed. ChangingSelection makes the SelectedItem change skip SelectionChanged,
        /// so the height is restored from PreviousLvlAboveHeight instead.
        /// </summary>
        private void RadioLevelAbove_Checked(object sender, RoutedEventArgs e)
        {
            if (ChangingSelection)
            {
                return;
            }
            ChangingSelection = true;
            //Only this button must be checked (due the fact that in old version all the level where to be
            //created above)
            RadioLevelBelow.IsChecked = false;
            ImageLevelCreation.Source = Utils.GetImageFromResource("CreateLevelAboveForm", this);
            CreateAbove = true;

            ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringBaseLevel, "3. Base level");
            List<string> validBaseLevelNames = new List<string>();
            GCSNetLib.BuildingStructureTreeObjectData rootItem;
            rootItem = ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel);
            ProjectExplorerInquirer.GetSubItems(rootItem, false, true, ref validBaseLevelNames);

            ControlReferenceLevelValue.Items.Clear();
            if (validBaseLevelNames != null)
            {
                foreach (string levelName in validBaseLevelNames)
                {
                    if (!ProjectExplorerInquirer.LevelIsABaseLevel(ProjectExplorerInquirer.GetActiveStructureName(), levelName))
                    {
                        ControlReferenceLevelValue.Items.Add(levelName);
                    }
                }
            }
            NoReferenceLevel = Utils.ReadPrompt(Strings.StringNone, "<None>");
            ControlReferenceLevelValue.Items.Add(NoReferenceLevel);

            ControlReferenceLevelValue.SelectedItem = PreviousLvlAboveBaseLevel;

            if (ControlReferenceLevelValue.SelectedItem == null)
            {
                ControlReferenceLevelValue.SelectedItem = ControlReferenceLevelValue.Items[0] as string;
            }
            //Update Hieght and Altitude textboxes
            ControlHeightValue.DoubleValue = PreviousLvlAboveHeight;
            // Called directly so the altitude follows the restored height. For example, a
            // remembered height of 3.0 over a base at 6.0 gives an altitude of 9.0. The altitude
            // changes only if GetLevelAltitude succeeds for the selected name.
            ControlHeightValue_ValueChanged(sender, e);

            // The height can be edited only when a real reference level is selected.
            if (ControlReferenceLevelValue.SelectedItem as string == NoReferenceLevel)
            {
                ControlHeightValue.IsEnabled = false;
            }
            else
            {
                ControlHeightValue.IsEnabled = true;
            }
            ChangingSelection = false;
        }

        /// <summary>
        /// Mirror of RadioLevelAbove_Checked for "below" mode. It lists only levels without a base
        /// level, restores the "below" memory, and recomputes the altitude as reference altitude
        /// minus height.
        /// </summary>
        private void RadioLevelBelow_Checked(object sender, RoutedEventArgs e)
        {
            if (ChangingSelection)
            {
                return;
            }
            ChangingSelection = true;
            //Only this button must be checked (due the fact that in old version all the level where to be
            //created above)
            RadioLevelAbove.IsChecked = false;
            ImageLevelCreation.Source = Utils.GetImageFromResource("CreateLevelBelowForm", this);
            CreateAbove = false;

            ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringTopLevel, "3. Top level");
            List<string> validBaseLevelNames = new List<string>();
            GCSNetLib.BuildingStructureTreeObjectData rootItem;
            rootItem = ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel);
            ProjectExplorerInquirer.GetSubItems(rootItem, false, true, ref validBaseLevelNames);

            ControlReferenceLevelValue.Items.Clear();
            if (validBaseLevelNames != null)
            {
                foreach (string levelName in validBaseLevelNames)
                {
                    if (!ProjectExplorerInquirer.LevelHasABaseLevel(ProjectExplorerInquirer.GetActiveStructureName(), levelName))
                    {
                        ControlReferenceLevelValue.Items.Add(levelName);
                    }
                }
            }
            NoReferenceLevel = Utils.ReadPrompt(Strings.StringNone, "<None>");
            ControlReferenceLevelValue.Items.Add(NoReferenceLevel);

            ControlReferenceLevelValue.SelectedItem = PreviousLvlBelowBaseLevel;

            if (ControlReferenceLevelValue.SelectedItem == null)
            {
                ControlReferenceLevelValue.SelectedItem = ControlReferenceLevelValue.Items[0] as string;
            }
            //Update Height and Altitude textboxes
            ControlHeightValue.DoubleValue = PreviousLvlBelowHeight;
            ControlHeightValue_ValueChanged(sender, e);

            if (ControlReferenceLevelValue.SelectedItem as string == NoReferenceLevel)
            {
                ControlHeightValue.IsEnabled = false;
            }
            else
            {
                ControlHeightValue.IsEnabled = true;
            }

            ChangingSelection = false;
        }

        private void buttonHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Opens the help topic with no owner control; failures go to ExceptionHandler.
                DotNetRoots.AstHelp.showHelp((System.Windows.Forms.Control)null, "AstM11CommCreateProjectExplorer");
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// OK is enabled only when the trimmed name is non-empty and does not exactly match any
        /// existing level name. The match uses case-sensitive string equality, so "level 1" is
        /// accepted when only "Level 1" exists. The null checks cover calls made before all named
        /// controls are assigned.
        /// </summary>
        private void ControlNameValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (ControlReferenceLevelValue != null && ControlNameValue != null)
                {
                    if (!String.IsNullOrEmpty(ControlNameValue.Text))
                    {
                        string nameToCheck = ControlNameValue.Text.Trim();
                        if (!String.IsNullOrEmpty(nameToCheck) && !AllTreeItems.Contains(nameToCheck))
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
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Recomputes the height when the user picks another reference level. A "&lt;None&gt;" or
        /// non-parallel reference disables and clears the height but keeps the altitude. Otherwise
        /// the height becomes the distance between the current altitude and the new reference. A
        /// reference on the wrong side moves the altitude onto it and sets the height to 0.
        /// </summary>
        private void ControlReferenceLevelValue_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ChangingSelection)
                {
                    return;
                }
                string levelToBeUsed = ControlReferenceLevelValue.SelectedValue.ToString();
                bool isReferenceLevelPlanParallelWithXoY = false;
                LocalTransactionManager.BeginSafeCode();
                isReferenceLevelPlanParallelWithXoY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, levelToBeUsed);
                if (levelToBeUsed == NoReferenceLevel || !isReferenceLevelPlanParallelWithXoY)
                {
                    ControlHeightValue.DoubleValue = 0;
                    ControlHeightValue.IsEnabled = false;
                    ControlHeightValue.Empty();
                }
                else
                {
                    ControlHeightValue.IsEnabled = true;
                    double secondLevelAltitude = 0;
                    if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, levelToBeUsed, out secondLevelAltitude))
                    {
                        // Example in "above" mode at altitude 5.8: a base at 3.0 gives a height of
                        // 2.8, while a base at 7.0 gives a height of 0 and an altitude of 7.0.
                        if (CreateAbove)
                        {
                            if (secondLevelAltitude > LevelAltitude)
                            {
                                ControlHeightValue.DoubleValue = 0;
                                ControlAltitudeValue.DoubleValue = secondLevelAltitude;
                            }
                            else
                            {
                                ControlHeightValue.DoubleValue = LevelAltitude - secondLevelAltitude;
                            }
                        }
                        else
                        {
                            // Example in "below" mode at altitude 0.2: a top level at 3.0 gives a
                            // height of 2.8, while a top level at -1.0 gives a height of 0 and an
                            // altitude of -1.0.
                            if(secondLevelAltitude < LevelAltitude)
                            {
                                ControlHeightValue.DoubleValue = 0;
                                ControlAltitudeValue.DoubleValue = secondLevelAltitude;
                            }
                            else
                            {
                                ControlHeightValue.DoubleValue = secondLevelAltitude - LevelAltitude;
                            }
                        }
                    }
                }
                // Commits the result and remembers the reference level and height for the current
                // direction.
                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlAltitudeValue.DoubleValue;
                if (CreateAbove)
                {
                    PreviousLvlAboveBaseLevel = ControlReferenceLevelValue.SelectedItem as string;
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                }
                else
                {
                    PreviousLvlBelowBaseLevel = ControlReferenceLevelValue.SelectedItem as string;
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;
                }
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Recomputes the altitude from the height: reference plus height above, reference minus
        /// height below. With a reference at 3.0 and a height of 2.5, that is 5.5 or 0.5. It
        /// returns while ChangingAltitude is set, so a height written by an altitude handler is not
        /// turned back into an altitude.
        /// </summary>
        private void ControlHeightValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ChangingAltitude || ControlReferenceLevelValue == null || ControlAltitudeValue == null || ControlHeightValue == null)
                {
                    return;
                }
                ChangingHeight = true;
                LocalTransactionManager.BeginSafeCode();
                if (ControlHeightValue.DoubleValue >= 0)
                {
                    double secondLevelAltitude = 0;
                    string levelToBeUsed = ControlReferenceLevelValue.SelectedValue.ToString();
                    if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, levelToBeUsed, out secondLevelAltitude))
                    {
                        if (CreateAbove)
                        {
                            ControlAltitudeValue.DoubleValue = secondLevelAltitude + ControlHeightValue.DoubleValue;
                        }
                        else
                        {
                            ControlAltitudeValue.DoubleValue = secondLevelAltitude - ControlHeightValue.DoubleValue;
                        }
                    }
                }
                else
                {
                    // A negative height is rejected by writing back the last committed height.
                    ControlHeightValue.DoubleValue = CurrentHeight;
                }
                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlAltitudeValue.DoubleValue;
                if (CreateAbove)
                {
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                }
                else
                {
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;
                }
                LocalTransactionManager.EndSafeCode();

                ChangingHeight = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            // e is null when this runs through UseDefaults, which calls the radio handler with
            // null arguments.
            if(e != null)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Recomputes the height from a typed altitude and rejects altitudes on the wrong side of
        /// the reference by restoring CurrentAltitude. It returns while ChangingHeight is set, for
        /// the same reason as the height handler.
        /// </summary>
        private void ControlAltitudeValue_ValueChanged(object sender, RoutedEventArgs e)
        {
            try
            {
                if (ChangingHeight || ControlReferenceLevelValue == null || ControlAltitudeValue == null || ControlHeightValue == null)
                {
                    return;
                }
                ChangingAltitude = true;
                LocalTransactionManager.BeginSafeCode();
                double secondLevelAltitude = 0;
                string levelToBeUsed = ControlReferenceLevelValue.SelectedValue.ToString();
                if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, levelToBeUsed, out secondLevelAltitude))
                {
                    // Example above a base at 3.0: an altitude of 6.5 gives a height of 3.5, an
                    // altitude of 3.0 gives a height of 0, and 2.0 is reverted.
                    if(CreateAbove)
                    {
                        if (secondLevelAltitude > ControlAltitudeValue.DoubleValue)
                        {
                            ControlAltitudeValue.DoubleValue = CurrentAltitude;
                        }
                        else
                        {
                            ControlHeightValue.DoubleValue = ControlAltitudeValue.DoubleValue - secondLevelAltitude;
                        }
                    }
                    else
                    {
                        // Example below a top level at 3.0: an altitude of 1.0 gives a height of
                        // 2.0, while 3.0 or anything higher is reverted.
                        if (secondLevelAltitude > ControlAltitudeValue.DoubleValue)
                        {
                            ControlHeightValue.DoubleValue = secondLevelAltitude - ControlAltitudeValue.DoubleValue;
                        }
                        else
                        {
                            ControlAltitudeValue.DoubleValue = CurrentAltitude;
                        }
                    }
                }

                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlAltitudeValue.DoubleValue;
                if (CreateAbove)
                {
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                }
                else
                {
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;
                }
                LocalTransactionManager.EndSafeCode();
                ChangingAltitude = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Applies the same altitude-from-height rule as ControlHeightValue_ValueChanged while the
        /// text is being typed. It updates only the per-direction memory, not CurrentHeight or
        /// CurrentAltitude, so a reverted negative entry returns to the last value committed
        /// elsewhere.
        /// </summary>
        private void ControlHeightValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (ChangingAltitude || ControlReferenceLevelValue == null || ControlAltitudeValue == null || ControlHeightValue == null)
                {
                    return;
                }
                ChangingHeight = true;
                LocalTransactionManager.BeginSafeCode();
                if (ControlHeightValue.DoubleValue >= 0)
                {
                    double secondLevelAltitude = 0;
                    string levelToBeUsed = ControlReferenceLevelValue.SelectedValue.ToString();
                    if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, levelToBeUsed, out secondLevelAltitude))
                    {
                        if (CreateAbove)
                        {
                            ControlAltitudeValue.DoubleValue = secondLevelAltitude + ControlHeightValue.DoubleValue;
                        }
                        else
                        {
                            ControlAltitudeValue.DoubleValue = secondLevelAltitude - ControlHeightValue.DoubleValue;
                        }
                    }
                }
                else
                {
                    ControlHeightValue.DoubleValue = CurrentHeight;
                }
                if (CreateAbove)
                {
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                }
                else
                {
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;
                }
                LocalTransactionManager.EndSafeCode();

                ChangingHeight = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Text-time version of the altitude rule. It updates the height only when the altitude is
        /// on the valid side of the reference and never reverts the box; only
        /// ControlAltitudeValue_ValueChanged reverts. In "above" mode an altitude equal to the
        /// reference is accepted with a height of 0, while in "below" mode the altitude must be
        /// strictly lower.
        /// </summary>
        private void ControlAltitudeValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                if (ChangingHeight || ControlReferenceLevelValue == null || ControlAltitudeValue == null || ControlHeightValue == null)
                {
                    return;
                }
                ChangingAltitude = true;
                LocalTransactionManager.BeginSafeCode();
                double secondLevelAltitude = 0;
                string levelToBeUsed = ControlReferenceLevelValue.SelectedValue.ToString();
                if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, levelToBeUsed, out secondLevelAltitude))
                {
                    if (CreateAbove)
                    {
                        if (secondLevelAltitude <= ControlAltitudeValue.DoubleValue)
                        {
                            ControlHeightValue.DoubleValue = ControlAltitudeValue.DoubleValue - secondLevelAltitude;
                        }
                    }
                    else
                    {
                        if (secondLevelAltitude > ControlAltitudeValue.DoubleValue)
                        {
                            ControlHeightValue.DoubleValue = secondLevelAltitude - ControlAltitudeValue.DoubleValue;
                        }
                    }
                }
                if (CreateAbove)
                {
                    PreviousLvlAboveHeight = ControlHeightValue.DoubleValue;
                }
                else
                {
                    PreviousLvlBelowHeight = ControlHeightValue.DoubleValue;
                }
                LocalTransactionManager.EndSafeCode();
                ChangingAltitude = false;
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        #region WndProc

        /// <summary>
        /// Return the window handle for this window.
        /// </summary>
        public IntPtr Handle
        {
            // Returns IntPtr.Zero until the window's native handle exists, which is why the menu
            // work waits for Loaded.
            get
            {
                return new System.Windows.Interop.WindowInteropHelper(this).Handle;
            }
        }

        #region WinAPIs

        /// <summary>
        /// The Win32 system-command message and menu flag values these calls use. The 1000–1002
        /// values are this form's own command ids and arrive as wParam of WM_SYSCOMMAND.
        /// </summary>
        public const int WM_SYSCOMMAND = 0x0112;
        public const int MF_SEPARATOR = 0x00000800;
        public const int MF_BYPOSITION = 0x00000400;
        public const int MF_STRING = 0x00000000;
        public const int MF_CHECKED = 0x00000008;
        public const int MF_UNCHECKED = 0x00000000;
        public const int _AboveBelowSysMenuID = 1000;
        public const int _HeightSysMenuID = 1001;
        public const int _UseDefaultsSysMenuID = 1002;

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern IntPtr GetSystemMenu(IntPtr hWnd, bool bRevert);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool InsertMenu(IntPtr hMenu, int wPosition, int wFlags, int wIDNewItem, string lpNewItem);

        [System.Runtime.InteropServices.DllImport("user32.dll", CharSet = System.Runtime.InteropServices.CharSet.Auto)]
        private static extern bool ModifyMenu(IntPtr hMnu, int uPosition, int uFlags, int uIDNewItem, string lpNewItem);

        #endregion
        /// <summary>
        /// Adds a separator and three custom items at fixed positions 5 to 8 of the system menu.
        /// The check marks mirror the current Utils hold flags. WndProc later updates items 6 and 7
        /// by position, so these positions must stay aligned with the ModifyMenu calls.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            IntPtr menu = GetSystemMenu(Handle, false);

            //Add a Separator
            InsertMenu(menu, 5, MF_SEPARATOR | MF_BYPOSITION,
                0, string.Empty);
            //Add the Custom menu options
            InsertMenu(menu, 6, MF_BYPOSITION | (Utils.HoldCreateAbove ? MF_CHECKED : MF_UNCHECKED),
                _AboveBelowSysMenuID, "Create above/below");
            InsertMenu(menu, 7, MF_BYPOSITION | (Utils.HoldHeight ? MF_CHECKED : MF_UNCHECKED),
                _HeightSysMenuID, "Height");
            InsertMenu(menu, 8, MF_BYPOSITION,
                _UseDefaultsSysMenuID, "Use defaults");

            // Hook a menu handler
            System.Windows.Interop.HwndSource source = System.Windows.Interop.HwndSource.FromHwnd(Handle);
            source.AddHook(WndProc);
        }

        /// <summary>
        /// Handles the custom system-menu commands. The two hold toggles flip the Utils flags and
        /// refresh their check marks; the flags are read when the next dialog opens and when OK
        /// stores defaults, so the open dialog's values stay as they are. "Use defaults" resets
        /// this dialog at once. Every other message is left unhandled and passes on.
        /// </summary>
        private IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_SYSCOMMAND)
            {
                IntPtr menu = GetSystemMenu(Handle, false);
                switch (wParam.ToInt32())
                {
                    case _AboveBelowSysMenuID:
                        Utils.HoldCreateAbove = !Utils.HoldCreateAbove;
                        ModifyMenu(menu, 6, MF_BYPOSITION | (Utils.HoldCreateAbove ? MF_CHECKED : MF_UNCHECKED), _AboveBelowSysMenuID, "Create above/below");
                        handled = true;
                        break;

                    case _HeightSysMenuID:
                        Utils.HoldHeight = !Utils.HoldHeight;
                        ModifyMenu(menu, 7, MF_BYPOSITION | (Utils.HoldHeight ? MF_CHECKED : MF_UNCHECKED), _HeightSysMenuID, "Height");
                        handled = true;
                        break;

                    case _UseDefaultsSysMenuID:
                        UseDefaults();
                        handled = true;
                        break;
                }
            }
            // The return value is always zero; whether a message was consumed is signalled only
            // through handled.
            return IntPtr.Zero;
        }

        #endregion
    }
}
