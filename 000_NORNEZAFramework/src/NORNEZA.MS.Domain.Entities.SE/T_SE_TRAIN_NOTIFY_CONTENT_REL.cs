using NORNEZA.MS.Domain.Entities.SC;
using NORNEZA.BaseData.Domain.Enums.PF;
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.Infrastructure.Core;
using NORNEZA.MS.Domain.Enums;
using System.ComponentModel.DataAnnotations.Schema;
using NORNEZA.BaseData.Domain.Entities;

namespace NORNEZA.MS.Domain.Entities.SE
{
    /// <summary>
    /// T_SE_TRAIN_NOTIFY_CONTENT_REL
    /// </summary>
    public class T_SE_TRAIN_NOTIFY_CONTENT_REL : MesEntityBase
    {
    

        /// <summary>
        /// 培训通知
        /// </summary>
        public Guid NOTIFY_ID { get; set; }


        /// <summary>
        /// 培训通知
        /// </summary>
        [ForeignKey(nameof(NOTIFY_ID))]
        public T_SE_TRAIN_NOTIFY Nav_Notify { get; set; }


        /// <summary>
        /// 培训内容
        /// </summary>
        public Guid POINT_ID { get; set; }


        /// <summary>
        /// 培训内容
        /// </summary>
        [ForeignKey(nameof(POINT_ID))]
        public T_SE_TEST_ENUM_POINT Nav_Point { get; set; }
    }
}
