/*
 * Defines the argument objects that DiagramControl and its data-binding controller pass to event
 * handlers. The generate/update pairs carry a bound data object together with the diagram item or
 * connector built for it. The generate variants also keep a private controller, so a handler can
 * build a replacement from a named template and assign it back. Each routed variant ties itself to
 * one DiagramControl routed event in its base constructor, and the Cancel-derived ones let a
 * handler stop the pending action. Settable properties are the values a handler may change;
 * get-only ones describe what already happened.
 */
namespace DevExpress.Xpf.Diagram {
	using DevExpress.Diagram.Core;
	using DevExpress.Diagram.Core.Native;
	using DevExpress.Mvvm.UI.Native;
	using DevExpress.Utils;
	using DevExpress.Xpf.Core;
	using DevExpress.Xpf.Diagram.Native;
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
    using System.ComponentModel;
	using System.Linq;
    using System.Windows;

    #region GenerateItem/UpdateItem
    /// <summary>
    /// Raised when an item is generated for a data object; the handler may inspect DataObject and
    /// supply a different item.
    /// </summary>
    public class DiagramGenerateItemEventArgs : EventArgs {
		/// <summary>
		/// Publicly settable, unlike DataObject, so a handler can swap in its own item, for example
		/// one from CreateItemFromTemplate.
		/// </summary>
		public DiagramItem Item { get; set; }
		public object DataObject { get; private set; }
		/// <summary>
		/// Private and used only by CreateItemFromTemplate; it is whatever controller the raiser
		/// passed in.
		/// </summary>
		DataBindingControllerBase Controller { get; set; }
		public DiagramGenerateItemEventArgs(DiagramItem item, object dataObject, DataBindingControllerBase controller) {
			Item = item;
			DataObject = dataObject;
			Controller = controller;
		}
		/// <summary>
		/// Asks the controller for a template item with both flags false and casts the result to
		/// DiagramItem, so a non-DiagramItem result throws InvalidCastException. The returned item
		/// is not assigned to Item; the handler must do that itself.
		/// </summary>
		public DiagramItem CreateItemFromTemplate(string templateName) { return (DiagramItem)Controller.CreateTemplateItem(templateName, false, false); }
	}
	public class DiagramUpdateItemEventArgs : EventArgs {
		public DiagramItem Item { get; private set; }
		public object DataObject { get; private set; }
		public DiagramUpdateItemEventArgs(DiagramItem item, object dataObject) {
			Item = item;
			DataObject = dataObject;
		}
	}
	/// <summary>
	/// Connector counterpart of DiagramGenerateItemEventArgs, which adds the From and To objects
	/// the connector joins as given by the raiser.
	/// </summary>
	public class DiagramGenerateConnectorEventArgs : EventArgs {
		public DiagramConnector Connector { get; set; }
		public object DataObject { get; private set; }
		public object From { get; private set; }
		public object To { get; private set; }
		DataBindingControllerBase Controller { get; set; }
		public DiagramGenerateConnectorEventArgs(DiagramConnector connector, object dataObject, object from, object to, DataBindingControllerBase controller) {
			Connector = connector;
			DataObject = dataObject;
			From = from;
			To = to;
			Controller = controller;
		}
		/// <summary>
		/// Differs from CreateItemFromTemplate only in passing true as the second flag and casting
		/// to DiagramConnector, which throws if the controller returns another type.
		/// </summary>
		public DiagramConnector CreateConnectorFromTemplate(string templateName) { return (DiagramConnector)Controller.CreateTemplateItem(templateName, true, false); }
	}
	/// <summary>
	/// Connector update arguments in which every property is get-only, so a handler can read the
	/// connector and its data but not replace them.
	/// </summary>
	public class DiagramUpdateConnectorEventArgs : EventArgs {
		public DiagramConnector Connector { get; private set; }
		public object DataObject { get; private set; }
		public object From { get; private set; }
		public object To { get; private set; }
		public DiagramUpdateConnectorEventArgs(DiagramConnector connector, object dataObject, object from, object to) {
			Connector = connector;
			DataObject = dataObject;
			From = from;
			To = to;
		}
	}
	#endregion

	#region LayoutItemsEventArgs
	/// <summary>
	/// Lets a handler take over arranging the generated items and connectors. DefaultLayout lets it
	/// fall back to the built-in arrangement.
	/// </summary>
	public class DiagramCustomLayoutItemsEventArgs : HandleEventArgs {
		public ReadOnlyCollection<DiagramItem> Items { get; private set; }
		public IEnumerable<IDiagramConnector> Connectors { get; private set; }
		/// <summary>
		/// Supplied by whoever raises the event; these arguments carry no layout logic of their
		/// own.
		/// </summary>
		Action DefaultLayoutAction { get; set; }
		public DiagramCustomLayoutItemsEventArgs(ReadOnlyCollection<DiagramItem> items, IEnumerable<IDiagramConnector> connectors, Action defaultLayoutAction) {
			Items = items;
			Connectors = connectors;
			DefaultLayoutAction = defaultLayoutAction;
		}
        /// <summary>
        /// Runs the supplied layout delegate synchronously, each time it is called.
        /// </summary>
        public void DefaultLayout() { DefaultLayoutAction(); }
	}
	#endregion

