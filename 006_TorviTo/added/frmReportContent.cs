// The part's dialog of a template's report contents: which kinds of model objects the list shows (the
// visible-items mask, bit n for eSteelObjects value n).
using System;
using System.Windows.Forms;

namespace TorviTo
{
    public class frmReportContent : PlainDialog
    {
        private readonly CheckedListBox lstItems = new CheckedListBox { Left = 10, Top = 10, Width = 300, Height = 330, CheckOnClick = true };
        private readonly int m_mask;

        public frmReportContent(int presentItemMask, bool readOnly) : base("Report contents", 320, 390)
        {
            m_mask = presentItemMask;
            for (int i = 0; i < (int)eSteelObjects.kLastFromTable; i++)
            {
                string name = BomDbAccess.SteelObjectNames != null && i < BomDbAccess.SteelObjectNames.Length && !string.IsNullOrEmpty(BomDbAccess.SteelObjectNames[i])
                    ? BomDbAccess.SteelObjectNames[i] : ((eSteelObjects)i).ToString().Substring(1);
                lstItems.Items.Add(name, BomUtils.IsItemPresent(presentItemMask, i));
            }
            lstItems.Enabled = !readOnly;
            btnOK.Enabled = !readOnly;
            Controls.Add(lstItems);
        }

        /// <summary>The mask with the checked kinds; bits above the listed kinds are kept.</summary>
        public int PresentItemMask
        {
            get
            {
                int mask = m_mask & ~((1 << (int)eSteelObjects.kLastFromTable) - 1);
                for (int i = 0; i < lstItems.Items.Count; i++)
                    if (lstItems.GetItemChecked(i)) mask |= 1 << i;
                return mask;
            }
        }
    }
}
