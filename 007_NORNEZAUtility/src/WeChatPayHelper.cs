/*
 * Calls the WeChat APIs for access tokens, subscribe messages and WeChat Pay orders, refunds and
 * payouts. Each pay operation builds a parameter dictionary and signs it with MD5 over the
 * key-sorted "k=v&" string plus a merchant key. It then renders the dictionary as flat <xml>
 * elements, posts it through HttpMethods and checks the xml root of the reply. Refunds and payouts
 * go through the certificate-bearing PostByCert methods. The ByTenant variants take the merchant
 * id, signing key and certificate as arguments instead of reading them from WexinSettings. Failed
 * pay replies surface as exceptions, and GetToken also stores the token it fetches in the shared
 * AppContext.WxToken.
 */
using Autofac;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Net.Security;
using System.Xml.Linq;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json;
using System.Runtime.Serialization.Json;
using NORNEZA.Infrastructure.Core;
using System.Security.Cryptography;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.Utility
{
    public class WeChatPayHelper
    {
        /// <summary>
        /// 获取微信token
        /// </summary>
        /// <returns></returns>
        public static WeixinToken GetToken()
        {
            var appid = LibUtils.ToString(ConfigurationManager.WexinSettings["AppId"]).ToString();
            var secret = LibUtils.ToString(ConfigurationManager.WexinSettings["AppSecret"]).ToString();
            // The app id and secret are concatenated into the query string without escaping.
            var url = "https://api.weixin.qq.com/cgi-bin/token?grant_type=client_credential&appid=" + appid + "&secret=" + secret;
            var result = HttpMethods.Get(url);
            var wxToken = JsonConvert.DeserializeObject<WeixinToken>(result);
            // errcode is read as a string, so a reply counts as success only when errcode is
            // absent or empty; a null deserialization also throws.
            if (wxToken == null || !string.IsNullOrEmpty(wxToken.errcode))
                throw new Exception("获取token失败");
            // The token is stored in shared static context for later callers and overwritten on
            // each call.
            NORNEZA.Infrastructure.Api.AppContext.WxToken = wxToken;
            return wxToken;
        }
        /// <summary>
        /// 发送消息
        /// </summary>
        /// <param name="openid"></param>
        /// <param name="token"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        public static int SendWxMessage(string openid, string token, string tmpId, object data)
        {
            // token is the access token obtained from GetToken.
            var url = "https://api.weixin.qq.com/cgi-bin/message/subscribe/send?access_token=" + token;
            var model = new WxMessageModel
            {
                template_id = tmpId,
                touser = openid,
                data = data
            };
            var para = JsonConvert.SerializeObject(model);
            var result = HttpMethods.Post(url, para);
            // Returns the reply's errcode as a number and leaves its meaning to the caller; a
            // reply that is not JSON makes deserialization throw.
            var returnModel = JsonConvert.DeserializeObject<WxMessageReturnModel>(result);
            return returnModel.errcode;
        }


        /// <summary>
        /// Newtonsoft serializes these properties under their names as written, so the names are
        /// the JSON field names sent to the endpoint.
        /// </summary>
        public class WxMessageModel
        {
            public string touser { get; set; }
            public string template_id { get; set; }
            public object data { get; set; }
        }
        public class WxMessageReturnModel
        {
            public int errcode { get; set; }
            public string errmsg { get; set; }
        }
        /// <summary>
        /// wxPaykey signs both the order request and the payment parameters returned to the client,
        /// so both signatures use the same key.
        /// </summary>
        public static PayRequesEntity Unifiedorder(string openid, int totalfee, string orderNo, string orderType, string macId, string wxPaykey)
        {
            #region 统一下单并返回下单结果
            var para = GetUnifiedOrderParam(openid, orderNo, totalfee, orderType, macId, wxPaykey);

            var result = HttpMethods.Post(LibUtils.ToString(ConfigurationManager.WexinSettings["UnifiedorderURL"]).ToString(), para);
            // A reply that is not XML makes XDocument.Parse throw; GetPayRequestParam then
            // validates the root.
            var doc = XDocument.Parse(result);
            var root = doc.Element("xml");
            var entity = GetPayRequestParam(root, wxPaykey);
            return entity;
            #endregion
        }

        /// <summary>
        /// Refunds with the merchant id, signing key and certificate from configuration, a 5-second
        /// timeout and a reply check that returns true or throws.
        /// </summary>
        public static bool Cancelorder(int totalfee, int refundfee,string orderNo, string code)
        {
            #region 申请退款
            var para = GetCancelOrderParam(orderNo, code, totalfee, refundfee);

            var result = HttpMethods.PostByCert(para, LibUtils.ToString(ConfigurationManager.WexinSettings["CancelorderURL"]).ToString(), true, 5);
            var doc = XDocument.Parse(result);
            var root = doc.Element("xml");
            return GetCancelOrderParam(root);
            #endregion
        }
        /// <summary>
        /// Its out_trade_no carries the orderType suffix, the same format Unifiedorder sends.
        /// </summary>
        public static bool CancelorderByTenant(int totalfee, int refundfee, string orderNo, string code, string orderType, string macId, string wxPaykey, string certpath, string certpassword)
        {
            #region 申请退款
            var para = GetCancelOrderParamByTenant(orderNo, code, totalfee, refundfee, orderType, macId, wxPaykey);

            var result = HttpMethods.PostByCertByTenant(para, LibUtils.ToString(ConfigurationManager.WexinSettings["CancelorderURL"]).ToString(), true, 5, certpath, certpassword);
            var doc = XDocument.Parse(result);
            var root = doc.Element("xml");
            return GetCancelOrderParam(root);
            #endregion
        }


        /// <summary>
        /// Pays fee to openid with the configured certificate and reuses the refund reply check, so
        /// success means both result codes are SUCCESS.
        /// </summary>
        public static bool PayforChange(string orderNo, string openid, string username, int fee, string desc)
        {
            #region 企业付款
            var para = GetPayforChangeParam(orderNo, openid, username, fee, desc);

            var result = HttpMethods.PostByCert(para, LibUtils.ToString(ConfigurationManager.WexinSettings["PayForChangeUrl"]).ToString(), true, 5);
            var doc = XDocument.Parse(result);
            var root = doc.Element("xml");
            return GetCancelOrderParam(root);
            #endregion
        }

        #region 统一下单
        /// <summary>
        /// 获取下预支付订单号
        /// </summary>
        /// <returns></returns>
        private static string GetUnifiedOrderParam(string openid, string orderNo, int totalfee, string orderType, string mch_id, string wxPaykey)
        {
            var appId = LibUtils.ToString(ConfigurationManager.WexinSettings["AppId"]);
            var ip = LibUtils.ToString(ConfigurationManager.WexinSettings["IP"]);
            var resultUrl = LibUtils.ToString(ConfigurationManager.WexinSettings["WxPayResultUrl"]);

            var content = "充电-下单";
            var bits = Encoding.UTF8.GetBytes(content);
            var content1 = Encoding.UTF8.GetString(bits, 0, bits.Length);

            // Example: orderNo "A100", totalfee 500 and orderType "1" give out_trade_no
            // "A100_500_1"; nonce_str is 20 random characters.
            var para = new Dictionary<string, string>()
            {
                { "appid", appId},
                { "mch_id", mch_id},
                { "nonce_str", GetRandomString(20)},
                { "body", content1},
                { "out_trade_no" , orderNo +"_"+ totalfee.ToString()+"_"+orderType},
                { "total_fee", totalfee.ToString()},
                { "spbill_create_ip", ip},
                { "notify_url", resultUrl},
                { "trade_type", "JSAPI"},
                { "openid",openid }
            };

            // The sign is computed over every entry added so far and only then appended, so it
            // never signs itself.
            para.Add("sign", GetSignStringByTenant(para, wxPaykey));

            var sb = new StringBuilder();
            sb.Append("<xml>");
            foreach (KeyValuePair<string, string> kp in para)
            {
                // Each value is written between its tags as it stands.
                sb.Append("<" + kp.Key + ">" + kp.Value + "</" + kp.Key + ">");
            }
            sb.Append("</xml>");
            return sb.ToString();
        }

        #endregion

        #region 取消订单
        private static string GetCancelOrderParam(string orderNo, string code, int totalfee, int refundfee)
        {
            var appId = LibUtils.ToString(ConfigurationManager.WexinSettings["AppId"]);
            var mchId = LibUtils.ToString(ConfigurationManager.WexinSettings["Mch_ID"]);
            var notifyUrl = LibUtils.ToString(ConfigurationManager.WexinSettings["WxPayCancelUrl"]);

            // Example: orderNo "A100", code "R9" and totalfee 500 give out_trade_no "A100_500" and
            // out_refund_no "R9@500".
            var para = new Dictionary<string, string>()
            {
                { "appid", appId},
                { "mch_id", mchId},
                { "nonce_str", GetRandomString(20)},
                { "out_trade_no" , orderNo +"_"+ totalfee.ToString()},
                { "out_refund_no" , code+"@"+ totalfee.ToString()},
                { "total_fee", totalfee.ToString()},
                { "refund_fee", refundfee.ToString()},
                { "notify_url", notifyUrl}
            };

            para.Add("sign", GetSignString(para));

            var sb = new StringBuilder();
            sb.Append("<xml>");
            foreach (KeyValuePair<string, string> kp in para)
            {
                sb.Append("<" + kp.Key + ">" + kp.Value + "</" + kp.Key + ">");
            }
            sb.Append("</xml>");
            return sb.ToString();
        }
        private static string GetCancelOrderParamByTenant(string orderNo, string code, int totalfee, int refundfee, string orderType, string mch_id, string wxPaykey)
        {
            var appId = LibUtils.ToString(ConfigurationManager.WexinSettings["AppId"]);
            var notifyUrl = LibUtils.ToString(ConfigurationManager.WexinSettings["WxPayCancelUrl"]);

            var para = new Dictionary<string, string>()
            {
                { "appid", appId},
                { "mch_id", mch_id},
                { "nonce_str", GetRandomString(20)},
                { "out_trade_no" , orderNo +"_"+ totalfee.ToString()+"_"+orderType},
                { "out_refund_no" , code+"@"+ totalfee.ToString()},
                { "total_fee", totalfee.ToString()},
                { "refund_fee", refundfee.ToString()},
                { "notify_url", notifyUrl}
            };

            // Signed with the caller's key instead of the configured WxPayKey.
            para.Add("sign", GetSignStringByTenant(para, wxPaykey));

            var sb = new StringBuilder();
            sb.Append("<xml>");
            foreach (KeyValuePair<string, string> kp in para)
            {
                sb.Append("<" + kp.Key + ">" + kp.Value + "</" + kp.Key + ">");
            }
            sb.Append("</xml>");
            return sb.ToString();
        }
        #endregion

        #region 企业付款
        private static string GetPayforChangeParam(string orderNo, string openid,string username, int fee, string desc)
        {
            var appId = LibUtils.ToString(ConfigurationManager.WexinSettings["AppId"]);
            var mchId = LibUtils.ToString(ConfigurationManager.WexinSettings["Mch_ID"]);

            // fee is sent as an integer string under amount, and desc as given.
            var para = new Dictionary<string, string>()
            {
                { "mch_appid", appId},
                { "mchid", mchId},
                { "nonce_str", GetRandomString(20)},
                { "partner_trade_no" , orderNo},
                { "openid" , openid},
                { "check_name" , "NO_CHECK"},
                { "re_user_name" , username},
                { "amount", fee.ToString()},
                { "desc", desc}
            };

            para.Add("sign", GetSignString(para));

            var sb = new StringBuilder();
            sb.Append("<xml>");
            foreach (KeyValuePair<string, string> kp in para)
            {
                sb.Append("<" + kp.Key + ">" + kp.Value + "</" + kp.Key + ">");
            }
            sb.Append("</xml>");
            return sb.ToString();
        }
        #endregion

        #region 取下单返回结果
        /// <summary>
        /// 返回支付必须参数
        /// </summary>
        /// <param name="root"></param>
        /// <returns></returns>
        private static PayRequesEntity GetPayRequestParam(XElement root, string wxPaykey)
        {
            var appId = LibUtils.ToString(ConfigurationManager.WexinSettings["AppId"]);

            // Both return_code and result_code must be SUCCESS; otherwise the method throws with
            // err_code_des.
            if (root.Element("return_code").Value == "SUCCESS" && root.Element("result_code").Value == "SUCCESS")
            {
                var dic = new Dictionary<string, string>() {
                    {"appId",appId},
                    {"timeStamp",Convert.ToInt64((DateTime.Now - new DateTime(1970, 1, 1)).TotalSeconds).ToString() },
                    {"nonceStr",GetRandomString(20) },
                    {"package","prepay_id="+root.Element("prepay_id").Value},
                    {"signType","MD5" }
                };

                // paySign covers all five entries, including appId, so renaming a key or changing
                // a value changes the signature.
                dic.Add("paySign", GetSignStringByTenant(dic, wxPaykey));

                // appId is signed but not copied into the entity, and order stays null.
                var entity = new PayRequesEntity()
                {
                    package = dic["package"],
                    nonceStr = dic["nonceStr"],
                    paySign = dic["paySign"],
                    signType = dic["signType"],
                    timeStamp = dic["timeStamp"],
                };
                return entity;
            }
            else
            {
                throw new Exception("微信返回错误：" + root.Element("err_code_des").Value);

            }
        }
        /// <summary>
        /// Never returns false: success gives true, and any other reply throws with the whole reply
        /// XML in the message.
        /// </summary>
        private static bool GetCancelOrderParam(XElement root)
        {
            if (root.Element("return_code").Value == "SUCCESS" && root.Element("result_code").Value == "SUCCESS")
            {
                return true;
            }
            else
            {
                throw new Exception("微信返回错误：" + root.ToString());

            }
        }
        #endregion

        #region 获取随机数
        /// <summary>
        /// 获取指定位数的随机字符串
        /// </summary>
        /// <returns></returns>
        private static string GetRandomString(int CodeCount)
        {
            string allChar = "1,2,3,4,5,6,7,8,9,A,B,C,D,E,F,G,H,i,J,K,L,M,N,O,P,Q,R,S,T,U,V,W,X,Y,Z";
            // Splitting on commas gives one single-character string per entry.
            string[] allCharArray = allChar.Split(',');
            string RandomCode = "";
            int temp = -1;
            for (int i = 0; i < CodeCount; i++)
            {
                // GetInt32(n) returns a value from 0 up to n - 1, where n is Length - 1 here.
                int t = RandomNumberGenerator.GetInt32(allCharArray.Length - 1);
                // Draws again until the index differs from the previous one, so two adjacent
                // characters are never the same; for example, "AA" cannot occur.
                while (temp == t)
                {
                    t = RandomNumberGenerator.GetInt32(allCharArray.Length - 1);
                }
                temp = t;
                RandomCode += allCharArray[t];
            }

            return RandomCode;
        }
        #endregion

        #region 获取签名
        /// <summary>
        /// 获取签名
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        private static string GetSignString(Dictionary<string, string> dic)
        {
            var APPKEY = LibUtils.ToString(ConfigurationManager.WexinSettings["WxPayKey"]);

            // The sorted copy uses the default string comparer; the caller's dictionary is left
            // unchanged.
            dic = dic.OrderBy(d => d.Key).ToDictionary(d => d.Key, d => d.Value);
            // Example: {"b":"2","a":"1"} with key K gives "a=1&b=2&key=K", which is then hashed;
            // empty values are still included.
            var signStr = dic.Aggregate("", (current, d) => current + (d.Key + "=" + d.Value + "&"));
            signStr += "key=" + APPKEY;
            var md5 = MD5.Create();
            // BitConverter writes uppercase hex pairs separated by dashes; removing the dashes
            // leaves 32 uppercase hex characters.
            signStr = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(signStr))).Replace("-", null);
            return signStr;
        }
        private static string GetSignStringByTenant(Dictionary<string, string> dic, string key)
        {
            // Same algorithm as GetSignString, with the key passed in by the caller.
            dic = dic.OrderBy(d => d.Key).ToDictionary(d => d.Key, d => d.Value);
            var signStr = dic.Aggregate("", (current, d) => current + (d.Key + "=" + d.Value + "&"));
            signStr += "key=" + key;
            var md5 = MD5.Create();
            signStr = BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(signStr))).Replace("-", null);
            return signStr;
        }
        #endregion
        /// <summary>
        /// Returns either the HttpResponseMessage or the exception message string, so a caller must
        /// check the runtime type.
        /// </summary>
        private static object PostUnifiedOrder(string payUrl, string para)
        {
            string retString = string.Empty;

            try
            {
                HttpClient http = new HttpClient();
                //解决中文乱码问题
                StringContent strContent = new StringContent(para);
                strContent.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue("application/json");
                // Declares the JSON body as UTF-8.
                strContent.Headers.ContentType.CharSet = "utf-8";
                var result = http.PostAsync(payUrl, strContent).Result;
                return result;
            }
            catch (Exception ex)
            {
                retString = ex.Message;
                return retString;
            }
        }



    }
    /// <summary>
    /// Carries the signed payment parameters back to the client; this helper never fills order.
    /// </summary>
    public class PayRequesEntity
    {
        public string timeStamp { get; set; }
        public string nonceStr { get; set; }
        public string package { get; set; }
        public string signType { get; set; }
        public string paySign { get; set; }
        public object order { get; set; }
    }

}
