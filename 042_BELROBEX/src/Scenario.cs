using System.Runtime.Serialization;
using ProtoBuf;

namespace BELROBEX
{
    [DataContract]
    [ProtoContract]
    public class Scenario
    {
    }
}
