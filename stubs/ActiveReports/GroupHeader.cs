// Stand-in for DataDynamics.ActiveReports.GroupHeader: the band opening a group of rows with one value of DataField.
namespace DataDynamics.ActiveReports
{
    public class GroupHeader : Section
    {
        public GroupHeader() : base(SectionType.GroupHeader) { }

        public string DataField { get; set; }
    }
}
