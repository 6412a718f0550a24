using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using Xunit;

namespace BELROBEX.Tests.Database
{
    /// <summary>Components of the tests' configuration database, as the programs find them.</summary>
    internal static class Components
    {
        /// <summary>The id of the named component of the type (both added when missing), with its settings.</summary>
        public static int Configure(ComponentType type, string name, string endpointName, Dictionary<string, string> settings = null)
        {
            var database = new ConfigDbAccess();
            using (TxcareDataContext context = TxcareDataContext.CreateContext(Utils.GetConnString(), false))
            {
                if (!context.Belrobex_Component_Types.Any(t => t.Component_ShortName == type.ToString()))
                {
                    context.Belrobex_Component_Types.InsertOnSubmit(new Belrobex_Component_Type { Component_ShortName = type.ToString(), Component_Descr = name, Component_Exec = name + ".exe", Component_Contract = "" });
                    context.SubmitChanges();
                }
                Belrobex_Component component = context.Belrobex_Components.SingleOrDefault(c => c.Comp_Name == name);
                if (component != null)
                {
                    return component.Comp_Id;
                }
            }
            var result = new MethodResult();
            int id = database.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = name, Comp_WCF_ClientEndPointName = endpointName }, type, ref result);
            foreach (var setting in settings ?? new Dictionary<string, string>())
            {
                database.InsertBelrobexComponentSetting(-1, new Belrobex_Component_Setting { Lnk_Belrobex_Components = id, Comp_Setting_Key = setting.Key, Comp_Setting_Value = setting.Value }, ref result);
            }
            Assert.True(result.Success, result.ToString());
            return id;
        }
    }
}
