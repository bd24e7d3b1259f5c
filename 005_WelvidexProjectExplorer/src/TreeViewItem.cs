/*
 * Defines bit-flag statuses for tree items and two kind enums whose numbering differs (kLevel is 1
 * in TreeViewItemType but 2 in TreeViewType), so an integer cast between them picks the wrong
 * member.
 */
namespace Welvidex.ProjectExplorer
{
    public enum TreeViewItemStatus
    {
        /// <summary>
        /// Each status is its own bit, so flags combine by OR: kFolder | kOn is 0x0005.
        /// </summary>
        kFolder = 0x0001,
        kActive = 0x0002,
        kOn = 0x0004,
        kReadOnly = 0x0008,
        kMarked = 0x0010,
        kSelected = 0x0020
    }

    public enum TreeViewItemType
    {
        // Main
        kStructure,
        kLevel,
        kModelView,
        kQuery,
        kGroups,

        kWorkPlane,
        kFolder,

        // Other names the code uses for the structure entry
        kBuilding = kStructure,
        Structure = kStructure
    }

    public enum TreeViewType
    {
        kStructure,
        kModelView,
        kLevel,
        kQuery,
        kGroup,
        kWorkPlane,
        kStructures = kStructure
    }
}
