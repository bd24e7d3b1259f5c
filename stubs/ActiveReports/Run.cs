// Part of the report-engine stand-in (DataDynamics.ActiveReports): lays a report's sections out over the
// records of its XML data source into pages of text and picture items.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
    internal class Run
    {
        private readonly ActiveReport m_report;
        private readonly XMLDataSource m_data;
        private Page m_page;
        private float m_y;
        private readonly List<PageItem> m_pageCountItems = new List<PageItem>();

        internal Run(ActiveReport report)
        {
            m_report = report;
            // Only an XMLDataSource is read. Any other DataSource leaves the run with no records,
            // though ActiveReports also binds other sources such as database queries.
            m_data = report.DataSource as XMLDataSource;
        }

        private float PaperWidth { get { return m_report.PageSettings.PaperWidth; } }
        private float PaperHeight { get { return m_report.PageSettings.PaperHeight; } }

        private IEnumerable<Section> OfType(SectionType type)
        {
            foreach (Section s in m_report.Sections)
                if (s.Type == type)
                    yield return s;
        }

        private float FooterHeight
        {
            get
            {
                float h = 0;
                foreach (Section s in OfType(SectionType.PageFooter)) h += s.Height;
                return h;
            }
        }

        internal void Execute()
        {
            XmlNodeList records = m_data != null ? m_data.Open() : null;
            var headers = new List<GroupHeader>();
            foreach (Section s in OfType(SectionType.GroupHeader)) headers.Add((GroupHeader)s);
            var footers = new List<Section>(OfType(SectionType.GroupFooter));
            // Group footers close their headers in reverse order: the last footer belongs to the first header.
            footers.Reverse();

            NewPage();
            foreach (Section s in OfType(SectionType.ReportHeader)) Print(s);
            string[] previous = null;
            int count = records == null ? 0 : records.Count;
            for (int i = 0; i < count; i++)
            {
                m_data.Current = records[i];
                var fetch = new ActiveReport.FetchEventArgs();
                m_report.OnFetchData(fetch);
                if (fetch.EOF) break;
                var values = new string[headers.Count];
                for (int g = 0; g < headers.Count; g++)
                    values[g] = string.IsNullOrEmpty(headers[g].DataField) ? "" : Convert.ToString(m_data.Field(headers[g].DataField, false));
                int changed = 0;
                if (previous != null)
                {
                    changed = headers.Count;
                    for (int g = 0; g < headers.Count; g++)
                        if (values[g] != previous[g]) { changed = g; break; }
                    var current = records[i];
                    m_data.Current = records[i - 1];
                    for (int g = headers.Count - 1; g >= changed; g--)
                        if (g < footers.Count) Print(footers[g]);
                    m_data.Current = current;
                }
                for (int g = changed; g < headers.Count; g++) Print(headers[g]);
                foreach (Section s in OfType(SectionType.Detail)) Print(s);
                previous = values;
            }
            if (previous != null)
                for (int g = headers.Count - 1; g >= 0; g--)
                    if (g < footers.Count) Print(footers[g]);
            foreach (Section s in OfType(SectionType.ReportFooter)) Print(s);
            EndPage();
            string total = m_report.Document.Pages.Count.ToString(CultureInfo.InvariantCulture);
            foreach (PageItem item in m_pageCountItems) item.Text = total;
        }

        private void NewPage()
        {
            m_page = new Page { Width = PaperWidth, Height = PaperHeight };
            m_report.Document.Pages.Add(m_page);
            m_y = m_report.PageSettings.Margins.Top;
            foreach (Section s in OfType(SectionType.PageHeader)) Place(s);
        }

        private void EndPage()
        {
            m_y = PaperHeight - m_report.PageSettings.Margins.Bottom - FooterHeight;
            foreach (Section s in OfType(SectionType.PageFooter)) Place(s);
        }

        private void Print(Section section)
        {
            Fill(section);
            section.OnFormat();
            if (!section.Visible) return;
            if (m_y + section.Height > PaperHeight - m_report.PageSettings.Margins.Bottom - FooterHeight)
            {
                EndPage();
                NewPage();
            }
            Emit(section);
        }

        private void Place(Section section)
        {
            Fill(section);
            section.OnFormat();
            if (section.Visible) Emit(section);
        }

        /// <summary>Sets each bound control's value from the current record or from the report's fields.</summary>
        private void Fill(Section section)
        {
            foreach (ARControl c in section.Controls)
            {
                if (string.IsNullOrEmpty(c.DataField)) continue;
                Field field = m_report.Fields[c.DataField];
                var tb = c as TextBox;
                var pic = c as Picture;
                if (tb != null)
                {
                    // A DataField starting with "=" is an expression in ActiveReports. Here it is
                    // not evaluated, so the box keeps its text unless a report field has that
                    // exact name.
                    if (field != null) tb.Text = Convert.ToString(field.Value);
                    else if (m_data != null && !c.DataField.StartsWith("=")) tb.Text = Convert.ToString(m_data.Field(c.DataField, false));
                }
                else if (pic != null && field != null)
                    pic.Image = field.Value as Image;
            }
        }

        private void Emit(Section section)
        {
            float left = m_report.PageSettings.Margins.Left;
            if (section.BackColor != Color.Transparent)
                m_page.Items.Add(new PageItem { Left = left, Top = m_y, Width = m_report.PrintWidth, Height = section.Height, BackColor = section.BackColor.ToArgb() });
            foreach (ARControl c in section.Controls)
            {
                var item = new PageItem { Left = left + c.Left, Top = m_y + c.Top, Width = c.Width, Height = c.Height, Border = c.Border };
                var tb = c as TextBox;
                var lb = c as Label;
                var pic = c as Picture;
                if (tb != null)
                {
                    item.Text = tb.Text;
                    item.Alignment = tb.Alignment;
                    // PageCount is the only summary worked out here. Other summary types such as
                    // GrandTotal or SubTotal print the bound value as it is, where ActiveReports
                    // would total it.
                    if (tb.SummaryType == SummaryType.PageCount)
                    {
                        if (tb.SummaryRunning == SummaryRunning.All) item.Text = m_report.Document.Pages.Count.ToString(CultureInfo.InvariantCulture);
                        else m_pageCountItems.Add(item);
                    }
                }
                else if (lb != null) item.Text = lb.Text;
                else if (pic != null) item.Image = pic.Image;
                m_page.Items.Add(item);
            }
            m_y += section.Height;
        }
    }
}
