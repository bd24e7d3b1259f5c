// Stands in for the host's filer: an in-memory record of the version and the named items, in write order.
using System.Collections.Generic;

namespace AstSTEELAUTOMATIONLib
{
    public class FilerClass : IFiler
    {
        public int Version { get; private set; }
        public List<KeyValuePair<string, object>> Items { get; } = new List<KeyValuePair<string, object>>();
        public List<string> ItemsRead { get; } = new List<string>();

        public int readVersion()
        {
            return Version;
        }

        public void writeVersion(int Version)
        {
            this.Version = Version;
        }

        public object readItem(string Name)
        {
            foreach (var item in Items)
                if (item.Key == Name)
                {
                    ItemsRead.Add(Name);
                    return item.Value;
                }
            throw new KeyNotFoundException("No item " + Name + " in the filer.");
        }

        public void writeItem(object Value, string Name)
        {
            Items.Add(new KeyValuePair<string, object>(Name, Value));
        }
    }
}
