// Stand-in for DataDynamics.ActiveReports.Section: a band of a report (header, detail, footer) holding controls.
using System;
using System.Drawing;

namespace DataDynamics.ActiveReports
{
    public abstract class Section
    {
        protected Section(SectionType type)
        {
            Type = type;
            Name = type.ToString();
        }

        public SectionType Type { get; }
        public string Name { get; set; }
        public ControlCollection Controls { get; } = new ControlCollection();
        public float Height { get; set; } = 0.25f;
        public Color BackColor { get; set; } = Color.Transparent;
        public bool Visible { get; set; } = true;

        /// <summary>
        /// Format is the only section event raised here, while ActiveReports also raises
        /// BeforePrint and AfterPrint.
        /// </summary>
        public event EventHandler Format;

        internal void OnFormat()
        {
            Format?.Invoke(this, EventArgs.Empty);
        }

        internal static Section Create(SectionType type)
        {
            switch (type)
            {
                case SectionType.ReportHeader: return new ReportHeader();
                case SectionType.PageHeader: return new PageHeader();
                case SectionType.GroupHeader: return new GroupHeader();
                case SectionType.GroupFooter: return new GroupFooter();
                case SectionType.PageFooter: return new PageFooter();
                case SectionType.ReportFooter: return new ReportFooter();
                default: return new Detail();
            }
        }
    }
}
