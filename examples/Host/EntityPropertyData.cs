using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Host
{
    /// <summary>
    /// The host's side of the entity-properties pane: property data in native memory, laid out as the
    /// module's glue reads it (the 32-bit layout: ParamCoordinator +12 description wstring "Category:Name",
    /// +40 changed flag, +41 read-only flag, +52 is-set flag, +56 the value), the host's colour table (a
    /// std::vector of EPColor) and its IPropInteractionInterface, which records the changes reported to it.
    /// All of it lives in one block from the C runtime's operator new (the stand-in's, which keeps it where the
    /// glue's 32-bit pointers reach it).
    /// </summary>
    public unsafe sealed class EntityPropertyData : IDisposable
    {
        private const int ArenaSize = 1 << 20;
        private const int ValueOffset = 56;
        private const uint TextCapacity = 127;

        private readonly byte* arena;
        private int used;
        private std.EPColorVector* colorTable;
        private readonly List<EPColorEntry> colors = new List<EPColorEntry>();
        private readonly IPropInteractionInterface.GetColorTableFn getColorTable;
        private readonly IPropInteractionInterface.PropertyChangedFn propertyChanged;

        /// <summary>Descriptions ("Category:Name") of the properties the module reported as changed, in order.</summary>
        public List<string> ReportedChanges { get; } = new List<string>();

        /// <summary>The host's IPropInteractionInterface, handed to the descriptors.</summary>
        public IPropInteractionInterface* Interface { get; }

        public EntityPropertyData()
        {
            arena = (byte*)Crt.OperatorNew(ArenaSize);
            for (int i = 0; i < ArenaSize; i++)
            {
                arena[i] = 0;
            }
            getColorTable = self => colorTable;
            propertyChanged = (self, property) => ReportedChanges.Add(ReadWstr((std.basic_string*)((byte*)property + 12)));
            void** vtable = (void**)Alloc(2 * IntPtr.Size);
            vtable[IPropInteractionInterface.GetColorTableSlot] = (void*)Marshal.GetFunctionPointerForDelegate(getColorTable);
            vtable[IPropInteractionInterface.PropertyChangedSlot] = (void*)Marshal.GetFunctionPointerForDelegate(propertyChanged);
            Interface = (IPropInteractionInterface*)Alloc(IntPtr.Size);
            Interface->vtable = vtable;
        }

        private struct EPColorEntry
        {
            public string Name;
            public int Red, Green, Blue;
        }

        /// <summary>Adds a colour to the host's colour table (three ints, taken here as red, green, blue, and the name).</summary>
        public void AddColor(string name, int red, int green, int blue)
        {
            if (colorTable != null)
            {
                throw new InvalidOperationException("The colour table is built once, before the first colour property.");
            }
            colors.Add(new EPColorEntry { Name = name, Red = red, Green = green, Blue = blue });
        }

        /// <summary>The host's colour table, built on first use: std::vector (+12 first, +16 last, +20 end of storage) of 40-byte EPColors.</summary>
        public std.EPColorVector* ColorTable
        {
            get
            {
                if (colorTable == null)
                {
                    byte* vector = Alloc(24);
                    byte* elements = Alloc(Math.Max(1, colors.Count) * 40);
                    for (int i = 0; i < colors.Count; i++)
                    {
                        WriteColor(elements + i * 40, colors[i]);
                    }
                    *(int*)(vector + 12) = (int)elements;
                    *(int*)(vector + 16) = (int)(elements + colors.Count * 40);
                    *(int*)(vector + 20) = (int)(elements + colors.Count * 40);
                    colorTable = (std.EPColorVector*)vector;
                }
                return colorTable;
            }
        }

        public ParamCoordinator* AddBool(string description, bool? value, bool readOnly = false)
        {
            byte* p = NewProperty(description, value.HasValue, readOnly, 4);
            *(bool*)(p + ValueOffset) = value ?? false;
            return (ParamCoordinator*)p;
        }

        public ParamCoordinator* AddInt(string description, int? value, bool readOnly = false)
        {
            byte* p = NewProperty(description, value.HasValue, readOnly, 4);
            *(int*)(p + ValueOffset) = value ?? 0;
            return (ParamCoordinator*)p;
        }

        /// <summary>A StringProperty: text, or a number held as text.</summary>
        public ParamCoordinator* AddText(string description, string value, bool readOnly = false)
        {
            byte* p = NewProperty(description, value != null, readOnly, 28);
            WriteWstr((std.basic_string*)(p + ValueOffset), value ?? "", TextCapacity);
            return (ParamCoordinator*)p;
        }

        /// <summary>A ColorProperty holding a copy of the named entry of the colour table.</summary>
        public ParamCoordinator* AddColorProperty(string description, string colorName, bool readOnly = false)
        {
            std.EPColorVector* table = ColorTable;
            byte* p = NewProperty(description, colorName != null, readOnly, 40);
            int index = colors.FindIndex(c => c.Name == colorName);
            WriteColor(p + ValueOffset, index >= 0 ? colors[index] : new EPColorEntry { Name = colorName ?? "" });
            return (ParamCoordinator*)p;
        }

        /// <summary>A Point3DProperty: three coordinate wstrings (X at +56, Y at +84, Z at +112).</summary>
        public ParamCoordinator* AddPoint3D(string description, string x, string y, string z, bool readOnly = false)
        {
            byte* p = NewProperty(description, true, readOnly, 84);
            WriteWstr((std.basic_string*)(p + ValueOffset), x, TextCapacity);
            WriteWstr((std.basic_string*)(p + ValueOffset + 28), y, TextCapacity);
            WriteWstr((std.basic_string*)(p + ValueOffset + 56), z, TextCapacity);
            return (ParamCoordinator*)p;
        }

        /// <summary>The coordinate wstring of component 0, 1 or 2 (X, Y, Z) of a 3D point property.</summary>
        public static std.basic_string* PointCoordinate(ParamCoordinator* point, int component)
        {
            return (std.basic_string*)((byte*)point + ValueOffset + 28 * component);
        }

        public static bool HasChanged(ParamCoordinator* p) => *((byte*)p + 40) != 0;

        public static bool IsSet(ParamCoordinator* p) => *((byte*)p + 52) != 0;

        public static bool BoolValue(ParamCoordinator* p) => *((byte*)p + ValueOffset) != 0;

        public static int IntValue(ParamCoordinator* p) => *(int*)((byte*)p + ValueOffset);

        public static string TextValue(ParamCoordinator* p) => ReadWstr((std.basic_string*)((byte*)p + ValueOffset));

        /// <summary>A colour property's name and its three ints.</summary>
        public static string ColorValue(ParamCoordinator* p)
        {
            byte* c = (byte*)p + ValueOffset;
            return ReadWstr((std.basic_string*)(c + 12)) + " (" + *(int*)c + "," + *(int*)(c + 4) + "," + *(int*)(c + 8) + ")";
        }

        private byte* NewProperty(string description, bool isSet, bool readOnly, int valueSize)
        {
            byte* p = Alloc(ValueOffset + valueSize);
            WriteWstr((std.basic_string*)(p + 12), description, (uint)description.Length);
            *(p + 41) = (byte)(readOnly ? 1 : 0);
            *(p + 52) = (byte)(isSet ? 1 : 0);
            return p;
        }

        private void WriteColor(byte* c, EPColorEntry color)
        {
            *(int*)c = color.Red;
            *(int*)(c + 4) = color.Green;
            *(int*)(c + 8) = color.Blue;
            WriteWstr((std.basic_string*)(c + 12), color.Name, TextCapacity);
        }

        /// <summary>Writes a std::wstring: in place while the capacity is under 8, else a 32-bit pointer at +4; length +20, capacity +24.</summary>
        private void WriteWstr(std.basic_string* s, string text, uint capacity)
        {
            capacity = Math.Max(capacity, (uint)text.Length);
            byte* b = (byte*)s;
            char* chars = capacity < 8 ? (char*)(b + 4) : (char*)Alloc((int)(capacity + 1) * 2);
            if (capacity >= 8)
            {
                *(int*)(b + 4) = (int)chars;
            }
            for (int i = 0; i < text.Length; i++)
            {
                chars[i] = text[i];
            }
            chars[text.Length] = '\0';
            *(uint*)(b + 20) = (uint)text.Length;
            *(uint*)(b + 24) = capacity < 8 ? 7u : capacity;
        }

        public static string ReadWstr(std.basic_string* s)
        {
            byte* b = (byte*)s;
            uint capacity = *(uint*)(b + 24);
            char* chars = capacity < 8 ? (char*)(b + 4) : (char*)*(int*)(b + 4);
            return new string(chars, 0, (int)*(uint*)(b + 20));
        }

        private byte* Alloc(int size)
        {
            size = (size + 7) & ~7;
            if (used + size > ArenaSize)
            {
                throw new OutOfMemoryException("The property data block is full.");
            }
            byte* p = arena + used;
            used += size;
            return p;
        }

        public void Dispose()
        {
            Crt.OperatorDelete(arena);
        }
    }
}
