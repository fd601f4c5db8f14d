/*
 * Reads and writes user rows in the UsersDb table through IDataAccess with parameterised SQL. User
 * names are matched through a stored lower-case copy, so lookups, duplicate checks and credential
 * checks ignore case. Passwords are stored and compared only as the HashHelper hash, never as
 * given. UpdateOrCreate saves every other column and picks insert or update by whether UserId is
 * empty.
 */
using Norlerex.Core.Base.Utilitites.Hashing;
using Norlerex.Smart.Services.Hardware.Settings.Users.Model;
using Norlerex.Smart.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Smart.WebApi.Domain.Settings.Users.Storage
{
  public sealed class UserServiceDb(IDataAccess dataAccess) : IUserServiceDb
  {
    private readonly IDataAccess DataAccess = dataAccess;

    public List<UserDb>? GetAll()
    {
      return DataAccess.ToList<UserDb>("select * from UsersDb order by UserId DESC ");
    }

    public UserDb? GetByCredentials(string userName, string password)
    {
      HashHelper hashHelper = new();
      // A login matches only if the stored KeyPhrase equals this hash, so it must be computed the
      // same way as in ChangePassword.
      string hash = hashHelper.ComputeHash(password);

      string userNameToLower = userName.ToLowerInvariant();
      return DataAccess.FirstOrDefault<UserDb?>("Select * from UsersDb where UserNameToLower = @userNameToLower and KeyPhrase = @hash LIMIT 1", new { userNameToLower, hash });
    }

    public UserDb? GetByApiToken(string apiToken)
    {
      return DataAccess.FirstOrDefault<UserDb?>("Select * from UsersDb where ApiToken = @ApiToken", new { ApiToken = apiToken });
    }

    public void Delete(string userid)
    {
      DataAccess.Execute("Delete from UsersDb where userid = @userid", new { userid });
    }

    public void UpdateOrCreate(UserDb user)
    {
      // Refreshed on every save so that the lower-case lookups in GetByCredentials, HasDuplicate
      // and GetByUserName find this user.
      user.UserNameToLower = user.UserName?.ToLowerInvariant();
      string sql = "INSERT INTO UsersDB (UserName, UserNameToLower, UserGroup, IsEditable, ApiToken, IsUserActive, UserId) VALUES(@UserName, @UserNameToLower, @UserGroup,@IsEditable, @ApiToken,@IsUserActive, @UserId)";

      // An empty UserId means a new user, which gets a fresh id and API token, each a GUID without
      // dashes (32 hex characters); the INSERT leaves KeyPhrase unset, and only ChangePassword
      // writes it.
      if (string.IsNullOrEmpty(user.UserId))
      {
        user.UserId = Guid.NewGuid().ToString().Replace("-", string.Empty, StringComparison.InvariantCultureIgnoreCase);
        user.ApiToken = Guid.NewGuid().ToString().Replace("-", string.Empty, StringComparison.InvariantCultureIgnoreCase);
      }
      else
      {
        sql = "UPDATE UsersDB SET UserName = @UserName, UserNameToLower = @UserNameToLower, UserGroup = @UserGroup,  IsEditable =@IsEditable, ApiToken=@ApiToken,IsUserActive=@IsUserActive where UserId = @UserId ";
      }

      DataAccess.Execute(sql, new { user.UserName, user.UserNameToLower, user.UserGroup, user.IsEditable, user.ApiToken, user.IsUserActive, user.UserId });
    }

    public UserDb? GetByUserId(string userId)
    {
      return DataAccess.FirstOrDefault<UserDb?>("Select * from UsersDb where UserId = @userId", new { userId });
    }

    public void ChangePassword(UserDb user, string newPassword)
    {
      user.KeyPhrase = new HashHelper().ComputeHash(newPassword);
      // The hash is written by itself first because UpdateOrCreate never touches KeyPhrase; the
      // call after it then saves the user's other fields.
      DataAccess.Execute("UPDATE UsersDB SET KeyPhrase = @KeyPhrase where UserId = @UserId ", new { user.KeyPhrase, user.UserId });

      UpdateOrCreate(user);
    }

    public bool HasDuplicate(string editUserWithId, string userName)
    {
      string userNameToLower = userName.ToLowerInvariant();
      string sql = "Select * from UsersDb where UserNameToLower = @userNameToLower and UserId != @editUserWithId LIMIT 1";
      // With no id to exclude, any user with the same lower-case name counts; otherwise the edited
      // user is skipped, so saving "Admin" over its own "admin" row is not a duplicate.
      if (string.IsNullOrEmpty(editUserWithId))
        sql = "Select * from UsersDb where UserNameToLower = @userNameToLower LIMIT 1";

      UserDb? returnValue = DataAccess.FirstOrDefault<UserDb?>(sql, new { userNameToLower, editUserWithId });
      if (returnValue == null)
        return false;
      return true;
    }

    public User? GetByUserName(string userName)
    {
      string userNameToLower = userName.ToLowerInvariant();
      return DataAccess.FirstOrDefault<UserDb?>("Select * from UsersDb where UserNameToLower = @userNameToLower", new { userNameToLower});
    }

    public int CurrentUserCount()
    {
      return DataAccess.FirstOrDefault<int>("Select COUNT(*) from UsersDb");
    }
  }
}
