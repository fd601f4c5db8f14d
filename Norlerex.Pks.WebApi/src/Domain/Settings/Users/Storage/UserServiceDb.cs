/*
 * Stores and looks up user accounts in the UsersDb table through the injected data-access object,
 * always with parameterised SQL. Names are matched case-insensitively: every save writes a
 * lower-cased copy into UserNameToLower, and every name lookup lower-cases its input the same way.
 * Passwords are hashed with HashHelper.ComputeHash before being compared in GetByCredentials or
 * stored by ChangePassword. The insert and update statements in UpdateOrCreate leave KeyPhrase
 * out, so only ChangePassword writes the stored hash.
 */
using System;
using System.Collections.Generic;
using Norlerex.Core.Base.Utilitites.Hashing;
using Norlerex.Pks.WebApi.Infrastructure.Database.Access;

namespace Norlerex.Pks.WebApi.Domain.Settings.Users.Storage
{
    public sealed class UserServiceDb : IUserServiceDb
    {
        private readonly IDataAccess DataAccess;

        public UserServiceDb(IDataAccess dataAccess)
        {
            DataAccess = dataAccess;
        }

        public List<UserDb> GetAll()
        {
            return DataAccess.ToList<UserDb>("select * from UsersDb order by UserId DESC "); }

        public UserDb GetByCredentials(string userName, string password)
        {
            var hashHelper = new HashHelper();
            // Uses the same hashing as ChangePassword, so a login matches only when ComputeHash
            // gives the same output for the same password.
            var hash = hashHelper.ComputeHash(password);
            // userName must not be null, since ToLowerInvariant is called on it directly.
            var userNameToLower = userName.ToLowerInvariant();

            // Returns null when either the name or the hash fails to match, so the result does not
            // show which of the two was wrong.
            return DataAccess.FirstOrDefault<UserDb>("Select * from UsersDb where UserNameToLower = @userNameToLower and KeyPhrase = @hash LIMIT 1", new { userNameToLower, hash });
        }
        public UserDb GetByApiToken(string apiToken)
        {
            return DataAccess.FirstOrDefault<UserDb>("Select * from UsersDb where ApiToken = @apiToken", new { apiToken });
        }
        public void Delete(string userid)
        {
            DataAccess.Execute("Delete from UsersDb where userid = @userid", new { userid });
        }

        public void UpdateOrCreate(UserDb user)
        {
            // Recomputed on each save so that lookups by lower-cased name stay in step with
            // UserName; a null UserName stores null here.
            user.UserNameToLower = user.UserName?.ToLowerInvariant();

            string cmd = "INSERT INTO UsersDB (UserName, UserNameToLower, UserGroup, IsEditable, ApiToken, IsUserActive, UserId) VALUES(@UserName, @UserNameToLower, @UserGroup,@IsEditable, @ApiToken,@IsUserActive, @UserId)";
            // A null or empty UserId marks a new user: it gets a fresh UserId and ApiToken, each a
            // GUID with dashes removed (32 hex characters), and the INSERT is kept.
            if (string.IsNullOrEmpty(user.UserId))
            {
                user.UserId = Guid.NewGuid().ToString().Replace("-", string.Empty);
                user.ApiToken = Guid.NewGuid().ToString().Replace("-", string.Empty);
            }
            else
            {
                // Matches on UserId only; if no row has that id, nothing is written.
                cmd = "UPDATE UsersDB SET UserName = @UserName, UserNameToLower = @UserNameToLower, UserGroup = @UserGroup,  IsEditable =@IsEditable, ApiToken=@ApiToken,IsUserActive=@IsUserActive where UserId = @UserId ";
            }

            DataAccess.Execute(cmd,
                new { user.UserName, user.UserNameToLower, user.UserGroup, user.IsEditable, user.ApiToken, user.IsUserActive, user.UserId });
        }

        public UserDb GetByUserId(string userId)
        {
            return DataAccess.FirstOrDefault<UserDb>("Select * from UsersDb where UserId = @userId", new { userId });
        }

        public void ChangePassword(UserDb user, string newPassword)
        {
            HashHelper hashHelper = new HashHelper();
            // The hash is also stored on the passed object, so the later UpdateOrCreate call works
            // with the new value.
            user.KeyPhrase = hashHelper.ComputeHash(newPassword);
            DataAccess.Execute("UPDATE UsersDB SET KeyPhrase = @KeyPhrase where UserId = @UserId ", new { user.KeyPhrase, user.UserId });
            // Saves the remaining fields afterwards; UpdateOrCreate does not touch KeyPhrase, so
            // it cannot overwrite the hash just written.
            UpdateOrCreate(user);
        }

        public bool HasDuplicate(string editUserWithId, string userName)
        {
            var userNameToLower = userName.ToLowerInvariant();
            var sqlString = "Select * from UsersDb where UserNameToLower = @userNameToLower and UserId != @editUserWithId LIMIT 1";
            // With no id to exclude, any row with the same lower-cased name counts; when editing,
            // the user's own row is excluded, so keeping an unchanged name is not reported as a
            // duplicate.
            if (string.IsNullOrEmpty(editUserWithId)) sqlString = "Select * from UsersDb where UserNameToLower = @userNameToLower LIMIT 1";
            var user = DataAccess.FirstOrDefault<UserDb>(sqlString, new { userNameToLower, editUserWithId });

            if (user == null) return false;
            return true;
        }

        public Services.Hardware.Settings.Users.Model.User GetByUserName(string userName)
        {
            var userNameLower = userName.ToLowerInvariant();
            // Returns null when no row has this lower-cased name.
            return DataAccess.FirstOrDefault<UserDb>("Select * from UsersDb where UserNameToLower = @userNameToLower", new { userNameToLower = userNameLower});
        }

        public int CurrentUserCount()
        {
            return DataAccess.FirstOrDefault<int>("Select COUNT(*) from UsersDb");
        }
    }
}
