// ProgramTests.cs: runs the converter on OFD files built here and checks what it writes
using System;
using System.Drawing;
using System.IO;
using Docnet.Core;
using Docnet.Core.Models;
using Ofdrw.Net.Core.Models;
using Ofdrw.Net.Layout.Builders;
using Ofdrw.Net.Packaging;
using Xunit;

namespace OFD.Tests
{
    /// <summary>
    /// Each test calls the program's entry point directly with an argument array, and xUnit builds
    /// a new instance for each test, so every test gets its own temporary directory.
    /// </summary>
    public class ProgramTests
    {
        private const string Code = "00000000";
        /// <summary>
        /// The trailing slash lets file names be appended directly, as in dir + "in.ofd".
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.GetTempPath() + Guid.NewGuid()).FullName + "/";

        //生成每页一行文字的ofd
        private string MakeOfd(int pages)
        {
            var builder = new OfdDocumentBuilder();
            for (int i = 0; i < pages; i++)
            {
                builder.AddText(i, new OfdTextElement { Text = "Page " + (i + 1), FontSizeMillimeters = 10 });
            }
            // Always writes to in.ofd, so a second call in the same test would overwrite the first
            // file.
            using (FileStream output = File.Create(dir + "in.ofd"))
            {
                new OfdPackageWriter().WriteAsync(builder.Build(), output, default).Wait();
            }
            return dir + "in.ofd";
        }

        private static void Run(params string[] args)
        {
            // The args array is wrapped in an object[] so Invoke passes it as Main's single
            // string[] parameter instead of spreading its strings as separate arguments.
            typeof(Spire.Pdf.Conversion.OfdConverter).Assembly.EntryPoint.Invoke(null, new object[] { args });
        }

        [Fact]
        public void PdfHoldsEveryPage()
        {
            // The arguments are code, input, output base name and format, and the program adds the
            // ".pdf" extension.
            Run(Code, MakeOfd(3), dir + "out", "pdf");
            using (var reader = DocLib.Instance.GetDocReader(dir + "out.pdf", new PageDimensions(1.0)))
            {
                Assert.Equal(3, reader.GetPageCount());
            }
        }

        [Fact]
        public void ImagesCoverTheRangeAtTheDpi()
        {
            string ofd = MakeOfd(4);
            // Here 96 is the dpi and 2 and 3 are the first and last page, counted from one. Pages
            // 2 and 3 of the 4 should produce png_00002.png and png_00003.png.
            Run(Code, ofd, dir + "png", "png", "96", "2", "3");
            Assert.Equal(new[] { "png_00002.png", "png_00003.png" }, Array.ConvertAll(Directory.GetFiles(dir, "png_*"), Path.GetFileName));
            using (Image img = Image.FromFile(dir + "png_00002.png"))
            {
                // A4 at 96 dpi
                Assert.Equal(794, img.Width, 1.0);
                Assert.Equal(96, img.HorizontalResolution);
            }
            // With no page range, all 4 pages come out as jpg_00001 to jpg_00004.
            Run(Code, ofd, dir + "jpg", "jpg", "72");
            Assert.Equal(4, Directory.GetFiles(dir, "jpg_0000?.jpg").Length);
        }

        [Fact]
        public void RefusedInputWritesNothing()
        {
            string ofd = MakeOfd(1);
            File.Copy(ofd, dir + "in.zip");
            // This call lacks the output base name.
            Run(Code, ofd, "pdf");
            Run("00000001", ofd, dir + "out", "pdf");
            Run(Code, dir + "in.zip", dir + "out", "pdf");
            Run(Code, dir + "none.ofd", dir + "out", "pdf");
            Run(Code, ofd, dir + "out", "png", "abc");
            // Only in.ofd and in.zip are left, so none of the five refused runs wrote a file.
            Assert.Equal(2, Directory.GetFiles(dir).Length);
        }
    }
}
