using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.IServices
{
    /// <summary>
    /// 表单服务
    /// </summary>
    public interface IPFFormService : IDomainService
    {
        /// <summary>
        /// 实体所属模块（实体名的第二段，如 T_PF_FORM 为 PF）的编号；未知模块为 0
        /// </summary>
        int GetModelTypeByName(string entityName);
    }
}
