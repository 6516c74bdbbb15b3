/*
 * Answers GET Home/Index with a fixed description of the interface platform and uses no services.
 */
using Microsoft.AspNetCore.Mvc;
using System;

namespace NORNEZA.PF.WebApi.Controllers
{
    /// <summary>
    /// 首页
    /// </summary>
    [Route("Home")]
    public class HomeController : Controller
    {
        private string AppContent;

        /// <summary>
        /// 接口平台说明
        /// </summary>
        /// <returns></returns>
        [HttpGet, Route("Index")]
        public string Index()
        {
            // A constant string, so it can be used to check that the host is up.
            return "APT接口平台";
        }
    }
}
