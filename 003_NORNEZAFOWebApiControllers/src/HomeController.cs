/*
 * Answers GET requests at Home/Index with a fixed text string.
 */
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.FO.WebApi.Controllers
{
    /// <summary>
    /// Combined with the action's route, gives the path Home/Index.
    /// </summary>
    [Route("Home")]
    public class HomeController: Controller
    {
        string AppContent;
        [HttpGet]
        [Route("Index")]
        public string Index()
        {
            return "APT接口平台FO";
        }
    }
}
