/*
 * Tests the colour property descriptor and the array drop-down editor against an in-memory
 * EntityPropertyData. Each test adds a property to a colour table, wraps it in a descriptor, and
 * checks the value, the recorded changes and what the converter and editor show. Colours are
 * matched by exact name: a name that matches nothing is refused and leaves both the value and the
 * change log untouched. Stub editor services stand in for the property grid's drop-down.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using Host;
using Xunit;

namespace EntProp.Tests
{
    /// <summary>The colour descriptor with its converter and editor, and the array drop-down editors.</summary>
    public unsafe class ColorAndEditorTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test starts from a fresh colour
        /// table and an empty change list, and the data is disposed afterwards.
        /// </summary>
        private readonly EntityPropertyData data = new EntityPropertyData();

        public ColorAndEditorTests()
        {
            // The order of insertion is the order of the table: ByLayer is 0, Red is 1 and Yellow
            // is 2.
            data.AddColor("ByLayer", 0, 0, 0);
            data.AddColor("Red", 255, 0, 0);
            data.AddColor("Yellow", 255, 255, 0);
        }

        public void Dispose() => data.Dispose();

        [Fact]
        public void Color_ShowsTheName_SetCopiesTheTableEntry()
        {
            ParamCoordinator* p = data.AddColorProperty("General:Color", "Red");
            EPColorDescriptor d = new EPColorDescriptor(p, data.Interface);

            Assert.Equal("Red", d.GetValue(null));
            d.SetValue(null, "Yellow");

            // Setting a colour copies the table entry into the property, both its name and its RGB
            // triple.
            Assert.Equal("Yellow (255,255,0)", EntityPropertyData.ColorValue(p));
            Assert.Equal("Yellow", d.GetValue(null));
            // The change is reported exactly once, under the property's full name.
            Assert.Equal(new[] { "General:Color" }, data.ReportedChanges);
        }

        [Fact]
        public void Color_UnknownName_IsRefused_AndNothingChanges()
        {
            ParamCoordinator* p = data.AddColorProperty("General:Color", "Red");
            EPColorDescriptor d = new EPColorDescriptor(p, data.Interface);

            // Names are matched case-sensitively, so "red" does not match "Red" and is refused.
            Assert.Throws<ArgumentException>(() => d.SetValue(null, "red"));

            Assert.Equal("Red (255,0,0)", EntityPropertyData.ColorValue(p));
            Assert.False(EntityPropertyData.HasChanged(p));
            Assert.Empty(data.ReportedChanges);
        }

        [Fact]
        public void ColorConverter_ListsTheHostsColours_InTableOrder()
        {
            EPColorDescriptor d = new EPColorDescriptor(data.AddColorProperty("General:Color", "Red"), data.Interface);
            ColorTypeConverter converter = (ColorTypeConverter)d.Converter;

            Assert.Equal(new[] { "ByLayer", "Red", "Yellow" }, converter.GetStandardValues(null).Cast<string>());
            // A lookup by name gives the table index, or -1 when no name matches exactly.
            Assert.Equal((1, -1), (converter.findColorByName("Red"), converter.findColorByName("RED")));
        }

        [Fact]
        public void ColorEditor_PaintsTheSwatchInTheNamedColour()
        {
            EPColorDescriptor d = new EPColorDescriptor(data.AddColorProperty("General:Color", "Red"), data.Interface);
            UITypeEditor editor = (UITypeEditor)d.GetEditor(typeof(UITypeEditor));

            using (Bitmap swatch = new Bitmap(20, 14))
            {
                using (Graphics g = Graphics.FromImage(swatch))
                {
                    g.Clear(Color.White);
                    // The editor paints the current value, which is the name "Red", into the whole
                    // rectangle.
                    editor.PaintValue(new PaintValueEventArgs(null, d.GetValue(null), g, new Rectangle(0, 0, 20, 14)));
                }
                // The centre pixel of the 20 by 14 swatch must be pure red and not the white
                // background.
                Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), swatch.GetPixel(10, 7).ToArgb());
            }
        }

        [Fact]
        public void ArrayEditor_DropsDownTheList_AndReturnsTheOneBasedRow()
        {
            EntPropStringArrayUITypeEditor editor = new EntPropStringArrayUITypeEditor(data.AddText("General:Names", "a"));
            EditorService service = new EditorService();

            // The stub selects index 1, and the editor returns 2, which is the row counted from
            // one.
            Assert.Equal(2, editor.EditValue(null, service, 0));
            Assert.True(service.Closed);
            // With no editor service the editor leaves the value unchanged.
            Assert.Equal("kept", editor.EditValue(null, new NoServices(), "kept"));
        }

        /// <summary>Picks the second row of the list the editor drops down.</summary>
        private sealed class EditorService : IWindowsFormsEditorService, IServiceProvider
        {
            /// <summary>
            /// Set by CloseDropDown, so the test can check that the editor closed its list.
            /// </summary>
            public bool Closed;

            /// <summary>
            /// The stub returns itself only for the editor service the editor asks for, and null
            /// for anything else.
            /// </summary>
            public object GetService(Type serviceType) => serviceType == typeof(IWindowsFormsEditorService) ? this : null;

            /// <summary>
            /// Fills in two rows and selects the second one before the call returns, as a user
            /// would.
            /// </summary>
            public void DropDownControl(Control control)
            {
                ListBox list = (ListBox)control;
                list.Items.Add("first");
                list.Items.Add("second");
                list.SelectedIndex = 1;
            }

            public void CloseDropDown() => Closed = true;

            public DialogResult ShowDialog(Form dialog) => DialogResult.None;
        }

        private sealed class NoServices : IServiceProvider
        {
            /// <summary>
            /// Returns no services, to test what the editor does without a drop-down host.
            /// </summary>
            public object GetService(Type serviceType) => null;
        }
    }
}
