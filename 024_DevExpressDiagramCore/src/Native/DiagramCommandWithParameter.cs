/*
 * Pairs a diagram command with the argument it will run with, so that commands with and without
 * parameters can be stored as one type.
 */
namespace DevExpress.Diagram.Core.Native {
    public class DiagramCommandWithParameter {
        /// <summary>
        /// The type parameter ties the parameter's type to the command's at compile time.
        /// </summary>
        public static DiagramCommandWithParameter Create<T>(DiagramCommand<T> command, T parameter) {
            return new DiagramCommandWithParameter(command, parameter);
        }
        /// <summary>
        /// A parameterless command converts implicitly and carries a null parameter.
        /// </summary>
        public static implicit operator DiagramCommandWithParameter (DiagramCommand command) {
            return new DiagramCommandWithParameter(command, null);
        }

        public readonly DiagramCommandBase Command;
        public readonly object Parameter;
        /// <summary>
        /// Because the constructor is private, instances come only from Create or the implicit
        /// conversion.
        /// </summary>
        DiagramCommandWithParameter(DiagramCommandBase command, object parameter) {
            this.Command = command;
            this.Parameter = parameter;
        }
    }
}
