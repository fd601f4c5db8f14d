using System.Collections.Generic;
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.Website.Infrastructure.Authorization.PageAuthorization.Permissions
{
  public interface IPermissionProvider
  {
    IReadOnlyCollection<PermissionItem> Permissions { get; }
    IReadOnlyCollection<PermissionItem> GetItems(UserGroup userGroup, string area, string controllerName);
  }
}
