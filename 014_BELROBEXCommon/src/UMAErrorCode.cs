/*
 * Enumerates the user management error codes, covering sessions, users, groups, rights, nodes and
 * ports, login blocking, user limits and authentication providers. Members are numbered implicitly
 * from UnknownException = 1, so each value depends on the member's position. The attribute ties
 * the enum to a translation context and a CSV save file.
 */
using BELROBEX.Common.Resources;

namespace BELROBEX.Common
{
    [TranslationEnum(TranslationContext = "ErrorCodes.UmaErrorCode", TranslationSaveFile = "ErrorCodesUmaErrorCode.csv")]
    public enum UMAErrorCode
    {
        /// <summary>
        /// No member has value 0, so a default UMAErrorCode matches no name.
        /// </summary>
        UnknownException = 1,
        UserForSessionIdNotFound,
        GroupForSessionIdNotFound,
        UnknownUser,
        InvalidPassword,
        InvalidUserOrPassword,
        UserAlreadyExists,
        GroupAlreadyExist,
        GetAllUsersFailed,
        InsertUserFailed,
        UpdateUserFailed,
        DeleteUserFailed,
        GetAllGroupsFailed,
        GetAdministratorGroupFailed,
        InsertGroupFailed,
        UpdateGroupFailed,
        DeleteGroupFailed,
        GetAllNodeNetworkElementsFailed,
        GetRightsOfGroupFailed,
        AddRightToGroupFailed,
        AddRightsToGroupFailed,
        RemoveRightFromGroupFailed,
        RemoveRightsFromGroupFailed,
        GetUsersInGroupFailed,
        GetGroupOfUserFailed,
        AddUserToGroupFailed,
        RemoveUserFromGroupFailed,
        GetNetworkElementsOfGroupFailed,
        AddNodeToGroupFailed,
        RemoveNodeFromGroupFailed,
        GetPortsOfGroupFailed,
        AddPortToGroupFailed,
        AddPortsToGroupFailed,
        RemovePortFromGroupFailed,
        RemovePortsFromGroupFailed,
        GetPortsOfNodeFailed,
        CannotRemoveLastAdministrator,
        /// <summary>
        /// The casing changes here, but numbering continues unbroken: userManagerNotFullyStarted is
        /// the 38th member, so its value is 38.
        /// </summary>
        userManagerNotFullyStarted,
        notAuthenticated,
        GetRightsFailed,
        SaveGroupFailed,
        GetAllClaimablesFailed,
        PingFailed,
        GetOmsHardwareFailed,
        CannotRemoveYourself,
        CannotRemoveGroupThatContainsUsers,
        CannotRemoveTXCareAdmin,
        CannotRemoveUserThatIsLoggedIn,
        CannotBlockTXCareAdmin,
        UserIsBlockedTooManyFailedLogins,
        UserIsBlockedByAdmin,
        GetMaxUserConfigFailed,
        SetMaxUserConfigFailed,
        MaxConfigUsersReached,
        UserAlreadyLoggedIn,
        UMUnavailable,
        NoAuthenticationProviderSetForUser,
        MultipleDefaultAuthenticationProviders,
        AuthenticationProviderNameExistsAlready,
        AuthenticationProviderDuplicateNames,
        UserAuthenticationFailed,
        UnknownAuthenticationProvider,
        /// <summary>
        /// The final member gets 63. Codes appended after it leave all existing values unchanged,
        /// while inserting earlier would shift them.
        /// </summary>
        CannotRemoveDefaultAuthenticationProvider
    }
}
