using Norlerex.Smart.Services.Hardware.Settings.Users.Model;

namespace Norlerex.Smart.Services.Hardware.Internal.Security.Model;

/// <summary>
/// Describes a user authentication result
/// </summary>
public sealed class UserAuthenticationResult
{
    /// <summary>
    /// The id of the user in R/W API
    /// </summary>
    public string? UserId { get; set; }

    /// <summary>
    /// The user configuration which is authenticated
    /// </summary>
    public UserGroup? UserGroup { get; set; }

    /// <summary>
    /// The API token which is now authorized across different API sections.
    /// This token is used as authorization header for API calls.
    /// All API sections / endpoints may specify different user groups / claims in order to get access.
    /// </summary>
    public string? ApiToken { get; set; }

    /// <summary>
    /// Injects no dependencies
    /// </summary>
    public UserAuthenticationResult()
    {
    }

    /// <summary>
    /// Injects all dependencies
    /// </summary>
    /// <param name="userId">The id of the user in R/W API</param>
    /// <param name="userGroup">The user configuration which is authenticated</param>
    /// <param name="apiToken">The API token which is now authorized across different API sections</param>
    public UserAuthenticationResult(string userId, UserGroup userGroup, string apiToken)
    {
        // The parameterless constructor lets a serializer create the object and fill the setters.
        // This overload sets all three values at once. Its arguments are non-nullable, although
        // the properties accept null.
        UserId = userId;
        UserGroup = userGroup;
        ApiToken = apiToken;
    }
}
