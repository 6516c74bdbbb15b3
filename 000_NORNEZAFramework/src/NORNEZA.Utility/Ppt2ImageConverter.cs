/*
 * Meets the IAsposeConvert contract by adding nothing to the list and returning true for any
 * input.
 */
using System.IO;

namespace NORNEZA.Utility
{
    /// <summary>
    /// PPT转换，与 Word、Pdf、Excel 的转换一样没有转换的实现，不产生图片
    /// </summary>
    public class Ppt2ImageConverter : IAsposeConvert
    {
        public bool ConvertToImage(string inFileName, Stream inStream, List<ConvertImageFile> list)
        {
            return true;
        }
    }
}
