using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 用户签名文件
    /// </summary>
    public class T_FM_USER_SIGN_FILE : MesEntityBase
    {
        /// <summary>
        /// 用户
        /// </summary>
        public Guid? USER_ID { get; set; }

        /// <summary>
        /// 图片文件
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }
    }
}
