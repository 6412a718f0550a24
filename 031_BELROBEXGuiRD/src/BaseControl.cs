namespace BELROBEX.GuiRD {
    using BELROBEX.Common;
    using System;
    using System.ComponentModel;
    using System.Windows.Input;

    /// <summary>
    /// This class represents the basis control object of the GUI. It uses interface INotifyPropertyChanged
    ///  to bind the XAML to the control.
    /// </summary>
    public abstract class BaseControl : INotifyPropertyChanged, IDisposable {
        #region Fields

        private bool controlValid;
        #endregion Fields

        #region Eventhandling

        /// <summary>
        /// This event is fired when there is a change request from this control
        /// </summary>
        public event EventHandler BaseRequestChange;

        /// <summary>
        /// This event is fired when this control gets the focus
        /// </summary>
        public event EventHandler BaseGotFocus;

        /// <summary>
        /// This event is fired when this control loses the focus
        /// </summary>
        public event EventHandler BaseLostFocus;

        #endregion Eventhandling

        #region Properties

        /// <summary>
        /// Returns the name, Type-ToString returns namespace + name, in this way you can override the name 
        /// for even deeper derived classes
        /// </summary>
        public virtual string XName => GetType().ToString();

        /// <summary>
        /// Overridden for debugging
        /// </summary>
        public virtual string DebugName => "";

        /// <summary>
        /// Overridden for debugging
        /// </summary>
        public virtual bool DebugPrint => false;

        /// <summary>
        /// The generated uuid (an uniqe identification number) for this control.
        /// </summary>
        public string Uuid { get; private set; }

        /// <summary>
        /// Set when state request by GUI is finished
        /// </summary>
        public virtual bool Finished { get; set; }

        /// <summary>
        /// Property to control this control which is bound on the XAML, normally red overlay
        /// </summary>
        public virtual bool ControlValid {
            get => controlValid;
            set {
                controlValid = value;
                // This is raised on every assignment, even when the value is unchanged.
                OnPropertyChanged("ControlValid");
            }
        }

        /// <summary>
        /// Result string of the last call on the control
        /// </summary>
        public virtual string ResultString { get; set; }

        /// <summary>
        /// Success of the last requested call on the control
        /// </summary>
        public virtual bool ResultSuccess { get; set; }

        #endregion Properties

        #region Constructor

        /// <summary>
        /// The default constructor
        /// </summary>
        public BaseControl() {
            Uuid = Guid.NewGuid().ToString();
            // Assigning through the property calls a virtual setter before the derived constructor
            // body has run. No handler can be attached yet, so only the field matters.
            ControlValid = true;
        }

        #endregion Constructor

        #region Eventhandler

        /// <summary>
        /// Response eventhandler for requests on the control. Set wait Cursor to
        ///  false (so we don't wait any longer)
        /// </summary>
        /// <param name="sender">The Object calling the eventhadler</param>
        /// <param name="e">Needed for the signature, has to be ObjectEvent.</param>
        public void BaseControlFinished(object sender, EventArgs e) {
            // reset wait cursor
            BaseControlWait(false);
            // everything ok?
            if (!(e is ObjectEventArgs args) || (string)args.ItsObject == null) return;
            // The result is only copied when e is ObjectEventArgs with a non-null ItsObject;
            // otherwise the previous ResultSuccess and ResultString are kept, but the wait cursor
            // is still reset above.
            ResultSuccess = args.Result;
            ResultString = (string)args.ItsObject;
        }

        #endregion Eventhandler

        #region User Methods

        /// <summary>
        /// Sets all the wait signs if a control has to wait until the backend has 
        /// finished (e.g. database-I/O)
        /// </summary>
        /// <param name="wait">Set to true starts the waiting, set to false stops the wait</param>
        public void BaseControlWait(bool wait) {
            // Finished is always the inverse of wait. Mouse.OverrideCursor is application-wide, so
            // null hands the pointer back to each element's own cursor.
            Finished = !wait;
            Mouse.OverrideCursor = wait
                ? Cursors.Wait
                : null;
        }

        /// <summary>
        /// Sets all the wait signs if a control has to wait until the backend has 
        /// finished (e.g. database-I/O)
        /// </summary>
        /// <param name="wait">Set to true starts the waiting, set to false stops the wait</param>
        /// <param name="cursor">The new cursor to set</param>
        public void BaseControlWait(bool wait, Cursor cursor) {
            // Here the cursor does not follow wait. Passing null clears the override, and passing
            // Cursors.Wait with wait false still shows a busy pointer while Finished is true.
            Finished = !wait;
            Mouse.OverrideCursor = cursor;
        }

        /// <summary>
        /// This method has to be invoked when the control needs to request change
        /// </summary>
        public void OnRequestChange() {
            BaseRequestChange?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the control gets the focus
        /// </summary>
        public void OnGotFocus() {
            BaseGotFocus?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// This method is called when the control loses the focus
        /// </summary>
        public void OnLostFocus() {
            BaseLostFocus?.Invoke(this, EventArgs.Empty);
        }

        #endregion User Methods

        #region IPropertyChanged

        /// <summary>
        /// This event is fired when a property has changed. This is important because the control 
        /// is bound to the XAML via IPropertyChanged
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Signals that the propertyName (or null for all) have changed
        /// </summary>
        /// <param name="propertyName"></param>
        public virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null) {
            // A null propertyName tells bindings that all properties changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Flag: Has Dispose already been called?
        /// </summary>
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// For inheritance
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing) {
            if (IsDisposed) return;
            // OnDispose runs before the flag is set, so if it throws, IsDisposed stays false and a
            // later Dispose retries it. The disposing argument is not passed on, so the same
            // cleanup also runs from the finalizer.
            OnDispose();
            IsDisposed = true;
        }

        /// <summary>
        /// Public implementation of Dispose pattern callable by consumers.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            // This stops the finalizer from running after an explicit Dispose, so the "Finalized"
            // log line only appears for controls that were never disposed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Inheritable dispose function
        /// </summary>
        protected virtual void OnDispose() {
            // A disposed control reports itself as not loaded.
            IsLoaded = false;
        }

        /// <summary>
        /// Finalize
        /// </summary>
        ~BaseControl() {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "{0} ({1}) Finalized", GetType().Name, Uuid);
            // This runs on the finalizer thread, so any OnDispose override also runs off the UI
            // thread here.
            Dispose(false);
        }
        #endregion

        #region Load functions

        /// <summary>
        /// Is the control loaded
        /// </summary>
        public bool IsLoaded { get; private set; }

        /// <summary>
        /// Loads the control and marks it as loaded if loading succeeded.
        /// </summary>
        public void Load() {
            // IsLoaded is only set when the load reports success. A false return leaves it
            // unchanged, so an already loaded control stays loaded.
            if (!Load(IsLoaded)) return;
            IsLoaded = true;
        }

        /// <summary>
        /// Must be implemented in derived classes
        /// </summary>
        /// <param name="alreadyLoaded">Is true if control was loaded before</param>
        /// <returns>True if control was loaded</returns>
        protected virtual bool Load(bool alreadyLoaded)
            => true;

        /// <summary>
        /// Called by the view once it is shown.
        /// </summary>
        public void ViewShown() {
            OnViewShown();
        }

        /// <summary>
        /// For controls that fit their content to the shown view.
        /// </summary>
        protected virtual void OnViewShown() {
        }
        #endregion

    }
}
