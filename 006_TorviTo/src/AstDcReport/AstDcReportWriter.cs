/*
 * Builds an in-memory report of named sections, each holding an ordered list of text lines, and
 * serializes it as UTF-16 XML, either to a string or to a file. The COM-visible writer keeps an
 * array of sections. StartReport must be called first because only it creates that array.
 * addSection appends a section that becomes the current one, and addLine always appends to the
 * most recently added section. writeXml emits a DcReport root holding one Section element per
 * section, with its name and one item element per line, in insertion order.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using System.Xml;
using System.IO;

namespace AstDcReport
{
    class DcReportSection
    {
        private string              m_sectionName;
        private string [ ]          m_sectionLines;

        public DcReportSection(string sectionName)
        {
            m_sectionName = sectionName;
            m_sectionLines = new string[0];
        }

        /// <summary>
        /// Returns the line count after appending, e.g. 3 on the third call; the writer hands this
        /// count back to its own caller.
        /// </summary>
        public int addLine(string text)
        {
            Array.Resize(ref m_sectionLines, m_sectionLines.Length + 1);
            m_sectionLines[m_sectionLines.Length-1] = text;
            return m_sectionLines.Length;
        }

        public void writeXml(XmlTextWriter writer)
        {
            writer.WriteStartElement("Section");
            writer.WriteElementString("name", m_sectionName);
            foreach(string line in m_sectionLines)
                writer.WriteElementString("item", line);
            writer.WriteEndElement();
        }
    }


    [Guid("3EFA3D22-E1D1-33CB-85DD-2C676CC419F6")]
    [ComVisible(true)]
    public class AstDcReportWriter : AstDcReportInterface
    {
        /// <summary>
        /// Sections in creation order; only the last one receives new lines. Stays null until
        /// StartReport runs.
        /// </summary>
        private DcReportSection [ ]             m_sections;

        /// <summary>
        /// Discards any sections from a previous report; reportName is neither stored nor written,
        /// and the result is always 0.
        /// </summary>
        public int StartReport(string reportName)
        {
            m_sections = new DcReportSection[0];
            return 0;
        }

        public int addSection(string sectionName)
        {
            DcReportSection tempSection = new DcReportSection(sectionName);
            Array.Resize(ref m_sections, m_sections.Length + 1);
            m_sections[m_sections.Length-1] = tempSection;
            return 0;
        }

        /// <summary>
        /// Returns -1 when no section has been added yet, otherwise the line count of the current
        /// section.
        /// </summary>
        public int addLine(string text)
        {
            if (0 == m_sections.Length)
                return -1;
            return m_sections[m_sections.Length-1].addLine(text);
        }

        public string writeXml()
        {
            MemoryStream buffer = new MemoryStream();
            XmlTextWriter xmlWriter = new XmlTextWriter(buffer,
                                Encoding.Unicode);
            xmlWriter.WriteStartDocument();
            xmlWriter.WriteComment("Xml by Welvidex");
            xmlWriter.WriteStartElement("DcReport");
            foreach (DcReportSection section in m_sections)
                section.writeXml(xmlWriter);
            xmlWriter.WriteEndElement();
            xmlWriter.WriteEndDocument();

            xmlWriter.Flush();
            // The writer is flushed first so all pending output reaches the stream; the bytes are
            // then decoded with the same UTF-16 encoding they were written in.
            string temp = Encoding.Unicode.GetString(buffer.ToArray());
            
            xmlWriter.Close();
            return temp;
        }

        public int writeXml(string fileName)
        {
            string data = writeXml();

            if (null == data)
                return -1;

            FileStream xmlFile = File.Create(fileName);
            byte[] buffer = (new UnicodeEncoding()).GetBytes(data);
            xmlFile.Write(buffer, 0, buffer.Length);
            xmlFile.Close();

            // Returns the character count of the XML string, not the number of bytes written;
            // File.Create overwrites an existing file of that name.
            return data.Length;
        }
    }
}
