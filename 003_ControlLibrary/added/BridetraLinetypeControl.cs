using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;

namespace ControlLibrary
{
    /// <summary>
    /// A choice of linetype: the names defined in the profile's linetype file (lines "*NAME,description" of a
    /// .lin file in the data folder's Shared\Support), with ByLayer, ByBlock and Continuous, and the current value.
    /// </summary>
    public class BridetraLinetypeControl : ComboBox
    {
        private static string s_linetypeFile = string.Empty;

        public event EventHandler linetypeValueChanged;

        public BridetraLinetypeControl(string linetype)
        {
            IsEditable = false;
            foreach (string name in LinetypeNames())
                Items.Add(name);
            if (!string.IsNullOrEmpty(linetype) && !Items.Contains(linetype))
                Items.Add(linetype);
            SelectedItem = linetype;
            SelectionChanged += (sender, e) => linetypeValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public string Linetype
        {
            get { return SelectedItem as string ?? string.Empty; }
        }

        /// <summary>Sets the linetype file of the current defaults profile (its C40_LinetypeFilename).</summary>
        public static void SetProfileLinetype(string fileName)
        {
            s_linetypeFile = fileName ?? string.Empty;
        }

        public static List<string> LinetypeNames()
        {
            var names = new List<string> { "ByLayer", "ByBlock", "Continuous" };
            try
            {
                string path = Path.Combine(DotNetRoots.AstRegistry.AdvanceSteelDataPath, "Shared", "Support", s_linetypeFile);
                if (s_linetypeFile.Length > 0 && File.Exists(path))
                {
                    foreach (string line in File.ReadAllLines(path))
                    {
                        if (!line.StartsWith("*"))
                            continue;
                        string name = line.Substring(1).Split(',')[0].Trim();
                        if (name.Length > 0 && !names.Contains(name))
                            names.Add(name);
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
            }
            return names;
        }
    }
}
