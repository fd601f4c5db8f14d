/*
 * Attaches a default AuthorizeFilter to each controller model MVC builds, so every controller's
 * actions require an authenticated user by default.
 */
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Authorization;

namespace Norlerex.Pks.WebApi.Infrastructure.Authentication
{
    public sealed class AddAuthorizeFiltersControllerConvention : IControllerModelConvention
    {
        public void Apply(ControllerModel controller)
        {
            controller.Filters.Add(new AuthorizeFilter());
        }
    }
}
