using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using BELROBEX.Alarms;
using BELROBEX.CodeGeneration.GenericDeviceGeneration;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;
using Xunit;

namespace BELROBEX.Tests.GenericDevices
{
    /// <summary>
    /// The generic device manager and compiler (005) as CompileGenericDevices runs them: the
    /// descriptions in the manager's config folder become GeneratedTypes.dll (element manager classes
    /// over 027's generic device, their registered types, alarms and resources) and a satellite per
    /// translated culture; invalid descriptions are refused before anything is compiled. The check of the
    /// descriptions reads the feature toggles from the configuration database once an earlier test has
    /// registered their evaluator, so these tests take the database settings of the Database collection.
    /// </summary>
    [Collection("Database")]
    public class GenericDeviceCompilerTests
    {
        private const string Description = @"<GenericDeviceDefinition Name='Weather Station' BaseType='GenericDevice' Version='1.2' SystemOid='1.3.6.1.4.1.99999'>
  <TrapRegistrations><TrapRegistration Name='Receiver' Oid='{{SystemOid}}.9.1' RowIndex='1' Value='{{TXCareIpAddress}}' SnmpType='IpAddress' /></TrapRegistrations>
  <Ports>
    <Port Name='Sensor A' IfTableIndex='1'><Properties><Property Name='Link' RowIndex='{{IfTableIndex}}' /></Properties></Port>
    <Port Name='Sensor B' IfTableIndex='2'><Properties><Property Name='Link' RowIndex='{{IfTableIndex}}' /></Properties></Port>
  </Ports>
  <Properties><Property Name='Temperature' /><Property Name='Fan' /></Properties>
  <PropertyDefinitions>
    <IntPropertyDefinition Name='Temperature' Oid='{{SystemOid}}.1.1' PropertyType='Reading' SnmpType='Integer' AlarmName='Too hot' DefaultValue='20' />
    <EnumPropertyDefinition Name='Fan' Oid='{{SystemOid}}.1.2' PropertyType='Setting' SnmpType='Integer'>
      <EnumValues><EnumValue Name='Off' Id='0' /><EnumValue Name='Auto' Id='1' /></EnumValues>
    </EnumPropertyDefinition>
    <IntPropertyDefinition Name='Link' Oid='1.3.6.1.2.1.2.2.1.8' PropertyType='Indication' SnmpType='Integer' />
  </PropertyDefinitions>
  <AlarmDefinitions>
    <AlarmDefinition Name='Too hot' Severity='Major'>
      <Message>Temperature out of range</Message>
      <MessageTranslations><Translation Culture='de-DE'>Temperatur außerhalb des Bereichs</Translation></MessageTranslations>
    </AlarmDefinition>
  </AlarmDefinitions>
</GenericDeviceDefinition>";

        // Devices of the other base types, one without ports, generated beside it.
        private const string OtherDevices = @"<GenericDeviceDefinition Name='Ring Switch' BaseType='Dorbevo' DorbevoMonitoringFamily='HiOS' SystemOid='1.3.6.1.4.1.248'>
  <Ports><Port Name='Ring 1' /></Ports>
</GenericDeviceDefinition>|<GenericDeviceDefinition Name='Ets Box' BaseType='ETS' SystemOid='1.3.6.1.4.1.99998' />";

        public GenericDeviceCompilerTests()
        {
            // The compiler works in the folder it is first used from, where the program keeps the
            // assemblies the generated code is compiled against.
            Directory.SetCurrentDirectory(AppDomain.CurrentDomain.BaseDirectory);
        }

        [Fact]
        public void ManagerCompilesTheDescriptionInItsConfigFolderIntoGeneratedTypes()
        {
            using (var manager = new GenericDeviceManager())
            {
                string[] files = new[] { Description }.Concat(OtherDevices.Split('|')).Select((xml, i) =>
                {
                    string file = Path.Combine(manager.ConfigPath, "Device" + i + ".xml");
                    File.WriteAllText(file, xml);
                    return file;
                }).ToArray();
                try
                {
                    manager.GenerateGenericDevices(out MethodResult result);

                    Assert.True(result.Success, result.ToMultiLineString());
                }
                finally
                {
                    Array.ForEach(files, File.Delete);
                }
            }

            // Loaded as the programs load it: its registered types give the device by name and the ports by type.
            Assembly generated = Assembly.Load(File.ReadAllBytes(Path.Combine(GenericDeviceCompiler.GeneratedTypesFolder, "GeneratedTypes.dll")));
            var registeredTypes = (IRegisteredTypes)Activator.CreateInstance(generated.GetType("BELROBEX.GeneratedDevices.RegisteredTypes"));
            Dictionary<string, Type> devices = registeredTypes.GetTypes(TypeDestination.ElementManagerNode);
            Type device = devices["Weather Station"];
            Assert.Equal(typeof(BELROBEX.GenericDevice.ElementManager.GenericDevice), device.BaseType);
            Assert.Equal(typeof(BELROBEX.GenericDevice.ElementManager.Dorbevo), devices["Ring Switch"].BaseType);
            Assert.Equal(typeof(BELROBEX.GenericDevice.ElementManager.ETS), devices["Ets Box"].BaseType);
            Assert.NotNull(device.GetConstructor(new[] { typeof(BELROBEX.ElementManager.ElementManager), typeof(BELROBEX.Common.Model.NetworkElementData), typeof(BELROBEX.Common.Model.INetworkElement) }));
            Assert.All(registeredTypes.GetTypes(TypeDestination.ElementManagerPort).Values, port => Assert.Equal(typeof(BELROBEX.GenericDevice.ElementManager.MonitoredPort), port.BaseType));
            Assert.Equal(3, registeredTypes.GetTypes(TypeDestination.ElementManagerPort).Count);

            // The alarm its temperature raises: module GenericDevices, the severity and texts described, defaults for blank texts.
            Type alarmManager = generated.GetType(device.Namespace + ".AlarmManager");
            Type codes = generated.GetType(device.Namespace + ".AlarmCodes");
            var alarm = (AlarmData)alarmManager.GetMethod("GetAlarmData").Invoke(null, new[] { Enum.GetValues(codes).GetValue(0) });
            Assert.Equal((int)BELROBEX.CodeGeneration.GenericDeviceGeneration.ModuleId.GenericDevices, alarm.AlarmCode.ModuleId);
            Assert.Equal(AlarmSeverity.Major, alarm.Severity);
            Assert.Equal("Temperature out of range", alarm.Message);
            Assert.Equal("Status is wrong or unexpected.", alarm.Text);

            // The translated message is in the de-DE satellite under the same key.
            string satellite = Path.Combine(GenericDeviceCompiler.GeneratedTypesFolder, "de-DE", "GeneratedTypes.resources.dll");
            using (Stream stream = Assembly.Load(File.ReadAllBytes(satellite)).GetManifestResourceStream("BELROBEX.GeneratedDevices.Resources.de-DE.resources"))
            {
                Assert.Contains("Temperatur außerhalb des Bereichs", new ResourceReader(stream).Cast<DictionaryEntry>().Select(e => e.Value));
            }
        }

