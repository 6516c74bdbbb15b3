using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_FILE
    /// </summary>
    public class T_PF_FILE : MesEntityBase
    {
        /// <summary>
        /// FILE_NAME
        /// </summary>
        public string FILE_NAME { get; set; }

        /// <summary>
        /// FILE_PATH
        /// </summary>
        public string FILE_PATH { get; set; }

        /// <summary>
        /// 文件类型
        /// </summary>
        public string FILE_TYPE { get; set; }

        /// <summary>
        /// 文件内容
        /// </summary>
        public byte[] FILE_DATA { get; set; }

        /// <summary>
        /// 是否临时文件
        /// </summary>
        public bool IS_TEMPORARY_FILE { get; set; }
    }
}
