using NORNEZA.Infrastructure.Core;

namespace NORNEZA.MS.Domain.Entities.HM
{
    /// <summary>
    /// 动火作业辨识明细和隐患信息
    /// </summary>
    public class T_HM_OPERATION_TASK_DISTINGUISH : MesEntityBase
    {

        /// <summary>
        /// 人员
        /// </summary>
        public List<T_HM_OPERATION_TASK_DISTINGUISH_USER> Nav_Users { get; set; }

        /// <summary>
        /// 明细
        /// </summary>
        public List<T_HM_OPERATION_TASK_DISTINGUISH_DETAIL> Nav_DistinguishDetails { get; set; }
    }
}
