// OfdConverter.cs: stand-in for Spire.Pdf's OfdConverter; Ofdrw.Net turns the OFD into a PDF, Docnet.Core renders its pages
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using Docnet.Core;
using Docnet.Core.Converters;
using Docnet.Core.Models;
using Docnet.Core.Readers;
using Ofdrw.Net.Converter.Pdf.Converters;

namespace Spire.Pdf.Conversion
{
    public class OfdConverter : IDisposable
    {
        private readonly byte[] pdf;
        private readonly IDocReader doc;

        public OfdConverter(string fileName)
        {
            MemoryStream output = new MemoryStream();
            using (FileStream input = File.OpenRead(fileName))
            {
                new OfdToPdfConverter().ConvertAsync(input, output, null, default).Wait();
            }
            pdf = output.ToArray();
            doc = DocLib.Instance.GetDocReader(pdf, new PageDimensions(1.0));
        }

        public int PageCount => doc.GetPageCount();

        public void ToPdf(string fileName)
        {
            File.WriteAllBytes(fileName, pdf);
        }

        public Image ToImage(int pageIndex, int dpiX, int dpiY)
        {
            // PDF pages are measured at 72 points an inch
            using (IDocReader scaled = DocLib.Instance.GetDocReader(pdf, new PageDimensions(dpiX / 72.0)))
            using (IPageReader page = scaled.GetPageReader(pageIndex))
            {
                byte[] bgra = page.GetImage(new NaiveTransparencyRemover(255, 255, 255));
                Bitmap bmp = new Bitmap(page.GetPageWidth(), page.GetPageHeight(), PixelFormat.Format32bppArgb);
                BitmapData data = bmp.LockBits(new Rectangle(0, 0, bmp.Width, bmp.Height), ImageLockMode.WriteOnly, bmp.PixelFormat);
                Marshal.Copy(bgra, 0, data.Scan0, bgra.Length);
                bmp.UnlockBits(data);
                bmp.SetResolution(dpiX, dpiY);
                return bmp;
            }
        }

        public void Dispose()
        {
            doc.Dispose();
        }
    }
}
