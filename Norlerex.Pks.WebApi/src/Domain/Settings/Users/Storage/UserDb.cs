/*
 * Stored form of a User, adding the keyphrase field and a copy-in from a view model.
 */
using Norlerex.Pks.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Storage
{
    public sealed class UserDb : User
    {
        public string KeyPhrase { get; set; }

        public void MapProperties(User viewModel)
        {
            UserId = viewModel.UserId;
            UserName = viewModel.UserName;
            ApiToken = viewModel.ApiToken;
            // IsEditable is read from this stored object, not from the view model. A non-editable
            // user keeps its group and active state, while id, name and token are still
            // overwritten.
            if (IsEditable)
            {
                UserGroup = viewModel.UserGroup;
                IsUserActive = viewModel.IsUserActive;
            }
        }
    }
}
