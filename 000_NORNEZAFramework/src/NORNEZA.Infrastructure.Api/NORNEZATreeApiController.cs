using System.Linq.Expressions;
using NORNEZA.Infrastructure.Core;

namespace NORNEZA.Infrastructure.Api
{
    /// <summary>
    /// 树形实体的控制器基类
    /// </summary>
    public abstract class NORNEZATreeApiController<T> : NORNEZAApiController<T> where T : TreeEntityBase<T>, new()
    {
    }
}
