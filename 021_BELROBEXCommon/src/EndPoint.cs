using System;
using System.Runtime.Serialization;
using ProtoBuf;

namespace BELROBEX.Common
{
    /// <summary>
    /// A WCF endpoint of a server component: its contract, name and address (host, port and path
    /// suffix), as configured in a program's app.config and managed by the boot daemon.
    /// </summary>
    [DataContract]
    [ProtoContract]
    public class EndPoint
    {
        public EndPoint()
        {
        }

        /// <summary>
        /// Copies every field of the given endpoint; a null endpoint gives an empty one.
        /// </summary>
        public EndPoint(EndPoint endPoint)
        {
            if (endPoint != null)
            {
                Id = endPoint.Id;
                Name = endPoint.Name;
                DisplayName = endPoint.DisplayName;
                Contract = endPoint.Contract;
                Binding = endPoint.Binding;
                ComponentType = endPoint.ComponentType;
                AddressHost = endPoint.AddressHost;
                AddressPort = endPoint.AddressPort;
                Suffix = endPoint.Suffix;
                Scheme = endPoint.Scheme;
                Status = endPoint.Status;
            }
        }

        [DataMember]
        [ProtoMember(1)]
        public int Id { get; set; }

        [DataMember]
        [ProtoMember(2)]
        public string Name { get; set; }

        [DataMember]
        [ProtoMember(3)]
        public string DisplayName { get; set; }

        [DataMember]
        [ProtoMember(4)]
        public string Contract { get; set; }

        /// <summary>
        /// Binding element name written into a client endpoint; netTcpBinding when not set.
        /// </summary>
        [DataMember]
        [ProtoMember(5)]
        public string Binding { get; set; }

        [DataMember]
        [ProtoMember(6)]
        public ComponentType ComponentType { get; set; }

        [DataMember]
        [ProtoMember(7)]
        public string AddressHost { get; set; }

        [DataMember]
        [ProtoMember(8)]
        public int AddressPort { get; set; }

        [DataMember]
        [ProtoMember(9)]
        public string Suffix { get; set; }

        [DataMember]
        [ProtoMember(10)]
        public string Scheme { get; set; }

        [DataMember]
        [ProtoMember(11)]
        public Status Status { get; set; }

        /// <summary>
        /// The address as a URI built from scheme, host, port and suffix; setting it splits a URI
        /// into those parts.
        /// </summary>
        public Uri Uri
        {
            get { return new UriBuilder(Scheme ?? "net.tcp", AddressHost, AddressPort, Suffix).Uri; }
            set
            {
                Scheme = value.Scheme;
                AddressHost = value.Host;
                AddressPort = value.Port;
                Suffix = value.AbsolutePath;
            }
        }

        /// <summary>
        /// The client endpoint element for an app.config's system.serviceModel/client section, with the
        /// binding configuration "tcp" that every program's config holds (net.tcp without security, as its
        /// services).
        /// </summary>
        public string ClientEndPoint
        {
            get
            {
                return string.Format("<endpoint address=\"{0}\" binding=\"{1}\" bindingConfiguration=\"tcp\" contract=\"{2}\" name=\"{3}\" />",
                    Uri, Binding ?? "netTcpBinding", Contract, Name);
            }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", Name, Uri);
        }
    }
}
