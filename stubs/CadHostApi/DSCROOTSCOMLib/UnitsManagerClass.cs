// Stands in for the host's units manager co-class (DSCROOTSCOMLib.UnitsManagerClass): it keeps the keys of
// each unit; its dialog is a plain form with the number of decimals of each quantity.
using System.Collections.Generic;
using System.Windows.Forms;

namespace DSCROOTSCOMLib
{
    public class UnitsManagerClass : UnitsManager
    {
        private readonly Dictionary<string, int[]> m_keys = new Dictionary<string, int[]>();

        public int UseRegionalSettings { get; set; }

        private void Set(string name, Unit unit)
        {
            int t, r, p;
            unit.getKeys(out t, out r, out p);
            m_keys[name] = new[] { t, r, p };
        }

        private void Get(string name, Unit unit)
        {
            int[] k;
            if (m_keys.TryGetValue(name, out k)) unit.setKeys(k[0], k[1], k[2]);
        }

        public void setUnitOfDistance(Unit unit) { Set("Distance", unit); }
        public void getUnitOfDistance(Unit unit) { Get("Distance", unit); }
        public void setUnitOfWeight(Unit unit) { Set("Weight", unit); }
        public void getUnitOfWeight(Unit unit) { Get("Weight", unit); }
        public void setUnitOfWeightPerDistance(Unit unit) { Set("WeightPerDistance", unit); }
        public void getUnitOfWeightPerDistance(Unit unit) { Get("WeightPerDistance", unit); }
        public void setUnitOfAreaPerDistance(Unit unit) { Set("AreaPerDistance", unit); }
        public void getUnitOfAreaPerDistance(Unit unit) { Get("AreaPerDistance", unit); }
        public void setUnitOfAngle(Unit unit) { Set("Angle", unit); }
        public void getUnitOfAngle(Unit unit) { Get("Angle", unit); }
        public void setUnitOfArea(Unit unit) { Set("Area", unit); }
        public void getUnitOfArea(Unit unit) { Get("Area", unit); }

        /// <summary>Shows the units (decimals by quantity) for editing; 1 when confirmed.</summary>
        public int doModalWithCaption(string caption)
        {
            using (var form = new Form { Text = caption, Width = 320, Height = 80 + 28 * (m_keys.Count + 1), FormBorderStyle = FormBorderStyle.FixedDialog })
            {
                var boxes = new Dictionary<string, NumericUpDown>();
                int y = 10;
                foreach (var pair in m_keys)
                {
                    form.Controls.Add(new Label { Text = pair.Key, Left = 10, Top = y + 3, Width = 150 });
                    var box = new NumericUpDown { Left = 170, Top = y, Width = 60, Minimum = 0, Maximum = 9, Value = System.Math.Abs(pair.Value[2]) % 10 };
                    form.Controls.Add(box);
                    boxes[pair.Key] = box;
                    y += 28;
                }
                var ok = new Button { Text = "OK", Left = 140, Top = y + 5, DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", Left = 220, Top = y + 5, DialogResult = DialogResult.Cancel };
                form.Controls.Add(ok);
                form.Controls.Add(cancel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                if (form.ShowDialog() != DialogResult.OK) return 0;
                foreach (var pair in boxes)
                {
                    int[] k = m_keys[pair.Key];
                    k[2] = k[2] - System.Math.Abs(k[2]) % 10 + (int)pair.Value.Value;
                }
                return 1;
            }
        }
    }
}
