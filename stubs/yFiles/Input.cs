// Stand-in for yWorks yFiles for WPF input (yWorks.Canvas.Input, yWorks.yFiles.UI.Input): input modes,
// their settings and events, handles and highlight/selection installers. WPF input does not run here:
// modes keep their settings and raise their events only when the callers' own code does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support;

namespace yWorks.Canvas.Input
{
    /// <summary>The context of an input mode.</summary>
    public interface IInputModeContext : ILookup
    {
        CanvasControl CanvasControl { get; }
        IInputMode ParentInputMode { get; }
    }

    /// <summary>Plain input mode context.</summary>
    public class InputModeContext : IInputModeContext
    {
        public InputModeContext(CanvasControl canvasControl, IInputMode parentInputMode)
        {
            CanvasControl = canvasControl;
            ParentInputMode = parentInputMode;
        }

        public CanvasControl CanvasControl { get; private set; }
        public IInputMode ParentInputMode { get; private set; }

        public object Lookup(Type type)
        {
            var found = ParentInputMode as ILookup;
            var answer = found != null ? found.Lookup(type) : null;
            return answer ?? (CanvasControl != null ? CanvasControl.Lookup(type) : null);
        }
    }

    /// <summary>An input mode installed in a canvas.</summary>
    public interface IInputMode
    {
        void Install(IInputModeContext context);
        void Uninstall(IInputModeContext context);
        bool Enabled { get; set; }
    }

    /// <summary>Base of the input modes: keeps its context and its enabled state.</summary>
    public abstract class AbstractInputMode : IInputMode
    {
        protected AbstractInputMode()
        {
            Enabled = true;
        }

        public bool Enabled { get; set; }
        public IInputModeContext InputModeContext { get; private set; }
        public CanvasControl CanvasControl { get { return InputModeContext != null ? InputModeContext.CanvasControl : null; } }
        public CanvasControl Canvas { get { return CanvasControl; } }

        public virtual void Install(IInputModeContext context)
        {
            InputModeContext = context;
        }

        public virtual void Uninstall(IInputModeContext context)
        {
            InputModeContext = null;
        }
    }

    /// <summary>An input mode that runs beside others.</summary>
    public abstract class AbstractConcurrentInputMode : AbstractInputMode
    {
    }

    /// <summary>An input mode made of child modes.</summary>
    public class MultiplexingInputMode : AbstractConcurrentInputMode
    {
        private readonly List<IInputMode> modes = new List<IInputMode>();

        public void Add(IInputMode mode)
        {
            modes.Add(mode);
            if (InputModeContext != null) mode.Install(InputModeContext);
        }

        public void Remove(IInputMode mode)
        {
            if (modes.Remove(mode) && InputModeContext != null) mode.Uninstall(InputModeContext);
        }

        public override void Install(IInputModeContext context)
        {
            base.Install(context);
            foreach (var mode in modes) mode.Install(context);
        }

        public override void Uninstall(IInputModeContext context)
        {
            foreach (var mode in modes) mode.Uninstall(context);
            base.Uninstall(context);
        }
    }

    /// <summary>The main mode: click, keyboard, marquee, viewport, menu and tool tip child modes.</summary>
    public class MainInputMode : MultiplexingInputMode
    {
        public MainInputMode()
        {
            ClickInputMode = new ClickInputMode();
            MarqueeSelectionInputMode = new MarqueeSelectionInputMode();
            MoveViewportInputMode = new MoveViewportInputMode();
            ContextMenuInputMode = new ContextMenuInputMode();
            MouseHoverInputMode = new MouseHoverInputMode();
            KeyboardInputMode = new KeyboardInputMode();
        }

        public ClickInputMode ClickInputMode { get; set; }
        public MarqueeSelectionInputMode MarqueeSelectionInputMode { get; set; }
        public MoveViewportInputMode MoveViewportInputMode { get; set; }
        public ContextMenuInputMode ContextMenuInputMode { get; set; }
        public MouseHoverInputMode MouseHoverInputMode { get; set; }
        public KeyboardInputMode KeyboardInputMode { get; set; }
    }

    /// <summary>Event data of an input event.</summary>
    public class InputEventArgs : EventArgs
    {
        public InputEventArgs(IInputModeContext context)
        {
            Context = context;
        }

        public IInputModeContext Context { get; private set; }
        public bool Handled { get; set; }
    }

    /// <summary>Event data of a click.</summary>
    public class ClickEventArgs : InputEventArgs
    {
        public ClickEventArgs(IInputModeContext context, PointD location) : base(context)
        {
            Location = location;
        }

        public PointD Location { get; private set; }
        public ModifierKeys ModifierState { get; set; }
        public int ClickCount { get; set; }
    }

