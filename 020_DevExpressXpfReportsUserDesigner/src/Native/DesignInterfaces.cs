using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    internal interface ICollectionWithStorage {
        bool AllowNotifications { get; set; }
        void Reset();
    }

    /// <summary>
    /// Root, ItemTemplate and ItemTemplateSelector each have their own change event. A node that
    /// caches any of them must subscribe to that event, or it keeps the old value.
    /// </summary>
    internal interface IHierarchyCollectionViewSourceNodeOwner {
        HierarchyCollectionViewSource Root { get; }
        event EventHandler RootChanged;
        DataTemplate ItemTemplate { get; }
        event EventHandler ItemTemplateChanged;
        DataTemplateSelector ItemTemplateSelector { get; }
        event EventHandler ItemTemplateSelectorChanged;
    }

    /// <summary>
    /// Lock takes a count while Unlock takes none, so any count Unlock depends on must be kept by
    /// the implementation between the two calls.
    /// </summary>
    internal interface ILockableCollection {
        void Lock(int lockedCount);
        void Unlock();
    }

    /// <summary>
    /// Both members are read-only. The container exposes the storage-backed collection and the Mvvm
    /// mapped list side by side.
    /// </summary>
    internal interface IMappedContainer {
        ICollectionWithStorage Collection { get; }
        DevExpress.Mvvm.Native.IMappedList MappedList { get; }
    }

    /// <summary>
    /// Uses the standard PropertyChangedEventHandler, so handlers receive the sender and a
    /// PropertyChangedEventArgs that names the changed property.
    /// </summary>
    public interface IObjectTracker {
        event PropertyChangedEventHandler ObjectPropertyChanged;
        object Object { get; }
    }

    /// <summary>
    /// Defines the document-related methods that can be called by a view.
    /// </summary>
    public interface IReportDesignerDocument {
        /// <summary>
        /// Sets the preview control.
        /// </summary>
        object Preview { set; }

        /// <summary>
        /// Performs the operations associated with closing the document.
        /// </summary>
        /// <param name="e">A System.ComponentModel.CancelEventArgs that indicates whether the associated action is canceled.</param>
        void OnClosing(CancelEventArgs e);

        /// <summary>
        /// Performs the operations associated with document closing event.
        /// </summary>
        void OnClosed();
    }
    /// <summary>
    /// Defines the report designer view-related methods.
    /// </summary>
    public interface IReportDesignerView {
        /// <summary>
        /// Assigns a report designer that will be attached to the view.
        /// </summary>
        /// <param name="designer">A report designer.</param>
        void AttachReportDesigner(ReportDesigner designer);

        /// <summary>
        /// Initializes the view, makes it visible to the user and brings the window to the active.
        /// </summary>
        /// <param name="owner">The element that owns the view.</param>
        void ShowWindow(FrameworkElement owner);

        /// <summary>
        /// Opens a document inside the view.
        /// </summary>
        /// <param name="document">A document to open.</param>
        /// <param name="onDocumentOpened">A delegate to a method that is called after a document has been opened.</param>
        void OpenDocument(ReportDesignerDocument document, Action<ReportDesignerDocument> onDocumentOpened);

        /// <summary>
        /// Closes a document.
        /// </summary>
        /// <param name="document">A document that is about to be closed.</param>
        void DestroyDocument(ReportDesignerDocument document);

        /// <summary>
        /// Activates a document.
        /// </summary>
        /// <param name="document">A document to activate.</param>
        void ActivateDocument(ReportDesignerDocument document);
    }
}
