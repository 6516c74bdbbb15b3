
/*
 * A selected user's ID, held as a string, and display name.
 */
namespace NORNEZA.BaseData.Domain.ApiModel
{
    /// <summary>
    /// 选中的用户
    /// </summary>
    public class UserModel
    {
        public string UserId { get; set; }

        public string UserName { get; set; }
    }
}
