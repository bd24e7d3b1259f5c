using System.Windows;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// The resources the controls find by key (FindResource and DynamicResource). The host merges them into
    /// the application's resources before it creates the panels.
    /// </summary>
    public partial class ProjectExplorerResources : ResourceDictionary
    {
        public ProjectExplorerResources()
        {
            InitializeComponent();
        }
    }
}
