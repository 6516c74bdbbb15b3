using NORNEZA.BaseData.Domain.Enums;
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

        /// <summary>
        /// 记录一种表单配置的改动：该种配置的版本号加一（ids 为改动的配置主键，逗号分隔）
        /// </summary>
        void CreateFormConfigVersion(PFFormConfigVersionEnum configType, string ids);
    }
}
