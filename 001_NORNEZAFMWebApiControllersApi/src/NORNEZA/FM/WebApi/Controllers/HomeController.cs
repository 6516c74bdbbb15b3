/*
 * Answers GET Home/Index with a fixed platform-name string.
 */
using System;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FM.WebApi.Controllers
{
    [Route("Home")] // route name
    public class HomeController : Controller
    {
        private string AppContent;

        [HttpGet]
        [Route("Index")]//action
        public string Index()
        {
            return "APT接口平台";
        }
    }
}
