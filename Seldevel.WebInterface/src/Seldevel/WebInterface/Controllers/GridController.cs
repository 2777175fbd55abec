using System.Threading.Tasks;
using App.Web.Dashboard;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace Seldevel.WebInterface.Controllers
{
    /// <summary>
    /// Grid data as GridJsonBuilder makes it: of a trace (by session ID), of a summary (by the ID
    /// the grids send) or, with neither, of the all-targets summary. The query string carries the
    /// grid's flags and changes.
    /// </summary>
    [Route("api/grid")]
    [ApiController]
    [Authorize]
    public class GridController : ControllerBase
    {
        private readonly ScreenManager _screenManager;
        private readonly GridJsonBuilder _gridJsonBuilder;

        public GridController(ScreenManager screenManager, GridJsonBuilder gridJsonBuilder)
        {
            _screenManager = screenManager;
            _gridJsonBuilder = gridJsonBuilder;
        }

        [HttpGet]
        public Task<ContentResult> GetGrid()
        {
            return _gridJsonBuilder.GetGridContentAsync(null, null, Request);
        }

        [HttpGet("target/{id}")]
        public Task<ContentResult> GetTargetGrid([FromRoute]string id)
        {
            return _gridJsonBuilder.GetGridContentAsync(_screenManager.CreateSummaryScreen(id), null, Request);
        }

        [HttpGet("summary/{id}")]
        public async Task<ContentResult> GetSummaryGrid([FromRoute]string id)
        {
            return await _gridJsonBuilder.GetGridContentAsync(null, await _screenManager.GetTargetAsync(id), Request);
        }
    }
}
