/*
 * Turns text lines into native property data and the module's descriptors, then drives those
 * descriptors the way the entity-properties pane would. Properties reads every line first and
 * keeps two parallel lists: the descriptors, and the native record each one reads. It sets the
 * `set` lines aside, then prints the rows, applies the edits by index into both lists, prints
 * again and hands the rows to ShowGrid. ShowGrid wraps each descriptor in a GridRow inside a
 * PropertyRows object for a real PropertyGrid, and Tokens splits each input line.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing.Design;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace Host
{
    /// <summary>
    /// `properties &lt;input file | lines&gt;`: does the host's part for the entity-properties pane. It builds
    /// the property data in native memory from the input, makes the module's descriptors for it, prints
    /// each row (category, name, value), applies the `set` lines through the descriptors as the grid does,
    /// prints the changed flags and the changes reported to the host's interface, lists the colours, and
    /// shows the rows in a PropertyGrid (a form shown briefly, then closed; run it under Xvfb).
    /// Input lines: `colour Name r g b`, `bool|int|double|string|color Category:Name value [readonly]`
    /// (value `?` = not set, the selected entities differ), `point Category:Name x y z [readonly]`,
    /// `set Category:Name[ X|Y|Z] value`; `#` starts a comment.
    /// </summary>
    public static partial class Program
    {
        private static unsafe int Properties(string[] args)
        {
            if (args.Length == 0)
            {
                Console.Error.WriteLine("usage: host properties <input file> | \"<line>\" ...");
                return 2;
            }
            // A single argument that names an existing file is read as the input. Otherwise every
            // argument is one line, so a lone line that matches a file name is read as that file.
            IEnumerable<string> lines = args.Length == 1 && File.Exists(args[0]) ? File.ReadAllLines(args[0]) : args;
            using (EntityPropertyData data = new EntityPropertyData())
            {
                List<EntityPropertyDescriptor> rows = new List<EntityPropertyDescriptor>();
                List<IntPtr> rowData = new List<IntPtr>();
                List<string[]> sets = new List<string[]>();
                foreach (string line in lines)
                {
                    // Tokens drops comments and honours quotes; blank and comment-only lines give
                    // no tokens and are skipped.
                    string[] f = Tokens(line);
                    if (f.Length == 0)
                    {
                        continue;
                    }
                    // The readonly flag is only looked for as the last token, so on a point line
                    // it must follow z.
                    bool readOnly = f[f.Length - 1] == "readonly";
                    string value = f.Length > 2 ? f[2] : null;
                    // A value of ? leaves the property unset (null), which GetValue later reports
                    // as <varies>. A missing value token gives null, which still counts as set.
                    bool set = value != "?";
                    ParamCoordinator* p;
                    switch (f[0])
                    {
                        // Colour lines only register a named colour for the colour rows and add no
                        // row of their own.
                        case "colour":
                            data.AddColor(f[1], int.Parse(f[2]), int.Parse(f[3]), int.Parse(f[4]));
                            continue;
                        // Edits are held back until every row exists, so a set line may come
                        // before the property it changes.
                        case "set":
                            sets.Add(f);
                            continue;
                        case "bool":
                            p = data.AddBool(f[1], set ? bool.Parse(value) : (bool?)null, readOnly);
                            Add(rows, rowData, new EPBoolDescriptor(p, data.Interface), p);
                            break;
                        case "int":
                            p = data.AddInt(f[1], set ? int.Parse(value) : (int?)null, readOnly);
                            Add(rows, rowData, new EPIntDescriptor(p, data.Interface), p);
                            break;
                        // Double rows keep their value as text, like string rows; only the
                        // descriptor differs.
                        case "double":
                            p = data.AddText(f[1], set ? value : null, readOnly);
                            Add(rows, rowData, new EPDoubleDescriptor(p, data.Interface), p);
                            break;
                        case "string":
                            p = data.AddText(f[1], set ? value : null, readOnly);
                            Add(rows, rowData, new EPStringDescriptor(p, data.Interface), p);
                            break;
                        case "color":
                            p = data.AddColorProperty(f[1], set ? value : null, readOnly);
                            Add(rows, rowData, new EPColorDescriptor(p, data.Interface), p);
                            break;
                        // A point is one native record shown as three rows, one per coordinate.
                        // All three share p, and setData points each component descriptor at its
                        // own coordinate (0 = X, 1 = Y, 2 = Z), in the same order as the suffixes.
                        case "point":
                            p = data.AddPoint3D(f[1], f[2], f[3], f[4], readOnly);
                            string[] suffixes = { " X", " Y", " Z" };
                            for (int i = 0; i < 3; i++)
                            {
                                EP3DPointComponentDescriptor component = new EP3DPointComponentDescriptor(p, data.Interface, suffixes[i]);
                                component.setData(EntityPropertyData.PointCoordinate(p, i));
                                Add(rows, rowData, component, p);
                            }
                            break;
                        default:
                            throw new FormatException("Unknown input line: " + line);
                    }
                }

                Console.WriteLine("properties:");
                PrintRows(rows);

                foreach (string[] f in sets)
                {
                    // (descriptors compare equal by name, and all are named "Property", so rows are found by index)
                    int index = rows.FindIndex(r => r.Category + ":" + r.DisplayName == f[1]);
                    // The name must match the category and display name joined by a colon, exactly
                    // as written. An unknown name stops the whole command, and Main then returns
                    // 1.
                    if (index < 0)
                    {
                        throw new ArgumentException("No property " + f[1]);
                    }
                    EntityPropertyDescriptor row = rows[index];
                    // The text goes through the row's converter with the invariant culture, so 1.5
                    // parses the same under any locale. A row without a converter from string gets
                    // the raw text.
                    object value = row.Converter != null && row.Converter.CanConvertFrom(typeof(string))
                        ? row.Converter.ConvertFromInvariantString(f[2])
                        : f[2];
                    // The component is null because the descriptors read and write the native
                    // record directly; the changed flag and stored value printed next show what
                    // the write did to that record.
                    row.SetValue(null, value);
                    // Add keeps rowData parallel to rows, so the same index gives this row's
                    // native record.
                    ParamCoordinator* p = (ParamCoordinator*)rowData[index];
                    Console.WriteLine("set " + f[1] + " = " + f[2] + ": changed flag " + EntityPropertyData.HasChanged(p)
                        + ", stored " + Stored(row, p));
                }

                // The second listing and the reported changes appear only when there was at least
                // one edit.
                if (sets.Count > 0)
                {
                    Console.WriteLine("after the edits:");
                    PrintRows(rows);
                    Console.WriteLine("changes reported to the host: " + string.Join(", ", data.ReportedChanges));
                }

                // Take(1) runs this block once, for the first colour row, and not at all when
                // there is none. Each standard name is printed with what findColorByName returns
                // for it.
                foreach (EPColorDescriptor color in rows.OfType<EPColorDescriptor>().Take(1))
                {
                    ColorTypeConverter converter = (ColorTypeConverter)color.Converter;
                    UITypeEditor editor = (UITypeEditor)color.GetEditor(typeof(UITypeEditor));
                    Console.WriteLine("colours: " + string.Join(", ", converter.GetStandardValues(null).Cast<string>()
                        .Select(n => n + "=" + converter.findColorByName(n))));
                    // GetPaintValueSupported tells whether the grid would draw a swatch beside the
                    // value.
                    Console.WriteLine("colour editor: " + editor.GetType().Name + ", swatch " + editor.GetPaintValueSupported(null));
                }

                ShowGrid(rows);
                // The descriptors are disposed here, while the using block still keeps alive the
                // native data their pointers refer to.
                foreach (EntityPropertyDescriptor row in rows)
                {
                    row.Dispose();
                }
            }
            return 0;
        }

        /// <summary>
        /// Keeps rows and rowData the same length with matching indices; every row, point
        /// components included, has to be added through here.
        /// </summary>
        private static unsafe void Add(List<EntityPropertyDescriptor> rows, List<IntPtr> rowData, EntityPropertyDescriptor row, ParamCoordinator* p)
        {
            rows.Add(row);
            rowData.Add((IntPtr)p);
        }

        /// <summary>
        /// Reads the value straight from native memory by descriptor type, apart from GetValue.
        /// Double and string rows fall through to the text value. A point component prints all
        /// three coordinates, because the three share one record.
        /// </summary>
        private static unsafe string Stored(EntityPropertyDescriptor row, ParamCoordinator* p)
        {
            if (row is EPBoolDescriptor) return EntityPropertyData.BoolValue(p).ToString();
            if (row is EPIntDescriptor) return EntityPropertyData.IntValue(p).ToString();
            if (row is EPColorDescriptor) return EntityPropertyData.ColorValue(p);
            if (row is EP3DPointComponentDescriptor)
            {
                return "(" + string.Join(", ", Enumerable.Range(0, 3).Select(i => EntityPropertyData.ReadWstr(EntityPropertyData.PointCoordinate(p, i)))) + ")";
            }
            return EntityPropertyData.TextValue(p);
        }

        /// <summary>
        /// A null value, which comes from a ? input, prints as &lt;varies&gt;; the type name and
        /// the read-only mark come from the descriptor.
        /// </summary>
        private static void PrintRows(IEnumerable<EntityPropertyDescriptor> rows)
        {
            foreach (EntityPropertyDescriptor row in rows)
            {
                object value = row.GetValue(null);
                Console.WriteLine("  [" + row.Category + "] " + row.DisplayName + " = " + (value == null ? "<varies>" : value)
                    + " (" + row.PropertyType.Name + (row.IsReadOnly ? ", read-only" : "") + ")");
            }
        }

        /// <summary>Shows the rows in a PropertyGrid on a form for a moment and prints what the grid holds.</summary>
        private static void ShowGrid(List<EntityPropertyDescriptor> rows)
        {
            using (Form form = new Form { Text = "Entity Properties", Width = 360, Height = 480 })
            using (PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill })
            {
                form.Controls.Add(grid);
                grid.SelectedObject = new PropertyRows(rows);
                // A WinForms timer fires on the UI thread, so it can close the form from inside
                // Application.Run. Starting it on Shown makes the 800 ms count from when the form
                // is visible, and Application.Run returns once the form closes.
                Timer close = new Timer { Interval = 800 };
                close.Tick += (s, e) => { close.Stop(); form.Close(); };
                form.Shown += (s, e) => close.Start();
                Application.Run(form);
                // The grid is read after the form has closed. The walk climbs from the selected
                // item to the root, whose children are the categories, and their children are the
                // rows. With nothing selected, the listing is empty.
                GridItem root = grid.SelectedGridItem;
                while (root != null && root.Parent != null)
                {
                    root = root.Parent;
                }
                StringBuilder shown = new StringBuilder();
                int count = 0;
                foreach (GridItem category in root == null ? new GridItem[0] : root.GridItems.Cast<GridItem>())
                {
                    shown.Append(" [" + category.Label + "]");
                    foreach (GridItem item in category.GridItems)
                    {
                        shown.Append(" " + item.Label + "=" + item.Value);
                        count++;
                    }
                }
                Console.WriteLine("grid showed " + count + " rows:" + shown);
            }
        }

        /// <summary>The object the grid shows: the descriptors as its properties (the pane's own holder is not among the sources).</summary>
        private sealed class PropertyRows : CustomTypeDescriptor
        {
            private readonly PropertyDescriptorCollection rows;

            public PropertyRows(IEnumerable<EntityPropertyDescriptor> rows)
            {
                // Each row is wrapped with its position, so every wrapper's Name is distinct:
                // Property0, Property1, and so on.
                this.rows = new PropertyDescriptorCollection(rows.Select((r, i) => (PropertyDescriptor)new GridRow(r, i)).ToArray());
            }

            public override PropertyDescriptorCollection GetProperties() => rows;

            /// <summary>
            /// Both overloads return the same collection and ignore any attribute filter, so the
            /// grid lists every row.
            /// </summary>
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) => rows;
        }

        /// <summary>
        /// Hands every call on to one of the module's descriptors under a name of its own. The module names
        /// all its descriptors "Property" and tells rows apart by category and display name; Mono's
        /// PropertyGrid looks rows up by name, so without this it would show the first row nine times.
        /// </summary>
        private sealed class GridRow : PropertyDescriptor
        {
            private readonly EntityPropertyDescriptor row;

            /// <summary>
            /// The index from PropertyRows makes the name unique; passing null attributes leaves
            /// all metadata to the overrides below.
            /// </summary>
            public GridRow(EntityPropertyDescriptor row, int index) : base("Property" + index, null)
            {
                this.row = row;
            }

            public override string Category => row.Category;
            public override string DisplayName => row.DisplayName;
            public override Type ComponentType => row.ComponentType;
            public override Type PropertyType => row.PropertyType;
            public override bool IsReadOnly => row.IsReadOnly;
            public override TypeConverter Converter => row.Converter;
            public override object GetEditor(Type editorBaseType) => row.GetEditor(editorBaseType);
            public override bool CanResetValue(object component) => row.CanResetValue(component);
            public override void ResetValue(object component) => row.ResetValue(component);
            public override bool ShouldSerializeValue(object component) => row.ShouldSerializeValue(component);
            public override object GetValue(object component) => row.GetValue(component);
            public override void SetValue(object component, object value) => row.SetValue(component, value);
        }

        /// <summary>
        /// Splits a line on whitespace, with double quotes grouping words: string "Frame:Name" "two
        /// words" gives string, Frame:Name and two words. Quote characters are dropped, "" gives an
        /// empty token, and an unclosed quote runs to the end of the line.
        /// </summary>
        private static string[] Tokens(string line)
        {
            // Everything from the first # on is cut before quotes are looked at, so a # cannot
            // appear inside a quoted value either.
            int hash = line.IndexOf('#');
            if (hash >= 0)
            {
                line = line.Substring(0, hash);
            }
            List<string> tokens = new List<string>();
            StringBuilder current = null;
            bool quoted = false;
            foreach (char c in line)
            {
                if (c == '"')
                {
                    quoted = !quoted;
                    // Opening a quote starts a token even when nothing follows, which is how ""
                    // becomes an empty token.
                    current = current ?? new StringBuilder();
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (current != null)
                    {
                        tokens.Add(current.ToString());
                        current = null;
                    }
                }
                else
                {
                    (current = current ?? new StringBuilder()).Append(c);
                }
            }
            if (current != null)
            {
                tokens.Add(current.ToString());
            }
            return tokens.ToArray();
        }
    }
}
