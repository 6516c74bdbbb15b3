using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【图片文件】
    /// </summary>
    public class T_PF_IMG_FILE : MesEntityBase
    {
        /// <summary>
        /// 文件
        /// </summary>
        public Guid? FILE_ID { get; set; }

        /// <summary>
        /// 文件
        /// </summary>
        public T_PF_FILE Nav_File { get; set; }
    }
}
