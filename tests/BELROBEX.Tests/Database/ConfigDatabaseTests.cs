using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using Xunit;

namespace BELROBEX.Tests.Database
{
    /// <summary>
    /// The configuration database access against MariaDB: what ConfigDbAccess writes is read back through a
    /// ConfigDatabaseDataContext of its own, so every value comes from the database.
    /// </summary>
    [Collection("Database")]
    public class ConfigDatabaseTests
    {
        private static TxcareDataContext NewContext() => TxcareDataContext.CreateContext(Utils.GetConnString(), false);

        [Fact]
        public void InsertedNetworkElementIsReadBackWithItsType()
        {
            ConfigDbAccess access = new ConfigDbAccess();
            MethodResult result = new MethodResult();
            access.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "XTRAN-Node" }, AddressType.NodeAddress, ref result);
            int id = access.InsertNetworkElement(-1, new Belrobex_Networkelement { NetworkElement_Name = "Antwerp-1", NetworkElement_Number = 17, NetworkElement_TimeStamp = "20260101" }, "XTRAN-Node", ref result);
            Assert.True(result.Success, result.ToString());

            using (TxcareDataContext context = NewContext())
            {
                Belrobex_Networkelement element = context.Belrobex_Networkelements.Single(n => n.NetworkElement_Name == "Antwerp-1");
                Assert.Equal(id, element.NetworkElement_Id);
                Assert.Equal(17, element.NetworkElement_Number);
                Assert.Equal("XTRAN-Node", element.Belrobex_Networkelement_Type.NetworkElement_Type_Descr);
                Assert.Equal(AddressType.NodeAddress.ToString(), element.Belrobex_Networkelement_Type.Belrobex_Networkelement_Addresstype.NetworkElement_AddressType_Descr);
            }
        }

        /// <summary>
        /// Moving an element to a type no row describes is reported, and the element keeps its type.
        /// </summary>
        [Fact]
        public void AnElementMovedToAnUnknownTypeKeepsItsTypeAndTheUpdateSaysSo()
        {
            ConfigDbAccess access = new ConfigDbAccess();
            MethodResult result = new MethodResult();
            access.InsertNetworkElementType(-1, new Belrobex_Networkelement_Type { NetworkElement_Type_Descr = "XTRAN-Port" }, AddressType.PortAddress, ref result);
            int id = access.InsertNetworkElement(-1, new Belrobex_Networkelement { NetworkElement_Name = "P3", NetworkElement_Number = 3 }, "XTRAN-Port", ref result);
            Assert.True(result.Success, result.ToString());

            access.UpdateNetworkElementNetworkElementType(-1, id, "GE-Port", ref result);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.nodeTypeNotFound), result.ToString());
            using (TxcareDataContext context = NewContext())
            {
                Assert.Equal("XTRAN-Port", context.Belrobex_Networkelements.Single(n => n.NetworkElement_Id == id).Belrobex_Networkelement_Type.NetworkElement_Type_Descr);
            }
        }

        [Fact]
        public void SubmittedChangesUpdateThenDeleteTheRow()
        {
            using (TxcareDataContext context = NewContext())
            {
                context.Belrobex_Feature_Toggles.InsertOnSubmit(new Belrobex_Feature_Toggle { FeatureToggle_Description = "Zoom", FeatureToggle_Enabled = false });
                context.SubmitChanges();
                Belrobex_Feature_Toggle toggle = context.Belrobex_Feature_Toggles.Single(t => t.FeatureToggle_Description == "Zoom");
                toggle.FeatureToggle_Enabled = true;
                Assert.Single(context.GetChangeSet().Updates);
                context.SubmitChanges();
            }
            using (TxcareDataContext context = NewContext())
            {
                Belrobex_Feature_Toggle toggle = context.Belrobex_Feature_Toggles.Single(t => t.FeatureToggle_Description == "Zoom");
                Assert.True(toggle.FeatureToggle_Enabled);
                context.Belrobex_Feature_Toggles.DeleteOnSubmit(toggle);
                context.SubmitChanges();
            }
            using (TxcareDataContext context = NewContext())
            {
                Assert.False(context.Belrobex_Feature_Toggles.Any(t => t.FeatureToggle_Description == "Zoom"));
            }
        }

        [Fact]
        public void MissingRowsAndDuplicatesAreReportedAsTheCodeChecksThem()
        {
            ConfigDbAccess access = new ConfigDbAccess();
            MethodResult missing = new MethodResult();
            Assert.Null(access.GetNetworkElement(-1, 999999, ref missing));
            Assert.True(missing.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.nodeNotFound));

            using (TxcareDataContext context = NewContext())
            {
                context.Belrobex_Component_Types.InsertOnSubmit(new Belrobex_Component_Type { Component_ShortName = ComponentType.NC.ToString(), Component_Descr = "Network configurator", Component_Exec = "MIMENIX.exe", Component_Contract = "IWCFNetworkConfigurator" });
                context.SubmitChanges();
            }
            MethodResult first = new MethodResult();
            int componentId = access.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "NC-1", Comp_WCF_ClientEndPointName = "NC" }, ComponentType.NC, ref first);
            Assert.True(first.Success, first.ToString());
            MethodResult duplicate = new MethodResult();
            Assert.Equal(-1, access.InsertBelrobexComponent(-1, new Belrobex_Component { Comp_Name = "NC-1", Comp_WCF_ClientEndPointName = "NC" }, ComponentType.NC, ref duplicate));
            Assert.True(duplicate.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.componentAlreadyExists));
            using (TxcareDataContext context = NewContext())
            {
                Assert.Equal(ComponentType.NC.ToString(), context.Belrobex_Components.Single(c => c.Comp_Id == componentId).Belrobex_Component_Type.Component_ShortName);
            }

            MethodResult again = new MethodResult();
            new ConfigDbAccess().CreateConfigurationDatabase(Utils.GetConnString(), false, ref again);
            Assert.True(again.Contains(ErrorCode.ErrorDomain.Database, (int)DBErrorCode.databaseAlreadyExists));
        }

        [Fact]
        public void NewProtocolIntegerPropertiesAreStoredUnderTheirProtocol()
        {
            ConfigDbAccess access = new ConfigDbAccess();
            MethodResult result = new MethodResult();
            int typeId = access.InsertProtocolType(-1, new Belrobex_Protocol_Type { Protocol_Type_Description = "IGMP" }, ref result);
            int protocolId = access.InsertProtocol(-1, new Belrobex_Protocol { Lnk_Belrobex_Protocol_Types = typeId }, ref result);
            access.GetPropertyHandler<uint>(typeof(uint), ConfigDbAccess.PropertyHandlerType.ProtocolPropertyHandler, ref result).Write(-1, "QueryInterval", 125u, true, protocolId, "", ref result);
            access.GetPropertyHandler<long>(typeof(long), ConfigDbAccess.PropertyHandlerType.ProtocolPropertyHandler, ref result).Write(-1, "RobustnessVariable", 2L, true, protocolId, "", ref result);
            Assert.True(result.Success, result.ToString());

            using (TxcareDataContext context = NewContext())
            {
                var rows = context.Belrobex_Protocol_Integer_Properties.Where(p => p.Lnk_Belrobex_Protocols == protocolId && p.Prop_Int_ListSeqNr == 0).ToList();
                Assert.Equal(125L, rows.Single(p => p.Prop_Int_Descr == "QueryInterval").Prop_Int_Value);
                Assert.Equal(2L, rows.Single(p => p.Prop_Int_Descr == "RobustnessVariable").Prop_Int_Value);
            }
        }

        [Fact]
        public void CachedStringListsAreReadForEachServiceApart()
        {
            ConfigDbAccess access = new ConfigDbAccess();
            MethodResult result = new MethodResult();
            var handler = access.GetPropertyHandler<List<string>>(typeof(List<string>), ConfigDbAccess.PropertyHandlerType.ServicePropertyHandler, ref result);
            handler.Write(-1, "Vlans", new List<string> { "10", "20" }, true, 901, "", ref result);
            handler.Write(-1, "Vlans", new List<string> { "30" }, true, 902, "", ref result);
            Assert.True(result.Success, result.ToString());

            Quavanex.Linq.CacheManager.DisableCache();
            Quavanex.Linq.CacheManager.EnableCache(false);
            try
            {
                bool valid;
                Assert.Equal(new[] { "10", "20" }, handler.Read(-1, "Vlans", 901, "", out valid, ref result));
                Assert.Equal(new[] { "30" }, handler.Read(-1, "Vlans", 902, "", out valid, ref result));
            }
            finally
            {
                Quavanex.Linq.CacheManager.DisableCache();
            }
        }

        [Fact]
        public void NewServiceDependantLongPropertyIsReadBack()
        {
            ConfigDbAccess access = new ConfigDbAccess();
            MethodResult result = new MethodResult();
            var handler = access.GetPropertyHandler<long>(typeof(long), ConfigDbAccess.PropertyHandlerType.ServiceDependantPropertyPropertyHandler, ref result);
            handler.Write(-1, "MulticastGroups", 4000000000L, true, 811, "", ref result);
            bool valid;
            Assert.Equal(4000000000L, handler.Read(-1, "MulticastGroups", 811, "", out valid, ref result));
            Assert.True(result.Success, result.ToString());
        }
    }
}