        /// <summary>
        /// A save that cannot write one of its descriptions fails and keeps the descriptions saved
        /// before.
        /// </summary>
        [Fact]
        public void SaveThatCannotWriteADescriptionKeepsTheSavedOnes()
        {
            using (var manager = new GenericDeviceManager())
            {
                manager.SaveGenericDeviceDescriptions(new List<GenericDeviceDescription> { Device("Gauge") }, out MethodResult saved);
                Assert.True(saved.Success, saved.ToMultiLineString());
                try
                {
                    manager.SaveGenericDeviceDescriptions(new List<GenericDeviceDescription> { Device("Switch 10/100"), Device("Gauge") }, out MethodResult failed);

                    Assert.False(failed.Success);
                    Assert.Equal(new[] { "Gauge" }, manager.GetGenericDeviceDescriptions(out MethodResult loaded).Select(d => d.Name));
                }
                finally
                {
                    manager.SaveGenericDeviceDescriptions(new List<GenericDeviceDescription>(), out MethodResult cleared);
                }
            }
        }

        public static IEnumerable<object[]> InvalidDescriptions()
        {
            yield return new object[] { "two devices of one name", new[] { Device("Gauge"), Device("GAUGE") }, BDErrorCode.duplicateGenericDeviceNames };
            yield return new object[] { "a device name over 50 characters", new[] { Device(new string('d', 51)) }, BDErrorCode.descriptionNameTooLong };
            yield return new object[] { "257 ports", new[] { Device("Gauge", Enumerable.Range(1, 257).Select(i => "P" + i).ToArray()) }, BDErrorCode.tooManyPortsOnGenericDevice };
            yield return new object[] { "two ports of one name", new[] { Device("Gauge", "Sensor", "sensor") }, BDErrorCode.duplicatePortNames };
            yield return new object[] { "a port name over 50 characters", new[] { Device("Gauge", new string('p', 51)) }, BDErrorCode.descriptionNameTooLong };
            GenericDeviceDescription property = Device("Gauge");
            property.PropertyDescriptions.Add(new StringPropertyDescription { Name = new string('q', 51) });
            yield return new object[] { "a property name over 50 characters", new[] { property }, BDErrorCode.descriptionNameTooLong };
            GenericDeviceDescription alarm = Device("Gauge");
            alarm.AlarmDescriptions.Add(new AlarmDescription { Name = new string('a', 51) });
            yield return new object[] { "an alarm name over 50 characters", new[] { alarm }, BDErrorCode.descriptionNameTooLong };
        }

        [Theory]
        [MemberData(nameof(InvalidDescriptions))]
        public void InvalidDescriptionsAreRefusedAndTheOldAssemblyIsGone(string mistake, GenericDeviceDescription[] descriptions, BDErrorCode expected)
        {
            Directory.CreateDirectory(GenericDeviceCompiler.GeneratedTypesFolder);
            string old = Path.Combine(GenericDeviceCompiler.GeneratedTypesFolder, "GeneratedTypes.dll");
            File.WriteAllText(old, "an earlier generation");

            List<System.CodeDom.Compiler.CompilerResults> compiled = GenericDeviceCompiler.GenerateGenericDevices(descriptions.ToList(), null, out MethodResult result);

            Assert.Null(compiled);
            Assert.True(result.Contains(ErrorCode.ErrorDomain.BkpDemon, (int)expected), mistake + ": " + result.ToMultiLineString());
            Assert.False(File.Exists(old), mistake);
        }

        private static GenericDeviceDescription Device(string name, params string[] ports)
        {
            var description = new GenericDeviceDescription { Name = name };
            description.Ports.AddRange(ports.Select(p => new PortDescription { Name = p }));
            return description;
        }
    }
}
