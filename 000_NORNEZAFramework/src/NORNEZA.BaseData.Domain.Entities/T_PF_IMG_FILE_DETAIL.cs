using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_IMG_FILE_DETAIL
    /// </summary>
    public class T_PF_IMG_FILE_DETAIL : MesEntityBase
    {
        /// <summary>
        /// IMG_FILE_ID
        /// </summary>
        public Guid? IMG_FILE_ID { get; set; }

        /// <summary>
        /// FILE_ID
        /// </summary>
        public Guid? FILE_ID { get; set; }

        /// <summary>
        /// NUM（图片的顺序）
        /// </summary>
        public int NUM { get; set; }
    }
}
