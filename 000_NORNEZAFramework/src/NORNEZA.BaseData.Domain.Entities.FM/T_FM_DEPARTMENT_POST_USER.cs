/*
 * Link row tying one user to a department post.
 */
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 【DEPARTMENT_POST_USER】
    /// </summary>
    public class T_FM_DEPARTMENT_POST_USER : MesEntityBase
    {
        public Guid? DEPARTMENT_POST_ID { get; set; }

        /// <summary>
        /// Required, while the link to the post is optional.
        /// </summary>
        public Guid USER_ID { get; set; }
    }
}
