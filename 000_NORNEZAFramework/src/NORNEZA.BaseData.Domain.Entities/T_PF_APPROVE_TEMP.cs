using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// 【T_PF_APPROVE_TEMP】
    /// </summary>
    public class T_PF_APPROVE_TEMP : MesEntityBase
    {
        /// <summary>
        /// 审批模板编码
        /// </summary>
        public string CODE { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public string NAME { get; set; }

        /// <summary>
        /// 参数（组织层级）
        /// </summary>
        public string PARAM { get; set; }

        /// <summary>
        /// 回调接口
        /// </summary>
        public string CALLBACK_INTERFACE { get; set; }

        /// <summary>
        /// 模板节点
        /// </summary>
        public ICollection<T_PF_APPROVE_TEMP_DETAIL> Nav_ApproveTempDetails { get; set; }
    }
}
