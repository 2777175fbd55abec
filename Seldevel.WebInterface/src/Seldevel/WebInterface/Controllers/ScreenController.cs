using System;
using System.Collections.Generic;
using System.Dynamic;
using App.Web.Dashboard;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ScreenService;

namespace Seldevel.WebInterface.Controllers
{
    /// <summary>
    /// Screen pages (the query string is the page's parameters), the settings page, and chart
    /// images of a trace as PNG.
    /// </summary>
    [Route("api/screen")]
    [ApiController]
    [Authorize]
    public class ScreenController : ControllerBase
    {
        private readonly ScreenManager _screenManager;

        public ScreenController(ScreenManager screenManager)
        {
            _screenManager = screenManager;
        }

        [HttpGet("page/{page}")]
        public IScreenResponse GetPage([FromRoute]string page)
        {
            var requestParams = new ExpandoObject();
            // Each query key becomes one property. A repeated key arrives as one comma-joined
            // string, so ?a=1&a=2 gives "1,2".
            foreach (var parameter in Request.Query)
                ((IDictionary<string, object>)requestParams)[parameter.Key] = parameter.Value.ToString();
            return _screenManager.RenderPage(page, requestParams, new ExpandoObject());
        }

        [HttpGet("settings/{page}")]
        public IScreenResponse GetSettingsPage([FromRoute]string page)
        {
            return _screenManager.GetSettingsPage(page, null);
        }

        /// <summary>
        /// The size and time parameters are not nullable. When one is missing it binds as 0 or
        /// DateTime.MinValue rather than failing.
        /// </summary>
        [HttpGet("image/{id}")]
        public IActionResult GetImage([FromRoute]string id, [FromQuery]double width, [FromQuery]double height, [FromQuery]DateTime start, [FromQuery]DateTime end)
        {
            return File(_screenManager.RenderPngImage(id, width, height, start, end), "image/png");
        }
    }
}
