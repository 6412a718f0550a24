/*
 * Provides a base WPF user control that loads its view model and keeps per-user layouts for the
 * DevExpress grids and tree lists inside it. On Loaded it shows a wait cursor and queues work on
 * the dispatcher. That work calls Load on a BaseControl data context and then restores layouts,
 * and Unloaded saves them. Both directions run only when LoadAndSaveTableLayouts is true and
 * resolve a user id through the session cookie. Each layout is stored under the view's runtime
 * type name joined to the control's Name, and only saving falls back to a stored user id.
 */
using DevExpress.Xpf.Grid;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.UserManagement;
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;

namespace BELROBEX.EvveLia.View.Base
{
    public class BaseView : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Parameterless delegate type so the lambda in OnLoaded can be passed to
        /// Dispatcher.BeginInvoke, which takes a Delegate.
        /// </summary>
        private delegate void LoadDelegate();
        
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));            
        }

        /// <summary>
        /// Returns null when DataContext is null or not of type T, so callers must check the
        /// result.
        /// </summary>
        protected T GetTypedViewModel<T>() where T : class
        {
            return DataContext as T;
        }

        public bool LoadAndSaveTableLayouts
        {
            get { return (bool)GetValue(LoadAndSaveTableLayoutsProperty); }
            set { SetValue(LoadAndSaveTableLayoutsProperty, value); }
        }
        /// <summary>
        /// Defaults to false, so a derived view must set it to true before any layout is read or
        /// written.
        /// </summary>
        private static readonly DependencyProperty LoadAndSaveTableLayoutsProperty = DependencyProperty.Register("LoadAndSaveTableLayouts", typeof(bool), typeof(BaseView), new PropertyMetadata(false));

        public BaseView()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Runs only when the garbage collector finalizes the instance, and logs the concrete type
        /// name at debug level.
        /// </summary>
        ~BaseView()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "{0} ViewFinalized", GetType().Name);
        }
        
        protected virtual void OnLoaded(object sender, EventArgs e)
        {
            // The wait cursor is set now and cleared at the end of the queued work, so it stays
            // visible while Load and the layout restore run.
            Mouse.OverrideCursor = Cursors.Wait;
            // BeginInvoke returns at once, and the body runs later on the UI thread at Normal
            // priority, after this Loaded handler has finished.
            Dispatcher.BeginInvoke(DispatcherPriority.Normal, new LoadDelegate(() =>
            {
                // Only a BaseControl data context is loaded; any other or null DataContext goes
                // straight to the layout restore.
                if (DataContext is BaseControl baseControl)
                {
                    baseControl.Load();
                }
                LoadTableLayouts();
                Mouse.OverrideCursor = null;
            }));
        }

        protected virtual void OnUnloaded(object sender, RoutedEventArgs e)
        {
            SaveTableLayouts();
        }


        protected void LoadTableLayouts()
        {
            // Unlike SaveTableLayouts there is no fallback user id here: without a service, a
            // cookie or a successful lookup, nothing is restored.
            if (!LoadAndSaveTableLayouts || Statics.IWCF_UM == null || Statics.UserCookie == null)
            {
                return;
            }
            try
            {
                MethodResult MRes;
                UserInfo user = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out MRes);
                if (MRes.Success)
                {
                    LoadTableLayouts(user.UserId);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LoadTableLayouts {0}: {1}", GetType().Name, ex.ToString());
            }
        }
        private void LoadTableLayouts(int userId)
        {
            // Key example: a derived view of type OrdersView with a grid named MainGrid reads the
            // layout stored under OrdersView_MainGrid. Controls sharing a Name in one view share
            // one key.
            foreach (GridControl child in LogicalTreeHelpers.GetLogicalDescendantsOfType<GridControl>(this))
            {
                MethodResult MRes = MethodResult.OK;
                byte[] data = Statics.IWCF_DBS.GetLayoutForUser(GetType().Name + "_" + child.Name, userId, false, ref MRes);
                // A null result leaves the control's current layout as it is.
                if (data != null)
                {
                    MemoryStream stream = new MemoryStream(data);

                    child.RestoreLayoutFromStream(stream);
                }
            }
            foreach (TreeListControl child in LogicalTreeHelpers.GetLogicalDescendantsOfType<TreeListControl>(this))
            {
                MethodResult MRes = MethodResult.OK;
                byte[] data = Statics.IWCF_DBS.GetLayoutForUser(GetType().Name + "_" + child.Name, userId, false, ref MRes);
                if (data != null)
                {
                    MemoryStream stream = new MemoryStream(data);

                    child.RestoreLayoutFromStream(stream);
                }
            }
        }

        

        protected void SaveTableLayouts()
        {
            if (!LoadAndSaveTableLayouts)
            {
                return;
            }
            try
            {
                if (Statics.IWCF_UM != null && Statics.UserCookie != null)
                {
                    MethodResult MRes;
                    UserInfo user = Statics.IWCF_UM.GetUserInfo(Statics.UserCookie.SessionId, out MRes);
                    if (MRes.Success)
                    {
                        SaveTableLayouts(user.UserId);
                        return;
                    }
                }
                // Reached when the session lookup could not run or did not succeed; a value of -1
                // means there is no fallback user, so nothing is saved.
                if (Statics.SaveTableUserId != -1)
                {
                    SaveTableLayouts(Statics.SaveTableUserId);
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "SaveTableLayouts {0}: {1}", GetType().Name, ex.ToString());
            }
        }
        private void SaveTableLayouts(int userId)
        {
            foreach (GridControl child in LogicalTreeHelpers.GetLogicalDescendantsOfType<GridControl>(this))
            {
                MethodResult MRes = MethodResult.OK;
                // Each control is serialized into its own stream and sent as a byte array under
                // the same type-and-name key used when loading.
                using (MemoryStream stream = new MemoryStream())
                {
                    child.SaveLayoutToStream(stream);
                    Statics.IWCF_DBS.InsertUpdateLayoutForUser(GetType().Name + "_" + child.Name, stream.ToArray(), userId, false, ref MRes);
                }
            }
            foreach (TreeListControl child in LogicalTreeHelpers.GetLogicalDescendantsOfType<TreeListControl>(this))
            {
                MethodResult MRes = MethodResult.OK;
                using (MemoryStream stream = new MemoryStream())
                {
                    child.SaveLayoutToStream(stream);
                    Statics.IWCF_DBS.InsertUpdateLayoutForUser(GetType().Name + "_" + child.Name, stream.ToArray(), userId, false, ref MRes);
                }
            }
        }
    }
}
