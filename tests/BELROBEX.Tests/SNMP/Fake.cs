using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using BELROBEX.Common;

namespace BELROBEX.Tests.SNMP
{
    /// <summary>
    /// A server of contract T that the programs under test wait for but that does not run here: every call
    /// succeeds with nothing (an empty list), or answers as the test gives for the operation's name.
    /// </summary>
    internal class Fake<T> : RealProxy where T : class
    {
        private readonly Dictionary<string, Func<object[], object>> answers;

        private Fake(Dictionary<string, Func<object[], object>> answers) : base(typeof(T))
        {
            this.answers = answers;
        }

        public static T Of(Dictionary<string, Func<object[], object>> answers = null)
        {
            return (T)new Fake<T>(answers ?? new Dictionary<string, Func<object[], object>>()).GetTransparentProxy();
        }

        public override IMessage Invoke(IMessage message)
        {
            var call = (IMethodCallMessage)message;
            var method = (MethodInfo)call.MethodBase;
            object[] args = call.Args.ToArray();
            object answer;
            if (method.Name == "GetHashCode" || method.Name == "Equals")
            {
                answer = method.Name == "Equals" ? (object)ReferenceEquals(args[0], GetTransparentProxy()) : GetHashCode();
            }
            else
            {
                ParameterInfo[] parameters = method.GetParameters();
                for (int i = 0; i < parameters.Length; i++)
                {
                    if (parameters[i].ParameterType == typeof(MethodResult).MakeByRefType())
                    {
                        args[i] = new MethodResult();
                    }
                }
                Func<object[], object> answered;
                answer = answers.TryGetValue(method.Name, out answered) ? answered(args) : Nothing(method.ReturnType);
            }
            return new ReturnMessage(answer, args, args.Length, call.LogicalCallContext, call);
        }

        private static object Nothing(Type type)
        {
            if (type == typeof(void) || type.IsValueType)
            {
                return type == typeof(void) ? null : Activator.CreateInstance(type);
            }
            if (type.IsGenericType && typeof(IEnumerable).IsAssignableFrom(type))
            {
                Type[] arguments = type.GetGenericArguments();
                return Activator.CreateInstance(type.IsInterface
                    ? (arguments.Length == 2 ? typeof(Dictionary<,>) : typeof(List<>)).MakeGenericType(arguments)
                    : type);
            }
            return null;
        }
    }
}
