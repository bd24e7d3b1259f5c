/*
 * Checks the typed property descriptors against parameter records that EntityPropertyData builds
 * in native memory. Each test adds a record from a "Category:Name" description and wraps its
 * pointer and the data's Interface in a descriptor. It then reads and writes through the
 * descriptor and inspects the record directly through EntityPropertyData's static readers. xUnit
 * makes a new instance for each test, so each test gets its own EntityPropertyData, which Dispose
 * releases afterwards.
 */
using System;
using Host;
using Xunit;

namespace EntProp.Tests
{
    /// <summary>The typed descriptors over property data the host built in native memory.</summary>
    public unsafe class DescriptorTests : IDisposable
    {
        /// <summary>
        /// Holds the native records for one test; every ParamCoordinator pointer a test uses comes
        /// from this instance and is used only while it lives.
        /// </summary>
        private readonly EntityPropertyData data = new EntityPropertyData();

        public void Dispose() => data.Dispose();

        [Fact]
        public void Bool_ReadsAndWritesTheNativeFlag_MarksChanged_ReportsToHost()
        {
            ParamCoordinator* p = data.AddBool("General:Visible", true);
            EPBoolDescriptor d = new EPBoolDescriptor(p, data.Interface);

            // A null component still reads the record, and the description is split at its colon
            // into Category "General" and DisplayName "Visible".
            Assert.Equal(("General", "Visible", typeof(bool), true), (d.Category, d.DisplayName, d.PropertyType, d.GetValue(null)));
            bool raised = false;
            // The handler only sets a flag, so the final assertion shows that SetValue raised the
            // change notification for the component it was given.
            d.AddValueChanged(this, (s, e) => raised = true);
            // One write is checked three ways below: the native flag, the record's changed mark,
            // and the host's list of reported changes, which holds the description string.
            d.SetValue(this, false);

            Assert.False(EntityPropertyData.BoolValue(p));
            Assert.True(EntityPropertyData.HasChanged(p));
            Assert.Equal(new[] { "General:Visible" }, data.ReportedChanges);
            Assert.True(raised);
        }

        [Fact]
        public void Int_ReadsAndWritesTheNativeInt()
        {
            ParamCoordinator* p = data.AddInt("General:Count", 7);
            EPIntDescriptor d = new EPIntDescriptor(p, data.Interface);

            Assert.Equal(7, d.GetValue(null));
            // Writing 9 through the descriptor must land in the record itself, so IntValue and
            // GetValue both read back 9 and the record is marked changed.
            d.SetValue(null, 9);

            Assert.Equal(9, EntityPropertyData.IntValue(p));
            Assert.Equal(9, d.GetValue(null));
            Assert.True(EntityPropertyData.HasChanged(p));
        }

        [Fact]
        public void Double_IsTextTheGridPassesThrough()
        {
            // A double property is stored as text, so the record is added with AddText and the
            // descriptor reports string as its PropertyType.
            ParamCoordinator* p = data.AddText("Geometry:Radius", "12.5");
            EPDoubleDescriptor d = new EPDoubleDescriptor(p, data.Interface);

            Assert.Equal(typeof(string), d.PropertyType);
            Assert.Equal("12.5", d.GetValue(null));
            // The stored text must equal "20.25" exactly, and the host must get one change report
            // under the description.
            d.SetValue(null, "20.25");

            Assert.Equal("20.25", EntityPropertyData.TextValue(p));
            Assert.Equal(new[] { "Geometry:Radius" }, data.ReportedChanges);
        }

        [Fact]
        public void String_LongerThanItsBuffer_IsSetWhole()
        {
            ParamCoordinator* p = data.AddText("General:Layer", "Beams");
            EPStringDescriptor d = new EPStringDescriptor(p, data.Interface);
            // 300 characters (299 'x' plus '!') replace the five of "Beams"; the final '!' would
            // be missing if the text were cut short.
            string text = new string('x', 299) + "!";

            d.SetValue(null, text);

            Assert.Equal(text, EntityPropertyData.TextValue(p));
            Assert.Equal(text, d.GetValue(null));
        }

        [Fact]
        public void PointComponent_ShowsOneCoordinate_AndWritesItBack()
        {
            ParamCoordinator* p = data.AddPoint3D("Geometry:Centre", "1.5", "2", "-3");
            // The " Y" suffix is appended to the description's name part, giving "Centre Y"; until
            // setData is called the descriptor has no coordinate and reads null.
            EP3DPointComponentDescriptor y = new EP3DPointComponentDescriptor(p, data.Interface, " Y");

            Assert.Null(y.GetValue(null));
            // PointCoordinate(p, 1) picks the second of the three coordinate strings, "2" of
            // ("1.5", "2", "-3").
            y.setData(EntityPropertyData.PointCoordinate(p, 1));
            Assert.Equal(("Geometry", "Centre Y", "2"), (y.Category, y.DisplayName, y.GetValue(null)));

            // Only that coordinate is rewritten: the second becomes "4.75", the first stays "1.5",
            // and the changed mark is set on the whole point record p.
            y.SetValue(null, "4.75");

            Assert.Equal("4.75", EntityPropertyData.ReadWstr(EntityPropertyData.PointCoordinate(p, 1)));
            Assert.Equal("1.5", EntityPropertyData.ReadWstr(EntityPropertyData.PointCoordinate(p, 0)));
            Assert.Equal("4.75", y.GetValue(null));
            Assert.True(EntityPropertyData.HasChanged(p));
        }

        [Fact]
        public void UnsetValues_ShowBlank_UntilEdited()
        {
            // A null initial value adds a record that is not set, and each descriptor kind then
            // reads null.
            ParamCoordinator* b = data.AddBool("General:Visible", null);
            ParamCoordinator* i = data.AddInt("General:Count", null);
            ParamCoordinator* s = data.AddText("General:Layer", null);

            Assert.Null(new EPBoolDescriptor(b, data.Interface).GetValue(null));
            Assert.Null(new EPIntDescriptor(i, data.Interface).GetValue(null));
            EPStringDescriptor text = new EPStringDescriptor(s, data.Interface);
            Assert.Null(text.GetValue(null));

            // The first write through the descriptor also marks the record as set, which IsSet
            // confirms.
            text.SetValue(null, "Beams");

            Assert.Equal("Beams", text.GetValue(null));
            Assert.True(EntityPropertyData.IsSet(s));
        }

        [Fact]
        public void Description_SplitsAtTheFirstColon()
        {
            // Only the first colon splits: "Geometry:Start:X" gives Category "Geometry" and
            // DisplayName "Start:X", and with no colon the whole text becomes the category and the
            // name is empty.
            EPStringDescriptor twoColons = new EPStringDescriptor(data.AddText("Geometry:Start:X", "1"), data.Interface);
            EPStringDescriptor noColon = new EPStringDescriptor(data.AddText("Material", "S235"), data.Interface);

            Assert.Equal(("Geometry", "Start:X"), (twoColons.Category, twoColons.DisplayName));
            Assert.Equal(("Material", ""), (noColon.Category, noColon.DisplayName));
        }
    }
}
