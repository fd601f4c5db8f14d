/*
 * Builds an HTTP Basic authentication header from a username and password that can be replaced at
 * runtime; each GetAuthentification call reads the current pair, so a change applies to every
 * header built after it.
 */
namespace Norlerex.Smart.WebApi.Infrastructure.Authentication;

using System;
using System.Net.Http.Headers;
using System.Text;

using Norlerex.Ablaufsteuerung.Services.Infrastructure.DataAccess.HttpElements;

public class Ast12NullableAuthentificationProvider : IAuthentificationProvider
{
    private string Username;
    private string Password;

    public Ast12NullableAuthentificationProvider(string username, string password)
    {
        this.Username = username;
        this.Password = password;
    }

    public void ChangeUserNameAndPassword(string username, string password)
    {
        this.Username = username;
        this.Password = password;
    }

    public AuthenticationHeaderValue GetAuthentification()
    {
        // Encodes "username:password" as ASCII and then Base64, so "a" and "b" give "YTpi"; a null
        // part is concatenated as an empty string.
        return new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.ASCII.GetBytes(Username + ":" + Password)));
    }
}
