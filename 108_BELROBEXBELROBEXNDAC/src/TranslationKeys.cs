namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Keys of the dashboard texts (ModuleType.Dashboard) that the logon screen translates.
    /// </summary>
    public static class Translate_DashBoard
    {
        public const string DashBoardLogon = "DashBoardLogon";
        public const string DashBoardLogonEnterUserName = "DashBoardLogonEnterUserName";
        public const string DashBoardLogonEnterUserPassword = "DashBoardLogonEnterUserPassword";
        public const string DashBoardLogonFailure = "DashBoardLogonFailure";
    }

    /// <summary>
    /// Keys of the user management texts (ModuleType.MainApp) that the logon screen translates.
    /// </summary>
    public static class Translate_UserManagement
    {
        public const string UserLoggedOnElseWhere = "UserLoggedOnElseWhere";
        public const string UserLogonQuestion = "UserLogonQuestion";
        public const string UserLoginNoLanguageLicense = "UserLoginNoLanguageLicense";
        public const string UserLoginInvalidLanguage = "UserLoginInvalidLanguage";
    }
}
