using System;
using System.IO.Ports;

using BELROBEX.Common;
using BELROBEX.ElementManager;


namespace BELROBEX.ElementManager.TestNode {
/// <summary>
/// Stored integer property that refuses every set request.
/// </summary>
public class TestNotSettableProperty : DatabaseProperty<Int32> {

    public TestNotSettableProperty( IElement parent)
      : base(parent) {
    }

    /// <summary>
    /// Validation function for TestNotSettableProperty setProperty request.
    /// </summary>
    /// <param name="value">
    /// Input new value of TestNotSettableProperty
    /// </param>
    /// <param name="result">
    /// Validation result (error message in case of error).
    /// </param>
    public override void ValidateValue(Int32 value, ref MethodResult result)
    {
      // Rejects unconditionally, whatever the value, so each set attempt returns
      // PropertyNotSettable with this property's name.
      result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalSetOnProperty, Name));
    }

    
  }
}
