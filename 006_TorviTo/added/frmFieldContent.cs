// The part's dialog of a report field's content: the data field it shows (a token of the list's detail rows,
// or of the header in page and report headers and footers), its text, and whether a text box shows user text,
// the current page number or the number of pages.
using System;
using System.Data;
using System.Windows.Forms;

namespace TorviTo
{
    public class frmFieldContent : PlainDialog
    {
        private readonly ComboBox cboDataField = new ComboBox { Left = 130, Top = 10, Width = 250, DropDownStyle = ComboBoxStyle.DropDown };
        private readonly TextBox txtText = new TextBox { Left = 130, Top = 42, Width = 250 };
        private readonly RadioButton rbUserText = new RadioButton { Text = "Field or text", Left = 10, Top = 80, Width = 360 };
        private readonly RadioButton rbPageNo = new RadioButton { Text = "Current page number", Left = 10, Top = 104, Width = 360 };
        private readonly RadioButton rbPageCount = new RadioButton { Text = "Number of pages", Left = 10, Top = 128, Width = 360 };
        private readonly fieldContentStruct m_field;

        public frmFieldContent(bool isInHeaderOrFooter, fieldContentStruct field, bool readOnly) : base("Field content", 390, 200)
        {
            m_field = field;
            AddLabel("Data field:", 10, 10);
            AddLabel("Text:", 10, 42);
            DataRowCollection tokens = null;
            BomDbAccess.LoadTokens(isInHeaderOrFooter ? eTokenType.kTxtHeader : eTokenType.kTxtDetail, ref tokens);
            if (tokens != null)
                foreach (DataRow row in tokens)
                    if (!row.IsNull("DataField")) cboDataField.Items.Add(Convert.ToString(row["DataField"]));
            cboDataField.Text = field.m_DataField;
            txtText.Text = field.m_Text;
            Controls.Add(cboDataField);
            Controls.Add(txtText);
            if (field.m_bIsTextBox)
            {
                Controls.Add(rbUserText);
                Controls.Add(rbPageNo);
                Controls.Add(rbPageCount);
                rbPageNo.Enabled = rbPageCount.Enabled = isInHeaderOrFooter;
                rbUserText.Checked = !field.IsPageNoField && !field.IsNoOfPagesField;
                rbPageNo.Checked = field.IsPageNoField;
                rbPageCount.Checked = field.IsNoOfPagesField;
            }
            txtText.Enabled = field.m_bIsTextBox;
            btnOK.Enabled = !readOnly;
            btnOK.Click += (s, e) => Apply();
        }

        private void Apply()
        {
            m_field.m_DataField = cboDataField.Text.Trim();
            m_field.m_Text = txtText.Text;
            if (m_field.m_bIsTextBox)
                m_field.m_TextBoxRole = rbPageNo.Checked ? eTextBoxRole.kCurrentPageNumber
                                      : rbPageCount.Checked ? eTextBoxRole.kNumberOfPages : eTextBoxRole.kUserText;
        }

        /// <summary>The field's content as the dialog leaves it.</summary>
        public fieldContentStruct Field
        {
            get { return m_field; }
        }
    }
}
