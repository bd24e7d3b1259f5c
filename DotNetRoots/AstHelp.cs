using System;
using System.IO;
using System.Windows.Forms;

namespace DotNetRoots
{
    /// <summary>
    /// The product's help: the compiled help file in the data folder's Help folder, opened at a command's topic.
    /// </summary>
    public static class AstHelp
    {
        /// <summary>Shows the topic of the command (its name as keyword); false when there is no help file.</summary>
        public static bool showHelp(Control parent, string topic)
        {
            string file = Path.Combine(AstRegistry.AdvanceSteelDataPath, "Help", "Help.chm");
            if (!File.Exists(file))
                return false;
            Help.ShowHelp(parent, file, HelpNavigator.KeywordIndex, topic);
            return true;
        }
    }
}
