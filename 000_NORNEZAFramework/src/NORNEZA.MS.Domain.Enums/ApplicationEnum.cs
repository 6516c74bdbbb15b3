namespace NORNEZA.MS.Domain.Enums
{
    /// <summary>
    /// 编码规则对应的表单
    /// </summary>
    public enum ApplicationEnum
    {
        技术交底表 = 1,
    }
}
