/*
 * Exposes read-only endpoints that list all activatable modules or return one of them by id.
 */
using Norlerex.Core.Base.Utilitites.Extensions;
using Norlerex.Smart.Services.Hardware.Internal.ActivatableModules.Model;
using Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Storage;

using Microsoft.AspNetCore.Mvc;

namespace Norlerex.Smart.WebApi.Domain.Internal.ActivatableModules.Api
{
    [ApiController]
    public sealed class AllAvailableModulesController : ControllerBase
    {
        private readonly IActivatableModulesDb ActivatableModules;

        public AllAvailableModulesController(IActivatableModulesDb activatableModules)
        {
            ActivatableModules = activatableModules;
        }

        [HttpGet]
        [Route("/api/v1.0/internal/activatablemodules")]
        public IActionResult Get()
        {
            var modules = ActivatableModules.GetAll();

            return Ok(modules);
        }

        [HttpGet]
        [Route("/api/v1.0/internal/activatablemodules/{moduleid}")]
        public IActionResult Get(string moduleId)
        {
            var modules = ActivatableModules.GetAll();
            // The id match ignores case, so "ModuleA" and "modulea" find the same module; the
            // first match wins, and no match gives 404.
            var module = modules.FirstOrDefault(c => c.ModuleId.IsTheSameIgnoreCase(moduleId));

            return module is null ? NotFound() : Ok(module);
        }
    }
}
