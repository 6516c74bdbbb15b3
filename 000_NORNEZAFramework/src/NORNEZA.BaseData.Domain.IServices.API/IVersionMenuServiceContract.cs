namespace NORNEZA.BaseData.Domain.IServices.API
{
    /// <summary>
    /// 版本菜单服务
    /// </summary>
    public interface IVersionMenuServiceContract : IEntityServiceContract
    {
    }
}
