namespace NORNEZA.Infrastructure.Core
{
    /// <summary>
    /// 树形实体的非泛型基类
    /// </summary>
    public abstract class MesTreeEntityBase : MesEntityBase
    {
    }
}
