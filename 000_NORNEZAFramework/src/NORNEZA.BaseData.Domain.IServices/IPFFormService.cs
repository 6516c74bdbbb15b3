using NORNEZA.BaseData.Domain.ApiModel;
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

        /// <summary>
        /// 在当前租户库上执行语法，返回结果
        /// </summary>
        ExecuteSqlResult ExcuteSqlAndGetResult(string sql);

        /// <summary>
        /// 实体（按名称）在组织中的所有数据的语法
        /// </summary>
        List<string> GetSqlByEntity(DataBaseType dbType, Guid orgId, string entityName, string dstOrgId, int sqlType);

        /// <summary>
        /// 表单及其配置的语法
        /// </summary>
        List<string> GetSqlsByFormId(Guid orgId, List<Guid> formIds, string dstOrgId, decimal? configVersion, DataBaseType dbType, int sqlType, DateTime? time, bool isDataBackUp, int configLevel);

        /// <summary>
        /// 一行数据的语法加入 sqls
        /// </summary>
        void GetSqlByObject(DataBaseType dbType, object entity, List<string> sqls, string dstOrgId, int sqlType);

        /// <summary>
        /// 以编号为 srcOrgCode 的组织的配置初始化 dstOrgId（逗号分隔）的各组织
        /// </summary>
        void InitOrgBySrcOrg(string appCode, string srcOrgCode, string dstOrgId);

        /// <summary>
        /// 把来源组织的配置复制到各目标组织
        /// </summary>
        void InitOrgByOrg(Guid srcOrgId, List<Guid> destOrgIds, DateTime? configVersion);

        /// <summary>
        /// 把来源组织在 configVersion 之后改动的表单配置同步到各目标组织
        /// </summary>
        void SynchFormConfigByOrg(Guid srcOrgId, List<Guid> destOrgIds, DateTime? configVersion);

        /// <summary>
        /// 复制表单及其配置到组织
        /// </summary>
        void CopyFormsToOrg(Guid srcOrgId, List<Guid> formIds, Guid destOrgId);
    }
}
