// Stand-in for DataDynamics.ActiveReports.Design.Designer: a plain layout editor. It keeps a report, shows its
// sections and controls in a tree, edits the selected one in the property grid, and carries out the designer
// actions (insert header/footer pairs, copy, cut, paste, delete, bring to front, send to back) on the layout; page
// setup, border and group order open a small dialog (a property grid of the page settings or of the selected
// control's border, a list of the group headers to move up or down), whose edits the layout keeps.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace DataDynamics.ActiveReports.Design
{
    public class Designer : UserControl
    {
        /// <summary>
        /// A tree of sections and their controls stands in for the ActiveReports design surface,
        /// which draws the report's bands and controls to scale and lets them be moved and sized
        /// with the mouse.
        /// </summary>
        private readonly TreeView m_tree = new TreeView { Dock = DockStyle.Fill, HideSelection = false };
        private ActiveReport m_report = new ActiveReport();
        private readonly List<ARControl> m_clipboard = new List<ARControl>();
        private PropertyGrid m_grid;

        public Designer()
        {
            Controls.Add(m_tree);
            m_tree.AfterSelect += (s, e) => Select(e.Node == null ? null : e.Node.Tag);
            m_tree.MouseDown += (s, e) => OnMouseDown(e);
            m_tree.MouseUp += (s, e) =>
            {
                // Only the event is raised here and no menu opens, so Cancel changes nothing,
                // unlike the ActiveReports designer, which shows its own context menu unless a
                // handler cancels it.
                if (e.Button == MouseButtons.Right)
                    ContextMenuOpen?.Invoke(this, new ContextMenuOpenArgs());
            };
            NewReport();
        }

        public ActiveReport Report { get { return m_report; } }
        public ArrayList Selection { get; } = new ArrayList();
        public bool IsDirty { get; set; }
        /// <summary>
        /// No edit made in this designer is recorded in this undo history, unlike the ActiveReports
        /// designer, whose undo manager lets designer edits be undone and redone.
        /// </summary>
        public UndoManager UndoManager { get; } = new UndoManager();
        /// <summary>
        /// This and the settings below are stored but change nothing in this designer, whereas the
        /// ActiveReports designer applies them, for example to its ruler units, to locking controls
        /// in place and to showing its report tabs.
        /// </summary>
        public MeasurementUnits DesignUnits { get; set; }
        public bool EnableScripting { get; set; }
        public bool LockControls { get; set; }
        public bool ReportTabsVisible { get; set; }
        public bool ShowDataSourceIcon { get; set; }
        public object ToolBoxItem { get; set; }
        /// <summary>
        /// Choosing an item in this toolbox adds no control to the report here, unlike the
        /// ActiveReports designer, which places the chosen control kind on the design surface.
        /// </summary>
        public Toolbox.Toolbox Toolbox { get; set; }

        public PropertyGrid PropertyGrid
        {
            get { return m_grid; }
            set
            {
                m_grid = value;
                if (m_grid != null) m_grid.PropertyValueChanged += (s, e) => Changed();
            }
        }

        public event SelectionChangedEventHandler SelectionChanged;
        public event ContextMenuOpenEventHandler ContextMenuOpen;
        public event LayoutChangedEventHandler LayoutChanged;
        public event EditModeExitEventHandler EditModeExit;

        public void NewReport()
        {
            m_report = new ActiveReport();
            m_report.Sections.Add(new PageHeader());
            m_report.Sections.Add(new Detail());
            m_report.Sections.Add(new PageFooter());
            Selection.Clear();
            IsDirty = false;
            Rebuild();
        }

        public void LoadReport(Stream stream)
        {
            var report = new ActiveReport();
            report.LoadLayout(XmlReader.Create(stream));
            m_report = report;
            Selection.Clear();
            Rebuild();
            IsDirty = true;
        }

        /// <summary>Writes the layout as UTF-16 XML with its byte order mark.</summary>
        public void SaveReport(Stream stream)
        {
            var settings = new XmlWriterSettings { Encoding = new UnicodeEncoding(false, true), Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
                m_report.SaveLayout(writer);
        }

        public ToolStrip[] CreateToolStrips(params DesignerToolStrips[] kinds)
        {
            var strips = new List<ToolStrip>();
            foreach (DesignerToolStrips kind in kinds)
            {
                var strip = new ToolStrip { Text = kind.ToString() };
                // Only Menu and Standard strips get items here, a File item with no entries and
                // four action buttons; every other kind yields an empty strip, whereas the
                // ActiveReports designer fills each toolbar with its buttons.
                if (kind == DesignerToolStrips.Menu)
                    strip.Items.Add(new ToolStripMenuItem("File"));
                else if (kind == DesignerToolStrips.Standard)
                    foreach (DesignerAction a in new[] { DesignerAction.Cut, DesignerAction.Copy, DesignerAction.Paste, DesignerAction.Delete })
                    {
                        DesignerAction action = a;
                        strip.Items.Add(new ToolStripButton(a.ToString(), null, (s, e) => { if (QueryActionEnabled(action)) ExecuteAction(action); }));
                    }
                strips.Add(strip);
            }
            return strips.ToArray();
        }

        private Section SelectedSection
        {
            get
            {
                if (Selection.Count == 0) return null;
                var s = Selection[0] as Section;
                if (s != null) return s;
                var c = Selection[0] as ARControl;
                return c == null ? null : SectionOf(c);
            }
        }

        private Section SectionOf(ARControl c)
        {
            foreach (Section s in m_report.Sections)
                if (s.Controls.Contains(c)) return s;
            return null;
        }

        private bool Has(SectionType t)
        {
            foreach (Section s in m_report.Sections) if (s.Type == t) return true;
            return false;
        }

        public bool QueryActionEnabled(DesignerAction action)
        {
            bool control = Selection.Count > 0 && Selection[0] is ARControl;
            switch (action)
            {
                case DesignerAction.InsertReportHeaderFooter: return !Has(SectionType.ReportHeader);
                case DesignerAction.InsertPageHeaderFooter: return !Has(SectionType.PageHeader);
                case DesignerAction.InsertGroupHeaderFooter: return true;
                case DesignerAction.Copy:
                case DesignerAction.Cut:
                case DesignerAction.BringToFront:
                case DesignerAction.SendToBack:
                case DesignerAction.FormatBorder: return control;
                case DesignerAction.Delete: return Selection.Count > 0 && (control || Selection[0] is GroupHeader);
                case DesignerAction.Paste: return m_clipboard.Count > 0 && SelectedSection != null;
                case DesignerAction.GroupReOrder: return Has(SectionType.GroupHeader);
                case DesignerAction.PageSetup: return true;
            }
            return false;
        }

        public void ExecuteAction(DesignerAction action)
        {
            Section section = SelectedSection;
            ARControl control = Selection.Count > 0 ? Selection[0] as ARControl : null;
            switch (action)
            {
                case DesignerAction.InsertReportHeaderFooter:
                    m_report.Sections.Insert(0, new ReportHeader());
                    m_report.Sections.Add(new ReportFooter());
                    break;
                case DesignerAction.InsertPageHeaderFooter:
                    m_report.Sections.Insert(0, new PageHeader());
                    m_report.Sections.Add(new PageFooter());
                    break;
                case DesignerAction.InsertGroupHeaderFooter:
                    {
                        int detail = m_report.Sections.FindIndex(s => s.Type == SectionType.Detail);
                        int n = 1;
                        while (m_report.Sections["GroupHeader" + n] != null) n++;
                        m_report.Sections.Insert(detail, new GroupHeader { Name = "GroupHeader" + n });
                        m_report.Sections.Insert(detail + 2, new GroupFooter { Name = "GroupFooter" + n });
                    }
                    break;
                case DesignerAction.Copy:
                case DesignerAction.Cut:
                    m_clipboard.Clear();
                    foreach (object o in Selection)
                        if (o is ARControl) m_clipboard.Add(((ARControl)o).Clone());
                    if (action == DesignerAction.Cut) goto case DesignerAction.Delete;
                    return;
                case DesignerAction.Paste:
                    foreach (ARControl c in m_clipboard)
                    {
                        ARControl copy = c.Clone();
                        int n = 1;
                        while (section.Controls[c.Name + n] != null) n++;
                        copy.Name = c.Name + n;
                        section.Controls.Add(copy);
                    }
                    break;
                case DesignerAction.Delete:
                    if (control != null) section.Controls.Remove(control);
                    else if (Selection[0] is GroupHeader)
                    {
                        int i = m_report.Sections.IndexOf((Section)Selection[0]);
                        int headers = 0;
                        for (int j = 0; j <= i; j++) if (m_report.Sections[j].Type == SectionType.GroupHeader) headers++;
                        m_report.Sections.RemoveAt(i);
                        var footers = m_report.Sections.FindAll(s => s.Type == SectionType.GroupFooter);
                        int k = footers.Count - headers;
                        if (k >= 0 && k < footers.Count) m_report.Sections.Remove(footers[k]);
                    }
                    Selection.Clear();
                    break;
                case DesignerAction.BringToFront:
                    section.Controls.Remove(control);
                    section.Controls.Add(control);
                    break;
                case DesignerAction.SendToBack:
                    section.Controls.Remove(control);
                    section.Controls.Insert(0, control);
                    break;
                case DesignerAction.PageSetup:
                    if (!Edit("Page setup", new PropertyGrid { SelectedObject = m_report.PageSettings, ToolbarVisible = false })) return;
                    break;
                case DesignerAction.FormatBorder:
                    if (!Edit("Border", new PropertyGrid { SelectedObject = control.Border, ToolbarVisible = false })) return;
                    break;
                case DesignerAction.GroupReOrder:
                    {
                        var list = new ListBox { DisplayMember = "Name", Dock = DockStyle.Fill };
                        list.Items.AddRange(m_report.Sections.FindAll(s => s.Type == SectionType.GroupHeader).ToArray());
                        var order = new Panel();
                        order.Controls.Add(list);
                        order.Controls.Add(MoveButton(list, "Down", 1));
                        order.Controls.Add(MoveButton(list, "Up", -1));
                        if (!Edit("Group order", order)) return;
                        Reorder(list.Items.Cast<Section>().ToList());
                    }
                    break;
                default:
                    return;
            }
            Changed();
            Rebuild();
        }

        /// <summary>Shows a small dialog of the editor with OK and Cancel; on Cancel the layout is put back as it was.</summary>
        private bool Edit(string title, Control editor)
        {
            XmlDocument before = ActiveReports.Layout.Write(m_report);
            using (var form = new Form { Text = title, ClientSize = new System.Drawing.Size(360, 300), FormBorderStyle = FormBorderStyle.FixedDialog, MaximizeBox = false, MinimizeBox = false, StartPosition = FormStartPosition.CenterParent })
            {
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.Add(cancel);
                buttons.Controls.Add(ok);
                editor.Dock = DockStyle.Fill;
                form.Controls.Add(editor);
                form.Controls.Add(buttons);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog(FindForm()) == DialogResult.OK) return true;
            }
            ActiveReports.Layout.Read(m_report, before);
            Select(null);
            Rebuild();
            return false;
        }

        private static Button MoveButton(ListBox list, string text, int step)
        {
            var button = new Button { Text = text, Dock = DockStyle.Right };
            button.Click += (s, e) =>
            {
                int i = list.SelectedIndex, j = i + step;
                if (i < 0 || j < 0 || j >= list.Items.Count) return;
                object item = list.Items[i];
                list.Items.RemoveAt(i);
                list.Items.Insert(j, item);
                list.SelectedIndex = j;
            };
            return button;
        }

        /// <summary>Puts the group headers in the given order; each footer moves with its header (the last footer
        /// closes the first header), as the report runs them.</summary>
        private void Reorder(List<Section> headers)
        {
            List<Section> old = m_report.Sections.FindAll(s => s.Type == SectionType.GroupHeader);
            List<Section> footers = m_report.Sections.FindAll(s => s.Type == SectionType.GroupFooter);
            if (footers.Count == old.Count)
                footers = headers.Select(h => footers[old.Count - 1 - old.IndexOf(h)]).Reverse().ToList();
            int header = 0, footer = 0;
            for (int i = 0; i < m_report.Sections.Count; i++)
                if (m_report.Sections[i].Type == SectionType.GroupHeader) m_report.Sections[i] = headers[header++];
                else if (m_report.Sections[i].Type == SectionType.GroupFooter) m_report.Sections[i] = footers[footer++];
        }

        private void Changed()
        {
            IsDirty = true;
            LayoutChanged?.Invoke(this, new LayoutChangedArgs());
            EditModeExit?.Invoke(this, new EditModeExitEventArgs());
        }

        private void Select(object item)
        {
            Selection.Clear();
            if (item != null) Selection.Add(item);
            if (m_grid != null) m_grid.SelectedObject = item;
            SelectionChanged?.Invoke();
        }

        private void Rebuild()
        {
            m_tree.BeginUpdate();
            m_tree.Nodes.Clear();
            foreach (Section s in m_report.Sections)
            {
                TreeNode node = m_tree.Nodes.Add(s.Name);
                node.Tag = s;
                foreach (ARControl c in s.Controls)
                {
                    string text = c is TextBox ? ((TextBox)c).Text : c is Label ? ((Label)c).Text : "";
                    node.Nodes.Add(new TreeNode(c.Name + "  " + (c.DataField ?? text)) { Tag = c });
                }
            }
            m_tree.ExpandAll();
            m_tree.EndUpdate();
        }

        public override void Refresh()
        {
            Rebuild();
            base.Refresh();
        }
    }
}
