// Stand-in for DataDynamics.ActiveReports.ActiveReport: a report loaded from an RPX layout and run over its
// data source. Run lays the sections out into the pages of Document: page header, report header, group
// headers as their field changes, one detail band per record, group footers, report footer, page footer.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using DataDynamics.ActiveReports.DataSources;
using DataDynamics.ActiveReports.Document;

namespace DataDynamics.ActiveReports
{
    public class ActiveReport : IDisposable
    {
        public class FetchEventArgs : EventArgs
        {
            public bool EOF { get; set; }
        }

        public delegate void FetchEventHandler(object sender, FetchEventArgs eArgs);

        public SectionCollection Sections { get; } = new SectionCollection();
        public FieldCollection Fields { get; } = new FieldCollection();
        public DataDynamics.ActiveReports.Document.Document Document { get; private set; } = new DataDynamics.ActiveReports.Document.Document("ARNet Document");
        public object DataSource { get; set; }
        public PageSettings PageSettings { get; } = new PageSettings();
        public float PrintWidth { get; set; } = 7.5f;
        public Image Watermark { get; set; }
        public PictureAlignment WatermarkAlignment { get; set; }
        public SizeModes WatermarkSizeMode { get; set; }

        public event EventHandler ReportStart;
        public event EventHandler DataInitialize;
        public event FetchEventHandler FetchData;

        public void LoadLayout(XmlReader reader)
        {
            // A layout that isn't well-formed XML raises the XmlException of its reader.
            var doc = new XmlDocument();
            doc.Load(reader);
            Layout.Read(this, doc);
        }

        public void LoadLayout(Stream stream)
        {
            LoadLayout(XmlReader.Create(stream));
        }

        public void SaveLayout(XmlWriter writer)
        {
            Layout.Write(this).Save(writer);
        }

        public void Run(bool syncDocument)
        {
            var doc = new DataDynamics.ActiveReports.Document.Document(Document.Name);
            doc.Printer.PrinterName = Document.Printer.PrinterName;
            Document = doc;
            ReportStart?.Invoke(this, EventArgs.Empty);
            DataInitialize?.Invoke(this, EventArgs.Empty);
            new Run(this).Execute();
        }

        internal void OnFetchData(FetchEventArgs e)
        {
            FetchData?.Invoke(this, e);
        }

        public void Dispose()
        {
        }
    }
}
