/*
 * Serves fixed responses at api/values, where the [controller] token becomes the class name
 * without its Controller suffix. Its GET actions return constant values and read no state or
 * input.
 */
using System.Collections.Generic;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;

namespace NORNEZA.PF.WebApi.Controllers.Api
{
    /// <summary>
    /// values
    /// </summary>
    [Microsoft.AspNetCore.Mvc.Route("api/[controller]")]
    [ApiController]
    public class ValuesController : Controller
    {
        /// <summary>
        /// 发布版本
        /// </summary>
        [HttpGet]
        public ActionResult<IEnumerable<string>> Get()
        {
            // Returns two fixed strings as an array at GET api/values.
            return new string[] { "RELEASE", "Version2020-04-1:2048" };
        }

        /// <summary>
        /// GETVALUES
        /// </summary>
        [HttpGet("GetValues")]
        public ActionResult<string> GetValues()
        {
            // Served at GET api/values/GetValues, because the attribute route extends the class
            // route.
            return "value";
        }

        // POST api/values
        [HttpPost]
        public void Post([FromBody] string value)
        {
        }

        // PUT api/values/5
        [HttpPut("{id}")]
        public void Put(int id, [FromBody] string value)
        {
        }

        // DELETE api/values/5
        [HttpDelete("{id}")]
        public void Delete(int id)
        {
        }
    }
}
