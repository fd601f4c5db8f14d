/*
 * Plain holder for a user name and password, with no behavior.
 */
namespace Norlerex.Pks.WebApi.Domain.Internal.UserAuthentification.Api
{
    public sealed class Credentials
    {
        public string Password { get; set; }

        public string UserName { get; set; }
    }
}
