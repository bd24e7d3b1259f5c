using System;
using System.Collections.Generic;
using System.Windows.Media;
using GCSNetLib;
using System.Windows.Controls;
using System.Windows;


namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// Interaction logic for FormLevelProperties.xaml
    /// </summary>
    public partial class FormLevelProperties : Window
    {
        #region Members

        /// <summary>
        /// <c> String </c> representing no reference level.
        /// </summary>
        private String NoReferenceLevel;

        /// <summary>
        /// The name of structure that contains the current level.
        /// </summary>
        private string CurrentBSOName;

        /// <summary>
        /// The pefect height of the level.
        /// Using upon safe area calculation.
        /// </summary>
        private Double CurrentHeight;

        /// <summary>
        /// The perfect alitude of the level.
        /// Using upon safe area calculation.
        /// </summary>
        private Double CurrentAltitude;

        /// <summary>
        /// <c> List </c> with existent tree item names.
        /// </summary>
        private System.Collections.Generic.List<String> AllTreeItems;

        /// <summary>
        /// Boolean which prevents changing the altitude and the height concurrently.
        /// </summary>
        private Boolean ChangingAltitude;

        /// <summary>
        /// Boolean which prevents changing the altitude and the height concurrently.
        /// </summary>
        private Boolean ChangingHeight;
        #endregion

        #region Constructors

        public FormLevelProperties(String currentLevelName, double topAltitude, double bottomAltitude, String referenceLevelName, Boolean levelsPanelIsLocked)
        {
            this.CurrentBSOName = ProjectExplorerInquirer.GetActiveStructureName();
            AllTreeItems = ProjectExplorerInquirer.GetAllItems(CurrentBSOName, TreeViewType.kLevel);
            // The level's own name is removed so that keeping it unchanged does not count as a
            // duplicate when the name box is validated.
            AllTreeItems.Remove(currentLevelName);
            
            // InitializeComponent must run before any named control is touched. Setting
            // ControlNameValue.Text below raises ControlNameValue_TextChanged, which reads
            // AllTreeItems, so the list has to be filled first.
            InitializeComponent();
            this.Icon = (ImageSource)Utils.GetImageFromResource("AdvanceSteel", this);
            this.InitializeGUI();

            // NoReferenceLevel is read here because it is needed both as a combo entry and for
            // every later comparison with the selected item.
            this.NoReferenceLevel = Utils.ReadPrompt(Strings.StringNone, "<None>");
            this.ImageLevelProperties.Source = (ImageSource)Utils.GetImageFromResource("LevelPropertiesForm", this);
            // Assigning the name raises ControlNameValue_TextChanged, which sets the initial
            // enabled state of OK.
            this.ControlNameValue.Text = currentLevelName;

            List<String> SubItemNames = new System.Collections.Generic.List<string>();
            BuildingStructureTreeObjectData MainBSOTree = ProjectExplorerInquirer.GetTreeRoot(CurrentBSOName, TreeViewType.kLevel);
            ProjectExplorerInquirer.GetSubItems(MainBSOTree, false, true, ref SubItemNames);

            // GetSubItems may leave the list null, and then only the "none" entry is offered.
            if (SubItemNames != null)
            {
                foreach (String SubItemName in SubItemNames)
                {
                    // The level being edited is skipped so it cannot be chosen as its own base
                    // level.
                    if (SubItemName != currentLevelName)
                    {
                        this.ControlReferenceLevelValue.Items.Add(SubItemName);
                    }
                }
            }
            
            // The "none" entry is always added last, so the combo is never empty and SelectedItem
            // always has a value to fall back on.
            this.ControlReferenceLevelValue.Items.Add(NoReferenceLevel);

            // A null or empty reference name from the caller maps to the "none" entry.
            if (String.IsNullOrEmpty(referenceLevelName))
            {
                this.ControlReferenceLevelValue.SelectedItem = NoReferenceLevel;
            }
            else
            {
                // Setting the selection raises ControlReferenceLevelValue_SelectionChanged, which
                // writes the height and bottom altitude while CurrentAltitude is still 0. The
                // assignments to top altitude, bottom altitude and height further down overwrite
                // those values, so the selection must be set before them.
                ControlReferenceLevelValue.SelectedItem = referenceLevelName;
            }            
            
            this.ControlTopAltitudeValue.DoubleValue = topAltitude;
            // The inquiries up to EndSafeCode run inside one BeginSafeCode/EndSafeCode pair, and
            // each Begin needs its matching End.
            LocalTransactionManager.BeginSafeCode();
            //check if current level main working plane or reference level main working plane are checked out.
            bool arePlanesParallelWithXOY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, currentLevelName);
            bool areReferencePlanesParallelWithXOY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, referenceLevelName);
            bool extraPrecondition = false;
            bool isAstroCheckOut = false;
            GCSNetLib.LevelObject currentLevel = ProjectExplorerInquirer.GetLevelObject(CurrentBSOName, currentLevelName);
            if (currentLevel != null)
            {
                // isAstroCheckOut only becomes true when the level object exists; otherwise the
                // height box stays disabled.
                isAstroCheckOut = ProjectExplorerInquirer.IsItemCheckedOut(CurrentBSOName, currentLevelName, TreeViewItemType.kLevel);
                string mainWorkingPlaneName = currentLevel.MainWorkingPlane.Parent.GetStructureItemName(currentLevel.MainWorkingPlane);
                // A workplane that is only partially checked out counts the same as one that is
                // fully checked out.
                extraPrecondition = ProjectExplorerInquirer.IsItemCheckedOut(CurrentBSOName, mainWorkingPlaneName, TreeViewItemType.kWorkPlane)

                                    || ProjectExplorerInquirer.IsItemPartiallyCheckedOut(CurrentBSOName, mainWorkingPlaneName, TreeViewItemType.kWorkPlane);
            }
            bool areCurrentParallel = extraPrecondition;
            LevelObject parentLevelObj = ProjectExplorerInquirer.GetLevelObject(CurrentBSOName, currentLevelName);
            if (parentLevelObj != null)
            {
                string mainWorkingPlaneName = parentLevelObj.MainWorkingPlane.Parent.GetStructureItemName(parentLevelObj.MainWorkingPlane);
                extraPrecondition = ProjectExplorerInquirer.IsItemCheckedOut(CurrentBSOName, mainWorkingPlaneName, TreeViewItemType.kWorkPlane) ||
                    ProjectExplorerInquirer.IsItemPartiallyCheckedOut(CurrentBSOName, mainWorkingPlaneName, TreeViewItemType.kWorkPlane);
            }
            bool areReferenceCurrentParallel = extraPrecondition;
            LocalTransactionManager.EndSafeCode();

            // The top altitude cannot be edited unless this level's plane is horizontal and its
            // workplane is checked out. Empty clears the shown value so that no stale number
            // appears.
            if (!arePlanesParallelWithXOY || !areCurrentParallel)
            {
                this.ControlTopAltitudeValue.IsEnabled = false;
                this.ControlTopAltitudeValue.Empty();
            }

            // A locked levels panel only disables the field; the value stays visible.
            if (levelsPanelIsLocked)
            {
                this.ControlTopAltitudeValue.IsEnabled = false;
            }
            
            this.ControlBottomAltitudeValue.DoubleValue = bottomAltitude;
            // The bottom altitude is always read-only because it is derived from the base level.
            this.ControlBottomAltitudeValue.IsEnabled = false;

            // With no base level, or a base plane that is not horizontal, the bottom altitude has
            // no meaning and is blanked.
            if (!areReferencePlanesParallelWithXOY || this.ControlReferenceLevelValue.SelectedItem.ToString() == NoReferenceLevel ||
                !areCurrentParallel)
            {
                this.ControlBottomAltitudeValue.Empty();
            }

            // Height is top minus bottom, for example 6000 - 3000 = 3000.
            this.ControlHeightValue.DoubleValue = topAltitude - bottomAltitude;

            // Height depends on both planes, so it is disabled if either plane is not horizontal
            // or not checked out.
            if (!areReferencePlanesParallelWithXOY || !arePlanesParallelWithXOY || !areCurrentParallel || !areReferenceCurrentParallel)
            {
                this.ControlHeightValue.IsEnabled = false;
                this.ControlHeightValue.Empty();
            }

            if (!isAstroCheckOut)
            {
                this.ControlHeightValue.IsEnabled = false;
            }

            // These fields hold the results returned by LevelHeight and LevelAltitude, and each
            // handler that changes the boxes refreshes them.
            this.CurrentHeight = ControlHeightValue.DoubleValue;
            this.CurrentAltitude = ControlTopAltitudeValue.DoubleValue;

            // The TextChanged handlers are attached only after the initial values are set, so the
            // setup assignments do not trigger recalculation between the two boxes.
            ControlTopAltitudeValue.TextChanged += ControlTopAltitudeValue_TextChanged;
            ControlHeightValue.TextChanged+= ControlHeightValue_TextChanged;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Initializes the labels.
        /// </summary>
        private void InitializeGUI()
        {
             try
            {
                

                this.Title = Utils.GetFormTitle(Utils.ReadPrompt(Strings.StringLevelProperties, "Level properties"));
                this.ControlNameText.Text = Utils.ReadPrompt(Strings.StringName, "Name");
                this.ControlTopAltitudeText.Text = Utils.ReadPrompt(Strings.StringTopAltitude, "1. Top altitude");
                this.ControlBottomAltitudeText.Text = Utils.ReadPrompt(Strings.StringBottomAltitude, "2. Bottom altitude");
                this.ControlHeightText.Text = Utils.ReadPrompt(Strings.StringHeight2, "3. Height");                
                this.ControlReferenceLevelText.Text = Utils.ReadPrompt(Strings.StringBaseLevel2, "4. Base level");

                this.ControlNameText.ToolTip = Utils.ReadPrompt(Strings.StringLevelNameTooltip, "The name of the level");
                this.ControlTopAltitudeText.ToolTip = Utils.ReadPrompt(Strings.StringTopAltitudeTooltip, "The distance from this level main workplane to the WCS origin.");
                this.ControlBottomAltitudeText.ToolTip = Utils.ReadPrompt(Strings.StringBottomAltitudeTooltip, "The distance from the base level main workplane to the WCS origin.");
                this.ControlHeightText.ToolTip = Utils.ReadPrompt(Strings.StringHeightTooltip, "The distance from this level main workplane to the workplane of the Base Level.");
                this.ControlReferenceLevelText.ToolTip = Utils.ReadPrompt(Strings.StringBaseLevelTooltip, "A level used as reference for the current level.");
                
                this.buttonOK.Content = Utils.ReadPrompt(Strings.StringOK, "_OK");
                this.buttonCancel.Content = Utils.ReadPrompt(Strings.StringCancel, "_Cancel");
                this.buttonHelp.Content = Utils.ReadPrompt(Strings.StringHelp, "_Help");
            }
             catch (Exception e)
             {
                 // Prompt lookups that fail go to ExceptionHandler, so the dialog still opens with
                 // whatever labels were set before the failure.
                 ExceptionHandler.Handle(e);
             }
        }

        /// <summary>
        /// Returns the name entered in the level properties form.
        /// </summary>
        public String LevelName
        {
            get
            {
                // The name is trimmed, which matches the trimmed duplicate check in
                // ControlNameValue_TextChanged.
                return this.ControlNameValue.Text.Trim();
            }
        }

        /// <summary>
        /// Returns the height(top altitude - bottom altitude) entered in the level properties form.
        /// </summary>
        public Double LevelHeight
        {
            get
            {
                return CurrentHeight;
            }
        }

        /// <summary>
        /// Returns the top altitude of the level entered in the level properties form.
        /// </summary>
        public Double LevelAltitude
        {
            get
            {
                return CurrentAltitude;
            }
        }

        /// <summary>
        /// Returns the reference level name of the level entered in the level properties form.
        /// </summary>
        public String ReferenceLevel
        {
            get
            {
                // The selected value is compared with the localized "none" text, so a real level
                // with that exact name would also be reported as no reference.
                if (this.NoReferenceLevel == this.ControlReferenceLevelValue.SelectedValue.ToString())
                {
                    // there is no reference level
                    return "";
                }  

                return this.ControlReferenceLevelValue.SelectedValue.ToString();
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Event handler for the ButtonOK.    
        /// </summary>
        /// <param name="sender"> Sender object obtain when the event is raised. </param>
        /// <param name="e"> Information associated with the event. </param>
        private void buttonOK_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                // Setting DialogResult on a modal window already closes it and returns true from
                // ShowDialog.
                this.DialogResult = true;
                this.Close();                
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

            // Marking the event handled stops the routed Click from bubbling to parent elements.
            e.Handled = true;
        }

        /// <summary>
        /// Event handler for the ButtonCancel.
        /// </summary>
        /// <param name="sender"> Sender object obtain when the event is raised. </param>
        /// <param name="e"> Information associated with the event. </param>
        private void buttonCancel_Click(object sender, System.Windows.RoutedEventArgs e)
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
        /// Event handler for the buttonHelp.
        /// </summary>
        /// <param name="sender"> Sender object obtain when the event is raised. </param>
        /// <param name="e"> Information associated with the event. </param>
        private void buttonHelp_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                DotNetRoots.AstHelp.showHelp(null, "AstM11CommCreateProjectExplorer"); 
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }

            e.Handled = true;
        }


        /// <summary>
        /// Event handler for the ControlNameValue_TextChanged.
        /// </summary>
        /// <param name="sender"> Sender object obtain when the event is raised. </param>
        /// <param name="e"> Information associated with the event. </param>
        private void ControlNameValue_TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            try
            {
                // The XAML-wired handler can fire while InitializeComponent is still assigning the
                // named controls, so either control may be null here.
                if (ControlReferenceLevelValue != null && ControlNameValue != null)
                {

                    if (!String.IsNullOrEmpty(ControlNameValue.Text))
                    {
                        String LevelName = ControlNameValue.Text.Trim();
                        // A name made only of spaces trims to empty and disables OK. The duplicate
                        // check is exact and case-sensitive against the other level names.
                        if (!String.IsNullOrEmpty(LevelName) && !AllTreeItems.Contains(LevelName))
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
        /// Event handler for the ControlReferenceLevelValue_SelectionChanged.
        /// </summary>
        /// <param name="sender"> Sender object obtain when the event is raised. </param>
        /// <param name="e"> Information associated with the event. </param>
        private void ControlReferenceLevelValue_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            try
            {
                // SelectedValue is assumed non-null because the combo always contains at least the
                // "none" entry.
                String sReferenceLevelName = this.ControlReferenceLevelValue.SelectedValue.ToString();
                Boolean IsParallelXoY = false;

                LocalTransactionManager.BeginSafeCode();
                IsParallelXoY = ProjectExplorerInquirer.IsLevelPlaneParallelWithXoY(CurrentBSOName, sReferenceLevelName);

                // With no base level, or a base plane that is not horizontal, height and bottom
                // altitude are both forced to 0 and locked.
                if (sReferenceLevelName == NoReferenceLevel || !IsParallelXoY)
                {
                    this.ControlHeightValue.DoubleValue = 0;
                    this.ControlHeightValue.IsEnabled = false;
                    this.ControlBottomAltitudeValue.DoubleValue = 0;
                    this.ControlBottomAltitudeValue.IsEnabled = false;
                }
                else
                {
                    // Height becomes editable whenever a horizontal base level is chosen,
                    // regardless of the check-out state tested in the constructor.
                    this.ControlHeightValue.IsEnabled = true;
                    double altitude = 0.0;

                    if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, sReferenceLevelName, out altitude))
                    {
                        // For example, a top of 6000 over a base at 3000 gives a height of 3000.
                        this.ControlHeightValue.DoubleValue = CurrentAltitude - altitude;
                        this.ControlBottomAltitudeValue.DoubleValue = altitude;
                        this.ControlBottomAltitudeValue.IsEnabled = false;
                    }
                    else
                    {
                        // If the base altitude cannot be read, the height keeps its previous value
                        // and only the bottom altitude is reset.
                        this.ControlBottomAltitudeValue.DoubleValue = 0;
                        this.ControlBottomAltitudeValue.IsEnabled = false;
                    }
                }
                // The returned values are taken from the boxes after this update, so the caller
                // sees what is displayed.
                CurrentHeight = ControlHeightValue.DoubleValue;
                CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
                LocalTransactionManager.EndSafeCode();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Event handler for the altitude textbox which is raised automatically
        /// when the level's height value is changed.
        /// </summary>
        /// <param name="sender"> Sender object obtain when the event is raised. </param>
        /// <param name="e"> Information associated with the event. </param>
        private void ControlHeightValue_ValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {

                ControlHeightValue_Changed();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        /// <summary>
        /// Event handler for the height textbox which is raised automatically
        /// when the level's top altitude value is changed.
        /// </summary>
        /// <param name="sender"> Sender object obtain when the event is raised. </param>
        /// <param name="e"> Information associated with the event. </param>
        private void ControlTopAltitudeValue_ValueChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            try
            {
                ControlTopAltitudeValue_Changed();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }


        #endregion

        /// <summary>
        /// Event handler for modification of the height 
        /// </summary>
        private void ControlHeightValue_Changed()
        {
            // If alititude textbox is changing
            if (ChangingAltitude || ControlReferenceLevelValue == null || ControlTopAltitudeValue == null || ControlHeightValue == null)
            {
                // ChangingAltitude is set while ControlTopAltitudeValue_Changed writes the height
                // box. Returning here stops the height update from writing the altitude back and
                // looping.
                return;
            }

            // change height textbox
            ChangingHeight = true;
            LocalTransactionManager.BeginSafeCode();
            double refLevAltitude = 0;

            String sReferenceLevelName = this.ControlReferenceLevelValue.SelectedValue.ToString();
            if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, sReferenceLevelName, out refLevAltitude))
            {
                // For example, a base at 3000 with a height of 2500 gives a top altitude of 5500.
                ControlTopAltitudeValue.DoubleValue = refLevAltitude + ControlHeightValue.DoubleValue;
            }
            CurrentHeight = ControlHeightValue.DoubleValue;
            CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
            LocalTransactionManager.EndSafeCode();
            ChangingHeight = false;
        }

        /// <summary>
        /// Event handler for modification of the top altitude 
        /// </summary>
        private void ControlTopAltitudeValue_Changed()
        {
            // If height textbox is changing
            if (ChangingHeight || ControlReferenceLevelValue == null || ControlTopAltitudeValue == null || ControlHeightValue == null)
            {
                // This is the counterpart of the guard in ControlHeightValue_Changed, and it
                // prevents the altitude and height boxes from updating each other in a loop.
                return;
            }
            ChangingAltitude = true;

            double refLevAltitude = 0;

            String sReferenceLevelName = this.ControlReferenceLevelValue.SelectedValue.ToString();
            if (ProjectExplorerInquirer.GetLevelAltitude(CurrentBSOName, sReferenceLevelName, out refLevAltitude))
            {
                // For example, a top of 5500 over a base at 3000 gives a height of 2500.
                ControlHeightValue.DoubleValue = ControlTopAltitudeValue.DoubleValue - refLevAltitude;
            }
            CurrentHeight = ControlHeightValue.DoubleValue;
            CurrentAltitude = ControlTopAltitudeValue.DoubleValue;
            ChangingAltitude = false;
        }

        /// <summary>
        /// This handler is attached in the constructor rather than in XAML, so it only runs after
        /// the initial values are in place.
        /// </summary>
        private void ControlHeightValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                ControlHeightValue_Changed();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }

        private void ControlTopAltitudeValue_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {

                ControlTopAltitudeValue_Changed();
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
            e.Handled = true;
        }
    }
}
