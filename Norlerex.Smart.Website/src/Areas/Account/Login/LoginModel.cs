/*
 * Holds the login form's name and password, the return address, and the update fields that
 * UpdateProviderForLogin reads and fills.
 */
using Norlerex.Smart.Website.Infrastructure.Internationalisation;
using System;
using System.ComponentModel.DataAnnotations;

namespace Norlerex.Smart.Website.Areas.Account.Login
{
  public sealed class LoginModel
  {
    #region Constructors

    public LoginModel()
    {

    }

    public LoginModel(Uri returnUrl) => ReturnUrl = returnUrl;

    #endregion Constructors

    #region Properties

    [LocalizedDisplayName("CommonUserName")]
    public string Name { get; set; }

    [DataType(DataType.Password)]
    [LocalizedDisplayName("LoginModelPassword")]
    public string Password { get; set; }

    /// <summary>
    /// JSON text that SafeSetUpdate turns into an update result; when it is null, no update data is
    /// processed.
    /// </summary>
    public string UpdateJson { get; set; }

    public string UpdateNewestVersion { get; set; }

    public Uri UpdateChangeLogUrl { get; set; }

    public Uri ReturnUrl { get; set; }

    public Uri CheckOnUpdateUrl { get; set; }

    #endregion Properties
  }
}
