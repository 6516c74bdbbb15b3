/*
 * Sends waiting SMS notices of one type to the gateway named by AppSettings SmsUrl. Each notice is
 * a separate JSON POST through a shared HttpClient with a 10-second timeout. The outcome is
 * written back to every queried notice and saved in one commit.
 */
using NORNEZA.BaseData.Domain.Entities.FM;
using NORNEZA.BaseData.Domain.Enums;
using NORNEZA.BaseData.Domain.IServices.FM;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Infrastructure.EF;
using Newtonsoft.Json;
using System.Net.Http;
using System.Text;

namespace NORNEZA.BaseData.Services.Services.FM
{
    /// <summary>
    /// 短信通知服务：把待发的 T_FM_NOTICE 交给短信网关（AppSettings:SmsUrl）
    /// </summary>
    public class FMNoticeService : DomainServiceBase, IFMNoticeService
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// 发送某数据（dataId）或某批次（key）待发的短信；发出的置为已发送，未发出的记一次尝试。
        /// 没有配置短信网关时不发送，返回 false
        /// </summary>
        public bool SendMsg(NOTICETYPE noticeType, Guid? dataId, Guid? key)
        {
            var url = ConfigurationManager.AppSettings["SmsUrl"];
            // Nothing is queried without a gateway or without a filter. When both dataId and key
            // are given, a notice must match both.
            if (string.IsNullOrEmpty(url) || (dataId == null && key == null))
                return false;
            var notices = CommonService.GetEntities<T_FM_NOTICE>(t => t.NOTICETYPE == noticeType && t.NOTICE_STATUS == FMNoticeStatus.WAIT
                && (dataId == null || t.DATA_ID == dataId) && (key == null || t.KEY == key), null, false).ToList();
            var sent = 0;
            foreach (var notice in notices)
            {
                var body = JsonConvert.SerializeObject(new { notice.TEMPLATE_ID, notice.TEL, notice.USERNAME, notice.TITLE, notice.ENDDT });
                try
                {
                    // The POST is waited on synchronously. A failure status, a request error or a
                    // timeout adds one to TRYCOUNT and leaves the notice waiting. Any other
                    // exception escapes before Commit.
                    var response = client.PostAsync(url, new StringContent(body, Encoding.UTF8, "application/json")).GetAwaiter().GetResult();
                    if (response.IsSuccessStatusCode)
                    {
                        notice.NOTICE_STATUS = FMNoticeStatus.Yes;
                        sent++;
                    }
                    else
                        notice.TRYCOUNT++;
                }
                catch (HttpRequestException)
                {
                    notice.TRYCOUNT++;
                }
                catch (System.Threading.Tasks.TaskCanceledException)
                {
                    notice.TRYCOUNT++;
                }
                CommonService.UpdateEntityNoCommit(notice);
            }
            CommonService.Commit();
            // True when at least one notice was accepted by the gateway.
            return sent > 0;
        }
    }
}