    /// <summary>Mouse buttons of a canvas mouse event.</summary>
    [Flags]
    public enum MouseButtons
    {
        None = 0,
        Left = 1,
        Right = 2,
        Middle = 4,
    }

    /// <summary>Event data of a canvas mouse event.</summary>
    public class Mouse2DEventArgs : EventArgs
    {
        public Mouse2DEventArgs(PointD location)
        {
            Location = location;
        }

        public PointD Location { get; private set; }
        public MouseButtons Buttons { get; set; }
        public ModifierKeys ModifierState { get; set; }
        public int ClickCount { get; set; }
        public bool Handled { get; set; }
    }

    /// <summary>Event data of a tool tip query.</summary>
    public class ToolTipQueryEventArgs : InputEventArgs
    {
        public ToolTipQueryEventArgs(IInputModeContext context, PointD queryLocation) : base(context)
        {
            QueryLocation = queryLocation;
        }

        public PointD QueryLocation { get; private set; }
        public object ToolTip { get; set; }
    }

    /// <summary>Reports clicks.</summary>
    public class ClickInputMode : AbstractInputMode
    {
        public event EventHandler<ClickEventArgs> Clicked;
        public event EventHandler<ClickEventArgs> LeftClicked;
        public event EventHandler<ClickEventArgs> RightClicked;
        public event EventHandler<ClickEventArgs> DoubleClicked;

        /// <summary>Raises the click events for a click at the location.</summary>
        public virtual void OnClicked(ClickEventArgs args)
        {
            var handler = Clicked;
            if (handler != null) handler(this, args);
        }
    }

    /// <summary>Moves the viewport (no viewport here).</summary>
    public class MoveViewportInputMode : AbstractInputMode { }

    /// <summary>Selects by a marquee (no mouse here).</summary>
    public class MarqueeSelectionInputMode : AbstractInputMode { }

    /// <summary>Keyboard commands (no keyboard here).</summary>
    public class KeyboardInputMode : AbstractInputMode { }

    /// <summary>Context menus (no menus here).</summary>
    public class ContextMenuInputMode : AbstractInputMode { }

    /// <summary>Tool tips on hover.</summary>
    public class MouseHoverInputMode : AbstractInputMode
    {
        public event EventHandler<ToolTipQueryEventArgs> QueryToolTip;
    }

    /// <summary>Tells where a dragged item may move.</summary>
    public interface IPositionHandler
    {
        IPoint Location { get; }
        void SetPosition(PointD location);
        void InitializeDrag(IInputModeContext inputModeContext);
        bool HandleMove(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation);
        void CancelDrag(IInputModeContext inputModeContext, PointD originalLocation);
        void DragFinished(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation);
    }

    /// <summary>A position handler that hands on to another, with the new location constrained by the subclass.</summary>
    public abstract class ConstrainedPositionHandler : IPositionHandler
    {
        private readonly IPositionHandler wrappedHandler;

        protected ConstrainedPositionHandler(IPositionHandler wrappedHandler)
        {
            this.wrappedHandler = wrappedHandler;
        }

        public IPoint Location { get { return wrappedHandler.Location; } }

        public virtual void SetPosition(PointD location)
        {
            wrappedHandler.SetPosition(location);
        }

        public virtual void InitializeDrag(IInputModeContext inputModeContext)
        {
            OnInitialized(inputModeContext, new PointD(Location.X, Location.Y));
            wrappedHandler.InitializeDrag(inputModeContext);
        }

        public virtual bool HandleMove(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation)
        {
            return wrappedHandler.HandleMove(inputModeContext, originalLocation, ConstrainNewLocation(inputModeContext, originalLocation, newLocation));
        }

        public virtual void CancelDrag(IInputModeContext inputModeContext, PointD originalLocation)
        {
            wrappedHandler.CancelDrag(inputModeContext, originalLocation);
        }

        public virtual void DragFinished(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation)
        {
            wrappedHandler.DragFinished(inputModeContext, originalLocation, ConstrainNewLocation(inputModeContext, originalLocation, newLocation));
        }

        protected virtual void OnInitialized(IInputModeContext inputModeContext, PointD originalLocation) { }

        protected abstract PointD ConstrainNewLocation(IInputModeContext context, PointD originalLocation, PointD newLocation);
    }

    /// <summary>Positions of the handles around an item.</summary>
    [Flags]
    public enum HandlePositions
    {
        None = 0,
        NorthWest = 1,
        North = 2,
        NorthEast = 4,
        West = 8,
        Center = 16,
        East = 32,
        SouthWest = 64,
        South = 128,
        SouthEast = 256,
        Border = NorthWest | North | NorthEast | West | East | SouthWest | South | SouthEast,
    }

