namespace Norlerex.Smart.Services.Hardware.Internal.Security.Model;

/// <summary>
/// Describes a user to authenticate
/// </summary>
public sealed class UserCredentails
{
    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="userName">The user name / id</param>
    /// <param name="password">The (not safe: is transmitted unencrypted over the network!!) password</param>
    public UserCredentails(string userName, string password)
    {
        // Both values are get-only and set only here, so a credentials object cannot change after
        // construction.
        UserName = userName;
        Password = password;
    }

    /// <summary>
    /// Gets the user name / id
    /// </summary>
    public string UserName { get; }

    /// <summary>
    /// Gets the (not safe: is transmitted unencrypted over the network!!) password
    /// </summary>
    public string Password { get; }
}
