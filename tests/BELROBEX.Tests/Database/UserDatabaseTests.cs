using BELROBEX.Common;
using BELROBEX.CommonDatabaseAccess;
using BELROBEX.UserDatabaseAccess;
using Xunit;

namespace BELROBEX.Tests.Database
{
    /// <summary>
    /// The user database access against MariaDB, on the user database that UserDatabaseAccess.Utils names
    /// (TXCARE_USERS on the server from the registry), created afresh with its default groups.
    /// </summary>
    [Collection("Database")]
    public class UserDatabaseTests
    {
        public UserDatabaseTests()
        {
            MethodResult result = new MethodResult();
            new CommonDbAccess().DeleteDatabase(Utils.GetConnString(), ref result);
            result = new MethodResult();
            new UserDbAccess().CreateUserDatabase(Utils.GetConnString(), true, ref result);
            Assert.True(result.Success, result.ToString());
        }

        [Fact]
        public void InsertedUserIsReadBackWithTheRightsOfItsGroup()
        {
            IUserDbAccess access = new UserDbAccess();
            MethodResult result = new MethodResult();
            int userId = access.InsertUser(-1, "jdoe", "John", "Doe", Encryption.GetEncryptedPassword("secret"), false, null, "en-US", 1, null, ref result);

            Belrobex_User user = access.GetUserByName(-1, "jdoe", ref result);
            Assert.True(result.Success, result.ToString());
            Assert.Equal(userId, user.User_Id);
            Assert.Equal("secret", Encryption.GetDecryptedPassword(user.User_Password));
            Assert.Equal("Administrators", access.GetGroupOfUser(-1, userId, ref result).Group_Name);
            Assert.Contains((int)Common.Security.StaticPrivileges.User_Administration, access.GetRightsForUserId(-1, userId, ref result));
        }

        [Fact]
        public void WrongOldPasswordAndMissingUsersAreReported()
        {
            IUserDbAccess access = new UserDbAccess();
            MethodResult result = new MethodResult();
            int userId = access.InsertUser(Utils.GetConnString(), "operator", "operator", "operator", "old", "en-US", 1, ref result);
            Assert.True(result.Success, result.ToString());

            MethodResult wrong = new MethodResult();
            access.ChangeUserPassword(-1, userId, "not-old", "new", ref wrong);
            Assert.True(wrong.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.oldPasswordNotCorrect));
            Assert.Equal("old", access.GetUserById(-1, userId, ref result).User_Password);

            access.SoftDeleteUser(-1, userId, ref result);
            MethodResult missing = new MethodResult();
            Assert.Null(access.GetUserByName(-1, "operator", ref missing));
            Assert.True(missing.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.userNotFound));
        }
    }
}
