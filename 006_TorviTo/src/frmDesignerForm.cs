/*
 * Hosts a report designer for editing templates kept in one or more databases, with a tree of
 * locations, categories, report types and templates beside it. Selecting a tree node drives the
 * form: arReportExplorer_BeforeSelect saves pending edits, rebuilds m_BomTemplate for the chosen
 * template and loads it into either arDesigner or frmDstvControl, while upper-level nodes show
 * their children in listTemplates instead. Edits from the designer, the property grid, the DSTV
 * control and the dialogs only set m_bTemplateWasChanged through setChanged, and
 * SaveTemplateIfModified turns that flag into a prompt and a write through
 * writeTemplateToDatabase. Copy, rename and import rebuild the tree with FillReportList, and
 * btnUse_Click packs the chosen template key and its location into KeyToUse for the caller.
 */
namespace TorviTo
{
    #region using
    
    using DataDynamics.ActiveReports.Design.Toolbox;

    using System;
    using System.Windows.Forms;
    using System.IO;
    using System.Xml;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing.Imaging;
    using System.Drawing;
    #endregion

    public partial class frmDesignerForm : Form
    {
        /// <summary>
        /// Template currently being edited. It is replaced by a new instance whenever a template
        /// node is selected or a copy is made, so code must read it fresh rather than keep an older
        /// reference.
        /// </summary>
        private BomTemplate m_BomTemplate;
        /// <summary>
        /// Result for the caller: -1 until btnUse_Click runs, then the template key times 16 plus
        /// the location value.
        /// </summary>
        private int m_nKeyToUse;
        /// <summary>
        /// Read by whoever opened the dialog once it closes; the value is packed, not a plain
        /// template key.
        /// </summary>
        public int KeyToUse
        {
            get { return m_nKeyToUse; }
            set { m_nKeyToUse = value; }
        }

        /// <summary>
        /// Localized status-bar prefix used when the designer has a selection; the next field is
        /// the text shown when it has none. Both are loaded in LocalizeGui.
        /// </summary>
        private string strCurrentSelectionLocalized;
        private string strNoSelectionLocalized;
		/// <summary>
		/// Unsaved-changes flag. It is raised only through setChanged and cleared after a template
		/// is loaded, after a save, after the tree is rebuilt and after the save prompt is
		/// answered.
		/// </summary>
		private bool m_bTemplateWasChanged;
		/// <summary>
		/// Flips on each ContextMenuOpen event so that the form's own menu is shown on one event
		/// and the following event passes through untouched.
		/// </summary>
		private bool isContextMenuOpen;
		/// <summary>
		/// Designer context menu. cntxtMenu_Create fills it once when the designer loads, and
		/// arDesigner_MouseDown refreshes its enabled and visible states on every right mouse
		/// press.
		/// </summary>
		private ContextMenuStrip cntxtMenu = new ContextMenuStrip();

        /// <summary>
        /// tTemplate is the template to start with: FillReportList selects its node, and its model
        /// directory and name are carried into every template built later.
        /// </summary>
        public frmDesignerForm(BomTemplate tTemplate)
        {
            // The DPI check runs before InitializeComponent so ResetButtonsLocation already holds
            // its value if the panel's SizeChanged handler fires while the designer layout is
            // applied.
            Graphics g = this.CreateGraphics();
            // Any resolution other than 96 DPI on either axis switches on the manual button
            // placement in splitContainerDesigner_Panel1_SizeChanged.
            bool butRelocate = g.DpiX != 96.0 || g.DpiY != 96.0; // do we need to handle screen scaling?
            ResetButtonsLocation = butRelocate;

            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            // The designer file leaves the toolbox unassigned; linking it here lets drag-and-drop
            // from arToolbox reach the design surface.
            arDesigner.Toolbox = arToolbox;
            m_BomTemplate = tTemplate;
            // -1 marks that no template has been chosen with Use yet.
            m_nKeyToUse = -1;
			m_bTemplateWasChanged = false;

			// Changes made in the DSTV control and in the property grid are not seen by the
			// designer's dirty tracking, so both are routed into setChanged.
			frmDstvControl.TemplateWasChanged += new DstvTemplateChangedEventHandler(frmDstvControl_TemplateWasChanged);
            arPropertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(frmDesignerForm_PropertyValueChanged);

            this.arDesigner.DesignUnits = DataDynamics.ActiveReports.Design.MeasurementUnits.Inch;

            // Starts with list events live; the BeforeSelect fill switches them off while it
            // rebuilds the list.
            SuspendFireingEventsForListView = false;

            // Needs the controls created by InitializeComponent and must run before the menus
            // below copy texts and images from the context-menu items.
            LocalizeGui();

			#region Adding exit menu item 
            // Takes the designer's own menu strip and empties its first drop-down, so only this
            // form's save, import, export and exit entries remain there.
            ToolStrip menuStrip = arDesigner.CreateToolStrips(DataDynamics.ActiveReports.Design.DesignerToolStrips.Menu)[0];
            ToolStripDropDownItem tStripMenu = (ToolStripDropDownItem)menuStrip.Items[0];

            tStripMenu.DropDownItems.Clear();

            tStripMenu.DropDownItems.Add(mnusaveToolStripMenuItem);
            tStripMenu.DropDownItems.Add(new ToolStripSeparator());
            tStripMenu.DropDownItems.Add(mnuimportToolStripMenuItem);
            tStripMenu.DropDownItems.Add(mnuexportToolStripMenuItem);
            tStripMenu.DropDownItems.Add(new ToolStripSeparator());
            // The exit entry is a button inside the drop-down whose click calls OnExit.
            tStripMenu.DropDownItems.Add(new ToolStripButton(DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27123), null, new EventHandler(OnExit)));

			// A separate toolbar with the save, import and export buttons; it shares click
			// handlers with the context menu and the file menu.
			ToolStrip changeTemplateStrip = new ToolStrip(saveToolStripItem, new ToolStripSeparator(),importToolStripItem,exportToolStripItem);
			#endregion

            // Row 0 holds the menu, row 1 the standard, formatting and control strips plus the
            // template strip, and row 2 the alignment and format strips.
            AppendToolStrips( 0, new ToolStrip[] { menuStrip } );
            AppendToolStrips( 1, arDesigner.CreateToolStrips( DataDynamics.ActiveReports.Design.DesignerToolStrips.Standard,
                                                                      DataDynamics.ActiveReports.Design.DesignerToolStrips.Formatting,
                                                                      DataDynamics.ActiveReports.Design.DesignerToolStrips.Control ) );

            AppendToolStrips(1, new ToolStrip[] { changeTemplateStrip });

            AppendToolStrips( 2, arDesigner.CreateToolStrips( DataDynamics.ActiveReports.Design.DesignerToolStrips.Alignment,
                                                                          DataDynamics.ActiveReports.Design.DesignerToolStrips.Format ) );

            arToolbox.SelectedCategory = "ActiveReports 6";
        }

