/*
 * Captures what an ActiveReports control shows, so that report code can tell page-number boxes,
 * page-count boxes and plain user-text boxes apart. The constructor copies the control's data
 * field and, for text boxes, its text, then sets the role that the three Is...Field properties
 * test. Controls that are not text boxes keep the kUnknown role.
 */
using DataDynamics.ActiveReports;
using DataDynamics.ActiveReports.DataSources;

namespace TorviTo
{
    public class fieldContentStruct
    {
        public bool IsPageNoField
        {
            get
            {
                return ( m_TextBoxRole == eTextBoxRole.kCurrentPageNumber );
            }
        }
        public bool IsNoOfPagesField
        {
            get
            {
                return (m_TextBoxRole == eTextBoxRole.kNumberOfPages);
            }
        }
        public bool IsUserTextField
        {
            get
            {
                return (m_TextBoxRole == eTextBoxRole.kUserText);
            }
        }

        /// <summary>
        /// These start as empty strings and are set only when the control supplies non-empty
        /// values.
        /// </summary>
        public bool m_bIsTextBox = false;
        public eTextBoxRole m_TextBoxRole = eTextBoxRole.kUnknown;
        public string m_Text = "";
        public string m_strUserText = "";
        public string m_DataField = "";

        public fieldContentStruct(DataDynamics.ActiveReports.ARControl ctrl)
        {
            // The runtime type name must match exactly, so a class derived from TextBox is not
            // treated as a text box.
            m_bIsTextBox = (ctrl.GetType().ToString() == "DataDynamics.ActiveReports.TextBox");
            if (!string.IsNullOrEmpty(ctrl.DataField))
            {
                m_DataField = ctrl.DataField;
            }

            if (m_bIsTextBox)
            {
                m_TextBoxRole = eTextBoxRole.kUserText;

                TextBox textBox = (TextBox)ctrl;
                if (!string.IsNullOrEmpty(textBox.Text))
                {
                    m_Text = textBox.Text;
                }
                // A PageCount summary becomes the current page number when SummaryRunning is All
                // and the total page count for any other value; every other text box stays
                // kUserText.
                if (textBox.SummaryType == DataDynamics.ActiveReports.SummaryType.PageCount)
                {
                    if ( textBox.SummaryRunning == DataDynamics.ActiveReports.SummaryRunning.All )
                    {
                        m_TextBoxRole = eTextBoxRole.kCurrentPageNumber;
                    }
                    else
                    {
                        m_TextBoxRole = eTextBoxRole.kNumberOfPages;
                    }
                }
            }
        }
    }


}
