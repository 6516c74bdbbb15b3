/*
 * Sends HTTP requests and returns the response bodies as strings, or hands back the pending task.
 * CreateHttpClient builds a new HttpClient for each call and can seed its handler's cookie
 * container. Each synchronous Get or Post overload wraps that client in using, blocks on the
 * task's Result and reads the body as text without checking the status code. The two PostByCert
 * methods use HttpWebRequest instead so that a client certificate can be attached; they post XML,
 * set process-wide ServicePointManager options on every call and return the trimmed body. The
 * async overloads return the unawaited task and leave the client alive with it.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using System.Net;
using System.Text;
using System.IO;
using System.Threading;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;

namespace NORNEZA.Utility
{
    public class HttpMethods
    {
        /// <summary>
        /// 创建HttpClient实例，可控制Cookies
        /// </summary>
        /// <param name="url"></param>
        /// <param name="cookies"></param>
        /// <returns></returns>
        public static HttpClient CreateHttpClient(string url, IDictionary<string, string> cookies = null)
        {
            HttpClient http = null;
            HttpClientHandler handler = new HttpClientHandler();

            //可以控制Cookies
            Uri bmsServerUri = new Uri(url);
            // Cookies are optional; with null the handler starts with an empty container.
            if (cookies != null)
            {
                foreach (string cookie in cookies.Keys)
                {
                    // Each pair becomes one "name=value" cookie bound to the request URI, e.g.
                    // {"sid":"abc"} sets the cookie sid=abc.
                    var macookie = cookie + "=" + cookies[cookie];
                    handler.CookieContainer.SetCookies(bmsServerUri, macookie);
                }
            }

            // Whichever branch runs, the client is built the same way from the same handler.
            if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
            {
                http = new HttpClient(handler);
            }
            else
            {
                http = new HttpClient(handler);
            }
            return http;
        }

        /// <summary>
        /// Post提交Json数据(同步)
        /// </summary>
        /// <param name="url">请求的url</param>
        /// <param name="jsonData">Json格式数据</param>
        /// <returns>请求返回内容</returns>
        public static string Post(string url, string jsonData)
        {
            // The client and the response are disposed once the body has been read; blocking on
            // Result wraps any failure in an AggregateException.
            using (HttpClient http = CreateHttpClient(url))
            {
                var content = new StringContent(jsonData);
                // Without this, StringContent would send text/plain.
                content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
                using (var response = http.PostAsync(url, content).Result)
                {
                    // The body is returned for error statuses as well, so callers must judge
                    // success from the text.
                    var task = response.Content.ReadAsStringAsync();
                    return task.Result;
                }
            }
        }

        /// <summary>
        /// 使用证书Post提交xml数据(同步)
        /// </summary>
        /// <param name="xml">xml格式数据</param>
        /// <param name="url">请求的url</param>
        /// <param name="isUseCert">是否使用证书</param>
        /// <param name="timeout">超时秒数</param>
        /// <returns>请求返回内容</returns>

        public static string PostByCert(string xml, string url, bool isUseCert, int timeout)
        {
            // Forces a full garbage collection on every call, before the request is built.
            System.GC.Collect();
            string result = "";
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Stream reqStream = null;
            try
            {
                // ServicePointManager settings are process-wide and affect every later
                // HttpWebRequest to any host.
                ServicePointManager.DefaultConnectionLimit = 200;//DefaultConnectionLimit 的值
                                                                 //设置https验证方式
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    // Replaces the process-wide validation callback with CheckValidationResult.
                    ServicePointManager.ServerCertificateValidationCallback =
                            new RemoteCertificateValidationCallback(CheckValidationResult);
                }

                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                // The timeout is given in seconds and converted to milliseconds, e.g. 5 becomes
                // 5000.
                request.Timeout = timeout * 1000;
                request.ContentType = "text/xml";
                byte[] data = Encoding.UTF8.GetBytes(xml);
                // ContentLength must be the UTF-8 byte count rather than the string length, since
                // each Chinese character takes three bytes.
                request.ContentLength = data.Length;
                if (isUseCert)
                {
                    // The certificate path and password come from WexinSettings; a wrong path or
                    // password throws here, and the catch below rewraps the error.
                    X509Certificate2 cer = new X509Certificate2(LibUtils.ToString(ConfigurationManager.WexinSettings["CertPath"]), LibUtils.ToString(ConfigurationManager.WexinSettings["CertPassword"]));

                    //上传证书
                    request.ClientCertificates.Add(cer);
                }


                // The body is written and the stream closed before GetResponse sends the request.
                reqStream = request.GetRequestStream();
                reqStream.Write(data, 0, data.Length);
                reqStream.Close();

                // A non-success status makes GetResponse throw WebException, which the general
                // catch converts.
                response = (HttpWebResponse)request.GetResponse();

                //在这里对接收到的页面内容进行处理
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                // Read as UTF-8 and trimmed of surrounding whitespace.
                result = sr.ReadToEnd().Trim();
                sr.Close();
            }
            catch (System.Threading.ThreadAbortException e)
            {
                // A thread abort is cancelled here, and the method falls through to return result,
                // which is empty if no response was read.
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                // Other failures are rethrown as a plain Exception carrying only the message, so
                // the original type and stack trace do not reach the caller.
                throw new Exception(ex.Message);

            }
            finally
            {
                // Runs on every path; aborting the request also releases its connection after a
                // successful read.
                if (response != null)
                    response.Close();
                if (request != null)
                    request.Abort();
            }
            return result;
        }
        /// <summary>
        /// Same steps as PostByCert, except that the caller supplies the client certificate file
        /// and password instead of configuration, so each tenant can post with its own certificate.
        /// </summary>
        public static string PostByCertByTenant(string xml, string url, bool isUseCert, int timeout,string certpath,string certpassword)
        {
            System.GC.Collect();
            string result = "";
            HttpWebRequest request = null;
            HttpWebResponse response = null;
            Stream reqStream = null;
            try
            {
                ServicePointManager.DefaultConnectionLimit = 200;//DefaultConnectionLimit 的值
                                                                 //设置https验证方式
                if (url.StartsWith("https", StringComparison.OrdinalIgnoreCase))
                {
                    ServicePointManager.ServerCertificateValidationCallback =
                            new RemoteCertificateValidationCallback(CheckValidationResult);
                }

                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Timeout = timeout * 1000;
                request.ContentType = "text/xml";
                byte[] data = Encoding.UTF8.GetBytes(xml);
                request.ContentLength = data.Length;
                if (isUseCert)
                {
                    X509Certificate2 cer = new X509Certificate2(certpath, certpassword);

                    //上传证书
                    request.ClientCertificates.Add(cer);
                }


                reqStream = request.GetRequestStream();
                reqStream.Write(data, 0, data.Length);
                reqStream.Close();

                response = (HttpWebResponse)request.GetResponse();

                //在这里对接收到的页面内容进行处理
                StreamReader sr = new StreamReader(response.GetResponseStream(), Encoding.UTF8);
                result = sr.ReadToEnd().Trim();
                sr.Close();
            }
            catch (System.Threading.ThreadAbortException e)
            {
                System.Threading.Thread.ResetAbort();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                if (response != null)
                    response.Close();
                if (request != null)
                    request.Abort();
            }
            return result;
        }

        /// <summary>
        /// 证书验证回调
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="certificate"></param>
        /// <param name="chain"></param>
        /// <param name="errors"></param>
        /// <returns></returns>
        private static bool CheckValidationResult(object sender, X509Certificate certificate,
            X509Chain chain, SslPolicyErrors errors)
        {
            // Accepts the server certificate only when no SSL policy errors were reported.
            if (errors == SslPolicyErrors.None)
                return true;
            else
                return false;
        }

        public static string Post(string url, byte[] req)
        {
            using (HttpClient http = CreateHttpClient(url))
            {
                // Raw bytes are posted with no content type header set.
                var content = new ByteArrayContent(req);
                using (var response = http.PostAsync(url, content).Result)
                {
                    var task = response.Content.ReadAsStringAsync();
                    return task.Result;
                }
            }
        }

        public static string Post(string url, Dictionary<string, string> pairs)
        {
            using (HttpClient http = CreateHttpClient(url))
            {
                // The pairs are sent as an application/x-www-form-urlencoded body.
                var content = new FormUrlEncodedContent(pairs);
                using (var response = http.PostAsync(url, content).Result)
                {
                    var task = response.Content.ReadAsStringAsync();
                    return task.Result;
                }
            }
        }

        /// <summary>
        /// Get请求(同步)
        /// </summary>
        /// <param name="url">请求的url</param>
        /// <returns>请求返回内容</returns>
        public static string Get(string url)
        {
            using (HttpClient http = CreateHttpClient(url))
            {
                // Sends a GET with the same blocking, disposal and status handling as the Post
                // overloads.
                using (var response = http.GetAsync(url).Result)
                {
                    var task = response.Content.ReadAsStringAsync();
                    return task.Result;
                }
            }
        }


        /// <summary>
        /// CreateHttpClient(Json)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="jsonData"></param>
        /// <returns></returns>
        public static Task<HttpResponseMessage> PostAsync(string url, string jsonData)
        {
            // Returns without awaiting; the client is not disposed here and stays referenced by
            // the request in flight.
            HttpClient http = CreateHttpClient(url);
            var content = new StringContent(jsonData);
            content.Headers.ContentType = MediaTypeHeaderValue.Parse("application/json");
            return http.PostAsync(url, content);
        }

        /// <summary>
        /// CreateHttpClient(Stream)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="req"></param>
        /// <returns></returns>
        public static Task<HttpResponseMessage> PostAsync(string url, byte[] req)
        {
            // Raw bytes with no content type, returned as an unawaited task.
            HttpClient http = CreateHttpClient(url);
            var content = new ByteArrayContent(req);
            return http.PostAsync(url, content);
        }

        /// <summary>
        /// CreateHttpClient(Dictionary)
        /// </summary>
        /// <param name="url"></param>
        /// <param name="pairs"></param>
        /// <returns></returns>
        public static Task<HttpResponseMessage> PostAsync(string url, Dictionary<string, string> pairs)
        {
            // A form-encoded body, returned as an unawaited task.
            HttpClient http = CreateHttpClient(url);
            var content = new FormUrlEncodedContent(pairs);
            return http.PostAsync(url, content);
        }

        /// <summary>
        /// CreateHttpClient(Get)
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static Task<HttpResponseMessage> GetAsync(string url)
        {
            // The caller awaits the task and reads or disposes the response.
            HttpClient http = CreateHttpClient(url);
            var task = http.GetAsync(url);
            return task;
        }
    }
}