        /// <summary>
        /// Loads all visible texts from the GUI text table by number and assigns images by
        /// UsedLayoutImages position in imgLayout. Save, import and export each exist three times
        /// (context menu, file menu, toolbar), and the file-menu and toolbar versions copy text and
        /// image from the context-menu item, so that item must be set first.
        /// </summary>
        private void LocalizeGui()
        {
            this.Text       = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27007);
            listTemplates.Columns[0].Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27130);
            listTemplates.Columns[1].Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27129);
            btnUse.Text     = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27023);
            btnCancel.Text  = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27024);
            btnOk.Text      = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27122);
            
            saveToolStripMenuItem.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27060);
            saveToolStripMenuItem.Image = imgLayout.Images[(int)UsedLayoutImages.Save];
            // Toolbar buttons show no caption, so the localized text goes into the tooltip.
            saveToolStripItem.ToolTipText = saveToolStripMenuItem.Text;
			saveToolStripItem.Image = saveToolStripMenuItem.Image;
            mnusaveToolStripMenuItem.Text = saveToolStripMenuItem.Text;
			mnusaveToolStripMenuItem.Image = saveToolStripMenuItem.Image;

            copyToolStripMenuItem.Text      = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27061);
            copyToolStripMenuItem.Image     = imgLayout.Images[(int)UsedLayoutImages.Copy];
            renameToolStripMenuItem.Text    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27135);
            deleteToolStripMenuItem.Text    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27121);
            deleteToolStripMenuItem.Image   = imgLayout.Images[(int)UsedLayoutImages.Delete];

            importToolStripMenuItem.Text    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27065);
            importToolStripMenuItem.Image   = imgLayout.Images[(int)UsedLayoutImages.Import];
            mnuimportToolStripMenuItem.Text = importToolStripMenuItem.Text;
			mnuimportToolStripMenuItem.Image = importToolStripMenuItem.Image;

			importToolStripItem.ToolTipText = importToolStripMenuItem.Text;
			importToolStripItem.Image = importToolStripMenuItem.Image;

			exportToolStripMenuItem.Text    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27066);
            exportToolStripMenuItem.Image   = imgLayout.Images[(int)UsedLayoutImages.Export];
			exportToolStripItem.ToolTipText = exportToolStripMenuItem.Text;
			exportToolStripItem.Image = exportToolStripMenuItem.Image;

			mnuexportToolStripMenuItem.Text = exportToolStripMenuItem.Text;
			mnuexportToolStripMenuItem.Image = exportToolStripMenuItem.Image;

            unitsToolStripMenuItem.Text    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27062);
            unitsToolStripMenuItem.Image   = imgLayout.Images[(int)UsedLayoutImages.Units];
            pageSetupToolStripMenuItem.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27063);
            pageSetupToolStripMenuItem.Image = imgLayout.Images[(int)UsedLayoutImages.PrintStyle];
            contentsToolStripMenuItem.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27064);
            contentsToolStripMenuItem.Image = imgLayout.Images[(int)UsedLayoutImages.ReportContents];
            XslToolStripMenuItem.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27138);
            XslToolStripMenuItem.Image = imgLayout.Images[(int)UsedLayoutImages.XslFile];
            propertiesToolStripMenuItem.Text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(35105);
            propertiesToolStripMenuItem.Image = imgLayout.Images[(int)UsedLayoutImages.Properties];

            strCurrentSelectionLocalized = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27038);
            strNoSelectionLocalized = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27039);
        }

        /// <summary>
        /// Walks the list from last to first and joins each strip to the given row of the top
        /// tool-strip panel of toolStripContainer1.
        /// </summary>
        private void AppendToolStrips( int row, IList<ToolStrip> toolStrips)
        {
            var tpanel = toolStripContainer1.TopToolStripPanel;
            for (int i = toolStrips.Count - 1; i >= 0; --i)
                tpanel.Join(toolStrips[i], row);
        }

        /// <summary>
        /// Closing goes through frmDesignerForm_FormClosing, so leaving by the menu still offers to
        /// save and still records the last template.
        /// </summary>
        private void OnExit( object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds the status-bar text from the designer's selection: sections, controls and fields
        /// give their Name, parameters their Key and the report its document name; any other object
        /// is skipped.
        /// </summary>
        private void arDesigner_SelectionChanged()
        {
            List<string> names = new List<string>();

            if (arDesigner.Selection != null)
            {
				string name;

                foreach (object obj in arDesigner.Selection)
                {
                    if (obj is DataDynamics.ActiveReports.Section)
                        name = ((DataDynamics.ActiveReports.Section)obj).Name;
                    else if(obj is DataDynamics.ActiveReports.ARControl)
                        name = ((DataDynamics.ActiveReports.ARControl)obj).Name;
                    else if (obj is DataDynamics.ActiveReports.Field)
                        name = ((DataDynamics.ActiveReports.Field)obj).Name;
                    else if (obj is DataDynamics.ActiveReports.Parameter)
                        name = ((DataDynamics.ActiveReports.Parameter)obj).Key;
                    else if (obj is DataDynamics.ActiveReports.ActiveReport )
                        name = ((DataDynamics.ActiveReports.ActiveReport)obj).Document.Name;
                    else
						continue;

                    names.Add(name);
                }
            }

            // With a section named Detail and a control named TextBox1 selected, the label reads
            // the localized prefix followed by ": Detail, TextBox1"; with nothing named it shows
            // the no-selection text.
            if (names.Count > 0)
                toolStripStatusLabel2.Text = strCurrentSelectionLocalized + ": " + string.Join(", ", names.ToArray());
            else
                toolStripStatusLabel2.Text = strNoSelectionLocalized;
        }

        /// <summary>
        /// Loading a template resets IsDirty, so only real edits after the load mark the template
        /// as changed.
        /// </summary>
        private void arDesigner_LayoutChanged(object sender, DataDynamics.ActiveReports.Design.LayoutChangedArgs e)
        {
            if(arDesigner.IsDirty) setChanged();
        }

        /// <summary>
        /// Same rule as LayoutChanged: leaving in-place edit mode counts as a change only if the
        /// designer reports itself dirty.
        /// </summary>
        private void arDesigner_EditModeExit(object sender, DataDynamics.ActiveReports.Design.EditModeExitEventArgs e)
        {
            if (arDesigner.IsDirty) setChanged();
        }

        /// <summary>
        /// Shows the template context menu only on a right click of a template node (level 3) that
        /// is already selected and valid; a right click on any other node does nothing.
        /// </summary>
        private void arReportExplorer_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (MouseButtons.Right == e.Button)
            {
                if (3 == e.Node.Level && arReportExplorer.SelectedNode == e.Node && m_BomTemplate.isValid)
                {
                    // Read-only templates can still be copied, exported or inspected, but not
                    // deleted or renamed.
                    deleteToolStripMenuItem.Enabled = !m_BomTemplate.IsReadOnly;
                    renameToolStripMenuItem.Enabled = !m_BomTemplate.IsReadOnly;
					// DSTV templates have no report layout, so the layout-related entries are
					// disabled for them.
					pageSetupToolStripMenuItem.Enabled = !m_BomTemplate.IsDstvTemplate;
					XslToolStripMenuItem.Enabled = !m_BomTemplate.IsDstvTemplate;
					contentsToolStripMenuItem.Enabled = !m_BomTemplate.IsDstvTemplate;
					unitsToolStripMenuItem.Enabled = !m_BomTemplate.IsDstvTemplate;

					contextMenuStrip1.Show(this.arReportExplorer, e.Location);
                }
            }
        }
		
		/// <summary>
		/// Runs before a node becomes selected and does the whole switch of content. Tree levels
		/// are 0 location, 1 category, 2 report type, 3 template, and 4 or 5 for the DSTV parts
		/// beneath a template; every node at level 3 or deeper is keyed by the template id.
		/// </summary>
		private void arReportExplorer_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
			#region doDbSaveAndLoad
			// Stays true unless the old and new nodes belong to the same template, in which case
			// the loaded template is kept.
			bool doDesignerSaveAndLoad = true;

			TreeNode newNode = e.Node;
			// The location is taken from the root of the new node's branch.
			eReportLocation DSN = getDsnForNode(ref newNode);

			if (arReportExplorer.SelectedNode != null)
			{
				TreeNode oldNode = arReportExplorer.SelectedNode;
				eReportLocation oldDSN = getDsnForNode(ref oldNode);

				// Example: moving from a DSTV part node keyed 42 under the user root to another
				// part node keyed 42 under the same root keeps the loaded template and only
				// changes what frmDstvControl displays.
				if (oldDSN == DSN && oldNode.Level >= 3 && newNode.Level >= 3) // compare template component, not whole file
				{
					if (newNode.Name == oldNode.Name)
					    doDesignerSaveAndLoad = false;
				}
			}

			// Runs on every selection change, including moves within one template, so the user is
			// asked about pending edits before anything is replaced.
			SaveTemplateIfModified();

			if (doDesignerSaveAndLoad && newNode.Level >= 3)
			{
				// Nodes at level 3 and deeper are created with the template id as their key, so
				// the name parses as a number.
				int tempKey = int.Parse( e.Node.Name );

				// Builds a fresh template from the database for the new key and location while
				// keeping the model directory and model name of the previous one.
				m_BomTemplate = new BomTemplate(tempKey, DSN, -1, m_BomTemplate.ModelDirectory, m_BomTemplate.ModelName);


				// DSTV templates are not loaded into the report designer; frmDstvControl receives
				// them further down.
				if (m_BomTemplate.isValid && !m_BomTemplate.IsDstvTemplate)
				{
					MemoryStream reportStream = m_BomTemplate.ReportStream;

					try
					{
						//clean up designer
						arDesigner.NewReport();
						// The report is loaded first so the data source set below attaches to it
						// and not to the empty report created by NewReport.
						arDesigner.LoadReport(reportStream);
						// Writes an example extract, lets the template process it, then points an
						// XML data source at the processed file with the template's recordset
						// pattern, so fields in the designer can be bound against real data.
						string xmlFile = BomDbAccess.saveExtractExample();

						m_BomTemplate.ProcessModelExtract(xmlFile);

						String xmlModelExtract = BomUtils.GetProcessXMLFullPath();
                        DataDynamics.ActiveReports.DataSources.XMLDataSource bomDataSource = new DataDynamics.ActiveReports.DataSources.XMLDataSource();

                        bomDataSource.FileURL = xmlModelExtract;
                        bomDataSource.RecordsetPattern = m_BomTemplate.RecordsetPattern;

                        arDesigner.Report.DataSource = bomDataSource;

						// Loading counts as no edit: both the form's flag and the designer's dirty
						// state are reset.
						m_bTemplateWasChanged = false;
						arDesigner.IsDirty = false;
					}
					catch (DataDynamics.ActiveReports.ReportException exc)
					{
						// A report that fails to load is shown as an empty report, and the message
						// reaches the user.
						MessageBox.Show(exc.Message);
						arDesigner.Report.Sections.Clear();
					}
				}
			}
			#endregion

			// Template and DSTV nodes show the editor that matches the template type; upper-level
			// nodes show the list of children instead.
			if (newNode.Level >= 3)
			{
				arDesigner.Visible = !m_BomTemplate.IsDstvTemplate;
				arDesigner.Enabled = !m_BomTemplate.IsDstvTemplate;
				frmDstvControl.Visible = m_BomTemplate.IsDstvTemplate;

				// Save is offered only for writable templates, and all three save entries follow
				// the context-menu item.
				saveToolStripMenuItem.Enabled = !m_BomTemplate.IsReadOnly;
				mnusaveToolStripMenuItem.Enabled = saveToolStripMenuItem.Enabled;
				saveToolStripItem.Enabled = saveToolStripMenuItem.Enabled;

				// Properties and toolbox are usable only for writable report templates.
				arPropertyGrid.Enabled = !m_BomTemplate.IsDstvTemplate && !m_BomTemplate.IsReadOnly;
				arToolbox.Enabled = arPropertyGrid.Enabled;

				listTemplates.Visible = false;
				// Use is enabled for any template node; for upper levels it is enabled again by
				// selecting a row of the list.
				btnUse.Enabled = true;

			}
			else
			{
				arDesigner.Visible = false;
				arDesigner.Enabled = false;
				frmDstvControl.Visible = false;
				saveToolStripMenuItem.Enabled = false;
				mnusaveToolStripMenuItem.Enabled = false;
				saveToolStripItem.Enabled = false;
				arPropertyGrid.Enabled = false;
				arToolbox.Enabled = arPropertyGrid.Enabled;

				listTemplates.Visible = true;
				btnUse.Enabled = false;
			}
			// For DSTV templates the control gets the template object only when a different
			// template was loaded, so moving between parts of one template keeps the control's
			// unsaved state.
			if (m_BomTemplate.IsDstvTemplate && newNode.Level >= 3)
			{
				if (doDesignerSaveAndLoad)
				{
					frmDstvControl.DstvTemplate = m_BomTemplate.m_DstvTemplate;
				}
				frmDstvControl.IsReadOnly = m_BomTemplate.IsReadOnly;
                frmDstvControl.CurrentNode = newNode;
				// Maps the depth below the template onto the display mode: level 3 gives 0, level
				// 4 gives 1 and level 5 gives 2.
				frmDstvControl.CurrentDisplay = (eDstvDisplayContent)(newNode.Level - 3);
			}


            // For locations, categories and report types the list shows the node's children; list
            // events are suppressed meanwhile so that setting check marks does not write to the
            // database.
            if (newNode.Level < 3)
            {
                SuspendFireingEventsForListView = true;
                listTemplates.BeginUpdate();
                listTemplates.CheckBoxes = false;
                listTemplates.Items.Clear();
                // Resets the list to a single column, removing the key column left from an earlier
                // report-type listing.
                if (listTemplates.Columns.Count > 1)
                {
                    listTemplates.Columns.RemoveAt( 1 );
                }

                // Only a report-type node lists templates, so only then do rows get check boxes
                // and a key column.
                if (2 == newNode.Level)
                {
                    listTemplates.CheckBoxes = true;
                    ColumnHeader sh = new ColumnHeader();
                    sh.Text = "Key";
                    listTemplates.Columns.Add(sh);
                }

                foreach (TreeNode node in newNode.Nodes)
                {
                    ListViewItem li = listTemplates.Items.Add(node.Text, node.ImageIndex);
                    li.Tag = node;
                    // Nodes without their own image index (-1) fall back to image 0 of imgLayout.
                    li.ImageIndex = (-1 == node.ImageIndex) ? 0 : node.ImageIndex;

                    if (2 == newNode.Level)
                    {
                        li.SubItems.Add(node.Name);
                        // Each template is read from the database just to set its check mark from
                        // the AvailableInQuickDocMan value: 0 unchecked, anything else checked.
                        int templatekey = 0;
                        int.TryParse(node.Name, out templatekey);

                        string RunName;
                        int ReportTypeKey;
                        string ReportDefinition;
                        int AvailableInQuickDocMan;
                        int intReportThumbnail;
                        string strReportThumbnail;
                        string strHelpText;

                        BomDbAccess.loadTemplate(DSN, templatekey, out RunName, out ReportTypeKey, out ReportDefinition, out intReportThumbnail, out AvailableInQuickDocMan, out strReportThumbnail, out strHelpText);
                        li.Checked = (0 == AvailableInQuickDocMan) ? false : true;
                    }
                }

                listTemplates.EndUpdate();
                SuspendFireingEventsForListView = false;
            }
			#region afterSelectEnd
			// The window title and the undo history follow the new selection, so undo cannot reach
			// back into a previous template.
			UpdateMainWindowName();

			arDesigner.UndoManager.Clear();
			#endregion
        }

        /// <summary>
        /// Double-clicking a row selects the matching tree node, which runs
        /// arReportExplorer_BeforeSelect and so opens that entry.
        /// </summary>
        private void listTemplates_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if (listTemplates.SelectedItems.Count == 0 || SuspendFireingEventsForListView)
                return;
            
            ListViewItem selItem = listTemplates.SelectedItems[0];
            TreeNode tNode = (TreeNode)selItem.Tag;
            arReportExplorer.SelectedNode = tNode;
        }

        /// <summary>
        /// Keeps a double click on a template row from toggling its check mark; MouseDown sets the
        /// flag and MouseUp clears it.
        /// </summary>
        private void listTemplates_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (MouseDblClick)
                e.NewValue = e.CurrentValue;
        }

        /// <summary>
        /// Writes a changed check mark straight to the database: the template is read, its
        /// AvailableInQuickDocMan value replaced by 1 or 0, and it is saved again under the same
        /// key.
        /// </summary>
        private void listTemplates_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            TreeNode node = (TreeNode)e.Item.Tag;
            
            // Set while BeforeSelect fills the list, where check marks come from the database and
            // must not be written back.
            if (SuspendFireingEventsForListView)
                return;

            eReportLocation DSN = getDsnForNode(ref node);

            int tempKey;
            int.TryParse(node.Name, out tempKey);

            string RunName;
            int ReportTypeKey;
            string ReportDefinition;
            int AvailableInQuickDocMan;
            int intReportThumbnail;
            string strReportThumbnail;
            string strHelpText;

            BomDbAccess.loadTemplate(DSN, tempKey, out RunName, out ReportTypeKey, out ReportDefinition, out intReportThumbnail, out AvailableInQuickDocMan, out strReportThumbnail, out strHelpText);
            AvailableInQuickDocMan = (e.Item.Checked) ? 1 : 0;

            // A template whose stored definition is empty is not saved.
            if (ReportDefinition.Length > 0)
                BomDbAccess.SaveTemplate( DSN, ReportDefinition, ReportTypeKey, RunName, tempKey, AvailableInQuickDocMan, strReportThumbnail, strHelpText);
        }
        
        /// <summary>
        /// Only rows with a key column, that is template rows, enable Use.
        /// </summary>
        private void listTemplates_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (listTemplates.SelectedItems.Count > 0)
			{
				if (listTemplates.SelectedItems[0].SubItems.Count > 1)
				{
					btnUse.Enabled = true;
				}
			}
		}

        /// <summary>
        /// True between the second press of a double click on a template row and the next mouse
        /// release; read by listTemplates_ItemCheck.
        /// </summary>
        public bool MouseDblClick { get; set; }

        private void listTemplates_MouseUp(object sender, MouseEventArgs e)
        {
            if (MouseDblClick)
                MouseDblClick = false;
        }

        /// <summary>
        /// e.Clicks is 2 on the second press of a double click; only template rows, which carry the
        /// key sub-item, set the flag.
        /// </summary>
        private void listTemplates_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Clicks == 2 && listTemplates.SelectedItems.Count > 0 && listTemplates.SelectedItems[0].SubItems.Count > 1)
            {
                MouseDblClick = true;
            }
        }

        /// <summary>
        /// Packs the template to use into m_nKeyToUse. The button's DialogResult closes the form
        /// after this handler, so pending edits are offered for saving first.
        /// </summary>
        private void btnUse_Click(object sender, EventArgs e)
        {
            SaveTemplateIfModified();

            m_nKeyToUse = -1;
			int nTemplateLocation = 0;

			// The list is visible only for upper-level nodes, so the template comes either from
			// the selected list row or from the template in the editor.
			if (listTemplates.Visible)
			{
				// The row's Tag holds the tree node stored when the list was filled, and the
				// location comes from its root.
				TreeNode node = (TreeNode)listTemplates.SelectedItems[0].Tag;
				nTemplateLocation = (int)getDsnForNode(ref node);

				string tempKey = node.Name;
				int.TryParse(tempKey, out m_nKeyToUse);
			}
			else
			{
				m_nKeyToUse = m_BomTemplate.TemplateKey;
				nTemplateLocation = (int)m_BomTemplate.Location;
			}
            // The location stays in the low four bits: template key 42 at a location whose value
            // is 2 gives 42 * 16 + 2 = 674, and 674 / 16 and 674 % 16 give back 42 and 2.
            m_nKeyToUse *=16; // max 16 DSN
			m_nKeyToUse += nTemplateLocation;
        }

        /// <summary>
        /// OK closes the dialog through its DialogResult; before that, pending edits on a template
        /// node are offered for saving.
        /// </summary>
        private void btnOk_Click(object sender, EventArgs e)
        {
            if (arReportExplorer.SelectedNode != null)
            {
                if (arReportExplorer.SelectedNode.Level >= 3)
                    SaveTemplateIfModified();
            }
        }

        /// <summary>
        /// Stores the current template in its location. DSTV templates save the control's XML;
        /// report templates save the serialized designer layout extended with the template's
        /// report-type data.
        /// </summary>
        private void writeTemplateToDatabase()
        {
            if (m_BomTemplate.IsReadOnly) return; //don't save if read only

            if (m_BomTemplate.IsDstvTemplate)
            {
                BomDbAccess.SaveTemplate( m_BomTemplate.Location, 
                                          m_BomTemplate.m_DstvTemplate.XML, 
                                          m_BomTemplate.ReportTypeKey, 
                                          m_BomTemplate.TemplateRunName, 
                                          m_BomTemplate.TemplateKey,
                                          m_BomTemplate.AvailableInQuickDocMan,
                                          m_BomTemplate.ExamplePicture,
                                          m_BomTemplate.HelpText );
            }
            else
            {
                // The designer writes its layout as XML into memory, and the document is then
                // edited before saving.
                MemoryStream stream = new MemoryStream();

                arDesigner.SaveReport(stream);

				XmlDocument xDoc = new XmlDocument();

				stream.Seek(2, SeekOrigin.Begin); //skip byte order mark of encoding
				xDoc.Load(stream);

				//append report types
				XmlNode RTypeNode;
				// Adds a ReportType element holding a copy of the template's report-type content
				// under the document's last child.
				RTypeNode = (XmlNode)xDoc.CreateNode("element", "ReportType", "");
                RTypeNode.InnerXml = m_BomTemplate.ReportTypeNode.InnerXml;
				xDoc.LastChild.AppendChild(RTypeNode);

                // Empties the first DataSources element, so the XML data source attached for
                // previewing the example extract is not stored with the template.
                if (xDoc.SelectNodes("//DataSources").Count > 0)
                    xDoc.SelectNodes("//DataSources").Item(0).RemoveAll();


                // NodesD is rebuilt from scratch when present: one Key element per detail-section
                // control with a non-empty DataField. Example: text boxes bound to "Weight" and to
                // nothing yield a single Key "Weight".
                XmlNode NodesD = xDoc.SelectSingleNode("//ReportType//NodesD");
                if (NodesD != null)
                {
				    NodesD.RemoveAll();
				    XmlNode KeyNode;
				    foreach (DataDynamics.ActiveReports.Section section in arDesigner.Report.Sections)
				    {
					    if (section.Type == DataDynamics.ActiveReports.SectionType.Detail)
					    {
						    foreach (DataDynamics.ActiveReports.ARControl control in section.Controls)
						    {
							    if (control.DataField != null && control.DataField.Length > 0)
							    {
								    KeyNode = (XmlNode)xDoc.CreateNode("element", "Key", "");
								    KeyNode.InnerText = control.DataField;
								    NodesD.AppendChild(KeyNode);
							    }
						    }
					    }
				    }
                }

                // The in-memory definition is updated too, so copy and rename, which save
                // ReportDefinitionXml, use the same content.
                m_BomTemplate.ReportDefinitionXml.InnerXml = xDoc.InnerXml;
                BomDbAccess.SaveTemplate( m_BomTemplate.Location, 
                                          m_BomTemplate.ReportDefinitionXml.InnerXml, 
                                          m_BomTemplate.ReportTypeKey,
                                          m_BomTemplate.TemplateRunName, 
                                          m_BomTemplate.TemplateKey,
                                          m_BomTemplate.AvailableInQuickDocMan,
                                          m_BomTemplate.ExamplePicture,
                                          m_BomTemplate.HelpText );
                stream.Close();
            }
        }

        /// <summary>
        /// Rebuilds the whole tree: the Advance and User roots always, and the Project root only
        /// when its database is available. Roots are added in that order, and getDsnForNode depends
        /// on that position.
        /// </summary>
        private void FillReportList()
        {
            arReportExplorer.Nodes.Clear();

            string StrAdvance = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27017);
            TreeNode nodeAdvance = arReportExplorer.Nodes.Add(StrAdvance);
            // Root tags hold the location as a number in text form.
            nodeAdvance.Tag = ((int)eReportLocation.kAdvance).ToString();

            FillReportListByDbLevel(eReportLocation.kAdvance, ref nodeAdvance);


            string strUser = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27018);
            TreeNode nodeUser = arReportExplorer.Nodes.Add(strUser);
            nodeUser.Tag = ((int)eReportLocation.kUser).ToString();

            FillReportListByDbLevel(eReportLocation.kUser, ref nodeUser);


            if (BomDbAccess.IsProjectDbAvailable )
            {
                string StrProject = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27019);
                TreeNode nodeProject = arReportExplorer.Nodes.Add(StrProject);
                nodeProject.Tag = ((int)eReportLocation.kProject).ToString();

                FillReportListByDbLevel(eReportLocation.kProject, ref nodeProject);
            }

            // When no template matched the current m_BomTemplate while filling, the Advance root
            // is selected.
            if (arReportExplorer.SelectedNode == null) arReportExplorer.SelectedNode = nodeAdvance;

			// Selecting nodes during the rebuild loads a template, which counts as no change.
			m_bTemplateWasChanged = false;

        }

        /// <summary>
        /// Adds categories, report types and templates of one location under its root. Categories,
        /// types and templates are keyed and tagged by their ids; the category with id 2 also gets
        /// a DSTV subtree under each template.
        /// </summary>
        private void FillReportListByDbLevel(eReportLocation currLevel, ref TreeNode node)
        {
            BomDbKeyNamePair[] categories =  BomDbAccess.GetReportCategories(currLevel);
            TreeNode tnode;

            foreach (BomDbKeyNamePair category in categories)
            {

                tnode = node.Nodes.Add(category.id.ToString(), category.Name);
                tnode.Tag = category.id.ToString();
                
                BomDbKeyNamePair[] reporttypes =  BomDbAccess.GetReportTypesByCategory(currLevel, category.id);
                
                foreach (BomDbKeyNamePair reporttype in reporttypes)
                {
                    
                    TreeNode tnode2 = tnode.Nodes.Add(reporttype.id.ToString(), reporttype.Name);
                    tnode2.Tag = reporttype.id.ToString();

                    BomDbKeyNamePair[] templates =  BomDbAccess.GetTemplatesByType(currLevel, reporttype.id);
                    
                    foreach (BomDbKeyNamePair template in templates)
                    {
                        // Template nodes use image 1 of imgLayout for both states.
                        TreeNode tnode3 = tnode2.Nodes.Add(template.id.ToString(), template.Name, 1, 1);
                        tnode3.Tag = template.id.ToString();

                        if (2 == category.id)
                        {
                            String sItemName = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27141);  
                            // DSTV part nodes reuse the template id as their key, so BeforeSelect
                            // parses it and treats all parts of one template as the same template.
                            // Their tags hold eDstvTemplatePart values rather than text.
                            TreeNode tnode4 = tnode3.Nodes.Add(template.id.ToString(), sItemName, 15, 15 );
                            TreeNode tDstv = tnode4.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kHeader), 22, 23 );
                            tDstv.Tag = eDstvTemplatePart.kDstvTag_Header;
                            tDstv = tnode4.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kZ), 22, 23 );
                            tDstv.Tag = eDstvTemplatePart.kDstvTagZ_Header;

                            // One node per DSTV object row is added directly under the template,
                            // named by the row's RunName.
                            foreach (DataRow dr in BomDbAccess.DstvObjects)
                            {
                                TreeNode tnode5 = tnode3.Nodes.Add(template.id.ToString(), dr["RunName"].ToString() );

                                // The object type decides the icon and which parts follow: beams
                                // get H, W, N and A, plates H, W and A, the bolt kinds and
                                // connectors S and A. Any other type gets a plain node with no
                                // parts.
                                switch (dr["NameObject"].ToString())
                                {
                                    case "PolyBeam":
                                    case "Beam":
                                        tnode5.SelectedImageIndex = 16;
                                        tnode5.ImageIndex = 16;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kH), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagH_Beam;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kW), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagW_Beam;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kN), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagN_Beam;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagA_Beam;
                                        break;

                                    case "Plate":
                                        tnode5.SelectedImageIndex = 17;
                                        tnode5.ImageIndex = 17;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kH), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagH_Plate;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kW), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagW_Plate;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagA_Plate;
                                        break;

                                    case "BoltPattern":
                                        tnode5.SelectedImageIndex = 18;
                                        tnode5.ImageIndex = 18;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kS), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagS_Bolt;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagA_Bolt;
                                        break;

                                    case "BoltPatternOnSite":
                                        tnode5.SelectedImageIndex = 19;
                                        tnode5.ImageIndex = 19;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kS), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagS_BoltS;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagA_BoltS;
                                        break;

                                    case "ExplodedBolt":
                                        tnode5.SelectedImageIndex = 20;
                                        tnode5.ImageIndex = 20;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kS), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagS_BoltE;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagA_BoltE;
                                        break;

                                    case "Connector":
                                        tnode5.SelectedImageIndex = 21;
                                        tnode5.ImageIndex = 21;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kS), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagS_Other;
                                        tDstv = tnode5.Nodes.Add(template.id.ToString(), BomDbAccess.getDstvPartName(eDstvPart.kA), 22, 23);
                                        tDstv.Tag = eDstvTemplatePart.kDstvTagA_Other;
                                        break;
                                }
                                
                            }
                        }

                        // Selecting the node of the current template here runs
                        // arReportExplorer_BeforeSelect and loads it again, which is how a refill
                        // keeps or moves to the current template.
                        if ( m_BomTemplate.isValid && 
                             m_BomTemplate.TemplateKey == template.id &&
                             m_BomTemplate.Location == currLevel )
                        {
                            arReportExplorer.SelectedNode = tnode3;
                        }

                    }
                }

            }
        }

        /// <summary>
        /// The tree is filled on Load rather than in the constructor, so the first selection and
        /// its template load happen on a form that already exists.
        /// </summary>
        private void frmDesignerForm_Load(object sender, EventArgs e)
        {

            FillReportList();
        }

        /// <summary>
        /// Example title: the localized base text, then " : ", the run name, " - " and the template
        /// key; an invalid template leaves only the base text.
        /// </summary>
        private void UpdateMainWindowName()
        {
            String windowname = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27007);

            if (m_BomTemplate.isValid)
                windowname = windowname + " : " + m_BomTemplate.TemplateRunName + " - " + m_BomTemplate.TemplateKey;

            this.Text = windowname;
        }

		/// <summary>
		/// Walks from the node up to its root and casts the root's position among the top-level
		/// nodes to eReportLocation. Positions matching neither kUser nor kProject fall back to
		/// kAdvance, as does a root node itself at position 0.
		/// </summary>
		private static eReportLocation getDsnForNode(ref TreeNode node)
		{
			eReportLocation DSN = eReportLocation.kAdvance;

			TreeNode pNode = node.Parent;
			TreeNode ppNode = node;
			while (pNode != null)
			{
				ppNode = pNode;
				pNode = pNode.Parent;
			}

			switch ((eReportLocation)ppNode.Index)
			{
			    case eReportLocation.kUser:
				    DSN = eReportLocation.kUser;
				    break;

			    case eReportLocation.kProject:
				    DSN = eReportLocation.kProject;
				    break;
			}
			return DSN;
		}

        /// <summary>
        /// Clones the current template under a new name into the location picked in
        /// frmCloneTemplate. The suggested name is a prefix from the settings followed by the
        /// current run name.
        /// </summary>
        private void copyToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_BomTemplate.isValid)
            {
                string newRunName = DotNetRoots.DatabaseAccess.AstorSettings.Instance.GetDefaultString(0, "RunNameFirstPrefix") + m_BomTemplate.TemplateRunName;
                frmCloneTemplate dlg = new frmCloneTemplate( newRunName, BomDbAccess.DSCMode );
                DialogResult dResult = dlg.ShowDialog();

                if (dResult == DialogResult.OK)
                {
					// Pending edits are offered for saving first, so the copy is taken from the
					// stored definition including any changes just saved.
					SaveTemplateIfModified();
					// Saving with key -1 creates a new template and returns its key; -1 as the
					// result means nothing was created.
					int newTemplateKey = BomDbAccess.SaveTemplate( dlg.getDestinationDSN(), 
						                                           m_BomTemplate.ReportDefinitionXml.InnerXml, 
						                                           m_BomTemplate.ReportTypeKey,
						                                           dlg.getTemplateName(), 
						                                           -1 ,
						                                           m_BomTemplate.AvailableInQuickDocMan,
						                                           m_BomTemplate.ExamplePicture,
						                                           m_BomTemplate.HelpText);
                    if (newTemplateKey != -1)
                    {
                        // Switching m_BomTemplate to the copy before refilling makes
                        // FillReportListByDbLevel select the new node.
                        m_BomTemplate = new BomTemplate( newTemplateKey, dlg.getDestinationDSN(), -1, m_BomTemplate.ModelDirectory, m_BomTemplate.ModelName);
                        FillReportList();
                    }
                }
            }
        }

        /// <summary>
        /// Renames by saving the unchanged definition under the same key with the new run name,
        /// then rebuilds the tree so the new name shows.
        /// </summary>
        private void renameToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_BomTemplate.IsReadOnly) return; //don't rename if read only


            if (m_BomTemplate.isValid)
            {
                frmRenameTemplate dlg = new frmRenameTemplate(m_BomTemplate.Location, m_BomTemplate.TemplateRunName);
                DialogResult dResult = dlg.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    int newTemplateKey = BomDbAccess.SaveTemplate(
												  m_BomTemplate.Location,
											      m_BomTemplate.ReportDefinitionXml.InnerXml, 
											      m_BomTemplate.ReportTypeKey, 
											      dlg.RunName,
											      m_BomTemplate.TemplateKey ,
											      m_BomTemplate.AvailableInQuickDocMan,
											      m_BomTemplate.ExamplePicture,
											      m_BomTemplate.HelpText);
					
					if (-1 != newTemplateKey)
					{
						FillReportList();
					}
                }
            }

        }

        /// <summary>
        /// Removes the selected template from its database after a Yes/No question with No as the
        /// default.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_BomTemplate.IsReadOnly) return; //don't delete if read only
            if (m_BomTemplate.isValid)
            {
                TreeNode tNode = arReportExplorer.SelectedNode;
                string text = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27107);
                text = text + " " + m_BomTemplate.TemplateKey + " " + m_BomTemplate.TemplateRunName + " " + "?";
                DialogResult dResult = MessageBox.Show( text, m_BomTemplate.TemplateRunName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                
                if(dResult != DialogResult.Yes)
                    return;

                int ParentNodeKey = -1;
                string NodeTag = (string)tNode.Tag;
                int.TryParse(NodeTag, out ParentNodeKey);
                int templateKey = m_BomTemplate.TemplateKey;

                // The tree node is dropped only after the database confirms removal; selecting the
                // parent first moves the editor away from the deleted template.
                if (BomDbAccess.RemoveTemplateFromDatabase(m_BomTemplate.Location, templateKey))
                {
                    arReportExplorer.SelectedNode = tNode.Parent;
                    tNode.Remove();
                }
            }
        }

        /// <summary>
        /// Lets the user pick an export file, starting from the stored import path, and hands it to
        /// frmImportTemplates; the tree is rebuilt only when the import dialog ends with OK.
        /// </summary>
        private void importToolStripMenuItem_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.FileName = global::TorviTo.Properties.Settings.Default.PathImport;
            dlg.Filter = "Advance exports (*.temp)|*.temp|All files (*.*)|*.*";

            DialogResult dResult = dlg.ShowDialog();
	        if (dResult == DialogResult.OK)
	        {
		        frmImportTemplates frmImpTemp = new frmImportTemplates(dlg.FileName);
		        dResult = frmImpTemp.ShowDialog();
		        if (dResult == DialogResult.OK)
		        {
			        FillReportList();
		        }
	        }
        }

        /// <summary>
        /// The export dialog gets the live tree nodes and image list, so it can show the same
        /// hierarchy and icons.
        /// </summary>
        private void exportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            frmExportTemplates frmExpTemp = new frmExportTemplates( m_BomTemplate.ModelDirectory, m_BomTemplate.ModelName, arReportExplorer.Nodes, imgLayout );
            frmExpTemp.ShowDialog();
        }
        
        /// <summary>
        /// The units dialog works on the template object directly; the change is stored only when
        /// the template is saved later.
        /// </summary>
        private void unitsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_BomTemplate.isValid)
            {
                m_BomTemplate.EditUnits();
                setChanged();
            }
        }

        /// <summary>
        /// The template is marked changed only when the dialog ends with OK and the mask really
        /// differs.
        /// </summary>
        private void contentsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_BomTemplate.isValid)
            {
                frmReportContent dlg = new frmReportContent(m_BomTemplate.PresentItemMask, m_BomTemplate.IsReadOnly);
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    if (dlg.PresentItemMask != m_BomTemplate.PresentItemMask)
                    {
                        m_BomTemplate.PresentItemMask = dlg.PresentItemMask;
                        setChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Same pattern for the XSL file: a different file name marks the template changed; the
        /// dialog is read-only for read-only templates.
        /// </summary>
        private void XslToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_BomTemplate.isValid)
            {
                frmSelectXSLFile frmSelXsl = new frmSelectXSLFile(m_BomTemplate.XSLFileName, !m_BomTemplate.IsReadOnly);
                if (DialogResult.OK == frmSelXsl.ShowDialog())
                {
                    if (frmSelXsl.XSLFileName != m_BomTemplate.XSLFileName)
                    {
                        m_BomTemplate.setNewXSLFile(frmSelXsl.XSLFileName);
                        setChanged();
                    }
                }
            }
        }

        /// <summary>
        /// Shows the stored properties in frmTemplateProperties and copies them back on OK. The
        /// availability value is kept as 0 or 1 in the template and as a bool in the dialog.
        /// </summary>
        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (m_BomTemplate.isValid)
            {
                frmTemplateProperties propertyForm = new frmTemplateProperties();

                propertyForm.AvailableInQuickDocMan = (0 == m_BomTemplate.AvailableInQuickDocMan) ? false : true;
                propertyForm.ReportExample = m_BomTemplate.ExamplePicture;
                propertyForm.HelpText = m_BomTemplate.HelpText;
                
                DialogResult dResult = propertyForm.ShowDialog();
                if (dResult == DialogResult.OK)
                {
                    m_BomTemplate.AvailableInQuickDocMan = (propertyForm.AvailableInQuickDocMan ? 1 : 0);
                    m_BomTemplate.ExamplePicture =  propertyForm.ReportExample;
                    m_BomTemplate.HelpText = propertyForm.HelpText;
                    setChanged();
                }
            }
        }
		
		/// <summary>
		/// Writes the template when writable and clears the changed flag in every case, so the next
		/// selection change does not ask again.
		/// </summary>
		private void saveToolStripMenuItem_Click(object sender, EventArgs e)
		{
			if (!m_BomTemplate.IsReadOnly)
			{
				writeTemplateToDatabase();
			}
			m_bTemplateWasChanged = false;
		}

		/// <summary>
		/// The context menu is built when the designer loads, because its items use images from
		/// imgLayout and localized texts.
		/// </summary>
		private void arDesigner_Load(object sender, EventArgs e)
		{
			
			cntxtMenu_Create();
			
		}
		/// <summary>
		/// Builds the designer context menu. arDesigner_MouseDown reaches the insert submenu by
		/// position (item 0, entries 0 to 2) and all other items by the names set here, so order
		/// and names must stay in step with that method.
		/// </summary>
		private void cntxtMenu_Create()
		{
			#region strings
			string strInsert, strRHF, strPHF, strGHF, strGR, strCopy, strPaste, strCut, strDel, strBTF, strSTB, strFB, strFieldContent , strSorting;

			strInsert = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27026);
			strRHF    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27027);
			strPHF    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27028);
			strGHF    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27029);
			strGR	  = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27030);
			strCopy	  = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27031);
			strPaste  = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27032);
			strCut    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27033);
			strDel    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27034);
			strBTF    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27035);
			strSTB    = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27036);
			strFB     = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27037);

			strFieldContent = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27059);
			strSorting      = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27012);

			#endregion


			#region InsHF
			// Insert submenu with report, page and group header/footer in that order.
			ToolStripMenuItem cntxtInsMenu = new ToolStripMenuItem(strInsert);
			cntxtInsMenu.DropDownItems.Add(strRHF);
			cntxtInsMenu.DropDownItems[0].Click += new System.EventHandler(this.InsRHFMenu_Click);
			cntxtInsMenu.DropDownItems.Add(strPHF);
			cntxtInsMenu.DropDownItems[1].Click += new System.EventHandler(this.InsPHFMenu_Click);
			cntxtInsMenu.DropDownItems.Add(strGHF);
			cntxtInsMenu.DropDownItems[2].Click += new System.EventHandler(this.InsGHFMenu_Click);

			cntxtMenu.Items.Add(cntxtInsMenu);
			#endregion


			#region GR
			cntxtMenu.Items.Add(strGR,  imgLayout.Images[(int)UsedLayoutImages.Reorder]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "GroupReOrder";
			cntxtMenu.Items.Add(new ToolStripSeparator());
			#endregion


			#region Copy
			cntxtMenu.Items.Add(strCopy, imgLayout.Images[(int)UsedLayoutImages.Copy]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Copy";
			#endregion


			#region Paste
			cntxtMenu.Items.Add(strPaste, imgLayout.Images[(int)UsedLayoutImages.Paste]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Paste";
			#endregion


			#region Cut
			cntxtMenu.Items.Add(strCut, imgLayout.Images[(int)UsedLayoutImages.Cut]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Cut";
			#endregion


			#region Del
			cntxtMenu.Items.Add(strDel, imgLayout.Images[(int)UsedLayoutImages.Delete]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Delete";

			cntxtMenu.Items.Add(new ToolStripSeparator());
			// Separators that are shown or hidden with the items around them also get names so
			// they can be found later.
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "hideableseparator";
			#endregion


			#region BTF
			cntxtMenu.Items.Add(strBTF, imgLayout.Images[(int)UsedLayoutImages.BringToFront]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "BringToFront";
			#endregion


			#region STB
			cntxtMenu.Items.Add(strSTB, imgLayout.Images[(int)UsedLayoutImages.SendToBack]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "SentToBack";
			#endregion

			#region FB
			cntxtMenu.Items.Add(strFB, imgLayout.Images[(int)UsedLayoutImages.Borders]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "FormatBorder";

			cntxtMenu.Items.Add(new ToolStripSeparator());
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "formatborderseparator";
			#endregion


			#region FieldContent
			cntxtMenu.Items.Add(strFieldContent, imgLayout.Images[(int)UsedLayoutImages.Content]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "FieldContent";
			#endregion

			cntxtMenu.Items.Add(new ToolStripSeparator());
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "fieldcontentseparator";

			#region Sorting
			cntxtMenu.Items.Add(strSorting);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "Sorting";
			#endregion


			// Handlers are attached by name after all items exist; a renamed item would fail this
			// lookup.
			cntxtMenu.Items["GroupReOrder"].Click += new System.EventHandler(this.GroupReOrderMenu_Click);
			cntxtMenu.Items["Copy"].Click += new System.EventHandler(this.CopyMenu_Click);
			cntxtMenu.Items["Paste"].Click += new System.EventHandler(this.PasteMenu_Click);
			cntxtMenu.Items["Cut"].Click += new System.EventHandler(this.CutMenu_Click);
			cntxtMenu.Items["Delete"].Click += new System.EventHandler(this.DeleteMenu_Click);
			cntxtMenu.Items["BringToFront"].Click += new System.EventHandler(this.BringToFrontMenu_Click);
			cntxtMenu.Items["SentToBack"].Click += new System.EventHandler(this.SentToBackMenu_Click);
			cntxtMenu.Items["FormatBorder"].Click += new System.EventHandler(this.FormatBorderMenu_Click);
			cntxtMenu.Items["FieldContent"].Click += new System.EventHandler(this.FieldContentMenu_Click);
			cntxtMenu.Items["Sorting"].Click += new System.EventHandler(this.SortingMenu_Click);

			cntxtMenu.Items.Add(new ToolStripSeparator());

			#region Settings
			// Page setup reuses SettingsMenu_Click, which is shared with the tree's context menu.
			cntxtMenu.Items.Add(DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27063), imgLayout.Images[(int)UsedLayoutImages.PrintStyle]);
			cntxtMenu.Items[cntxtMenu.Items.Count - 1].Name = "pageSetup";
			#endregion

			cntxtMenu.Items["pageSetup"].Click += new System.EventHandler(this.SettingsMenu_Click);
		}

		/// <summary>
		/// On the designer's request for a context menu the form cancels it and shows its own menu
		/// at the mouse position. Because this sets the flag, the next request is let through
		/// unchanged and only clears the flag.
		/// </summary>
		private void arDesigner_ContextMenuOpen(object sender, DataDynamics.ActiveReports.Design.ContextMenuOpenArgs e)
		{
			if (isContextMenuOpen)
			{
				isContextMenuOpen = false;
				return;
			}
			// Cancelled even when the template is invalid, so no menu is shown at all in that
			// case.
			e.Cancel = true;

			if (m_BomTemplate.isValid )
			{
				arDesigner.ContextMenuStrip = cntxtMenu;
				arDesigner.ContextMenuStrip.Show(this, PointToClient(MousePosition));
				isContextMenuOpen = true;
			}
		}
		
		/// <summary>
		/// Each designer action below asks the designer whether it is currently allowed before
		/// running it, and marks the template changed only after it actually ran.
		/// </summary>
		private void InsRHFMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.InsertReportHeaderFooter))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.InsertReportHeaderFooter);
				setChanged();
			}
		}

		private void InsPHFMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.InsertPageHeaderFooter))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.InsertPageHeaderFooter);
				setChanged();
			}
		}

		private void InsGHFMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.InsertGroupHeaderFooter))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.InsertGroupHeaderFooter);
				setChanged();
			}
		}
		
		private void GroupReOrderMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.GroupReOrder))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.GroupReOrder);
				setChanged();
			}
		}
		
		private void BringToFrontMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.BringToFront))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.BringToFront);
				setChanged();
			}
		}
		
		private void SentToBackMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.SendToBack ))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.SendToBack);
				setChanged();
			}
		}

		private void FormatBorderMenu_Click(object sender, EventArgs e)
		{
			#region format border
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.FormatBorder))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.FormatBorder);
				setChanged();
			}
			#endregion

		}

		/// <summary>
		/// Copy leaves the report unchanged, so unlike the other actions it does not mark the
		/// template changed.
		/// </summary>
		private void CopyMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.Copy))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.Copy);
			}
		}

		private void PasteMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.Paste))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.Paste);
				setChanged();
			}
		}

		private void CutMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.Cut))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.Cut);
				setChanged();
			}
		}

		private void DeleteMenu_Click(object sender, EventArgs e)
		{
			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.Delete))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.Delete);
				setChanged();
			}
		}

		/// <summary>
		/// Edits the binding and text of the first selected control. The menu item is enabled only
		/// when that control is a text box or a picture.
		/// </summary>
		private void FieldContentMenu_Click(object sender, EventArgs e)
		{
			DataDynamics.ActiveReports.ARControl ctl = (DataDynamics.ActiveReports.ARControl)arDesigner.Selection[0];

			bool isInMainFormHeaderFooter = false;
			// The control is checked against report and page header and footer sections by their
			// section names; a section that does not exist is skipped.
			if (!isInMainFormHeaderFooter && arDesigner.Report.Sections["ReportHeader"] != null)
				isInMainFormHeaderFooter = arDesigner.Report.Sections["ReportHeader"].Controls.Contains(ctl);

			if (!isInMainFormHeaderFooter && arDesigner.Report.Sections["ReportFooter"] != null)
				isInMainFormHeaderFooter = arDesigner.Report.Sections["ReportFooter"].Controls.Contains(ctl);

			if (!isInMainFormHeaderFooter && arDesigner.Report.Sections["PageHeader"] != null)
				isInMainFormHeaderFooter = arDesigner.Report.Sections["PageHeader"].Controls.Contains(ctl);

			if (!isInMainFormHeaderFooter && arDesigner.Report.Sections["PageFooter"] != null)
				isInMainFormHeaderFooter = arDesigner.Report.Sections["PageFooter"].Controls.Contains(ctl);

			// The dialog works on a snapshot of the control; the control is changed only when it
			// ends with OK.
			fieldContentStruct tField = new fieldContentStruct( ctl );

			frmFieldContent frmFldContnt = new frmFieldContent(isInMainFormHeaderFooter, tField, m_BomTemplate.IsReadOnly);

			if (DialogResult.OK == frmFldContnt.ShowDialog(this))
			{
				ctl.DataField = frmFldContnt.Field.m_DataField;

				// Text boxes also get text and summary settings: page number uses PageCount over
				// the whole report, number of pages uses PageCount with no running summary,
				// anything else no summary.
				if (tField.m_bIsTextBox)
				{
					DataDynamics.ActiveReports.TextBox tb = (DataDynamics.ActiveReports.TextBox)ctl;
					tb.Text = frmFldContnt.Field.m_Text;
					tb.SummaryRunning = DataDynamics.ActiveReports.SummaryRunning.None;

					if (frmFldContnt.Field.IsPageNoField)
					{
						tb.SummaryType = DataDynamics.ActiveReports.SummaryType.PageCount;
						tb.SummaryRunning = DataDynamics.ActiveReports.SummaryRunning.All;
					}
					else if (frmFldContnt.Field.IsNoOfPagesField)
						tb.SummaryType = DataDynamics.ActiveReports.SummaryType.PageCount;
					else
						tb.SummaryType = DataDynamics.ActiveReports.SummaryType.None;
				}

				arPropertyGrid.Refresh();
				arDesigner.Refresh();

				setChanged();
			}

		}
		
		/// <summary>
		/// Page setup applies only to the template node itself (level 3), not to DSTV parts or
		/// upper levels.
		/// </summary>
		private void SettingsMenu_Click(object sender, EventArgs e)
		{
			if (arReportExplorer.SelectedNode == null || arReportExplorer.SelectedNode.Level != 3)
				return;

			if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.PageSetup))
			{
				arDesigner.ExecuteAction(DataDynamics.ActiveReports.Design.DesignerAction.PageSetup);
				setChanged();
			}
		}
		
		/// <summary>
		/// Right mouse press: before the context menu opens, every entry is enabled or shown
		/// according to what the designer currently allows.
		/// </summary>
		private void arDesigner_MouseDown(object sender, MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				#region Enable Disable
				// The insert entries are reached by position, relying on the order built in
				// cntxtMenu_Create.
				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.InsertReportHeaderFooter))
					((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[0].Enabled = true;
				else
					((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[0].Enabled = false;


				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.InsertPageHeaderFooter))
					((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[1].Enabled = true;
				else
					((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[1].Enabled = false;


				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.InsertGroupHeaderFooter))
					((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[2].Enabled = true;
				else
					((ToolStripMenuItem)cntxtMenu.Items[0]).DropDownItems[2].Enabled = false;


				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.GroupReOrder))
					cntxtMenu.Items["GroupReOrder"].Enabled = true;
				else
					cntxtMenu.Items["GroupReOrder"].Enabled = false;


				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.BringToFront))
					cntxtMenu.Items["BringToFront"].Enabled = true;
				else
					cntxtMenu.Items["BringToFront"].Enabled = false;


				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.SendToBack ))
					cntxtMenu.Items["SentToBack"].Enabled = true;
				else
					cntxtMenu.Items["SentToBack"].Enabled = false;


				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.FormatBorder))
					cntxtMenu.Items["FormatBorder"].Enabled = true;
				else
					cntxtMenu.Items["FormatBorder"].Enabled = false;
				#endregion

				#region Show/Hide
				// Whether Copy is allowed chooses the item set: when it is, object commands (copy,
				// bring to front, send to back, borders) are shown and group reorder hidden;
				// otherwise the reverse.
				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.Copy))
				{
					cntxtMenu.Items["Copy"].Visible = true;
					cntxtMenu.Items["GroupReOrder"].Visible = false;
					cntxtMenu.Items["BringToFront"].Visible = true;
					cntxtMenu.Items["SentToBack"].Visible = true;
					cntxtMenu.Items["FormatBorder"].Visible = true;
					cntxtMenu.Items["hideableseparator"].Visible = true;
				}
				else
				{
					cntxtMenu.Items["Copy"].Visible = false;
					cntxtMenu.Items["GroupReOrder"].Visible = true;
					cntxtMenu.Items["BringToFront"].Visible = false;
					cntxtMenu.Items["SentToBack"].Visible = false;
					cntxtMenu.Items["FormatBorder"].Visible = false;
					cntxtMenu.Items["hideableseparator"].Visible = false;
				}


				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.Paste ))
					cntxtMenu.Items["Paste"].Enabled = true;
				else
					cntxtMenu.Items["Paste"].Enabled = false;


				// Cut is shown or hidden, while Paste and Delete stay visible and are only enabled
				// or disabled.
				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.Cut ))
					cntxtMenu.Items["Cut"].Visible = true;
				else
					cntxtMenu.Items["Cut"].Visible = false;


				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.Delete ))
					cntxtMenu.Items["Delete"].Enabled = true;
				else
					cntxtMenu.Items["Delete"].Enabled = false;
				#endregion

				#region Show/Hide FieldContent
				// Field content needs a selection on which FormatBorder is allowed, whose first
				// object is a TextBox or Picture type deriving directly from ARControl.
				if (arDesigner.QueryActionEnabled(DataDynamics.ActiveReports.Design.DesignerAction.FormatBorder))
				{
					if (arDesigner.Selection.Count > 0)
					{
						String ctrlTypeName = (arDesigner.Selection[0]).GetType().BaseType.FullName;
						String ctrlTypeFullName = (arDesigner.Selection[0]).GetType().FullName;
						if (ctrlTypeName == "DataDynamics.ActiveReports.ARControl" &&
							(
							   ctrlTypeFullName == "DataDynamics.ActiveReports.TextBox"
							|| ctrlTypeFullName == "DataDynamics.ActiveReports.Picture"
							)
							)
						{
							cntxtMenu.Items["FieldContent"].Enabled = true;
						}
						else
						{
							cntxtMenu.Items["FieldContent"].Enabled = false;
						}
					}
					else
					{
						cntxtMenu.Items["FieldContent"].Enabled = false;
					}
				}
				else
				{
					cntxtMenu.Items["FieldContent"].Enabled = false;
				}
				#endregion

				#region Show/Hide Sorting
				// Sorting is enabled only when the first selected object is a Detail or
				// GroupHeader section; with an empty selection its state is left as it was.
				if (arDesigner.Selection.Count > 0)
				{
					String ctrlTypeName = (arDesigner.Selection[0]).GetType().BaseType.FullName;
					if (ctrlTypeName == "DataDynamics.ActiveReports.Section")
					{
						DataDynamics.ActiveReports.SectionType section = ((DataDynamics.ActiveReports.Section)arDesigner.Selection[0]).Type;
						if ((DataDynamics.ActiveReports.SectionType.Detail == section) || (DataDynamics.ActiveReports.SectionType.GroupHeader == section))
						{
							cntxtMenu.Items["Sorting"].Enabled = true;
						}
						else
						{
							cntxtMenu.Items["Sorting"].Enabled = false;
						}
					}
					else
					{
						cntxtMenu.Items["Sorting"].Enabled = false;
					}
				}
				#endregion

			}
		}

		/// <summary>
		/// The sorting dialog gets the selected section and the template's definition XML; it is
		/// reached only when the first selection is a section.
		/// </summary>
		private void SortingMenu_Click(object sender, EventArgs e)
		{
			frmSorting frm = new frmSorting((DataDynamics.ActiveReports.Section)arDesigner.Selection[0], m_BomTemplate.ReportDefinitionXml);

			if (DialogResult.OK == frm.ShowDialog())
			{
				setChanged();
			}
		}

		/// <summary>
		/// Before closing, pending edits are offered for saving, then the current template is
		/// stored in the registry as location and key.
		/// </summary>
		private void frmDesignerForm_FormClosing(object sender, FormClosingEventArgs e)
		{
			SaveTemplateIfModified();

			int sdSource = (int)m_BomTemplate.Location;
			// Example: template 42 at a location whose value is 1 is stored as "1/42".
			DotNetRoots.AstRegistry.BOM_LastOpenTemplate = sdSource.ToString() + "/" + m_BomTemplate.TemplateKey.ToString();
		}

        /// <summary>
        /// Only with non-96 DPI: places Cancel, OK and Use right to left in the panel's
        /// bottom-right corner, 3 pixels apart and from the edges, all spaced by Cancel's width.
        /// </summary>
        private void splitContainerDesigner_Panel1_SizeChanged(object sender, EventArgs e)
        {
            if (this.ResetButtonsLocation)
            {
                Size client = splitContainerDesigner.Panel1.ClientSize;
                // With a 460 by 512 panel and 68 by 20 buttons, Cancel lands at (389, 489), OK at
                // (318, 489) and Use at (247, 489).
                btnCancel.Location = new Point(client.Width - (btnCancel.Width + 3), client.Height - (btnCancel.Height + 3));
                btnOk.Location = new Point(client.Width - 2 * (btnCancel.Width + 3), client.Height - (btnCancel.Height + 3));
                btnUse.Location = new Point(client.Width - 3 * (btnCancel.Width + 3), client.Height - (btnCancel.Height + 3));
            }
        }

		/// <summary>
		/// Asks whether to save only when the template is marked changed, and writes it on Yes. The
		/// flag is cleared whatever the answer, so No drops the pending question. The callers shown
		/// here ignore the result.
		/// </summary>
		private bool SaveTemplateIfModified()
		{
			bool retval = true;
			if (m_bTemplateWasChanged)
			{
				DialogResult dlgRes;
				String strQuestion = DotNetRoots.DatabaseAccess.AstCrtlDb.Instance.readGUI_PRP(27016);

				strQuestion = strQuestion + " '" + m_BomTemplate.TemplateRunName + "' ?";
				dlgRes = MessageBox.Show(strQuestion, 
										 Text, 
										 MessageBoxButtons.YesNo, 
										 MessageBoxIcon.Question);
				switch (dlgRes)
				{
					case DialogResult.Yes:
						writeTemplateToDatabase();
						retval = true;
						break;
					case DialogResult.No:
						retval = true;
						break;
					case DialogResult.Cancel:
						retval = false;
						break;
				}
				m_bTemplateWasChanged = false;
			}
			return retval;
		}

        /// <summary>
        /// True while the list is being filled programmatically; list handlers test it to ignore
        /// events they would otherwise act on.
        /// </summary>
        private bool SuspendFireingEventsForListView { get; set; }
        /// <summary>
        /// Set once in the constructor from the screen DPI.
        /// </summary>
        private bool ResetButtonsLocation { get; set; }

		/// <summary>
		/// Single entry point for marking edits; read-only templates are never marked, so they
		/// never trigger a save prompt.
		/// </summary>
		private void setChanged()
		{
			if (m_BomTemplate.IsReadOnly) return;
			m_bTemplateWasChanged = true;
		}

		#region events
		/// <summary>
		/// Raised by frmDstvControl whenever the DSTV template is edited.
		/// </summary>
		private void frmDstvControl_TemplateWasChanged(object sender, EventArgs e)
		{
			setChanged();
		}

		/// <summary>
		/// Any value edited in the property grid counts as a change, even when the designer does
		/// not report itself dirty.
		/// </summary>
		void frmDesignerForm_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
		{
			setChanged();
		}
		#endregion

    }
}