	/// <summary>
	/// Read-only snapshot of the items and connectors produced by one generation pass.
	/// </summary>
	public class DiagramItemsGeneratedEventArgs : EventArgs {
		public ReadOnlyCollection<DiagramItem> GeneratedItems { get; private set; }
		public IEnumerable<IDiagramConnector> GeneratedConnectors { get; private set; }
		public DiagramItemsGeneratedEventArgs(ReadOnlyCollection<DiagramItem> generatedItems, IEnumerable<IDiagramConnector> generatedConnectors) {
			GeneratedItems = generatedItems;
			GeneratedConnectors = generatedConnectors;
		}
	}

    /// <summary>
    /// Carries no data besides its source; handlers read the control's selection directly.
    /// </summary>
    public class DiagramSelectionChangedEventArgs : RoutedEventArgs {
		public DiagramSelectionChangedEventArgs(DiagramControl source)
			: base(DiagramControl.SelectionChangedEvent, source) {
		}
	}

    /// <summary>
    /// Describes an exception that is about to be reported to the user. Origin and Exception are
    /// fixed, while the text, action and icon can be changed by a handler.
    /// </summary>
    public class DiagramExceptionMessageEventArgs : RoutedEventArgs {
        public ExceptionMessageOrigin MessageOrigin { get; private set; }
        public Exception Exception { get; private set; }
        /// <summary>
        /// Settable so a handler can reword the message before it is shown.
        /// </summary>
        public string Message { get; set; }
        public ExceptionMessageAction MessageAction { get; set; }
        public MessageBoxImage MessageIcon { get; set; }
        public DiagramExceptionMessageEventArgs(DiagramControl source, ExceptionMessageOrigin messageOrigin, Exception exception, string message, ExceptionMessageAction messageAction, MessageBoxImage messageIcon)
            : base(DiagramControl.ExceptionMessageEvent, source) {
            MessageOrigin = messageOrigin;
            Exception = exception;
            Message = message;
            MessageAction = messageAction;
            MessageIcon = messageIcon;
        }

    }

    /// <summary>
    /// Lets a handler change the open dialog's filter, title and starting folder, or set Cancel to
    /// stop it.
    /// </summary>
    public class DiagramShowingOpenDialogEventArgs : CancelRoutedEventArgs {
        public string Filter { get; set; }
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        /// <summary>
        /// Settable, so a handler can supply the document source itself.
        /// </summary>
        public object DocumentSourceToOpen { get; set; }
        public DiagramShowingOpenDialogEventArgs(DiagramControl source, string filter, string title, string initialDirectory, object documentSourceToOpen)
            : base(DiagramControl.ShowingOpenDialogEvent, source) {
            Filter = filter;
            Title = title;
            InitialDirectory = initialDirectory;
            DocumentSourceToOpen = documentSourceToOpen;
        }
    }

    public class DiagramShowingOpenImageDialogEventArgs : CancelRoutedEventArgs {
        public string Filter { get; set; }
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public object ImageSourceToOpen { get; set; }
        public DiagramShowingOpenImageDialogEventArgs(DiagramControl source, string filter, string title, string initialDirectory, object imageSourceToOpen)
            : base(DiagramControl.ShowingOpenImageDialogEvent, source) {
            Filter = filter;
            Title = title;
            InitialDirectory = initialDirectory;
            ImageSourceToOpen = imageSourceToOpen;
        }
    }

    /// <summary>
    /// Same shape as the open-dialog arguments, plus the default file name and the selected filter
    /// position.
    /// </summary>
    public class DiagramShowingSaveDialogEventArgs : CancelRoutedEventArgs {
        public string Filter { get; set; }
        public string Title { get; set; }
        public string InitialDirectory { get; set; }
        public string DefaultFileName { get; set; }
        public object DocumentSourceToSave { get; set; }
        /// <summary>
        /// Kept as a plain int; no range is checked here.
        /// </summary>
        public int FilterIndex { get; set; }
        public DiagramShowingSaveDialogEventArgs(DiagramControl source, string filter, string title, string initialDirectory, string defaultFileName, object documentSourceToSave, int filterIndex)
            : base(DiagramControl.ShowingSaveDialogEvent, source) {
            Filter = filter;
            Title = title;
            InitialDirectory = initialDirectory;
            DefaultFileName = defaultFileName;
            DocumentSourceToSave = documentSourceToSave;
            FilterIndex = filterIndex;
        }
    }

    /// <summary>
    /// Gives a handler the document source to save in its own way; the source cannot be replaced.
    /// </summary>
    public class DiagramCustomSaveDocumentEventArgs : RoutedEventArgs {
        public object DocumentSource { get; private set; }
        public DiagramCustomSaveDocumentEventArgs(DiagramControl source, object documentSource)
            : base(DiagramControl.CustomSaveDocumentEvent, source) {
            DocumentSource = documentSource;
        }
    }

