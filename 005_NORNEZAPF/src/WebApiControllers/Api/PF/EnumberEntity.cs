namespace NORNEZA.PF.WebApiControllers.Api.PF
{
    /// <summary>
    /// 返回给前端的枚举实体
    /// </summary>
    public class EnumberEntity
    {
        /// <summary>
        /// Renaming Desction changes the property name the front end receives.
        /// </summary>
        public string Desction { get; set; }

        /// <summary>
        /// 枚举名称
        /// </summary>
        public string EnumName { get; set; }
        /// <summary>
        /// 枚举值
        /// </summary>
        public int EnumValue { get; set; }
    }
}
