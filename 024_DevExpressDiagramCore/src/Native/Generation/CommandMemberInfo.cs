/*
 * Immutable record that pairs a name with a reflected member and a flag telling whether that
 * member is a command; the values are set only in the constructor.
 */
namespace DevExpress.Diagram.Core.Native.Generation {
    using System.Reflection;
    public class CommandMemberInfo {
        public CommandMemberInfo(string name, MemberInfo member, bool isCommand) {
            Name = name;
            Member = member;
            IsCommand = isCommand;
        }
        public string Name { get; private set; }
        public MemberInfo Member { get; private set; }
        public bool IsCommand { get; private set; }
    }
}
