/*
 * Exposes read-only listings of activatable modules: either all of them, or one chosen by ID
 * without regard to case, with 404 when nothing matches.
 */
using System.Linq;
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Storage;
using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Pks.WebApi.Domain.Internal.ActivatableModules.Api
{
    [ApiController]
    public sealed class AllAvailableModulesController : ControllerBase
    {
        public AllAvailableModulesController(IActivatableModulesDb activatableModules)
        {
            ActivatableModules = activatableModules;
        }
        
        [Route("/api/v1.0/internal/activatablemodules")]
        [HttpGet]
        public IActionResult Get()
        {
            var modules = ActivatableModules.GetAll();
            return Ok(modules);
        }

        /// <summary>
        /// The template names the parameter moduleid while the action takes moduleId. ASP.NET Core
        /// matches route values to parameters ignoring case, so the value still binds.
        /// </summary>
        [Route("/api/v1.0/internal/activatablemodules/{moduleid}")]
        [HttpGet]
        public IActionResult Get(string moduleId)
        {
            var modules = ActivatableModules.GetAll();
            var module = modules.FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(moduleId));
            if (module == null)
            {
                return NotFound();
            }
            
            return Ok(module);
        }

        private readonly IActivatableModulesDb ActivatableModules;
    }
}
