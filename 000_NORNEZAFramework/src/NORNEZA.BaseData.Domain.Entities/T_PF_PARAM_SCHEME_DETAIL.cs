using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities
{
    /// <summary>
    /// T_PF_PARAM_SCHEME_DETAIL
    /// </summary>
    [RedisKey(nameof(PARAM_SCHEME_ID))]
    public class T_PF_PARAM_SCHEME_DETAIL : MesEntityBase
    {
        /// <summary>
        /// PARAM_SCHEME_ID
        /// </summary>
        public Guid PARAM_SCHEME_ID { get; set; }

        /// <summary>
        /// 参数项ID
        /// </summary>
        public Guid? PARAM_ITEM_ID { get; set; }

        /// <summary>
        /// 参数项
        /// </summary>
        public T_PF_PARAM_ITEM Nav_ParamItem { get; set; }

        /// <summary>
        /// 序号
        /// </summary>
        public int NUM { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IS_SHOW { get; set; }

        /// <summary>
        /// 是否必填
        /// </summary>
        public bool REQUIRED { get; set; }

        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool EDITABLE { get; set; }
    }
}
