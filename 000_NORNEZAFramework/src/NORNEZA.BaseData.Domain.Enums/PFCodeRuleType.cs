namespace NORNEZA.BaseData.Domain.Enums
{
    /// <summary>
    /// 编码规则类型
    /// </summary>
    public enum PFCodeRuleType
    {
        技术交底表 = 1,
    }
}