    /// <summary>A handle the user can drag.</summary>
    public interface IHandle : IDragHandler
    {
        Cursor Cursor { get; }
    }

    /// <summary>Something that can be dragged.</summary>
    public interface IDragHandler
    {
        IPoint Location { get; }
        void InitializeDrag(IInputModeContext inputModeContext);
        bool HandleMove(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation);
        void CancelDrag(IInputModeContext inputModeContext, PointD originalLocation);
        void DragFinished(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation);
    }

    /// <summary>Gives the resize handles of an item.</summary>
    public interface IReshapeHandleProvider
    {
        HandlePositions GetAvailableHandles(IInputModeContext inputModeContext);
        IHandle GetHandle(IInputModeContext inputModeContext, HandlePositions position);
    }

    /// <summary>Constrains the size of an item.</summary>
    public interface ISizeConstraintProvider<T>
    {
        SizeD GetMinimumSize(T item);
        SizeD GetMaximumSize(T item);
        RectD GetMinimumEnclosedArea(T item);
    }

    /// <summary>Installs the highlight of an item in a canvas.</summary>
    public interface IHighlightInstaller : IInstaller
    {
    }

    /// <summary>Installs a decoration of an item in a canvas.</summary>
    public interface IInstaller
    {
        void Install(IInstallerContext context, object item);
    }

    /// <summary>Drops items dragged onto the canvas.</summary>
    public class DropInputMode : AbstractInputMode
    {
        public DropInputMode(Type expectedType)
        {
            ExpectedFormat = expectedType.FullName;
        }

        public string ExpectedFormat { get; private set; }
        public PointD MousePosition { get; protected set; }
        public PointD DropLocation { get { return MousePosition; } }
        public System.Windows.IDataObject DropData { get; protected set; }

        public event EventHandler DragEntered;
        public event EventHandler DragOver;
        public event EventHandler DragLeft;
        public event EventHandler DragDropped;

        protected virtual void OnDragEntered(System.Windows.DragEventArgs e) { var h = DragEntered; if (h != null) h(this, e); }
        protected virtual void OnDragOver(System.Windows.DragEventArgs e) { var h = DragOver; if (h != null) h(this, e); }
        protected virtual void OnDragLeft(System.Windows.DragEventArgs e) { var h = DragLeft; if (h != null) h(this, e); }
        protected virtual void OnDragDropped(System.Windows.DragEventArgs e) { var h = DragDropped; if (h != null) h(this, e); }
        protected virtual void SetDragLocation(PointD location) { MousePosition = location; }

        /// <summary>Ends a drag in progress (there is none here).</summary>
        public virtual void Cancel() { }
    }
}

namespace yWorks.Canvas.Model
{
    using yWorks.Canvas.Input;

    /// <summary>The context in which an installer puts its canvas objects.</summary>
    public interface IInstallerContext : ICanvasContext
    {
        ICanvasObjectGroup CanvasObjectGroup { get; }
        ICanvasObject Add(object item, ICanvasObjectDescriptor descriptor);
    }

    /// <summary>A selection of items.</summary>
    public interface ISelectionModel<T> : IEnumerable<T>
    {
        event EventHandler<ItemEventArgs<T>> ItemSelected;
        event EventHandler<ItemEventArgs<T>> ItemDeselected;
        int Count { get; }
        bool IsSelected(T item);
        void SetSelected(T item, bool selected);
        void Clear();
    }

    /// <summary>Plain selection model over a list.</summary>
    public class DefaultSelectionModel<T> : ISelectionModel<T>
    {
        private readonly List<T> selected = new List<T>();

        public event EventHandler<ItemEventArgs<T>> ItemSelected;
        public event EventHandler<ItemEventArgs<T>> ItemDeselected;

        public int Count { get { return selected.Count; } }
        public bool IsSelected(T item) { return selected.Contains(item); }

        public void SetSelected(T item, bool selectedState)
        {
            if (selectedState == IsSelected(item)) return;
            if (selectedState) selected.Add(item); else selected.Remove(item);
            var handler = selectedState ? ItemSelected : ItemDeselected;
            if (handler != null) handler(this, new ItemEventArgs<T>(item));
        }

        public void Clear()
        {
            foreach (var item in selected.ToArray()) SetSelected(item, false);
        }

        public IEnumerator<T> GetEnumerator() { return selected.ToList().GetEnumerator(); }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    /// <summary>Installs the selection decoration of an item.</summary>
    public interface ISelectionInstaller : IInstaller
    {
    }

    /// <summary>Installs the focus decoration of an item.</summary>
    public interface IFocusIndicatorInstaller : IInstaller
    {
    }
}
