using System.Collections.Generic;
using System.IO;

namespace NORNEZA.Utility
{
    /// <summary>
    /// Converts a document in the input stream into image files and adds them to the list.
    /// </summary>
    public interface IAsposeConvert
    {
        /// <summary>
        /// 转换为图片
        /// </summary>
        /// <param name="inFileName">输入文件名</param>
        /// <param name="inStream">输入文件流</param>
        /// <param name="list">转换后的图片文件</param>
        /// <returns></returns>
        bool ConvertToImage(string inFileName, Stream inStream, List<ConvertImageFile> list);
    }
}
