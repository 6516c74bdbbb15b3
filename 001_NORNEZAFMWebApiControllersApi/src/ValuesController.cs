using NORNEZA.Infrastructure.Api;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using System.Collections.Generic;

namespace NORNEZA.FM.WebApi.Controllers.Api
{
    [Route("api/[controller]")]
    [ApiController]
    public class ValuesController : Controller
    {
        // GET api/values
        [HttpGet]
        public ActionResult<IEnumerable<string>> Get()
        {
#if DEBUG
            return new string[] { "DEBUG", "Version2020-04-1:2048" };
#else
            return new string[] { "RELEASE", "Version2020-04-1:2048" };
#endif
        }


        /// <summary>
        /// 测试用的，GET为匿名访问，POST为授权访问
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        [Authorize()]
        [HttpPost("{id}")]
        public ActionResult<string> Get(int id)
        {
            return "value";
        }


        // POST api/values
        /// <summary>
        /// 测试用的
        /// </summary>
        /// <param name="value"></param>
        [HttpPost]
        public void Post([FromBody] string value)
        {

        }

        // PUT api/values/5
        /// <summary>
        /// 测试用的
        /// </summary>
        /// <param name="id"></param>
        /// <param name="value"></param>
        [HttpPut("{id}")]
        public void Put(int id, [FromBody] string value)
        {
        }

        // DELETE api/values/5
        /// <summary>
        /// 测试用的
        /// </summary>
        /// <param name="id"></param>
        [HttpDelete("{id}")]
        public void Delete(int id)
        {
        }
    }
}
