// Stand-in for DataDynamics.ActiveReports.DataSources.XMLDataSource: the records of an XML file selected by an
// XPath pattern; fields are XPath expressions relative to the current record.
using System.Xml;

namespace DataDynamics.ActiveReports.DataSources
{
    public class XMLDataSource
    {
        private XmlDocument m_document;

        public string FileURL { get; set; }
        public string RecordsetPattern { get; set; }

        internal XmlNode Current { get; set; }

        internal XmlNodeList Open()
        {
            m_document = new XmlDocument();
            try
            {
                m_document.Load(FileURL);
            }
            catch (System.Exception e)
            {
                throw new ReportException("The data source " + FileURL + " can't be read: " + e.Message, e);
            }
            XmlNodeList records = m_document.SelectNodes(string.IsNullOrEmpty(RecordsetPattern) ? "/*" : RecordsetPattern);
            Current = records.Count > 0 ? records[0] : m_document.DocumentElement;
            return records;
        }

        /// <summary>The value of the field (an XPath) in the current record; with asNodeList, the nodes it selects.</summary>
        public object Field(string name, bool asNodeList)
        {
            XmlNode context = Current ?? m_document?.DocumentElement;
            if (context == null || string.IsNullOrEmpty(name))
                return asNodeList ? null : (object)"";
            try
            {
                if (asNodeList)
                    return context.SelectNodes(name);
                XmlNode node = context.SelectSingleNode(name);
                return node == null ? "" : node.InnerText;
            }
            catch (System.Xml.XPath.XPathException)
            {
                return asNodeList ? null : (object)"";
            }
        }
    }
}
