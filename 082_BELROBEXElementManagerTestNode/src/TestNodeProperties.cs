/*
 * Test property types for the element manager, each a thin subclass of a generic String property
 * base (DatabaseProperty, Indication, ReadThrough, WriteThrough, Setting or Reading) that supplies
 * only what the base asks for. Apart from the DatabaseProperty ones, every class answers GetOid
 * with a dotted prefix and GetSNMPType with OctetString. Some also give a default value, a value
 * check or alarm data. Row-indexed variants hand their row index to the base constructor. The
 * table variants take a PropertyTable and, except the indication, build their OID from the table's
 * own OID.
 */
using System;
using System.IO.Ports;

using BELROBEX.Common;
using BELROBEX.ElementManager;

using BELROBEX.Alarms;

/// File to write all properties needed for TestNode.

namespace BELROBEX.ElementManager.TestNode {
#region TestNodeProperties

  /// <summary>
  /// Adds nothing to DatabaseProperty&lt;String&gt;: it declares no OID or SNMP type, and all
  /// storage and behaviour come from the base class.
  /// </summary>
  public class TestPortDatabasePropertyString : DatabaseProperty<String> {

    public TestPortDatabasePropertyString(IElement parent)
      : base(parent) {
    }
  }




  public class TestPortDatabasePropertyStringWithDefault : DatabaseProperty<String> {

    public TestPortDatabasePropertyStringWithDefault(IElement parent)
      : base(parent) {
    }
    
    /// <summary>
    /// The same text is among the three values that the ValidateValue overrides further down
    /// accept.
    /// </summary>
    public override string GetDefaultValue()
    {
        return "Measured value";
    }
  }




  public class TestPortDatabasePropertyStringWithRowIndex : DatabaseProperty<String> {

    /// <summary>
    /// Differs from the plain variant only in handing rowIndex on to the base constructor.
    /// </summary>
    public TestPortDatabasePropertyStringWithRowIndex(IElement parent, String rowIndex)
      : base(parent, rowIndex) {
    }
  }




  public class TestPortIndicationString : Indication<String> {

    public TestPortIndicationString(IElement parent)
      : base(parent) {
    }

    /// <summary>
    /// The fixed suffixes under 1.2.3.4.6 run from 1 to 15 across this file, and each is used by
    /// one class only, so a new class needs an unused number; all of them end in a dot.
    /// </summary>
    public override String GetOid() {
      return ("1.2.3.4.6.1.");
    }

