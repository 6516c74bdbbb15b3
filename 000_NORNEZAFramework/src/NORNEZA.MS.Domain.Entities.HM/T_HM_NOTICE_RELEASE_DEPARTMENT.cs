using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 发布范围基本选择
    /// </summary>
    public class T_HM_NOTICE_RELEASE_DEPARTMENT : MesEntityBase
    {

        /// <summary>
        /// 通知发布
        /// </summary>
        public Guid? NOTICE_RELEASE_ID { get; set; }

        /// <summary>
        /// 部门
        /// </summary>
        public Guid DEPARTMENT_ID { get; set; }
    }
}
