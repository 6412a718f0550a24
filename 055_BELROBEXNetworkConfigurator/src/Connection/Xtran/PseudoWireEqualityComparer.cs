/*
 * Treats pseudowires as equal when they share both the pseudowire ID and the service Guid,
 * whatever their object identity. The hash combines the same two values through an anonymous type,
 * so equal pseudowires get equal hashes.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
  public class PseudoWireEqualityComparer: EqualityComparer<IPseudoWire>  
  {  
    public override bool Equals(IPseudoWire x, IPseudoWire y)  
    {  
      if(x.PseudowireID == y.PseudowireID)
        return x.Service.Guid.Equals(y.Service.Guid);
      else
        return false;
    }  

    public override int GetHashCode(IPseudoWire obj)  
    { 
      if(obj != null)
        return new {obj.PseudowireID, obj.Service.Guid}.GetHashCode();
      return base.GetHashCode();
    }  
  }
}