    /// <summary>
    /// Load counterpart of DiagramCustomSaveDocumentEventArgs, with the same get-only source.
    /// </summary>
    public class DiagramCustomLoadDocumentEventArgs : RoutedEventArgs {
        public object DocumentSource { get; private set; }
        public DiagramCustomLoadDocumentEventArgs(DiagramControl source, object documentSource)
            : base(DiagramControl.CustomLoadDocumentEvent, source) {
            DocumentSource = documentSource;
        }
    }

    /// <summary>
    /// Lets a handler resolve the image for a diagram image item. ImageData is the input, and
    /// ImageSource is the settable result.
    /// </summary>
    public class DiagramCustomLoadImageEventArgs : CancelRoutedEventArgs, IDiagramCustomLoadImageEventArgs {
        public IDiagramImage Item { get; private set; }
        public object ImageData { get; private set; }
        public object ImageSource { get; set; }
        /// <summary>
        /// Internal, so outside code reaches it only through the interface.
        /// </summary>
        internal ITransactionBase RootTransaction { get; set; }
        public DiagramCustomLoadImageEventArgs(DiagramControl source, IDiagramImage item, object imageData, object imageSource, ITransactionBase rootTransaction)
            : base(DiagramControl.CustomLoadImageEvent, source) {
            Item = item;
            ImageData = imageData;
            ImageSource = imageSource;
            RootTransaction = rootTransaction;
        }
        #region IDiagramCustomLoadImageEventArgs
        /// <summary>
        /// The explicit interface members forward to the public properties, so a value set through
        /// either view is seen by both.
        /// </summary>
        IDiagramImage IDiagramCustomLoadImageEventArgs.Item { get { return Item; } }
        object IDiagramCustomLoadImageEventArgs.ImageData { get { return ImageData; } }
        object IDiagramCustomLoadImageEventArgs.ImageSource { get { return ImageSource; } set { ImageSource = value; } }
        ITransactionBase IDiagramCustomLoadImageEventArgs.RootTransaction { get { return RootTransaction; } }
        #endregion
    }

    /// <summary>
    /// Reports the version found in the loaded document, shared with the core interface through one
    /// property.
    /// </summary>
    public class DiagramDocumentLoadedEventArgs : RoutedEventArgs, IDiagramDocumentLoadedEventArgs {
        public Version Version { get; private set; }
        public DiagramDocumentLoadedEventArgs(DiagramControl source, Version version)
            : base(DiagramControl.DocumentLoadedEvent, source) {
            Version = version;
        }
        #region IDiagramDocumentLoadedEventArgs
        Version IDiagramDocumentLoadedEventArgs.Version { get { return Version; } }
        #endregion
    }
    /// <summary>
    /// Raised before an item's in-place editor opens; setting Cancel keeps the editor closed.
    /// </summary>
    public class DiagramShowingEditorEventArgs : CancelRoutedEventArgs, IDiagramShowingEditorEventArgs {
        public DiagramItem Item { get; private set; }
        public DiagramShowingEditorEventArgs(DiagramControl source, DiagramItem item)
            : base(DiagramControl.ShowingEditorEvent, source) {
            Item = item;
        }
        #region IDiagramShowingEditorEventArgs
        /// <summary>
        /// The core view sees the item converted with ToCoreItem instead of the platform
        /// DiagramItem.
        /// </summary>
        IDiagramItem IDiagramShowingEditorEventArgs.Item { get { return Item.ToCoreItem(); } }
        /// <summary>
        /// Forwards to the routed Cancel, so cancelling through the core interface and through the
        /// WPF arguments sets the same flag.
        /// </summary>
        bool IDiagramShowingEditorEventArgs.Cancel { get { return Cancel; } set { Cancel = value; } }
        #endregion
    }

    /// <summary>
    /// After editing ends, ValueChanged and OldValue are fixed, while NewValue stays settable so a
    /// handler can replace the committed text.
    /// </summary>
    public class DiagramClosedEditorEventArgs : RoutedEventArgs {
        public DiagramItem Item { get; private set; }
        public bool ValueChanged { get; private set; }
        public string OldValue { get; private set; }
        public string NewValue { get; set; }
        public DiagramClosedEditorEventArgs(DiagramControl source, DiagramItem item, bool valueChanged, string oldValue, string newValue)
            : base(DiagramControl.ClosedEditorEvent, source) {
            Item = item;
            ValueChanged = valueChanged;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    /// <summary>
    /// Reports a content change with both values and the action type, all get-only.
    /// </summary>
    public class DiagramItemContentChangedEventArgs : RoutedEventArgs {
        public DiagramItem Item { get; private set; }
        public string OldValue { get; private set; }
        public string NewValue { get; private set; }
        public ActionType ActionType { get; private set; }
        public DiagramItemContentChangedEventArgs(DiagramControl source, DiagramItem item, string oldValue, string newValue, ActionType actionType)
            : base(DiagramControl.ItemContentChangedEvent, source) {
            Item = item;
            OldValue = oldValue;
            NewValue = newValue;
            ActionType = actionType;
        }
    }
}
