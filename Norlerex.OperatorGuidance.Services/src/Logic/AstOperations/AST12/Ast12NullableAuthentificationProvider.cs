using System;
using System.Net.Http.Headers;
using System.Text;
using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements;

namespace Norlerex.OperatorGuidance.Services.Logic.AstOperations.AST12
{
    /// <summary>
    /// Basic authentication for the AST12 REST interface; without a user name and password the
    /// header carries empty credentials.
    /// </summary>
    public class Ast12NullableAuthentificationProvider : IAuthentificationProvider
    {
        private string Username;
        private string Password;

        public void ChangeUserNameAndPassword(string username, string password)
        {
            Username = username;
            Password = password;
        }

        public AuthenticationHeaderValue GetAuthentification()
        {
            return new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes(Username + ":" + Password)));
        }
    }
}
