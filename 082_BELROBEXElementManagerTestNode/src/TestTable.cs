using System;
using System.IO.Ports;

using BELROBEX.Common;
using BELROBEX.ElementManager;

using BELROBEX.Alarms;


namespace BELROBEX.ElementManager.TestNode
{
///
/// Database property in test node table
///
public class TestNodeTableDatabasePropertyString : DatabaseProperty<string> {

  public TestNodeTableDatabasePropertyString(PropertyTable table, string rowIndex)
    : base(table, rowIndex) {
  }
  
}


///
/// Indication in test node table
///
public class TestNodeTableIndicationString : Indication<string> {

  public TestNodeTableIndicationString(PropertyTable table, string rowIndex)
    : base(table, rowIndex) {
  }
  
  /// <summary>
  /// Column 1 under the table's ".1" entry arc. The indication, write-through, setting and reading
  /// here take columns 1 to 4, so each column number must stay unique within its table.
  /// </summary>
  public override string GetOid() {
    return Table.GetOid()+".1.1.";
  }
  
  public override SNMPType GetSNMPType() {
    return SNMPType.OctetString;
  }

}


///
/// Write through property in test table
///
public class TestNodeTableWriteThroughString : WriteThrough<string> {

  public TestNodeTableWriteThroughString(PropertyTable table, string rowIndex)
    : base(table, rowIndex) {
  }
  
  public override string GetOid() {
    return Table.GetOid()+".1.2.";
  }
  
  public override SNMPType GetSNMPType() {
    return SNMPType.OctetString;
  }
}

///
/// Setting property in test table
///
public class TestNodeTableSettingString : Setting<string> {

  public TestNodeTableSettingString(PropertyTable table, string rowIndex)
    : base(table, rowIndex) {
  }
  
  public override string GetOid() {
    return Table.GetOid()+".1.3.";
  }
  
  public override SNMPType GetSNMPType() {
    return SNMPType.OctetString;
  }
}

///
/// Reading property in test node table
///
public class TestNodeTableReadingString : Reading<string> {

  public TestNodeTableReadingString(PropertyTable table, string rowIndex)
    : base(table, rowIndex) {
  }

  public override string GetOid() {
    return Table.GetOid()+".1.4.";
  }
  
  public override SNMPType GetSNMPType() {
    return SNMPType.OctetString;
  }
}



  /// <summary>
  /// This class is used to test adding new row to table using sets.
  /// </summary>
  public class DDMibTableColumn1 : Setting<Int32> {
    public DDMibTableColumn1(PropertyTable table, string rowIndex)
      : base(table, rowIndex) {
    }

    /// <summary>
    /// Column numbering starts again at 1 because the address hangs off this table's own OID.
    /// </summary>
    public override string GetOid() {
      return Table.GetOid()+".1.1.";
    }
    
    public override SNMPType GetSNMPType() {
      return SNMPType.Integer;
    }
  }

  
  /// <summary>
  /// This class is used to test adding new row to table using sets.
  /// </summary>
  public class DDMibTableColumn2 : Setting<Int32> {
    
    public DDMibTableColumn2(PropertyTable table, string rowIndex)
     : base(table, rowIndex)   {
    }

    public override string GetOid() {
      return Table.GetOid()+".1.2.";
    }
    
    public override SNMPType GetSNMPType() {
      return SNMPType.Integer;
    }
  }

  
  
  /// <summary>
  /// This class is for writethrough property of TestTable table.
  /// </summary>
  public class DDMibTableRowStatus : WriteThrough<Int32> {
    /// <summary>
    /// Numbers follow the SNMP RowStatus convention and travel as INTEGER, so they must not be
    /// renumbered.
    /// </summary>
    public enum Values {
      active = 1,
      notInService = 2,
      notReady = 3,
      createAndGo = 4,
      createAndWait = 5, 
      destroy = 6
    }

    public DDMibTableRowStatus(PropertyTable table, string rowIndex)
      : base(table, rowIndex) {
    } 

    /// <summary>
    /// Column 3, after the two data columns, and must not collide with DDMibTableColumn1 or
    /// DDMibTableColumn2.
    /// </summary>
    public override string GetOid() {
      return Table.GetOid()+".1.3.";
    }
    
    public override SNMPType GetSNMPType() {
      return SNMPType.Integer;
    }
  }

  


}
