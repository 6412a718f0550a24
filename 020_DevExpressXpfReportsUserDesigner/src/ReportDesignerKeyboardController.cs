/*
 * Maps key presses in the report designer to commands registered per key and optional modifier
 * set. ProcessKeyDown turns the event into a HotKey and looks up its registration. It resolves the
 * command lazily and runs it only if the command belongs to the scope being processed and can
 * execute.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Reports.UserDesigner {
	class ReportDesignerKeyboardController {
		readonly Dictionary<HotKey, CommandInfo> hotKeys = new Dictionary<HotKey, CommandInfo>();
		readonly ICommandScopeAnalyzer commandScopeAnalyzer;

		public ReportDesignerKeyboardController(ICommandScopeAnalyzer commandScopeAnalyzer) {
			GuardHelper.ArgumentNotNull(commandScopeAnalyzer, "commandScopeAnalyzer");
			this.commandScopeAnalyzer = commandScopeAnalyzer;
		}
		public void ProcessKeyDown(KeyEventArgs e, CommandScope processingScope) {
			var hotKey = GetHotKey(e);
			if(hotKey == null)
				return;
			var commandInfo = FindCommandInfo(hotKey);
			if(commandInfo == null)
				return;
			var command = commandInfo.GetCommand();
			if(commandScopeAnalyzer.GetCommandScope(command) != processingScope)
				return;
			if(!command.CanExecute(commandInfo.Parameter))
				return;
			// The event is marked handled only when a command actually runs, so unmatched keys
			// keep routing to other handlers.
			e.Handled = true;
			command.Execute(commandInfo.Parameter);
		}
		public void RegisterHotKey(Key key, ModifierKeys? modifiers, Func<ICommand> getCommand, object parameter) {
			GuardHelper.ArgumentNotNull(getCommand, "getCommand");
			HotKey hotKey = new HotKey(key, modifiers);
			// Registering the same key and modifiers again replaces the earlier command.
			hotKeys[hotKey] = new CommandInfo(getCommand, parameter);
		}
		public void UnregisterHotKey(Key key, ModifierKeys? modifiers) {
			HotKey hotKey = new HotKey(key, modifiers);
			hotKeys.Remove(hotKey);
		}
		public void UnregisterHotKeys() {
			hotKeys.Clear();
		}
		internal CommandInfo FindCommandInfo(HotKey hotKey) {
			var sameKey = hotKeys.Keys.Where(x => x.Key == hotKey.Key);
			// An exact modifier match wins over a null-modifier fallback: with Delete registered
			// for Control and for null, Ctrl+Delete picks the first and Shift+Delete the second.
			// Dictionary keys are unique by Equals, so each SingleOrDefault finds at most one.
			var hotKeyInfo = sameKey.SingleOrDefault(x => x.Modifiers == hotKey.Modifiers) ??
							 sameKey.SingleOrDefault(x => x.Modifiers == null);
			return hotKeyInfo == null ? null : hotKeys[hotKeyInfo];
		}
		HotKey GetHotKey(KeyEventArgs args) {
			// While Alt is held, WPF reports Key.System and puts the real key in SystemKey.
			var key = args.Key == Key.System ? args.SystemKey : args.Key;
			// A press of Ctrl or Alt alone yields no hot key.
			if(IsModifierKey(key))
				return null;
			return new HotKey(key, Keyboard.Modifiers);
		}
		static bool IsModifierKey(Key key) {
			return key == Key.LeftCtrl
				|| key == Key.RightCtrl
				|| key == Key.LeftAlt
				|| key == Key.RightAlt;
		}
		internal class CommandInfo {
			public Func<ICommand> GetCommand { get; private set; }
			public object Parameter { get; private set; }
			public CommandInfo(Func<ICommand> getCommand, object parameter) {
				GetCommand = getCommand;
				Parameter = parameter;
			}
		}
		internal class HotKey {
			public Key Key { get; private set; }
			public ModifierKeys? Modifiers { get; private set; }
			public HotKey(Key key, ModifierKeys? modifiers) {
				Key = key;
				Modifiers = modifiers;
			}
			/// <summary>
			/// A null modifier set adds nothing to the hash; null and ModifierKeys.None hash alike
			/// but are not equal, so None means no modifiers while null acts as the fallback.
			/// </summary>
			public override int GetHashCode() {
				int hash = Key.GetHashCode();
				if(Modifiers != null)
					hash ^= Modifiers.GetHashCode();
				return hash;
			}
			public override bool Equals(object obj) {
				var other = obj as HotKey;
				return other != null && Key == other.Key &&
					   Modifiers == other.Modifiers;
			}
		}
	}
}
