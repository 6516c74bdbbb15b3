namespace NORNEZA.BaseData.Domain.Enums.PF
{
    /// <summary>
    /// 文件存放的盘区：有单位要求自定义盘区时，成员名为该单位文件路径的首段，
    /// [Description] 为单位的组织ID（大写）；未列出的组织不加首段
    /// </summary>
    public enum FilePathHead
    {
    }
}
