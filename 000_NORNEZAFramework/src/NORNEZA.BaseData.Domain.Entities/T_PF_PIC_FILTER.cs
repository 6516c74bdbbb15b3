using NORNEZA.BaseData.Domain.Entities.BD;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PIC_FILTER
    /// </summary>
    public class T_PF_PIC_FILTER : MesEntityBase
    {
        /// <summary>
        /// Nav_PicFilterDetail
        /// </summary>
        public List<T_PF_PIC_FILTER_DETAIL> Nav_PicFilterDetail { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 表单
        /// </summary>
        public Guid? PAGE_FORM_ID { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public Guid? PICTURE_ID { get; set; }

        /// <summary>
        /// 图片
        /// </summary>
        public T_BD_PICTURE Nav_Picture { get; set; }
    }
}
