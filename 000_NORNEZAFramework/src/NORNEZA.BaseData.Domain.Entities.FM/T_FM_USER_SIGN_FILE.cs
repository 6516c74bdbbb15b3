using NORNEZA.Infrastructure.Core;

namespace NORNEZA.BaseData.Domain.Entities.FM
{
    /// <summary>
    /// 用户签名文件
    /// </summary>
    public class T_FM_USER_SIGN_FILE : MesEntityBase
    {
    }
}
