/*
 * Lets the user choose and order the fields a report section is sorted by, then writes that choice
 * back into the report definition XML. The constructor fills SortTokens from the existing Sort
 * nodes and FreeTokens from the section's bound controls. It converts between stored tokens and
 * display strings through the token table m_TokenCollection. The arrow and up/down buttons move
 * display strings between and within the two lists, and the selection handlers enable those
 * buttons only when the move is possible. btnOk_Click maps each display string back to its token
 * and replaces the children of the Sorting or MPSorting node (chosen by m_bIsDetail) with one Sort
 * element per entry.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Data;
using System.ComponentModel;
using DotNetRoots.DatabaseAccess;
using DataDynamics.ActiveReports;

namespace TorviTo
{
    /// <summary>
    /// Modal dialog; the caller passes the ActiveReports section and the report XML, and only
    /// btnOk_Click changes the XML.
    /// </summary>
    public class frmSorting : Form
    {
        /// <summary>
        /// Token table loaded once in the constructor; every conversion between stored token and
        /// display string in both directions goes through it.
        /// </summary>
        private DataRowCollection m_TokenCollection;
        /// <summary>
        /// The caller's document itself, held by reference, so btnOk_Click edits it in place.
        /// </summary>
        private XmlDocument m_ReportDefinitionXml;
        /// <summary>
        /// True only when the section is named exactly "Detail". It selects the Sorting node
        /// (otherwise MPSorting) in both the constructor and btnOk_Click, and removes the field
        /// filter applied to other sections.
        /// </summary>
        private bool m_bIsDetail;

        private IContainer components;
        private Label lblResult;
        private ListBox SortTokens;
        private ListBox FreeTokens;
        private Label lblSource;
        private Button btnOk;
        private Button btnLeft;
        private Button btnRight;
        private CheckBox checkSortDescending;
        private Button btnCancel;
        private Button btnDown;
        private Button btnUp;

        public frmSorting(Section selectedSection, XmlDocument _reportXml)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            // Runs after InitializeComponent because it sets captions on controls that must
            // already exist.
            LocalizeGui();

            m_ReportDefinitionXml = _reportXml;

            // Detail tokens are loaded for every section type; for other sections the fields are
            // narrowed later by IsMPTokenUsed4Sorting.
            BomDbAccess.LoadTokens(eTokenType.kTxtDetail, ref m_TokenCollection);
            SortTokens.Items.Clear();
            FreeTokens.Items.Clear();

            m_bIsDetail = (selectedSection.Name == "Detail");
            XmlNodeList sortNodeList = null;
            if (m_bIsDetail)
            {
                sortNodeList = m_ReportDefinitionXml.SelectNodes("//ActiveReportsLayout/ReportType/Sorting/Sort");
            }
            else
            {
                sortNodeList = m_ReportDefinitionXml.SelectNodes("//ActiveReportsLayout/ReportType/MPSorting/Sort");
            }

            // Sort entries keep document order, which is the order btnOk_Click writes back.
            // Direction is one setting for the whole list. bFirst ends the check once a dir
            // attribute is read, but the attribute is always read from sortNodeList[0], even when
            // that node's key failed to resolve and a later node is the first one added.
            bool bFirst = true;
            foreach (XmlNode sortNode in sortNodeList)
            {
                XmlAttribute attr = BomUtils.FindAttributeByName(sortNode.Attributes, "key");
                if (attr != null)
                {
                    // A key the token table cannot resolve yields an empty string and is dropped
                    // here, so saving after opening removes it from the XML.
                    string dispStr = BomDbAccess.GetTokenDisplayString(attr.InnerXml, ref m_TokenCollection);
                    if (!string.IsNullOrEmpty(dispStr))
                    {
                        SortTokens.Items.Add(dispStr);
                        if (bFirst)
                        {
                            attr = BomUtils.FindAttributeByName(sortNodeList[0].Attributes, "dir");
                            if (attr != null)
                            {
                                // ToUpper makes the match case-insensitive, so "Down" or "down"
                                // checks the box and any other value clears it.
                                checkSortDescending.Checked = (attr.InnerXml.ToUpper() == "DOWN");
                                bFirst = false;
                            }
                        }
                    }
                }
            }

            // Free candidates come from the section's bound controls. A field already in
            // SortTokens is left out so it never appears in both lists. Only SortTokens is
            // checked, so two controls bound to the same field add the same display string twice.
            foreach (ARControl curControl in selectedSection.Controls)
            {
                if (!string.IsNullOrEmpty(curControl.DataField))
                {
                    // Detail sections accept any bound field; other sections accept only those
                    // IsMPTokenUsed4Sorting lists, matched on the raw DataField before lookup.
                    if (m_bIsDetail || IsMPTokenUsed4Sorting(curControl.DataField))
                    {
                        string strDispToken = BomDbAccess.GetTokenDisplayString(curControl.DataField, ref m_TokenCollection);
                        if (!string.IsNullOrEmpty(strDispToken) && SortTokens.Items.IndexOf(strDispToken) < 0)
                        {
                            FreeTokens.Items.Add(strDispToken);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Captions come from AstCrtlDb.Instance by numeric id and replace the text set in
        /// InitializeComponent.
        /// </summary>
        private void LocalizeGui()
        {
            this.Text = AstCrtlDb.Instance.readGUI_PRP(27095);
            btnOk.Text = AstCrtlDb.Instance.readGUI_PRP(27005);
            btnCancel.Text = AstCrtlDb.Instance.readGUI_PRP(27006);
            lblSource.Text = AstCrtlDb.Instance.readGUI_PRP(27096);
            lblResult.Text = AstCrtlDb.Instance.readGUI_PRP(27097);
            checkSortDescending.Text = AstCrtlDb.Instance.readGUI_PRP(27098);
        }

        /// <summary>
        /// Writes the SortTokens list into the XML. If ReportType is missing it returns without
        /// writing, yet btnOk's DialogResult still closes a modal dialog with OK.
        /// </summary>
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            XmlNode sortingNode = null;
            if (m_bIsDetail)
            {
                sortingNode = m_ReportDefinitionXml.SelectSingleNode("//ActiveReportsLayout/ReportType/Sorting");
                // A missing Sorting node is created under ReportType, so saving works on a
                // definition that had no sort yet.
                if (sortingNode == null)
                {
                    XmlNode reportTypeNode = m_ReportDefinitionXml.SelectSingleNode("//ActiveReportsLayout/ReportType");
                    if (reportTypeNode == null)
                    {
                        return;
                    }
                    sortingNode = m_ReportDefinitionXml.CreateNode(XmlNodeType.Element, "Sorting", "");
                    reportTypeNode.AppendChild(sortingNode);
                }
            }
            else
            {
                sortingNode = m_ReportDefinitionXml.SelectSingleNode("//ActiveReportsLayout/ReportType/MPSorting");
                if (sortingNode == null)
                {
                    XmlNode reportTypeNode = m_ReportDefinitionXml.SelectSingleNode("//ActiveReportsLayout/ReportType");
                    if (reportTypeNode == null)
                    {
                        return;
                    }
                    sortingNode = m_ReportDefinitionXml.CreateNode(XmlNodeType.Element, "MPSorting", "");
                    reportTypeNode.AppendChild(sortingNode);
                }
            }
            // RemoveAll drops the old Sort children and the node's attributes, so the list below
            // replaces earlier entries rather than merging. An empty SortTokens leaves the node
            // empty.
            sortingNode.RemoveAll();

            // Every Sort element gets the same dir, matching the single checkbox.
            eSortingDirection dir = eSortingDirection.kUp;
            if (checkSortDescending.Checked)
            {
                dir = eSortingDirection.kDown;
            }

            string strNewNodeInnerXml = "";
            for (int ii = 0; ii < SortTokens.Items.Count; ii++)
            {
                // Display strings that no longer map to a token are skipped rather than written
                // with an empty key.
                string strToken = BomDbAccess.GetTokenByDisplayString(SortTokens.Items[ii].ToString(), ref m_TokenCollection);
                if (!string.IsNullOrEmpty(strToken))
                {
                    // A leading "../" is stripped before storing; for example, "../MX" is written
                    // as key="MX".
                    if (strToken.StartsWith("../"))
                    {
                        strToken = strToken.Substring(3);
                    }
                    strNewNodeInnerXml += "<Sort key=\"" + strToken + "\"";
                    if (dir == eSortingDirection.kUp)
                    {
                        strNewNodeInnerXml += " dir=\"Up\"/>";
                    }
                    else
                    {
                        strNewNodeInnerXml += " dir=\"Down\"/>";
                    }
                }
            }
            // Assigning InnerXml parses the built string, so the elements become child nodes of
            // sortingNode in SortTokens order.
            sortingNode.InnerXml = strNewNodeInnerXml;
        }

        /// <summary>
        /// Moves the selected free field to the end of SortTokens, then selects the first remaining
        /// free item so repeated clicks keep working.
        /// </summary>
        private void btnLeft_Click(object sender, System.EventArgs e)
        {
            if (FreeTokens.SelectedIndex != -1)
            {
                string strTemp = (string)FreeTokens.Items[FreeTokens.SelectedIndex];
                SortTokens.Items.Add(strTemp);
                // Remove deletes the first item equal to strTemp, which with duplicate entries may
                // not be the selected one.
                FreeTokens.Items.Remove(strTemp);
                if (FreeTokens.Items.Count >0)
                    FreeTokens.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Reverse of btnLeft_Click; the field goes to the end of FreeTokens, and the first
        /// remaining sort entry is selected.
        /// </summary>
        private void btnRight_Click(object sender, System.EventArgs e)
        {
            if (SortTokens.SelectedIndex != -1)
            {
                string strTemp = (string)SortTokens.Items[SortTokens.SelectedIndex];
                FreeTokens.Items.Add(strTemp);
                SortTokens.Items.Remove(strTemp);
                if (SortTokens.Items.Count >0)
                    SortTokens.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Keeps btnRight, btnUp and btnDown in step with the selection. Up is disabled at index 0
        /// and Down at the last index, so with a single entry both are off. This is what keeps
        /// btnUp_Click and btnDown_Click within range.
        /// </summary>
        private void SortTokens_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (SortTokens.SelectedIndex != -1)
            {
                btnRight.Enabled = true;

                if (SortTokens.SelectedIndex == 0)
                {
                    btnUp.Enabled = false;
                }
                else
                {
                    btnUp.Enabled = true;
                }

                if (SortTokens.SelectedIndex == SortTokens.Items.Count - 1)
                {
                    btnDown.Enabled = false;
                }
                else
                {
                    btnDown.Enabled = true;
                }
            }
            else
            {
                btnRight.Enabled = false;
                btnUp.Enabled = false;
                btnDown.Enabled = false;
            }
        }

        /// <summary>
        /// btnLeft is enabled only while a free field is selected.
        /// </summary>
        private void FreeTokens_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            if (FreeTokens.SelectedIndex != -1)
            {
                btnLeft.Enabled = true;
            }
            else
            {
                btnLeft.Enabled = false;
            }
        }

        /// <summary>
        /// Swaps the selected entry with the one above it; for example, index 2 is removed and
        /// reinserted at 1. There is no bounds check: it relies on btnUp being disabled at index 0
        /// or with no selection.
        /// </summary>
        private void btnUp_Click(object sender, System.EventArgs e)
        {
            int nPos = SortTokens.SelectedIndex;
            string strTemp = (string)SortTokens.Items[nPos];
            SortTokens.Items.RemoveAt(nPos);
            SortTokens.Items.Insert(nPos - 1, strTemp);
            // Setting SelectedIndex raises SelectedIndexChanged, which updates the Up and Down
            // buttons for the new position.
            SortTokens.SelectedIndex = nPos - 1;
        }

        /// <summary>
        /// Moves the selected entry one place toward the end, like btnUp_Click in reverse. btnDown
        /// being disabled on the last entry keeps nPos + 1 in range.
        /// </summary>
        private void btnDown_Click(object sender, System.EventArgs e)
        {
            int nPos = SortTokens.SelectedIndex;
            string strTemp = (string)SortTokens.Items[nPos];
            SortTokens.Items.RemoveAt(nPos);
            SortTokens.Items.Insert(nPos + 1, strTemp);
            SortTokens.SelectedIndex = nPos + 1;
        }

        /// <summary>
        /// Returns true only for an exact, case-sensitive match with one of the listed tokens,
        /// accepting both the "../" and the unprefixed spelling where both appear. Anything else,
        /// including null, falls through to false.
        /// </summary>
        private static bool IsMPTokenUsed4Sorting(string strToken)
        {
            bool bRes = false;
            switch (strToken)
            {
                case "../MX":
                    {
                        bRes = true;
                    }
                    break;
                case "../MY":
                    {
                        bRes = true;
                    }
                    break;
                case "../MZ":
                    {
                        bRes = true;
                    }
                    break;
                case "../MUnitWeight":
                    {
                        bRes = true;
                    }
                    break;
                case "../MUnitPaint":
                    {
                        bRes = true;
                    }
                    break;
                case "../MUnitAmount":
                    {
                        bRes = true;
                    }
                    break;
                case "../MTotalExactWeight":
                    {
                        bRes = true;
                    }
                    break;
                case "../MTotalWeight":
                    {
                        bRes = true;
                    }
                    break;
                case "../MTotalPrice":
                    {
                        bRes = true;
                    }
                    break;
                case "../MTotalPaint":
                    {
                        bRes = true;
                    }
                    break;
                case "../MTotalBoltsAmount":
                    {
                        bRes = true;
                    }
                    break;
                case "../MTotalAmount":
                    {
                        bRes = true;
                    }
                    break;
                case "../MQuantity":
                    {
                        bRes = true;
                    }
                    break;
                case "../MPrice":
                    {
                        bRes = true;
                    }
                    break;
                case "../MNum":
                    {
                        bRes = true;
                    }
                    break;
                case "../MName":
                    {
                        bRes = true;
                    }
                    break;
                case "../MAssembly":
                    {
                        bRes = true;
                    }
                    break;
                case "IMX":
                    {
                        bRes = true;
                    }
                    break;
                case "IMY":
                    {
                        bRes = true;
                    }
                    break;
                case "IMZ":
                    {
                        bRes = true;
                    }
                    break;
                case "IMUnitWeight":
                    {
                        bRes = true;
                    }
                    break;
                case "IMUnitPaint":
                    {
                        bRes = true;
                    }
                    break;
                case "IMUnitAmount":
                    {
                        bRes = true;
                    }
                    break;
                case "IMTotalExactWeight":
                    {
                        bRes = true;
                    }
                    break;
                case "IMTotalWeight":
                    {
                        bRes = true;
                    }
                    break;
                case "IMTotalPrice":
                    {
                        bRes = true;
                    }
                    break;
                case "IMTotalPaint":
                    {
                        bRes = true;
                    }
                    break;
                case "IMTotalBoltsAmount":
                    {
                        bRes = true;
                    }
                    break;
                case "IMTotalAmount":
                    {
                        bRes = true;
                    }
                    break;
                case "IMQuantity":
                    {
                        bRes = true;
                    }
                    break;
                case "IMPrice":
                    {
                        bRes = true;
                    }
                    break;
                case "IMNum":
                    {
                        bRes = true;
                    }
                    break;
                case "IMName":
                    {
                        bRes = true;
                    }
                    break;
                case "IMAssembly":
                    {
                        bRes = true;
                    }
                    break;
                case "DDrawingName":
                    {
                        bRes = true;
                    }
                    break;
                case "../DDrawingName":
                    {
                        bRes = true;
                    }
                    break;
                case "DDrawingPath":
                    {
                        bRes = true;
                    }
                    break;
                case "../DDrawingPath":
                    {
                        bRes = true;
                    }
                    break;
                case "DDrawingType":
                    {
                        bRes = true;
                    }
                    break;
                case "../DDrawingType":
                    {
                        bRes = true;
                    }
                    break;
                case "DDrawingNumber":
                    {
                        bRes = true;
                    }
                    break;
                case "../DDrawingNumber":
                    {
                        bRes = true;
                    }
                    break;
                case "DPrototypeName":
                    {
                        bRes = true;
                    }
                    break;
                case "../DPrototypeName":
                    {
                        bRes = true;
                    }
                    break;
                case "DDrawingDate":
                    {
                        bRes = true;
                    }
                    break;
                case "../DDrawingDate":
                    {
                        bRes = true;
                    }
                    break;
                case "DDrawingUpdateStatus":
                    {
                        bRes = true;
                    }
                    break;
                case "../DDrawingUpdateStatus":
                    {
                        bRes = true;
                    }
                    break;
                case "DRevisionMark":
                    {
                        bRes = true;
                    }
                    break;
                case "../DRevisionMark":
                    {
                        bRes = true;
                    }
                    break;
                case "DRevisionDate":
                    {
                        bRes = true;
                    }
                    break;
                case "../DRevisionDate":
                    {
                        bRes = true;
                    }
                    break;
                case "DRevisionAuthor":
                    {
                        bRes = true;
                    }
                    break;
                case "../DRevisionAuthor":
                    {
                        bRes = true;
                    }
                    break;
                case "DRevisionDescription":
                    {
                        bRes = true;
                    }
                    break;
                case "../DRevisionDescription":
                    {
                        bRes = true;
                    }
                    break;
            }
            return bRes;
        }

        /// <summary>
        /// Disposes the component container before the base form releases its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout from the form's resources and wires the handlers above. btnOk and
        /// btnCancel carry DialogResult values, so either closes a modal dialog without further
        /// code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSorting));
            this.lblResult = new System.Windows.Forms.Label();
            this.SortTokens = new System.Windows.Forms.ListBox();
            this.FreeTokens = new System.Windows.Forms.ListBox();
            this.lblSource = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.checkSortDescending = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnRight = new System.Windows.Forms.Button();
            this.btnLeft = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblResult
            // 
            resources.ApplyResources(this.lblResult, "lblResult");
            this.lblResult.Name = "lblResult";
            // 
            // SortTokens
            // 
            this.SortTokens.FormattingEnabled = true;
            resources.ApplyResources(this.SortTokens, "SortTokens");
            this.SortTokens.Name = "SortTokens";
            this.SortTokens.SelectedIndexChanged += new System.EventHandler(this.SortTokens_SelectedIndexChanged);
            // 
            // FreeTokens
            // 
            this.FreeTokens.FormattingEnabled = true;
            resources.ApplyResources(this.FreeTokens, "FreeTokens");
            this.FreeTokens.Name = "FreeTokens";
            this.FreeTokens.SelectedIndexChanged += new System.EventHandler(this.FreeTokens_SelectedIndexChanged);
            // 
            // lblSource
            // 
            resources.ApplyResources(this.lblSource, "lblSource");
            this.lblSource.Name = "lblSource";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // checkSortDescending
            // 
            resources.ApplyResources(this.checkSortDescending, "checkSortDescending");
            this.checkSortDescending.Name = "checkSortDescending";
            this.checkSortDescending.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnRight
            // 
            resources.ApplyResources(this.btnRight, "btnRight");
            this.btnRight.Name = "btnRight";
            this.btnRight.UseVisualStyleBackColor = false;
            this.btnRight.Click += new System.EventHandler(this.btnRight_Click);
            // 
            // btnLeft
            // 
            resources.ApplyResources(this.btnLeft, "btnLeft");
            this.btnLeft.Name = "btnLeft";
            this.btnLeft.UseVisualStyleBackColor = false;
            this.btnLeft.Click += new System.EventHandler(this.btnLeft_Click);
            // 
            // btnDown
            // 
            resources.ApplyResources(this.btnDown, "btnDown");
            this.btnDown.Name = "btnDown";
            this.btnDown.UseVisualStyleBackColor = false;
            this.btnDown.Click += new System.EventHandler(this.btnDown_Click);
            // 
            // btnUp
            // 
            resources.ApplyResources(this.btnUp, "btnUp");
            this.btnUp.Name = "btnUp";
            this.btnUp.UseVisualStyleBackColor = false;
            this.btnUp.Click += new System.EventHandler(this.btnUp_Click);
            // 
            // frmSorting
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnDown);
            this.Controls.Add(this.btnUp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.checkSortDescending);
            this.Controls.Add(this.btnRight);
            this.Controls.Add(this.btnLeft);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.lblSource);
            this.Controls.Add(this.lblResult);
            this.Controls.Add(this.SortTokens);
            this.Controls.Add(this.FreeTokens);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSorting";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
