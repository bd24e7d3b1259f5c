// Stand-in for the viewer's toolbar of DataDynamics.ActiveReports.Viewer.Viewer: its font and its tools by id.
using System.Collections.Generic;
using System.Drawing;

namespace DataDynamics.ActiveReports.Viewer
{
    public class Toolbar
    {
        public Font Font { get; set; }
        public ToolsCollection Tools { get; } = new ToolsCollection();
    }

    public class ToolsCollection
    {
        private readonly Dictionary<int, Tool> m_tools = new Dictionary<int, Tool>();

        public Tool ToolById(int id)
        {
            Tool t;
            if (!m_tools.TryGetValue(id, out t))
                m_tools[id] = t = new Tool { Id = id, Visible = true };
            return t;
        }
    }

    public class Tool
    {
        public int Id { get; set; }
        public bool Visible { get; set; }
    }
}
