/*
 * Maps a protocol version to its handshake builder: versions 1 to 3 share the 9-byte layout and
 * version 4 uses the 24-byte one. Any other version throws ArgumentOutOfRangeException, with the
 * version as its text.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.CARIP
{
    public class HandShakeMessagBuilderFactory
    {
        public static IHandShakeMessageBuilder Create(int protocolVersion)
        {
            IHandShakeMessageBuilder ret;
            if (Builders.TryGetValue(protocolVersion, out ret))
                return ret;
            else
                throw new ArgumentOutOfRangeException(protocolVersion.ToString()); 
        }

        /// <summary>
        /// Each entry is one instance, built once and returned on every call.
        /// </summary>
        static readonly Dictionary<int, IHandShakeMessageBuilder> Builders = new Dictionary<int, IHandShakeMessageBuilder>
        {
           {1, new HandShakeMessageBuilderForProtocol_9_bytes()},
            {2, new HandShakeMessageBuilderForProtocol_9_bytes()},
            {3, new HandShakeMessageBuilderForProtocol_9_bytes()},
            {4, new HandShakeMessageBuilderForProtocol_24_bytes()}
        };
    }
}
