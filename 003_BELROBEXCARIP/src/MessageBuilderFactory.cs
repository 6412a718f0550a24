/*
 * Returns the payload builder for protocol versions 1 to 4 and throws ArgumentOutOfRangeException
 * for any other version. Each version maps to one instance built once, so every caller gets the
 * same object.
 */
using System;
using System.Collections.Generic;

namespace BELROBEX.CARIP
{
    public class MessageBuilderFactory
    {
        public static IMessageBuilder Create(int protocolVersion)
        {
            IMessageBuilder ret;
            if (Builders.TryGetValue(protocolVersion, out ret))
                return ret;
            else
                throw new ArgumentOutOfRangeException(protocolVersion.ToString()); 
        }

        static readonly Dictionary<int, IMessageBuilder> Builders = new Dictionary<int, IMessageBuilder>
        {
            { 1, new MessageBuilderForProtocol_1() },
            { 2, new MessageBuilderForProtocol_2() },
            { 3, new MessageBuilderForProtocol_3() },
            { 4, new MessageBuilderForProtocol_4() }
        };
    }
}
