// Stand-in for DataDynamics.ActiveReports.Document.Document: the pages a report run made. Save/Load keep them in
// an XML report document file (.rdf) of this stand-in's own shape: ARDocument / Page / Item.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Xml;

namespace DataDynamics.ActiveReports.Document
{
    public class Document
    {
        public Document() : this("ARNet Document") { }

        public Document(string name)
        {
            Name = name;
        }

        public string Name { get; set; }
        public PagesCollection Pages { get; private set; } = new PagesCollection();
        public Printer Printer { get; } = new Printer();

        private static string F(float v) { return v.ToString("0.###", CultureInfo.InvariantCulture); }
        private static float P(XmlElement e, string n) { return float.Parse(e.GetAttribute(n), CultureInfo.InvariantCulture); }

        public void Save(string fileName, RdfFormat format)
        {
            using (var stream = File.Create(fileName))
                Save(stream, format);
        }

        public void Save(Stream stream, RdfFormat format)
        {
            var doc = new XmlDocument();
            XmlElement root = doc.CreateElement("ARDocument");
            doc.AppendChild(root);
            root.SetAttribute("Name", Name ?? "");
            // The format argument only becomes this attribute, and both values give the same XML,
            // whereas ActiveReports writes its report document in the layout of the chosen
            // version.
            root.SetAttribute("Format", format.ToString());
            foreach (Page page in Pages)
            {
                XmlElement p = doc.CreateElement("Page");
                root.AppendChild(p);
                p.SetAttribute("Width", F(page.Width));
                p.SetAttribute("Height", F(page.Height));
                foreach (PageItem item in page.Items)
                {
                    XmlElement i = doc.CreateElement("Item");
                    p.AppendChild(i);
                    i.SetAttribute("Left", F(item.Left));
                    i.SetAttribute("Top", F(item.Top));
                    i.SetAttribute("Width", F(item.Width));
                    i.SetAttribute("Height", F(item.Height));
                    if (item.Alignment != null) i.SetAttribute("Alignment", item.Alignment);
                    if (item.BackColor != 0) i.SetAttribute("BackColor", item.BackColor.ToString(CultureInfo.InvariantCulture));
                    if (item.Text != null) i.SetAttribute("Text", item.Text);
                    item.Border.Write(i);
                    if (item.Image != null)
                        using (var ms = new MemoryStream())
                        {
                            new Bitmap(item.Image).Save(ms, ImageFormat.Png);
                            i.SetAttribute("Image", Convert.ToBase64String(ms.ToArray()));
                        }
                }
            }
            doc.Save(stream);
        }

        public void Load(string fileName)
        {
            var doc = new XmlDocument();
            doc.Load(fileName);
            if (doc.DocumentElement == null || doc.DocumentElement.Name != "ARDocument")
                throw new ReportException(fileName + " is not a report document.");
            Name = doc.DocumentElement.GetAttribute("Name");
            var pages = new PagesCollection();
            foreach (XmlElement p in doc.DocumentElement.SelectNodes("Page"))
            {
                var page = new Page { Width = P(p, "Width"), Height = P(p, "Height") };
                foreach (XmlElement i in p.SelectNodes("Item"))
                {
                    var item = new PageItem { Left = P(i, "Left"), Top = P(i, "Top"), Width = P(i, "Width"), Height = P(i, "Height") };
                    if (i.HasAttribute("Text")) item.Text = i.GetAttribute("Text");
                    if (i.HasAttribute("Alignment")) item.Alignment = i.GetAttribute("Alignment");
                    item.Border.Read(i);
                    if (i.HasAttribute("BackColor")) item.BackColor = int.Parse(i.GetAttribute("BackColor"), CultureInfo.InvariantCulture);
                    if (i.HasAttribute("Image"))
                        item.Image = Image.FromStream(new MemoryStream(Convert.FromBase64String(i.GetAttribute("Image"))));
                    page.Items.Add(item);
                }
                pages.Add(page);
            }
            Pages = pages;
        }
    }
}
