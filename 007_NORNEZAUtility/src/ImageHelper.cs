/*
 * Picks a document-to-image converter by file extension, defines the converter classes, and adds a
 * bitmap zoom helper. The factory maps .doc/.docx, .xls/.xlsx, .pdf and .ppt/.pptx to converter
 * instances and returns null for anything else. Each converter's public ConvertToImage delegates
 * to an overload with page range 0 to 0 and resolution 200, writing results into a caller-supplied
 * list of ConvertImageFile. ConvertImageFileParam groups a source file with the images produced
 * from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Net.Mime;
namespace NORNEZA.Utility
{
    public class ConvertImageFile
    {
        public string FileName { get; set; }

        public string FileType { get; set; }

        public byte[] FileData { get; set; }
    }

    public class ConvertImageFileParam
    {
        public ConvertImageFileParam()
        {
            // Files starts empty so converters can append to it directly.
            this.Files = new List<ConvertImageFile>();
        }
        public string FileName { get; set; }

        public byte[] FileData { get; set; }

        public List<ConvertImageFile> Files { get; set; }


    }
    /// <summary>
    /// ImageConverterFactory
    /// </summary>
    public class ImageConverterFactory
    {
        /// <summary>
        /// CreateImageConverter
        /// </summary>
        /// <param name="fileName">文件名</param>
        /// <returns></returns>
        public IAsposeConvert CreateImageConverter(string fileName)
        {
            // LastIndexOf takes the final dot, so "report.v2.docx" yields ".docx"; fileName must
            // not be null, and a name without any dot returns null.
            int n = fileName.LastIndexOf(".");
            if (n < 0)
                return null;
            string extendName = fileName.Substring(n);

            // Matching is exact and case-sensitive: "A.DOCX" gives ".DOCX", which matches no
            // branch and returns null.
            if (extendName == ".doc" || extendName == ".docx")
            {
                return new Word2ImageConverter();
            }
            else if (extendName == ".xls" || extendName == ".xlsx")
            {
                return new Xls2ImageConverter();
            }
            else if (extendName == ".pdf")
            {
                return new Pdf2ImageConverter();
            }
            else if (extendName == ".ppt" || extendName == ".pptx")
            {
                return new Ppt2ImageConverter();
            }
            else
                return null;
        }

        public bool Support(string extendName)
        {
            return false;
        }
    }


    /// <summary>
    /// Word转换
    /// </summary>
    public class Word2ImageConverter : IAsposeConvert
    {
        /// <summary>
        /// Set by Cancel and cleared at the start of each ConvertToImage call, so a Cancel issued
        /// before a conversion starts has no lasting effect.
        /// </summary>
        private bool cancelled = false;
        public void Cancel()
        {
            // Repeated Cancel calls leave the flag set and do nothing further.
            if (this.cancelled) return;

            this.cancelled = true;
        }

        public bool ConvertToImage(string inFileName, Stream inStream, List<ConvertImageFile> list)
        {
            this.cancelled = false;
            return WordConvertToImage(inFileName, inStream, list, 0, 0, null, 200);
        }

        /// <summary>
        /// 将Word转换成JPEG图片
        /// </summary>
        /// <param name="inFileName">待转换的Word文件的全路径名</param>
        /// <param name="inStream">待转换的Word输入流</param>
        /// <param name="list">结果JPEG图片列表</param>
        /// <param name="startPageNum">起始页</param>
        /// <param name="endPageNum">终止页</param>
        /// <param name="imageFormat">待输出图片格式</param>
        /// <param name="resolution">待输出图片分辨率</param>
        public bool WordConvertToImage(string inFileName, Stream inStream, List<ConvertImageFile> list, int startPageNum, 
            int endPageNum, System.Drawing.Imaging.ImageFormat imageFormat, int resolution)
        {
            try
            {

            }
            catch (Exception e1)
            {
                // Wraps any failure in a plain Exception whose message embeds the original's
                // ToString text, stack trace included; the original is not attached as
                // InnerException.
                throw new Exception("Word转换失败，详情：" + e1.ToString());
            }

            return true;
        }

    }

    /// <summary>
    /// Pdf转换
    /// </summary>
    public class Pdf2ImageConverter : IAsposeConvert
    {
        private bool cancelled = false;
        public void Cancel()
        {
            if (this.cancelled) return;

            this.cancelled = true;
        }
        public bool ConvertToImage(string inFileName, Stream inStream, List<ConvertImageFile> list)
        {
            // Same flag handling as the Word converter: each new conversion starts uncancelled.
            this.cancelled = false;
            return this.ConvertToImage(inFileName, inStream, list, 0, 0, 200);
        }
        private bool ConvertToImage(string inFileName, Stream inStream, List<ConvertImageFile> list, int startPageNum, int endPageNum, int resolution)
        {
            try
            {

            }
            catch (Exception e1)
            {
                // Same wrapping as the Word converter, with a PDF-specific message prefix.
                throw new Exception("PDF转换失败，详情：" + e1.ToString());
            }

            return true;
        }
    }

    /// <summary>
    /// Excel转换
    /// </summary>
    public class Xls2ImageConverter : IAsposeConvert
    {
        /// <summary>
        /// Cancel forwards to this converter only when it is non-null; it is reset to null once
        /// ConvertToImage returns normally.
        /// </summary>
        private Pdf2ImageConverter pdf2ImageConverter;
        public void Cancel()
        {
            if (pdf2ImageConverter != null)
            {
                pdf2ImageConverter.Cancel();
            }
        }

        public bool ConvertToImage(string inFileName, Stream inStream, List<ConvertImageFile> list)
        {
            // Unlike the Word and PDF converters, this class keeps no cancelled flag of its own to
            // reset before converting.
            return this.ConvertToImage(inFileName, inStream, list, 0, 0, 200);
        }
        private bool ConvertToImage(string inFileName, Stream inStream, List<ConvertImageFile> list, int startPageNum, int endPageNum, int resolution)
        {
            try
            {

            }
            catch (Exception e1)
            {
                // Same wrapping as the other converters, with an Excel-specific message prefix.
                throw new Exception("Excel转换失败，详情：" + e1.ToString());
            }

            pdf2ImageConverter = null;
            return true;
        }

        #region 事件处理
        private void converter_ProgressChanged(int done, int total)
        {
        }

        private void converter_ConvertSucceed()
        {
        }

        private void converter_ConvertFailed(string msg)
        {
        }
        #endregion
    }

    /// <summary>
    /// 图片工具
    /// </summary>
    public static class ImageHelper
    { 
        /// <summary>
        /// 图片缩小或放大
        /// </summary>
        /// <param name="origin">原始的图像</param>
        /// <param name="zoomCoef">缩放系数</param>
        /// <returns>缩放后的图像</returns>
        public static Bitmap Zoom(Image origin, float zoomCoef) 
        { 
            //第一步：新建画布 
            Bitmap bmp = new Bitmap((int)(origin.Width * zoomCoef), (int)(origin.Height * zoomCoef)); 
            // The whole source is stretched into the new bitmap's full rectangle, so both axes
            // scale by zoomCoef; using disposes the Graphics while the bitmap stays alive.
            using (Graphics g = Graphics.FromImage(bmp)) 
            { 
                //第二步：将原始图像绘制到新建的画布上 
                g.DrawImage(origin, new Rectangle(0, 0, bmp.Width, bmp.Height)); 
            } 
            // The caller owns the returned Bitmap and must dispose it, and origin is left
            // unchanged. Sizes are truncated toward zero, e.g. 150x101 at 0.5 gives 75x50.
            return bmp; 
        } 
    }
}
