/*
 * Generates six-digit numeric codes from a cryptographic random source. Each code is stored in
 * Redis as a dictionary, together with a time 60 seconds ahead, under a fixed prefix joined with
 * the caller's uid (PC route) or phone (app route). Both endpoints return true after the write,
 * and the code itself never appears in the response.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using NORNEZA.Infrastructure.Core;
using NORNEZA.Infrastructure.Api;
using NORNEZA.Utility;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// 手机验证类
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Route("api/PF/VerifyPhone")]
    public class VerifyPhoneCodeController : CommonApiController
    {
        /// <summary>
        /// pc手机验证码获取
        /// </summary>
        /// <param name="orgId"></param>
        /// <param name="uid"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        [HttpGet(), Microsoft.AspNetCore.Mvc.Route("PhoneVerifyCode")]
        public JsonActionResult<bool> PhoneNumberVerifyCode(string orgId, string uid, string random)
        {
            return SafeExecute(() =>
            {
                var code = CreateNumberCode();
                var value = new Dictionary<string, string>();
                // The stored time is 60 seconds after the local clock's current time. It is
                // written with DateTime.ToString, so its text format follows the server's current
                // culture.
                value.Add("time", DateTime.Now.AddSeconds(60).ToString());
                value.Add("code", code);
                // The key is the fixed prefix followed by uid, so uid "42" gives the prefix plus
                // "42".
                NORNEZA.Infrastructure.Api.Redis.CsRedisManager.StringSet("OPTiEMS_MESSAGE_CODE" + uid, value, -1);
                return true;
            });
        }
        /// <summary>
        /// app手机验证码获取
        /// </summary>
        /// <param name="phone"></param>
        /// <returns></returns>
        [HttpGet(), Microsoft.AspNetCore.Mvc.Route("AppPhoneVerifyCode")]
        public JsonActionResult<bool> AppPhoneVerifyCode(string phone)
        {
            return SafeExecute(() =>
            {
                var code = CreateNumberCode();
                var value = new Dictionary<string, string>();
                value.Add("time", DateTime.Now.AddSeconds(60).ToString());
                value.Add("code", code);
                // Same dictionary layout as the PC route, but keyed by the phone value instead of
                // uid.
                NORNEZA.Infrastructure.Api.Redis.CsRedisManager.StringSet("OPTiEMS_MESSAGE_CODE" + phone, value, -1);
                return true;
            });
        }

        private static string CreateNumberCode()
        {
            // The upper bound of GetInt32 is exclusive, so values run from 0 to 999999. "D6"
            // left-pads with zeros, so 4271 becomes "004271".
            return RandomNumberGenerator.GetInt32(1000000).ToString("D6");
        }
    }
}
