/*
 * Adds a parameterless AuthorizeFilter to each controller it is applied to, so all their actions
 * go through the default authorization policy.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Authentication;

using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Authorization;

public sealed class AddAuthorizeFiltersControllerConvention : IControllerModelConvention
{
    public void Apply(ControllerModel controller)
    {
        controller.Filters.Add(new AuthorizeFilter());
    }
}
