using NORNEZA.BaseData.Domain.Entities.FM;

namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 用户列表查询及可选的查询字段
    /// </summary>
    public class UserCCQueryModel
    {
        /// <summary>
        /// 用户列表查询（含字段与分组）
        /// </summary>
        public T_FM_USER_C_C_QUERY Nav_UserCCQuery { get; set; }

        /// <summary>
        /// 表单主表可查询的字段
        /// </summary>
        public List<EntityFieldByQueryFieldModel> Nav_Fields { get; set; } = new List<EntityFieldByQueryFieldModel>();
    }
}
