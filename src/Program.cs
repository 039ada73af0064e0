/*
 * Converts an OFD file named on the command line into a PDF, or into one image file per page,
 * using the Spire OfdConverter. The program stops without output if there are fewer than four
 * arguments, if the first argument fails the character check, or if the input file is missing or
 * lacks the .ofd extension. Optional fifth to seventh arguments set the DPI and a 1-based page
 * range.
 */
using System;
using Spire.Pdf;
using Spire.Pdf.Conversion;
using System.IO;
namespace OFD
{
    class Program
    {
        static void Main(string[] args)
        {
            if (args.Length < 4)
            {
                return;
            }

            //验证字符串
            string MD5In = args[0];

            //ofd文件路径
            string strFilename = args[1];
            //输出路径名
            string strImgPath = args[2];
            //图片类型
            string strImgType = args[3];
            //dpi
            int dpix = 600;
            //起始
            int first = 1;
            //结束
            int last = 0;
            // The first argument must match this table in length and, character by character, in
            // code value; any mismatch ends the program.
            int[] MD5 = new int[] { 48, 48, 48, 48, 48, 48, 48, 48 };

            if (MD5In.Length != MD5.Length)
            {
                return;
            }
            for (int j = 0; j < MD5In.Length; j++)
            {
                if (MD5In[j] != MD5[j])
                {
                    return;
                }
            }
            if (!File.Exists(strFilename))
            {
                return;
            }
            if (!Path.GetExtension(strFilename).Equals(".ofd", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            //第三方dll调用
            OfdConverter cv = new OfdConverter(strFilename);
            try
            {
                // A non-numeric optional argument throws FormatException, which ends the run
                // without output, while the finally block still disposes the converter.
                if (args.Length > 4)
                {
                    dpix = int.Parse(args[4]);
                }
                if (args.Length > 5)
                {
                    first = int.Parse(args[5]);
                }
                if (args.Length > 6)
                {
                    last = int.Parse(args[6]);
                }
                if (strImgType == "pdf")
                {
                    cv.ToPdf(strImgPath + ".pdf");
                }
                else
                {
                    // A last page of 0 means every page; for example, with first=2 and a 5-page
                    // file, indices 1 to 4 are rendered, giving pages 2 through 5.
                    if (last == 0)
                    {
                        last = cv.PageCount;
                    }
                    for (int i = first - 1; i < last; i++)
                    {
                        System.Drawing.Image img = cv.ToImage(i, dpix, dpix);
                        // The page number is padded to five digits, so page 3 of base path out
                        // becomes out_00003.
                        string strPagePath = strImgPath + "_" + (i + 1).ToString("D5");
                        // For types other than png or jpg, each page is still rendered, but
                        // nothing is saved.
                        if (strImgType == "png")
                        {
                            img.Save(strPagePath + ".png", System.Drawing.Imaging.ImageFormat.Png);
                        }
                        else if (strImgType == "jpg")
                        {
                            img.Save(strPagePath + ".jpg", System.Drawing.Imaging.ImageFormat.Jpeg);
                        }
                        img.Dispose();
                    }
                }
            }
            catch (FormatException)
            {
                return;
            }
            finally
            {
                cv.Dispose();
            }
        }
    }
}
