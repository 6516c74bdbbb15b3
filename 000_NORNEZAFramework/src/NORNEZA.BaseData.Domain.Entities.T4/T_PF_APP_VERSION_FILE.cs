using NORNEZA.BaseData.Domain.Entities;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.T4
{
    /// <summary>
    /// T_PF_APP_VERSION_FILE
    /// </summary>
    public class T_PF_APP_VERSION_FILE : MesEntityBase
    {
        /// <summary>
        /// 版本
        /// </summary>
        public Guid? APP_VERSION_ID { get; set; }

        /// <summary>
        /// 文件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// 文件
        /// </summary>
        public T_PF_IMG_FILE Nav_ImgFile { get; set; }
    }
}
