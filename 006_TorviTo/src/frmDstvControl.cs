/*
 * Edits a DSTV export template in a user control that shows one of three group boxes: general
 * template settings, a list of child nodes, or a grid of tag values for one template part. The
 * host sets DstvTemplate and CurrentNode, and either setter calls setDefaultValues. That method
 * picks the display from the node's tree depth and fills the visible controls, with change
 * notifications suppressed while it does so. After that, each edit handler writes the control
 * value straight into the template and raises TemplateWasChanged unless the control is read-only.
 * The grid relies on a static token list loaded through BomDbAccess in readTokens. Each value is
 * matched to a token run name by kernel substring, and its example is built by replacing kernels
 * with example text.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DotNetRoots.DBDefinitionNames;
using DotNetRoots.DatabaseAccess;
using DotNetRoots.Utilities;

namespace TorviTo
{
	/// <summary>
	/// form to edit the Dstv settings and the dstv string
	/// </summary>
	public class frmDstvControl : System.Windows.Forms.UserControl
	{
		#region Fields (2) 

        /// <summary>
        /// Token list shared by every instance of the control and filled by readTokens. Entries
        /// fall into four groups (header, beam, plate, bolt), and the grid lookups only consider
        /// entries whose group matches getTokenEquivalentCurrentNodeTag.
        /// </summary>
        private static ArrayList DstvTokens = new ArrayList();
		/// <summary>
		/// One selectable token: the group it serves, the run name shown in the grid's combo
		/// column, the kernel text that stands for it inside a tag value, and the example text that
		/// replaces that kernel in the example column.
		/// </summary>
		private struct TokenData
		{
			public eDstvTemplatePart eTemplPart;
			public string sRunName;
			public string sKernel;
			public string sExample;
		}

		#endregion Fields 

		// Fields
		private BomDstvTemplate m_DstvTemplate;
		/// <summary>
		/// Which of the three group boxes is shown; setDefaultValues sets it from the current tree
		/// node's depth.
		/// </summary>
		private eDstvDisplayContent m_CurrentDisplay;
		private bool m_bTemplateWasChanged;
		/// <summary>
		/// True only while setDefaultValues fills the controls. The TextChanged and CheckedChanged
		/// handlers triggered by those assignments still update the template, but they report no
		/// change to the host.
		/// </summary>
		private bool m_bSuspendFireTemplateChangedEvent;
		private eReportLocation m_CurrentDsn;
        /// <summary>
        /// The tree node being edited. Its Level chooses the display, and its Tag, cast to
        /// eDstvTemplatePart, selects which tags of the template the grid shows.
        /// </summary>
        private TreeNode m_CurrentTreeNode;
		private bool m_bIsReadOnly;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.Label lblUseExplodedBoltAssemblies;
		private System.Windows.Forms.ComboBox cbUseExplodedBoltAssemblies;
		private System.Windows.Forms.GroupBox gbDstvTemplateSettings;
		private System.Windows.Forms.GroupBox gbMainSettings;
		private System.Windows.Forms.TextBox tbZPart;
		private System.Windows.Forms.TextBox tbExtension;
		private System.Windows.Forms.TextBox tbSeparator;
		private System.Windows.Forms.CheckBox chkAddSpaces;
		private System.Windows.Forms.Label lblZPart;
		private System.Windows.Forms.Label lblExtension;
		private System.Windows.Forms.Label lblSeparator;
		private System.Windows.Forms.GroupBox gbDstvTemplateChildList;
        private System.Windows.Forms.GroupBox gbDstvTemplatePart;
        private System.Windows.Forms.ListView listTemplates;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private System.Windows.Forms.DataGridViewComboBoxColumn Column2;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column3;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column4;
        private TextBox tbAssembliesRangeMax;
        private TextBox tbAssembliesRangeMin;
        private Label lblAssembliesRangeMax;
        private Label lblAssembliesRangeMin;
        private CheckBox chkUseAllItems;

		// Properties
		/// <summary>
		/// Property to get or set the Dstv template
		/// </summary>
		public BomDstvTemplate DstvTemplate
		{
			get 
			{	
				return m_DstvTemplate; 
			}
			set 
			{	
				m_DstvTemplate= value; 
				// The changed flag is reset after refilling, so a new template starts out
				// unchanged whatever edits were made to the previous one.
				setDefaultValues();
				m_bTemplateWasChanged= false;
			}
		}

		/// <summary>
		/// Property to get or set the current display form
		/// </summary>
		public eDstvDisplayContent CurrentDisplay
		{
			get { return m_CurrentDisplay; }
			set 
			{	
				m_CurrentDisplay= value; 
				// Changing the display at once swaps the visible group box and reapplies the
				// read-only state.
				showHideControls();
			}
		}

		/// <summary>
		/// Property to get or set the current location of the dsn database port
		/// </summary>
		public eReportLocation CurrentDsn
		{
			get { return m_CurrentDsn; }
			set { m_CurrentDsn = value; }
		}

		/// <summary>
		/// Property to get or set the current tree node
		/// </summary>
        public TreeNode CurrentNode
		{
			get
			{ 
				return m_CurrentTreeNode; 
			}
			set
			{
				m_CurrentTreeNode = value; 
				// Assigning a node repopulates the control, but nothing happens until DstvTemplate
				// is also set, because setDefaultValues returns early while either one is null.
				setDefaultValues();
			}
		}

		/// <summary>
		/// Property to get or set the read only state
		/// </summary>
		public bool IsReadOnly
		{
			get { return m_bIsReadOnly; }
			// The setter only stores the flag. It takes effect at the next showHideControls call,
			// which runs when CurrentDisplay is set, so set it before DstvTemplate or CurrentNode.
			set{ m_bIsReadOnly = value; }
		}

		#region Temlate-Change-Event-Handling

		/// <summary>
		/// Event to inform the parent control that the template content was changed
		/// </summary>
		public event DstvTemplateChangedEventHandler TemplateWasChanged;
		/// <summary>
		/// Event that raises the template was changed event.
		/// If IsReadOnly = true, then the event is suppressed
		/// </summary>
		/// <param name="e">An empty event argument</param>
		protected virtual void OnTemplateWasChanged(EventArgs e) 
		{
			// In read-only mode the notification is dropped entirely, and the changed flag keeps
			// its previous value.
			if(IsReadOnly)
				return;

			// suppress event if the parent form is initialized 
			if(m_bSuspendFireTemplateChangedEvent)
				return;

			// The flag is set only when a notification actually goes out, that is, for a user edit
			// on an editable control.
			m_bTemplateWasChanged = true;
			// Fire the event
			if (TemplateWasChanged != null) 
				TemplateWasChanged(this, e);
		}
		#endregion Template-Change-Event-Handling
		
		/// <summary>
		/// Constructor of frmDstvControl class.	
		/// </summary>
		public frmDstvControl()
		{
			// draw GUI
			InitializeComponent();
		}
		/// <summary>
		/// Localization of the GUI
		/// </summary>
		private void LocalizeGui()
		{
			// GroupBox
			this.gbDstvTemplateSettings.Text = AstCrtlDb.Instance.readGUI_PRP(27170);
			this.gbMainSettings.Text = AstCrtlDb.Instance.readGUI_PRP(27171);
			// The two lower group boxes get no caption; every other caption here is replaced with
			// text read through readGUI_PRP.
			this.gbDstvTemplateChildList.Text = "";
			this.gbDstvTemplatePart.Text = "";

			// Label
			this.lblSeparator.Text = AstCrtlDb.Instance.readGUI_PRP(27172);
			this.lblExtension.Text = AstCrtlDb.Instance.readGUI_PRP(27173);
			this.lblZPart.Text = AstCrtlDb.Instance.readGUI_PRP(27174);
			this.lblUseExplodedBoltAssemblies.Text = AstCrtlDb.Instance.readGUI_PRP(27176);

			// Check-Button
			this.chkAddSpaces.Text = AstCrtlDb.Instance.readGUI_PRP(27175);
            this.chkUseAllItems.Text = AstCrtlDb.Instance.readGUI_PRP(27183);
            this.lblAssembliesRangeMin.Text = AstCrtlDb.Instance.readGUI_PRP(27184);
            this.lblAssembliesRangeMax.Text = AstCrtlDb.Instance.readGUI_PRP(27185);

			// ComboBox
			this.cbUseExplodedBoltAssemblies.Items.Clear();
			// The list is cleared and refilled with exactly three entries. Their positions are the
			// integer stored in UseExplodedBoltAssemblies, so reordering them changes which entry
			// a stored index selects.
			this.cbUseExplodedBoltAssemblies.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27177));
			this.cbUseExplodedBoltAssemblies.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27179));
			this.cbUseExplodedBoltAssemblies.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27178));

            // List-Boxen anpassen
            this.listTemplates.Columns[0].Text = AstCrtlDb.Instance.readGUI_PRP(27130);
            // The only column is sized to the list width minus five pixels, for example 489 for a
            // width of 494.
            this.listTemplates.Columns[0].Width = listTemplates.Width - 5;
            
            // The grid columns by index are 0 tag run name, 1 token combo, 2 value text and 3
            // example. The handlers below rely on these positions.
            this.dataGrid.Columns[0].HeaderText = AstCrtlDb.Instance.readGUI_PRP(27130);
            this.dataGrid.Columns[1].HeaderText = AstCrtlDb.Instance.readGUI_PRP(27180);
            this.dataGrid.Columns[2].HeaderText = AstCrtlDb.Instance.readGUI_PRP(27181);
            this.dataGrid.Columns[3].HeaderText = AstCrtlDb.Instance.readGUI_PRP(27182);

			// Fills the shared token list read by fillCombo_ValueSettings, findComboCellText and
			// getExampleFromValue.
			readTokens();
		}

		/// <summary>
		/// Set the displayed controls
		/// </summary>
		private void showHideControls()
		{
			// Only the group box matching CurrentDisplay is visible; a value outside the three
			// members hides all three.
			gbDstvTemplateSettings.Visible = CurrentDisplay == eDstvDisplayContent.kDstvTemplateSettings;
			gbDstvTemplateChildList.Visible = CurrentDisplay == eDstvDisplayContent.kDstvTemplateChildList;
			gbDstvTemplatePart.Visible = CurrentDisplay == eDstvDisplayContent.kDstvTemplatePart;
            
			// The child list stays enabled in read-only mode, so its entries can still be
			// double-clicked to navigate.
			gbDstvTemplateSettings.Enabled = !IsReadOnly;
			gbDstvTemplatePart.Enabled = !IsReadOnly;

			// The grid's default text colour is only ever set to gray here, never back.
			// setDstvTemplatePart sets per-row colours only when the control is editable.
			if(IsReadOnly)
				dataGrid.DefaultCellStyle.ForeColor=System.Drawing.Color.Gray;
		}

		/// <summary>
		/// Set the default values of the subcontrol which is visible
		/// </summary>
		private void setDefaultValues()
		{
			// Both a template and a node are required. The property setters call this in either
			// order, so whichever assignment comes second does the filling.
			if(DstvTemplate == null || CurrentNode == null)
				return;

			// suppress event
			m_bSuspendFireTemplateChangedEvent=true;

			// The display comes from tree depth: a node at Level 3 gives enum value 0, Level 4
			// gives 1 and Level 5 gives 2. Assigning CurrentDisplay also runs showHideControls.
			CurrentDisplay = (eDstvDisplayContent)(CurrentNode.Level-3);

			// A depth that maps to none of the three members fills nothing.
			switch(CurrentDisplay)
			{
					// set the parameter of the dstv template
				case eDstvDisplayContent.kDstvTemplateSettings:
					setDstvTemplateSettings();
					break;

					// set the child list of the dstv template
				case eDstvDisplayContent.kDstvTemplateChildList:
					setDstvTemplateChildList();
					break;

					// set the settings of the dstv template
				case eDstvDisplayContent.kDstvTemplatePart:
					setDstvTemplatePart();
					break;
			}

			// activate event
			m_bSuspendFireTemplateChangedEvent=false;
		}
    
		// EVENTS 
        #region Events 

        /// <summary>
        /// This function is called, when a list item is double clicked
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">an empty event args</param>
        private void listTemplates_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // The item's Tag holds the TreeNode stored by setDstvTemplateChildList.
            if(sender!=null && listTemplates.SelectedItems.Count>0 && listTemplates.SelectedItems[0]!=null)
            {
                // Assigning CurrentNode repopulates this control for the child, and selecting the
                // same node in its TreeView keeps the tree in step.
                CurrentNode = (TreeNode)(listTemplates.SelectedItems[0].Tag);
                CurrentNode.TreeView.SelectedNode = CurrentNode;
            }
        }

        /// <summary>
        /// Load all subcontrols
        /// </summary>
        private void frmDstvControl_Load(object sender, System.EventArgs e)
        {
            // draw gui
            LocalizeGui();
            // set the visibilities of the subcontrols and get settings
            showHideControls();

        }

        /// <summary>
        /// Change the scope of the dstv export
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">an empty event argument</param>
        private void chkUseAllItems_CheckedChanged(object sender, System.EventArgs e)
        {

            // "All" and "Range" are the only values written here; setDstvTemplateSettings treats
            // anything other than "All" as unchecked.
            if (DstvTemplate == null)
                return;

            // set the template
            if (chkUseAllItems.Checked)
                DstvTemplate.Range = "All";
            else
                DstvTemplate.Range = "Range";

            // indicate that a template was changed
            OnTemplateWasChanged(EventArgs.Empty);
            
            // The min and max boxes are usable only while the export is limited to a range.
            if(chkUseAllItems.Checked)
            {
                this.lblAssembliesRangeMin.Enabled=false;
                this.lblAssembliesRangeMax.Enabled=false;
                this.tbAssembliesRangeMin.Enabled = false;
                this.tbAssembliesRangeMax.Enabled = false;
            }
            else
            {
                this.lblAssembliesRangeMin.Enabled=true;
                this.lblAssembliesRangeMax.Enabled=true;
                this.tbAssembliesRangeMin.Enabled = true;
                this.tbAssembliesRangeMax.Enabled = true;
            }
        }

        /// <summary>
        /// Range of the assemblies must be set
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">an empty event argument</param>
        private void tbAssembliesRangeMin_TextChanged(object sender, System.EventArgs e)
        {
            if(this.DstvTemplate==null)
                return;

            // TryParse rejects empty or non-numeric text such as "" or "12a", leaving Min
            // unchanged and raising no change event. "-5" parses and is stored as it is.
            long dTempVal=0;

            // read value
            if (long.TryParse(this.tbAssembliesRangeMin.Text, out dTempVal))
            {
                this.DstvTemplate.Min = dTempVal;
                // indicate that a template was changed
                OnTemplateWasChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Range of the assemblies must be set
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">an empty event argument</param>
        private void tbAssembliesRangeMax_TextChanged(object sender, System.EventArgs e)
        {
            if (this.DstvTemplate == null)
                return;

            // Same rule as for the minimum: only text that parses as a long reaches Max.
            long dTempVal = 0;

            // read value
            if (long.TryParse(this.tbAssembliesRangeMax.Text, out dTempVal))
            {
                this.DstvTemplate.Max = dTempVal;
                // indicate that a template was changed
                OnTemplateWasChanged(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Change the Dstv template settings
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">an empty event argument</param>
        private void cbUseExplodedBoltAssemblies_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The stored value is the item index, 0 to 2, or -1 when nothing is selected.
			if(DstvTemplate == null)
				return;

			// set the template
			DstvTemplate.UseExplodedBoltAssemblies= cbUseExplodedBoltAssemblies.SelectedIndex;

			// indicate that a template was changed
			OnTemplateWasChanged(EventArgs.Empty);

		}


		/// <summary>
		/// Each keystroke writes the whole text into the template and reports a change; empty text
		/// is stored as an empty separator.
		/// </summary>
		private void tbSeparator_TextChanged(object sender, System.EventArgs e)
		{
            if (DstvTemplate == null)
            {
                return;
            }

			// set the template
			DstvTemplate.Separator = tbSeparator.Text;

			// indicate that a template was changed
			OnTemplateWasChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Same pattern as tbSeparator_TextChanged, writing to Extension.
		/// </summary>
		private void tbExtension_TextChanged(object sender, System.EventArgs e)
		{
            if (DstvTemplate == null)
            {
                return;
            }

			// set the template
			DstvTemplate.Extension = tbExtension.Text;

			// indicate that a template was changed
			OnTemplateWasChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Same pattern as tbSeparator_TextChanged, writing to ZPart.
		/// </summary>
		private void tbZPart_TextChanged(object sender, System.EventArgs e)
		{
			if(DstvTemplate == null)
				return;

			// set the template
			DstvTemplate.ZPart = tbZPart.Text;

			// indicate that a template was changed
			OnTemplateWasChanged(EventArgs.Empty);
		}

		/// <summary>
		/// Stores the check state in PutSpaceForEmptyValues and reports a change.
		/// </summary>
		private void chkAddSpaces_CheckedChanged(object sender, System.EventArgs e)
		{
			if(DstvTemplate == null)
				return;

			// set the template
			DstvTemplate.PutSpaceForEmptyValues = chkAddSpaces.Checked;

			// indicate that a template was changed
			OnTemplateWasChanged(EventArgs.Empty);
		}

        /// <summary>
        /// Set the edit control, if a dropdown event was done 
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">an empty event argument</param>
        private void dataGrid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only the combo column produces a ComboBox editing control; text cells give a TextBox
            // and are handled in dataGrid_CellEndEdit.
            ComboBox comboBox =e.Control as ComboBox;

            // if a combo box, then it needs a selection-change-commited event
            if (comboBox != null) 
            {
                // The grid reuses its editing control between edits. Removing the handler before
                // adding it keeps exactly one subscription instead of one more per edit.
                comboBox.SelectionChangeCommitted -= new EventHandler(ComboBox_SelectionChangeCommitted);
                comboBox.SelectionChangeCommitted += new EventHandler(ComboBox_SelectionChangeCommitted);
            }
        }

        /// <summary>
        /// changes the values in dependency of the content of the given combox
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">an empty event argument</param>
        private void ComboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The event comes from the editing control, so the grid's current cell is what
            // identifies the row and column being changed.
            if(dataGrid.CurrentCell==null)
                return;

            Int32 iColumnIndex = dataGrid.CurrentCell.ColumnIndex;
            if(iColumnIndex!=1)	// Column with the combo box in it...
                return;

            if(((ComboBox)sender).SelectedItem==null)
                return;  // The SelectedItem is null or does not exist.

            // get the control that the Dstv values can be compared and changed in anyway
            eDstvTemplatePart eDstvPart= getTokenEquivalentCurrentNodeTag();
            // The selected run name decides the value: the fixed first combo item clears it, and
            // any other item is looked up in the token list.
            string strRunname = ((ComboBox)sender).SelectedItem.ToString();

            // Value and example are blanked first. The fixed item therefore leaves an empty value,
            // and so does a run name with no matching token entry.
            dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[2].Value="";
            dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[3].Value="";

            // don't set a new example
            if(String.Compare(strRunname, AstCrtlDb.Instance.readGUI_PRP(27139), false) == 0)
            {
                // indicate that a template was changed
                OnTemplateWasChanged(EventArgs.Empty);

                // Finds the tag whose run name equals column 0 and stores the now empty value text
                // on it.
                DstvTag[]pDstvTags = DstvTemplate.getDstvTagAt((eDstvTemplatePart)CurrentNode.Tag);

                foreach(DstvTag pTag in pDstvTags)
                {
                    if(pTag.RunName==dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[0].Value.ToString())
                    {
                        pTag.Value=dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[2].Value.ToString();
                        break;
                    }
                }
            }
            else
            {
                // find the value field and the example
                for(int i=0; i < DstvTokens.Count; i++)
                {
                    TokenData pToken = (TokenData) DstvTokens[i];

                    // The first token of the node's group with the chosen run name wins; its
                    // kernel becomes the value and its example fills column 3, and the search
                    // stops there.
                    if(pToken.eTemplPart == eDstvPart && pToken.sRunName == strRunname)
                    {
                        dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[2].Value = pToken.sKernel;
                        dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[3].Value = pToken.sExample;

                        // indicate that a template was changed
                        OnTemplateWasChanged(EventArgs.Empty);

                        // The tag list is read with the node's own tag, not its token group, so
                        // the lookup covers the tags of this exact part.
                        DstvTag[]pDstvTags = DstvTemplate.getDstvTagAt((eDstvTemplatePart)CurrentNode.Tag);

                        // With no tags, the grid shows the new value but nothing is stored on the
                        // template.
                        if(pDstvTags.Length<=0)
                            return;

                        foreach(DstvTag pTag in pDstvTags)
                        {
                            if(pTag.RunName==dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[0].Value.ToString())
                            {
                                pTag.Value=dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[2].Value.ToString();
                                break;
                            }
                        }
                        break;
                    }
                }
            }
        }

        
        /// <summary>
        /// changes the values in dependency of the content of the given textbox
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">an empty event argument</param>
        private void dataGrid_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if(dataGrid.CurrentCell==null)
                return;

            int columnIndex = dataGrid.CurrentCell.ColumnIndex;
            
            // runname and example textbox can be disabled
            if(columnIndex!=2)
                return;

            string strExample="";
            string strVal = ""; 

            // A cleared cell has a null value, which is stored as an empty string with an empty
            // example.
            if(dataGrid.CurrentCell.Value!=null)
            {
                strVal= dataGrid.CurrentCell.Value.ToString();
				strExample = getExampleFromValue(strVal);
            }
		

            // The example and the combo column are recomputed from the typed value. A value
            // containing a kernel of the group shows that token's run name; text containing no
            // kernel shows the fixed first item.
            dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[3].Value=strExample;
            dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[1].Value=findComboCellText(strVal);
			
            // indicate that a template was changed
            OnTemplateWasChanged(EventArgs.Empty);
		
            // The matching tag receives the typed text, not the combo choice.
            DstvTag[]pDstvTags = DstvTemplate.getDstvTagAt((eDstvTemplatePart)CurrentNode.Tag);

            if(pDstvTags.Length<=0)
                return;

            foreach(DstvTag pTag in pDstvTags)
            {
                if(pTag.RunName==dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells[0].Value.ToString())
                {
                    pTag.Value=strVal;
                    break;
                }
            }
        }

        #endregion Events 
        #region Methods 

        /// <summary>
		/// read the token of the text and help file for the combo box
		/// </summary>
		private static void readTokens()
		{
			// Detail tokens are read only while the shared list is empty, and both token
			// collections on BomDbAccess are loaded at that point.
			if(DstvTokens.Count == 0)
			{
				BomDbAccess.LoadTokens(eTokenType.kTxtDetail,ref BomDbAccess.m_TokensCollection);
				BomDbAccess.LoadTokens(eTokenType.kTxtHeader, ref BomDbAccess.m_HeaderTokensCollection);

				foreach(DataRow dr in BomDbAccess.m_TokensCollection)
				{
                    // A row qualifies only with non-null DStV, Kernel and RunName and with DStV
                    // equal to 1. The casts require DStV to hold an int and the part flags to hold
                    // booleans, otherwise InvalidCastException is thrown.
                    if (dr["DStV"] != System.DBNull.Value && 
                        dr["Kernel"] != System.DBNull.Value && 
                        dr["RunName"] != System.DBNull.Value && 
                        (int)dr["DStV"] == 1)
					{
                        // One row can yield up to three entries, one per part it is flagged for,
                        // each taking that part's example column. A row flagged for beam and bolt
                        // gives two entries with the same run name and kernel but different
                        // examples.
                        if (dr["ExampleBeam"] != System.DBNull.Value && 
                            dr["Beam"] != System.DBNull.Value &&
                            (bool)dr["Beam"])
						{
							TokenData pBeam;
							pBeam.eTemplPart = eDstvTemplatePart.kDstvTagH_Beam;
							pBeam.sRunName   = (string)dr["RunName"];
							pBeam.sKernel    = (string)dr["Kernel"];
							pBeam.sExample   = (string)dr["ExampleBeam"];

							DstvTokens.Add(pBeam);
						}

                        if (dr["ExamplePlate"] != System.DBNull.Value && 
                            dr["Plate"] != System.DBNull.Value &&
                            (bool)dr["Plate"])
						{
							TokenData pPlate;
							pPlate.eTemplPart = eDstvTemplatePart.kDstvTagH_Plate;
							pPlate.sRunName   = (string)dr["RunName"];
							pPlate.sKernel    = (string)dr["Kernel"];
							pPlate.sExample   = (string)dr["ExamplePlate"];

							DstvTokens.Add(pPlate);
						}

                        if (dr["ExampleBolt"] != System.DBNull.Value && 
                            dr["Bolt"] != System.DBNull.Value &&
                            (bool)dr["Bolt"])
						{
							TokenData pBolt;
							pBolt.eTemplPart = eDstvTemplatePart.kDstvTagA_Bolt;
							pBolt.sRunName   = (string)dr["RunName"];
							pBolt.sKernel    = (string)dr["Kernel"];
							pBolt.sExample   = (string)dr["ExampleBolt"];

							DstvTokens.Add(pBolt);
						}
					}
				}
			}

			// Header rows also need a non-null Example, and each qualifying row goes into the
			// header group.
			foreach(DataRow dr in BomDbAccess.m_HeaderTokensCollection)
			{
                if (dr["DStV"] != System.DBNull.Value && 
                    dr["Kernel"] != System.DBNull.Value && 
                    dr["RunName"] != System.DBNull.Value && 
                    dr["Example"] != System.DBNull.Value && 
                    (int)dr["DStV"] == 1)
				{
					TokenData pHeader;
					pHeader.eTemplPart = eDstvTemplatePart.kDstvTag_Header;
					pHeader.sRunName   = (string)dr["RunName"];
					pHeader.sKernel    = (string)dr["Kernel"];
					pHeader.sExample   = (string)dr["Example"];

					DstvTokens.Add(pHeader);
				}
			}
		}

		/// <summary>
		/// Find the matching token item in the combo box
		/// </summary>
		/// <param name="strValue">the token kernel to find as runname</param>
		private string findComboCellText(string strValue)
		{
            // The fixed first combo item is returned when no kernel of the node's group occurs in
            // the value.
            string strRunname = AstCrtlDb.Instance.readGUI_PRP(27139);
			eDstvTemplatePart eDstvPart= getTokenEquivalentCurrentNodeTag();

			for(int i=0; i < DstvTokens.Count; i++)
			{
				TokenData pToken = (TokenData) DstvTokens[i];
												
				if(pToken.eTemplPart == eDstvPart)
				{
					// Matching is by substring in list order. For value "AB-C" with group kernels
					// "B" then "C", the token with kernel "B" is returned.
					if(strValue.Contains(pToken.sKernel))
					{
						strRunname = pToken.sRunName;
						break;
					}
				}
			}
			return strRunname;
		}

		/// <summary>
		/// fill combobox with values
		/// </summary>
		private void fillCombo_ValueSettings()
		{
            if (DstvTemplate == null || CurrentNode == null)
            {
                return;
            }
			
            // get the control that the Dstv values can be compared and changed in anyway
			eDstvTemplatePart eDstvPart = getTokenEquivalentCurrentNodeTag();

			// fill the combobox with the appropriate sources
			DataGridViewComboBoxColumn dataGridCombo = (DataGridViewComboBoxColumn)dataGrid.Columns[1];

            // Rebuilt for each part shown, so the combo offers the fixed first item followed only
            // by run names of the node's group. findComboCellText returns strings from this same
            // set, which a combo cell needs in order to display its value.
            dataGridCombo.Items.Clear();
			// First item is fixed
            dataGridCombo.Items.Add(AstCrtlDb.Instance.readGUI_PRP(27139));

			for(int i=0; i < DstvTokens.Count; i++)
			{
				if(((TokenData)DstvTokens[i]).eTemplPart == eDstvPart)
					dataGridCombo.Items.Add(((TokenData)DstvTokens[i]).sRunName);
			}
		}

        
        /// <summary>
		/// Get the equivalent tag of the dstv part and the token control
		/// </summary>
		private eDstvTemplatePart getTokenEquivalentCurrentNodeTag()
		{
            eDstvTemplatePart eDstvPart;

            // Collapses every part tag into one of four token groups. The default branch sends any
            // tag not listed, bolt or otherwise, to the bolt group.
            switch ((eDstvTemplatePart)CurrentNode.Tag)
            {
                case eDstvTemplatePart.kDstvTag_Header:
                case eDstvTemplatePart.kDstvTagZ_Header:
                    eDstvPart = eDstvTemplatePart.kDstvTag_Header;
                    break;
                case eDstvTemplatePart.kDstvTagH_Beam:
                case eDstvTemplatePart.kDstvTagW_Beam:
                case eDstvTemplatePart.kDstvTagN_Beam:
                case eDstvTemplatePart.kDstvTagA_Beam:
                    eDstvPart = eDstvTemplatePart.kDstvTagH_Beam;
                    break;

                case eDstvTemplatePart.kDstvTagH_Plate:
                case eDstvTemplatePart.kDstvTagW_Plate:
                case eDstvTemplatePart.kDstvTagA_Plate:
                    eDstvPart = eDstvTemplatePart.kDstvTagH_Plate;
                    break;
                default:
                    eDstvPart = eDstvTemplatePart.kDstvTagA_Bolt;
                    break;
            }

            return eDstvPart;
		}

		/// <summary>
		/// set the values of the dstv template childs list
		/// </summary>
		private void setDstvTemplateChildList()
		{
            if (DstvTemplate == null || CurrentNode == null)
            {
                return;
            }

			// Lists only the direct children of the current node.
			listTemplates.Items.Clear();

			int i=0;
			
			foreach(TreeNode pNode in CurrentNode.Nodes)
			{
				ListViewItem pItem;
				pItem = listTemplates.Items.Add(pNode.Text);
                // The node is kept on the item for listTemplates_MouseDoubleClick.
                pItem.Tag = pNode;
				
				// i is tested before it is incremented, so item 0 is white, item 1 beige, item 2
				// white, and so on.
				if(i++%2==1) 
					pItem.BackColor = System.Drawing.Color.Beige;
				else 
					pItem.BackColor = System.Drawing.Color.White;
			}
		}

		/// <summary>
		/// set the values of the dstv templatestatements
		/// </summary>
		private void setDstvTemplatePart()
		{
            if (DstvTemplate == null || CurrentNode == null)
            {
                return;
            }
			// clear controls
			dataGrid.Rows.Clear();

			//get text values for this case
			DstvTag[]pDstvTags = DstvTemplate.getDstvTagAt((eDstvTemplatePart)CurrentNode.Tag);

			// With no tags the grid stays empty and the combo items are not rebuilt.
			if(pDstvTags.Length<=0)
				return;

            // The combo items must be in place before rows receive their combo cell values.
            fillCombo_ValueSettings();

			int iRow;
			foreach(DstvTag pTag in pDstvTags)
			{
				iRow=dataGrid.Rows.Add();
				dataGrid.Rows[iRow].Cells[0].Value = pTag.RunName;
				// Column 1 shows the run name found from the value's kernels and column 2 the raw
				// value; the example is computed only for non-empty values.
				dataGrid.Rows[iRow].Cells[1].Value = findComboCellText(pTag.Value);
				dataGrid.Rows[iRow].Cells[2].Value = pTag.Value;
				if(!String.IsNullOrEmpty(pTag.Value))
				{
					dataGrid.Rows[iRow].Cells[3].Value = getExampleFromValue(pTag.Value);
				}

                // Non-editable tags give read-only rows. Row colours are applied only when the
                // whole control is editable, since read-only mode already grays the grid.
                dataGrid.Rows[iRow].ReadOnly = !pTag.isEditable;
                if(!IsReadOnly)
                {
				    if(!pTag.isEditable)
					    dataGrid.Rows[iRow].DefaultCellStyle.ForeColor=System.Drawing.Color.Gray;
				    else
					    dataGrid.Rows[iRow].DefaultCellStyle.ForeColor=System.Drawing.Color.Black;
                }
				
				// The name and example columns are gray in every row, as neither can be edited.
				dataGrid.Rows[iRow].Cells[0].Style.ForeColor = System.Drawing.Color.Gray;
				dataGrid.Rows[iRow].Cells[3].Style.ForeColor = System.Drawing.Color.Gray;
			}
		}

		/// <summary>
		/// Find the matching token example item in the List
		/// </summary>
		/// <param name="strValue">the token kernel to find as example</param>
		private string getExampleFromValue(string strValue)
		{
			string strRunExample= strValue;
			eDstvTemplatePart eDstvPart= getTokenEquivalentCurrentNodeTag();
												
			for(int i=0; i < DstvTokens.Count; i++)
			{
				TokenData pToken = (TokenData) DstvTokens[i];
				if(pToken.eTemplPart == eDstvPart)
				{
					// Every kernel of the group is replaced in turn by its example, with a null
					// example counting as empty. With "K1" → "100" and "K2" → "B", the value
					// "K1/K2" becomes "100/B"; text with no kernel is returned unchanged.
					strRunExample=strRunExample.Replace(pToken.sKernel, 
                                                        (pToken.sExample==null 
                                                            ? "" 
                                                            : pToken.sExample));
				}
			}
			return strRunExample;
		}

		/// <summary>
		/// Set the template settings
		/// </summary>
		private void setDstvTemplateSettings()
		{
            if (DstvTemplate == null || CurrentNode == null)
            {
                return;
            }

			// Each assignment fires the matching changed handler, which writes the same value
			// back. The suspend flag set by setDefaultValues keeps these writes from counting as a
			// change.
			tbSeparator.Text = DstvTemplate.Separator;
			tbExtension.Text = DstvTemplate.Extension;
			tbZPart.Text	 = DstvTemplate.ZPart;
			chkAddSpaces.Checked = DstvTemplate.PutSpaceForEmptyValues;

			// The stored index must be between -1 and 2, because ComboBox.SelectedIndex throws
			// ArgumentOutOfRangeException for any other value.
			cbUseExplodedBoltAssemblies.SelectedIndex= DstvTemplate.UseExplodedBoltAssemblies;
            
            // Any Range other than "All" shows as a limited range.
            chkUseAllItems.Checked = (DstvTemplate.Range == "All");
            this.tbAssembliesRangeMin.Text = DstvTemplate.Min.ToString();
            this.tbAssembliesRangeMax.Text = DstvTemplate.Max.ToString();
        }

        #endregion Methods 

		#region Component Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true to release managed resources</param>
		protected override void Dispose(bool disposing)
		{
			// Only the components container is disposed here; base.Dispose disposes the child
			// controls.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support
		/// </summary>
		private void InitializeComponent()
		{
			this.lblUseExplodedBoltAssemblies = new System.Windows.Forms.Label();
			this.cbUseExplodedBoltAssemblies = new System.Windows.Forms.ComboBox();
			this.gbDstvTemplateSettings = new System.Windows.Forms.GroupBox();
			this.gbMainSettings = new System.Windows.Forms.GroupBox();
			this.tbZPart = new System.Windows.Forms.TextBox();
			this.tbExtension = new System.Windows.Forms.TextBox();
			this.tbSeparator = new System.Windows.Forms.TextBox();
			this.chkAddSpaces = new System.Windows.Forms.CheckBox();
			this.lblZPart = new System.Windows.Forms.Label();
			this.lblExtension = new System.Windows.Forms.Label();
			this.lblSeparator = new System.Windows.Forms.Label();
			this.gbDstvTemplateChildList = new System.Windows.Forms.GroupBox();
			this.listTemplates = new System.Windows.Forms.ListView();
			this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
			this.gbDstvTemplatePart = new System.Windows.Forms.GroupBox();
			this.dataGrid = new System.Windows.Forms.DataGridView();
			this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column2 = new System.Windows.Forms.DataGridViewComboBoxColumn();
			this.Column3 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.Column4 = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.chkUseAllItems = new System.Windows.Forms.CheckBox();
			this.lblAssembliesRangeMin = new System.Windows.Forms.Label();
			this.lblAssembliesRangeMax = new System.Windows.Forms.Label();
			this.tbAssembliesRangeMin = new System.Windows.Forms.TextBox();
			this.tbAssembliesRangeMax = new System.Windows.Forms.TextBox();
			this.gbDstvTemplateSettings.SuspendLayout();
			this.gbMainSettings.SuspendLayout();
			this.gbDstvTemplateChildList.SuspendLayout();
			this.gbDstvTemplatePart.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
			this.SuspendLayout();
			// 
			// lblUseExplodedBoltAssemblies
			// 
			this.lblUseExplodedBoltAssemblies.AutoSize = true;
			this.lblUseExplodedBoltAssemblies.Location = new System.Drawing.Point(6, 93);
			this.lblUseExplodedBoltAssemblies.Name = "lblUseExplodedBoltAssemblies";
			this.lblUseExplodedBoltAssemblies.Size = new System.Drawing.Size(146, 13);
			this.lblUseExplodedBoltAssemblies.TabIndex = 0;
			this.lblUseExplodedBoltAssemblies.Text = "Use exploded bolt assemblies";
			// 
			// cbUseExplodedBoltAssemblies
			// 
			this.cbUseExplodedBoltAssemblies.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.cbUseExplodedBoltAssemblies.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbUseExplodedBoltAssemblies.FormattingEnabled = true;
			this.cbUseExplodedBoltAssemblies.Items.AddRange(new object[] {
				"No",
				"Mapping items",
				"Single items"});
			this.cbUseExplodedBoltAssemblies.Location = new System.Drawing.Point(214, 90);
			this.cbUseExplodedBoltAssemblies.Name = "cbUseExplodedBoltAssemblies";
			this.cbUseExplodedBoltAssemblies.Size = new System.Drawing.Size(146, 21);
			this.cbUseExplodedBoltAssemblies.TabIndex = 1;
			this.cbUseExplodedBoltAssemblies.SelectedIndexChanged += new System.EventHandler(this.cbUseExplodedBoltAssemblies_SelectedIndexChanged);
			// 
			// gbDstvTemplateSettings
			// 
			this.gbDstvTemplateSettings.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.gbDstvTemplateSettings.Controls.Add(this.tbAssembliesRangeMax);
			this.gbDstvTemplateSettings.Controls.Add(this.tbAssembliesRangeMin);
			this.gbDstvTemplateSettings.Controls.Add(this.lblAssembliesRangeMax);
			this.gbDstvTemplateSettings.Controls.Add(this.lblAssembliesRangeMin);
			this.gbDstvTemplateSettings.Controls.Add(this.chkUseAllItems);
			this.gbDstvTemplateSettings.Controls.Add(this.gbMainSettings);
			this.gbDstvTemplateSettings.Controls.Add(this.lblUseExplodedBoltAssemblies);
			this.gbDstvTemplateSettings.Controls.Add(this.cbUseExplodedBoltAssemblies);
			this.gbDstvTemplateSettings.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbDstvTemplateSettings.Location = new System.Drawing.Point(0, 0);
			this.gbDstvTemplateSettings.Name = "gbDstvTemplateSettings";
			this.gbDstvTemplateSettings.Size = new System.Drawing.Size(500, 500);
			this.gbDstvTemplateSettings.TabIndex = 2;
			this.gbDstvTemplateSettings.TabStop = false;
			this.gbDstvTemplateSettings.Text = "Dstv Template";
			this.gbDstvTemplateSettings.Visible = false;
			// 
			// gbMainSettings
			// 
			this.gbMainSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.gbMainSettings.Controls.Add(this.tbZPart);
			this.gbMainSettings.Controls.Add(this.tbExtension);
			this.gbMainSettings.Controls.Add(this.tbSeparator);
			this.gbMainSettings.Controls.Add(this.chkAddSpaces);
			this.gbMainSettings.Controls.Add(this.lblZPart);
			this.gbMainSettings.Controls.Add(this.lblExtension);
			this.gbMainSettings.Controls.Add(this.lblSeparator);
			this.gbMainSettings.Location = new System.Drawing.Point(6, 119);
			this.gbMainSettings.Name = "gbMainSettings";
			this.gbMainSettings.Size = new System.Drawing.Size(368, 119);
			this.gbMainSettings.TabIndex = 2;
			this.gbMainSettings.TabStop = false;
			this.gbMainSettings.Text = "Main settings";
			// 
			// tbZPart
			// 
			this.tbZPart.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbZPart.Location = new System.Drawing.Point(208, 68);
			this.tbZPart.Name = "tbZPart";
			this.tbZPart.Size = new System.Drawing.Size(146, 20);
			this.tbZPart.TabIndex = 6;
			this.tbZPart.TextChanged += new System.EventHandler(this.tbZPart_TextChanged);
			// 
			// tbExtension
			// 
			this.tbExtension.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbExtension.Location = new System.Drawing.Point(208, 42);
			this.tbExtension.Name = "tbExtension";
			this.tbExtension.Size = new System.Drawing.Size(146, 20);
			this.tbExtension.TabIndex = 5;
			this.tbExtension.TextChanged += new System.EventHandler(this.tbExtension_TextChanged);
			// 
			// tbSeparator
			// 
			this.tbSeparator.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbSeparator.Location = new System.Drawing.Point(208, 16);
			this.tbSeparator.Name = "tbSeparator";
			this.tbSeparator.Size = new System.Drawing.Size(146, 20);
			this.tbSeparator.TabIndex = 4;
			this.tbSeparator.TextChanged += new System.EventHandler(this.tbSeparator_TextChanged);
			// 
			// chkAddSpaces
			// 
			this.chkAddSpaces.AutoSize = true;
			this.chkAddSpaces.Location = new System.Drawing.Point(9, 96);
			this.chkAddSpaces.Name = "chkAddSpaces";
			this.chkAddSpaces.Size = new System.Drawing.Size(152, 17);
			this.chkAddSpaces.TabIndex = 3;
			this.chkAddSpaces.Text = "Give space at empty value";
			this.chkAddSpaces.UseVisualStyleBackColor = true;
			this.chkAddSpaces.CheckedChanged += new System.EventHandler(this.chkAddSpaces_CheckedChanged);
			// 
			// lblZPart
			// 
			this.lblZPart.AutoSize = true;
			this.lblZPart.Location = new System.Drawing.Point(6, 71);
			this.lblZPart.Name = "lblZPart";
			this.lblZPart.Size = new System.Drawing.Size(78, 13);
			this.lblZPart.TabIndex = 2;
			this.lblZPart.Text = "Name of Z-part";
			// 
			// lblExtension
			// 
			this.lblExtension.AutoSize = true;
			this.lblExtension.Location = new System.Drawing.Point(6, 45);
			this.lblExtension.Name = "lblExtension";
			this.lblExtension.Size = new System.Drawing.Size(53, 13);
			this.lblExtension.TabIndex = 1;
			this.lblExtension.Text = "Extension";
			// 
			// lblSeparator
			// 
			this.lblSeparator.AutoSize = true;
			this.lblSeparator.Location = new System.Drawing.Point(6, 19);
			this.lblSeparator.Name = "lblSeparator";
			this.lblSeparator.Size = new System.Drawing.Size(53, 13);
			this.lblSeparator.TabIndex = 0;
			this.lblSeparator.Text = "Separator";
			// 
			// gbDstvTemplateChildList
			// 
			this.gbDstvTemplateChildList.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.gbDstvTemplateChildList.Controls.Add(this.listTemplates);
			this.gbDstvTemplateChildList.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbDstvTemplateChildList.Location = new System.Drawing.Point(0, 0);
			this.gbDstvTemplateChildList.Name = "gbDstvTemplateChildList";
			this.gbDstvTemplateChildList.Size = new System.Drawing.Size(500, 500);
			this.gbDstvTemplateChildList.TabIndex = 3;
			this.gbDstvTemplateChildList.TabStop = false;
			this.gbDstvTemplateChildList.Text = "Dstv Template list";
			this.gbDstvTemplateChildList.Visible = false;
			// 
			// listTemplates
			// 
			this.listTemplates.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
				this.columnHeader1});
			this.listTemplates.Dock = System.Windows.Forms.DockStyle.Fill;
			this.listTemplates.FullRowSelect = true;
			this.listTemplates.Location = new System.Drawing.Point(3, 16);
			this.listTemplates.Name = "listTemplates";
			this.listTemplates.Size = new System.Drawing.Size(494, 481);
			this.listTemplates.TabIndex = 0;
			this.listTemplates.UseCompatibleStateImageBehavior = false;
			this.listTemplates.View = System.Windows.Forms.View.Details;
			this.listTemplates.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listTemplates_MouseDoubleClick);
			// 
			// columnHeader1
			// 
			this.columnHeader1.Width = 465;
			// 
			// gbDstvTemplatePart
			// 
			this.gbDstvTemplatePart.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.gbDstvTemplatePart.Controls.Add(this.dataGrid);
			this.gbDstvTemplatePart.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gbDstvTemplatePart.Location = new System.Drawing.Point(0, 0);
			this.gbDstvTemplatePart.Name = "gbDstvTemplatePart";
			this.gbDstvTemplatePart.Size = new System.Drawing.Size(500, 500);
			this.gbDstvTemplatePart.TabIndex = 4;
			this.gbDstvTemplatePart.TabStop = false;
			this.gbDstvTemplatePart.Text = "Dstv Template part";
			this.gbDstvTemplatePart.Visible = false;
			// 
			// dataGrid
			// 
			this.dataGrid.AllowUserToAddRows = false;
			this.dataGrid.AllowUserToDeleteRows = false;
			this.dataGrid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.dataGrid.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
				this.Column1,
				this.Column2,
				this.Column3,
				this.Column4});
			this.dataGrid.Location = new System.Drawing.Point(3, 16);
			this.dataGrid.MultiSelect = false;
			this.dataGrid.Name = "dataGrid";
			this.dataGrid.Size = new System.Drawing.Size(494, 458);
			this.dataGrid.TabIndex = 0;
			this.dataGrid.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellEndEdit);
			this.dataGrid.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this.dataGrid_EditingControlShowing);
			// 
			// Column1
			// 
			this.Column1.HeaderText = "Name";
			this.Column1.Name = "Column1";
			this.Column1.ReadOnly = true;
			// 
			// Column2
			// 
			this.Column2.HeaderText = "Setting of value";
			this.Column2.Name = "Column2";
			// 
			// Column3
			// 
			this.Column3.HeaderText = "Value";
			this.Column3.Name = "Column3";
			// 
			// Column4
			// 
			this.Column4.HeaderText = "Example";
			this.Column4.Name = "Column4";
			this.Column4.ReadOnly = true;
			// 
			// chkUseAllItems
			// 
			this.chkUseAllItems.AutoSize = true;
			this.chkUseAllItems.Location = new System.Drawing.Point(9, 19);
			this.chkUseAllItems.Name = "chkUseAllItems";
			this.chkUseAllItems.Size = new System.Drawing.Size(85, 17);
			this.chkUseAllItems.TabIndex = 3;
			this.chkUseAllItems.Text = "Use all items";
			this.chkUseAllItems.UseVisualStyleBackColor = true;
			this.chkUseAllItems.CheckedChanged += new System.EventHandler(this.chkUseAllItems_CheckedChanged);
			// 
			// lblAssembliesRangeMin
			// 
			this.lblAssembliesRangeMin.AutoSize = true;
			this.lblAssembliesRangeMin.Location = new System.Drawing.Point(6, 41);
			this.lblAssembliesRangeMin.Name = "lblAssembliesRangeMin";
			this.lblAssembliesRangeMin.Size = new System.Drawing.Size(117, 13);
			this.lblAssembliesRangeMin.TabIndex = 4;
			this.lblAssembliesRangeMin.Text = "Assemblies range - min:";
			// 
			// lblAssembliesRangeMax
			// 
			this.lblAssembliesRangeMax.AutoSize = true;
			this.lblAssembliesRangeMax.Location = new System.Drawing.Point(6, 67);
			this.lblAssembliesRangeMax.Name = "lblAssembliesRangeMax";
			this.lblAssembliesRangeMax.Size = new System.Drawing.Size(120, 13);
			this.lblAssembliesRangeMax.TabIndex = 4;
			this.lblAssembliesRangeMax.Text = "Assemblies range - max:";
			// 
			// tbAssembliesRangeMin
			// 
			this.tbAssembliesRangeMin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbAssembliesRangeMin.Location = new System.Drawing.Point(214, 38);
			this.tbAssembliesRangeMin.Name = "tbAssembliesRangeMin";
			this.tbAssembliesRangeMin.Size = new System.Drawing.Size(146, 20);
			this.tbAssembliesRangeMin.TabIndex = 5;
			this.tbAssembliesRangeMin.TextChanged += new System.EventHandler(this.tbAssembliesRangeMin_TextChanged);
			// 
			// tbAssembliesRangeMax
			// 
			this.tbAssembliesRangeMax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbAssembliesRangeMax.Location = new System.Drawing.Point(214, 64);
			this.tbAssembliesRangeMax.Name = "tbAssembliesRangeMax";
			this.tbAssembliesRangeMax.Size = new System.Drawing.Size(146, 20);
			this.tbAssembliesRangeMax.TabIndex = 6;
			this.tbAssembliesRangeMax.TextChanged += new System.EventHandler(this.tbAssembliesRangeMax_TextChanged);
			// 
			// frmDstvControl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
			this.Controls.Add(this.gbDstvTemplateSettings);
			this.Controls.Add(this.gbDstvTemplatePart);
			this.Controls.Add(this.gbDstvTemplateChildList);
			this.Name = "frmDstvControl";
			this.Size = new System.Drawing.Size(500, 500);
			this.Load += new System.EventHandler(this.frmDstvControl_Load);
			this.gbDstvTemplateSettings.ResumeLayout(false);
			this.gbDstvTemplateSettings.PerformLayout();
			this.gbMainSettings.ResumeLayout(false);
			this.gbMainSettings.PerformLayout();
			this.gbDstvTemplateChildList.ResumeLayout(false);
			this.gbDstvTemplatePart.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
    }
}
