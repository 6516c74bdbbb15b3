/*
 * Holds a ticket reply with lifetime and error fields, plus a separate model grouping appId,
 * timestamp, nonceStr and signature, where timestamp is kept as a string.
 */
namespace NORNEZA.OP.WebApi.Models
{
    public class WxTicket
    {
        public string ticket { get; set; }

        public int expires_in { get; set; }

        public int errcode { get; set; }

        public string errmsg { get; set; }
    }

    public class WxSignModel
    {
        public string appId { get; set; }

        public string timestamp { get; set; }

        public string nonceStr { get; set; }

        public string signature { get; set; }

    }
}
