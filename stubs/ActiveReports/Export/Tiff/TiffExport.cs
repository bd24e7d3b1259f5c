// Stand-in for DataDynamics.ActiveReports.Export.Tiff.TiffExport: draws each page of a report document into a
// bitmap (System.Drawing) and writes the pages as one multi-page baseline TIFF (uncompressed RGB, one strip
// per page), since the System.Drawing here can't add frames to a TIFF.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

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
            using (var w = new BinaryWriter(File.Create(filePath)))
            {
                w.Write(new byte[] { (byte)'I', (byte)'I', 42, 0 });
                long nextIfdPointer = w.BaseStream.Position;
                w.Write(0u);
                foreach (Bitmap bmp in pages)
                {
                    byte[] rgb = Rgb(bmp);
                    long strip = w.BaseStream.Position;
                    w.Write(rgb);
                    long bits = w.BaseStream.Position;
                    w.Write((ushort)8); w.Write((ushort)8); w.Write((ushort)8);
                    long resolution = w.BaseStream.Position;
                    w.Write((uint)Dpi); w.Write(1u);
                    if (w.BaseStream.Position % 2 != 0) w.Write((byte)0);
                    long ifd = w.BaseStream.Position;
                    w.BaseStream.Position = nextIfdPointer;
                    w.Write((uint)ifd);
                    w.BaseStream.Position = ifd;
                    var entries = new List<Tuple<ushort, ushort, uint, uint>>
                    {
                        Tuple.Create((ushort)256, (ushort)4, 1u, (uint)bmp.Width),
                        Tuple.Create((ushort)257, (ushort)4, 1u, (uint)bmp.Height),
                        Tuple.Create((ushort)258, (ushort)3, 3u, (uint)bits),
                        Tuple.Create((ushort)259, (ushort)3, 1u, 1u),
                        Tuple.Create((ushort)262, (ushort)3, 1u, 2u),
                        Tuple.Create((ushort)273, (ushort)4, 1u, (uint)strip),
                        Tuple.Create((ushort)277, (ushort)3, 1u, 3u),
                        Tuple.Create((ushort)278, (ushort)4, 1u, (uint)bmp.Height),
                        Tuple.Create((ushort)279, (ushort)4, 1u, (uint)rgb.Length),
                        Tuple.Create((ushort)282, (ushort)5, 1u, (uint)resolution),
                        Tuple.Create((ushort)283, (ushort)5, 1u, (uint)resolution),
                        Tuple.Create((ushort)296, (ushort)3, 1u, 2u),
                    };
                    w.Write((ushort)entries.Count);
                    foreach (var e in entries)
                    {
                        w.Write(e.Item1); w.Write(e.Item2); w.Write(e.Item3);
                        if (e.Item2 == 3 && e.Item3 == 1) { w.Write((ushort)e.Item4); w.Write((ushort)0); }
                        else w.Write(e.Item4);
                    }
                    nextIfdPointer = w.BaseStream.Position;
                    w.Write(0u);
                    bmp.Dispose();
                }
            }
        }

        /// <summary>The bitmap's pixels as rows of R, G, B bytes.</summary>
        private static byte[] Rgb(Bitmap bmp)
        {
            var data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                var row = new byte[Math.Abs(data.Stride)];
                var rgb = new byte[bmp.Width * bmp.Height * 3];
                for (int y = 0; y < bmp.Height; y++)
                {
                    Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                    for (int x = 0; x < bmp.Width; x++)
                    {
                        int o = (y * bmp.Width + x) * 3;
                        rgb[o] = row[x * 3 + 2];
                        rgb[o + 1] = row[x * 3 + 1];
                        rgb[o + 2] = row[x * 3];
                    }
                }
                return rgb;
            }
            finally
            {
                bmp.UnlockBits(data);
            }
        }
    }
}
