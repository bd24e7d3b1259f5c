// Stand-in for DataDynamics.ActiveReports.Export.Tiff.TiffExport: draws each page of a report document into a
// bitmap (System.Drawing) and writes the pages as one multi-page TIFF through LibTiff.NET, since the
// System.Drawing here can't add frames to a TIFF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using BitMiracle.LibTiff.Classic;

namespace DataDynamics.ActiveReports.Export.Tiff
{
    public class TiffExport
    {
        public int Dpi { get; set; } = 100;

        public void Export(DataDynamics.ActiveReports.Document.Document document, string filePath)
        {
            var pages = new List<Bitmap>();
            foreach (var page in document.Pages)
            {
                var bmp = new Bitmap((int)(page.Width * Dpi), (int)(page.Height * Dpi), PixelFormat.Format24bppRgb);
                using (Graphics g = Graphics.FromImage(bmp))
                    page.Draw(g, new RectangleF(0, 0, bmp.Width, bmp.Height));
                pages.Add(bmp);
            }
            if (pages.Count == 0)
                pages.Add(new Bitmap(85 * Dpi / 10, 11 * Dpi, PixelFormat.Format24bppRgb));
            using (BitMiracle.LibTiff.Classic.Tiff tiff = BitMiracle.LibTiff.Classic.Tiff.Open(filePath, "w"))
            {
                for (int p = 0; p < pages.Count; p++)
                {
                    Bitmap bmp = pages[p];
                    tiff.SetField(TiffTag.IMAGEWIDTH, bmp.Width);
                    tiff.SetField(TiffTag.IMAGELENGTH, bmp.Height);
                    tiff.SetField(TiffTag.SAMPLESPERPIXEL, 3);
                    tiff.SetField(TiffTag.BITSPERSAMPLE, 8);
                    tiff.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                    tiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                    // Pages are always 24-bit RGB with LZW compression here, while ActiveReports'
                    // TiffExport lets the compression scheme be chosen through a property.
                    tiff.SetField(TiffTag.COMPRESSION, Compression.LZW);
                    tiff.SetField(TiffTag.ROWSPERSTRIP, bmp.Height);
                    tiff.SetField(TiffTag.XRESOLUTION, (double)Dpi);
                    tiff.SetField(TiffTag.YRESOLUTION, (double)Dpi);
                    tiff.SetField(TiffTag.RESOLUTIONUNIT, ResUnit.INCH);
                    tiff.SetField(TiffTag.SUBFILETYPE, FileType.PAGE);
                    tiff.SetField(TiffTag.PAGENUMBER, p, pages.Count);
                    WriteRows(tiff, bmp);
                    tiff.WriteDirectory();
                    bmp.Dispose();
                }
            }
        }

        /// <summary>Writes the bitmap's pixels as rows of R, G, B bytes.</summary>
        private static void WriteRows(BitMiracle.LibTiff.Classic.Tiff tiff, Bitmap bmp)
        {
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                var row = new byte[Math.Abs(data.Stride)];
                var rgb = new byte[bmp.Width * 3];
                for (int y = 0; y < bmp.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        rgb[x * 3] = row[x * 3 + 2];
                        rgb[x * 3 + 1] = row[x * 3 + 1];
                        rgb[x * 3 + 2] = row[x * 3];
                    }
                    tiff.WriteScanline(rgb, y);
                }
            }
            finally
            {
                bmp.UnlockBits(data);
            }
        }
    }
}
