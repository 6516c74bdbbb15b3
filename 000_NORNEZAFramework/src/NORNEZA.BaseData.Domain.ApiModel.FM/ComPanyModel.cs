/*
 * Groups the base-info, address and energy entities so one company form carries all three
 * together.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
namespace NORNEZA.BaseData.Domain.ApiModel.FM
{
    /// <summary>
    /// 企业信息表单：基本信息、地址、能源
    /// </summary>
    public class ComPanyModel
    {
        public T_FM_BASE_INFO BaseInfo { get; set; }

        public T_FM_BASE_ADD BaseAdd { get; set; }

        public T_FM_BASE_ENERGY BaseEnergy { get; set; }
    }
}
