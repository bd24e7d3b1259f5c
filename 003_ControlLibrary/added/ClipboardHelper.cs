using System;
using System.Collections.Generic;
using System.Windows;

namespace ControlLibrary
{
    /// <summary>Reads the clipboard's text as rows of tab-separated cells (as spreadsheets copy them).</summary>
    public static class ClipboardHelper
    {
        public static List<string[]> ParseClipboardData()
        {
            string text = Clipboard.ContainsText() ? Clipboard.GetText() : string.Empty;
            return ParseText(text);
        }

        /// <summary>One string array per line; a last empty line (the copy's closing line break) is dropped.</summary>
        public static List<string[]> ParseText(string text)
        {
            var rows = new List<string[]>();
            string[] lines = (text ?? string.Empty).Replace("\r\n", "\n").Split('\n');
            int count = lines.Length;
            if (count > 0 && lines[count - 1].Length == 0)
                count--;
            for (int i = 0; i < count; i++)
                rows.Add(lines[i].Split('\t'));
            return rows;
        }
    }
}
