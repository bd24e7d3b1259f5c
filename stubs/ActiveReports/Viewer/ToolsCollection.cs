// Stand-in for the viewer toolbar's ToolsCollection of DataDynamics.ActiveReports.Viewer.Viewer.
using System.Collections.Generic;

namespace DataDynamics.ActiveReports.Viewer
{
    public class ToolsCollection
    {
        private readonly Dictionary<int, Tool> m_tools = new Dictionary<int, Tool>();

        public Tool ToolById(int id)
        {
            Tool t;
            if (!m_tools.TryGetValue(id, out t))
                m_tools[id] = t = new Tool { Visible = true };
            return t;
        }
    }
}
