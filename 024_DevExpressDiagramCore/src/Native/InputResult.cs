/*
 * Pairs an input state with a flag telling whether the input was handled, and adds extension
 * methods that wrap a state either way.
 */
namespace DevExpress.Diagram.Core.Native {
    public class InputResult {
        public readonly InputState State;
        public readonly bool Handled;
        public InputResult(InputState state, bool handled) {
            State = state;
            Handled = handled;
        }
    }
    public static class InputStateExtensions {
        public static InputResult AsHandled(this InputState state) {
            return new InputResult(state, true);
        }
        public static InputResult AsUnhandled(this InputState state) {
            return new InputResult(state, false);
        }
    }
}
