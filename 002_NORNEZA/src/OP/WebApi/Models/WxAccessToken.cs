/*
 * Holds an access-token reply: the token, its lifetime and an error code with message.
 */
namespace NORNEZA.OP.WebApi.Models
{
    public class WxAccessToken
    {
        public string access_token { get; set; }

        public int expires_in { get; set; }

        public int errcode { get; set; }

        public string errmsg { get; set; }

    }
}