    /// <summary>
    /// OctetString is the SNMP type that matches the String value these classes carry.
    /// </summary>
    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortIndicationStringWithRowIndex : Indication<String> {

    public TestPortIndicationStringWithRowIndex(IElement parent, String rowIndex)
      : base(parent, rowIndex) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.2.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortReadThroughString : ReadThrough<String> {

    public TestPortReadThroughString(IElement parent)
      : base(parent) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.14.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortReadThroughStringWithRowIndex : ReadThrough<String> {

    public TestPortReadThroughStringWithRowIndex(IElement parent, String rowIndex)
      : base(parent, rowIndex) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.15.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortWriteThroughString : WriteThrough<String> {

    public TestPortWriteThroughString(IElement parent)
      : base(parent) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.3.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortWriteThroughStringWithDefault : WriteThrough<String> {

    public TestPortWriteThroughStringWithDefault(IElement parent)
      : base(parent) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.4.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
    
    public override string GetDefaultValue()
    {
        return "Measured value";
    }
  }




  public class TestPortWriteThroughStringWithRowIndex : WriteThrough<String> {

    public TestPortWriteThroughStringWithRowIndex(IElement parent, String rowIndex)
      : base(parent, rowIndex) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.5.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortSettingString : Setting<String> {

    public TestPortSettingString(IElement parent)
      : base(parent) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.6.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortSettingStringWithDefault : Setting<String> {

    public TestPortSettingStringWithDefault(IElement parent)
      : base(parent) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.7.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }

    public override string GetDefaultValue()
    {
        return "Measured value";
    }
  }




  public class TestPortSettingStringWithRowIndex : Setting<String> {

    public TestPortSettingStringWithRowIndex(IElement parent, String rowIndex)
      : base(parent, rowIndex) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.8.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortReadingString : Reading<String> {

    public TestPortReadingString(IElement parent)
      : base(parent) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.9.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortReadingStringWithDefault : Reading<String> {

    public TestPortReadingStringWithDefault(IElement parent)
      : base(parent) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.10.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }

    public override string GetDefaultValue()
    {
        return "Measured value";
    }
  }




  public class TestPortReadingStringWithRowIndex : Reading<String> {

    public TestPortReadingStringWithRowIndex(IElement parent, String rowIndex)
      : base(parent, rowIndex) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.11.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
    
    /// <summary>
    /// A value passes only if it equals one of three exact strings; the comparison is ordinal and
    /// case-sensitive, so "valid1", an empty string or null each add an error. The error goes into
    /// the caller's result rather than being thrown, and nothing is added for an accepted value.
    /// </summary>
    public override void ValidateValue(String value, ref MethodResult result){
        if (value != "Valid1" && value != "Valid2" && value != "Measured value")
        {
          // Name, taken from the base, identifies which property the illegalSetOnProperty error
          // refers to.
          result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalSetOnProperty, Name));
        }
    }
  }

  
  
    
  public class TestPortReadingStringWithRowIndex2 : Reading<String> {

    public TestPortReadingStringWithRowIndex2(IElement parent, String rowIndex)
      : base(parent, rowIndex) {
    }

    public override String GetOid() {
      return ("1.2.3.4.6.12.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
    
    /// <summary>
    /// Builds the alarm from the module number and the enum's ordinal: TestNode is 999 and
    /// TestPortReadingStringWithRowIndex2Alarm is the third member, so the code is (999, 2), and
    /// reordering AlarmCodes would change it. Severity is fixed at Major, and message, text and
    /// help are all looked up in AlarmTexts by the same enum value.
    /// </summary>
    public override AlarmData GetAlarmData(){
      AlarmCodes alarmCode = AlarmCodes.TestPortReadingStringWithRowIndex2Alarm;
      return new AlarmData(new AlarmCode((Int32)ModuleId.TestNode, (Int32)alarmCode ), AlarmSeverity.Major, AlarmTexts.GetMessage(alarmCode), AlarmTexts.GetText(alarmCode),  AlarmTexts.GetHelp(alarmCode));
    } 
    
    /// <summary>
    /// Same three-value check as TestPortReadingStringWithRowIndex, repeated here because this
    /// class derives from Reading&lt;String&gt; directly rather than from that class.
    /// </summary>
    public override void ValidateValue(String value, ref MethodResult result){
        if (value != "Valid1" && value != "Valid2" && value != "Measured value")
        {
          result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalSetOnProperty, Name));
        }
    }
  
      
  }

#endregion


#region TestNodeTableProperties


  public class TestPortTableDatabasePropertyString : DatabaseProperty<String> {

    /// <summary>
    /// Table variants take the owning PropertyTable in place of an IElement parent, together with
    /// the row index.
    /// </summary>
    public TestPortTableDatabasePropertyString(PropertyTable table, String rowIndex)
      : base(table, rowIndex) {
    }
  }




  public class TestPortTableIndicationString : Indication<String> {

    public TestPortTableIndicationString(PropertyTable table, String rowIndex)
      : base(table, rowIndex) {
    }

    /// <summary>
    /// Unlike the other table classes in this region, this OID is fixed and does not depend on the
    /// table.
    /// </summary>
    public override String GetOid() {
      return ("1.2.3.4.6.13.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortTableWriteThroughString : WriteThrough<String> {

    public TestPortTableWriteThroughString(PropertyTable table, String rowIndex)
      : base(table, rowIndex) {
    }

    /// <summary>
    /// Appends ".1." and a column number to the table's OID: if the table OID were 1.2.3.4.7, this
    /// yields 1.2.3.4.7.1.1., and the setting and reading below use columns 2 and 3.
    /// </summary>
    public override String GetOid() {
      return (Table.GetOid()+".1.1.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortTableSettingString : Setting<String> {

    public TestPortTableSettingString(PropertyTable table, String rowIndex)
      : base(table, rowIndex) {
    }

    public override String GetOid() {
      return (Table.GetOid()+".1.2.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }




  public class TestPortTableReadingString : Reading<String> {

    public TestPortTableReadingString(PropertyTable table, String rowIndex)
      : base(table, rowIndex) {
    }

    public override String GetOid() {
      return (Table.GetOid()+".1.3.");
    }

    public override SNMPType GetSNMPType() {
      return SNMPType.OctetString;
    }
  }
#endregion
}
