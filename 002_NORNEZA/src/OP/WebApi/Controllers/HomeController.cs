/*
 * Answers GET Home/Index with a fixed text string, a simple way to see that the service responds.
 */
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.OP.WebApi.Controllers
{
    [Route("Home")]
    public class HomeController : Controller
    {
        string AppContent;

        [HttpGet]
        [Route("Index")]
        public string Index()
        {
            return "APT接口平台";
        }
    }
}
