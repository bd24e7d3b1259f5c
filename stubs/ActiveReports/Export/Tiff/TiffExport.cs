// Stand-in for DataDynamics.ActiveReports.Export.Tiff.TiffExport: draws each page of a report document into a
// bitmap (System.Drawing) and saves them as a multi-page TIFF image.
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace DataDynamics.ActiveReports.Export.Tiff
{
    public class TiffExport
    {
        public int Dpi { get; set; } = 100;

        public void Export(DataDynamics.ActiveReports.Document.Document document, string filePath)
        {
            var bitmaps = new List<Bitmap>();
            foreach (var page in document.Pages)
            {
                var bmp = new Bitmap((int)(page.Width * Dpi), (int)(page.Height * Dpi));
                bmp.SetResolution(Dpi, Dpi);
                using (Graphics g = Graphics.FromImage(bmp))
                    page.Draw(g, new RectangleF(0, 0, bmp.Width, bmp.Height));
                bitmaps.Add(bmp);
            }
            if (bitmaps.Count == 0)
                bitmaps.Add(new Bitmap(850, 1100));
            ImageCodecInfo codec = ImageCodecInfo.GetImageEncoders().First(c => c.MimeType == "image/tiff");
            var first = new EncoderParameters(1);
            first.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.MultiFrame);
            bitmaps[0].Save(filePath, codec, first);
            var next = new EncoderParameters(1);
            next.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
            for (int i = 1; i < bitmaps.Count; i++)
                bitmaps[0].SaveAdd(bitmaps[i], next);
            var flush = new EncoderParameters(1);
            flush.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
            bitmaps[0].SaveAdd(flush);
            foreach (Bitmap b in bitmaps) b.Dispose();
        }
    }
}
