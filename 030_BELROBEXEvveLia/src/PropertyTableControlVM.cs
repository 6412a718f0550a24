/*
 * Wraps the property table control that the element type's DllInfo supplies for one model element
 * and adds Apply and Cancel commands over it. Edits collect in the table's ChangedProperties and
 * ShouldCommit. Apply sends them to the model through ApplyProperties, Cancel reverts them, and
 * both clear the list and the flag. On dispose on the UI thread with pending changes, the user is
 * asked whether to apply them before the table is closed and disposed.
 */
namespace BELROBEX.EvveLia
{
    using System;
    using System.Threading;
    using System.Windows;
    using System.Windows.Input;

    using DevExpress.Xpf.Core;

    using GalaSoft.MvvmLight.Command;

    using GUIModel;

    using GuiRD;

    public class PropertyTableControlVM : BaseControl
    {
        /// <summary>
        /// Null when no DllInfo was found for the element's type; every command then does nothing.
        /// </summary>
        private IElement itsElement;

        private string urlElement;

        private ICommand applyPropCommand;

        private ICommand cancelPropCommand;

        /// <summary>
        /// Prefers the element's own address; the stored string is only returned when there is no
        /// element.
        /// </summary>
        public string UrlElement
        {
            get { return this.itsElement == null ? this.urlElement : this.itsElement.ElementAddress.ToString(); }
            set { this.urlElement = value; }
        }

        public IElement ItsElement
        {
            get { return this.itsElement; }
        }

        public BaseControl ItsPropertyTableControl { get; set; }

        /// <summary>
        /// Null both when no control was created and when the control does not implement
        /// IPropertyTableControl.
        /// </summary>
        public IPropertyTableControl PropertyTableInterface { get { return this.ItsPropertyTableControl as IPropertyTableControl; } }

        public bool ShouldCommit
        {
            get
            {
                if (this.PropertyTableInterface == null)
                {
                    return false;
                }

                return this.PropertyTableInterface.ShouldCommit;
            }
        }

        public string ApplyText { get { return GuiTranslation.Translate("ButtonApply"); } }

        public string CancelText { get { return GuiTranslation.Translate("ButtonCancel"); } }

        public PropertyTableControlVM(IModelElement element)
        {
            DllInfo dllInfo = null;

            // On failure the constructor returns early, leaving both the control and the element
            // unset.
            if (!Statics.ItsIModel.GetDllInfoForType(element.ElementType, ref dllInfo))
            {
                return;
            }

            this.ItsPropertyTableControl = dllInfo.GetPropertyTableControl(element);
            this.itsElement = element;
        }

        protected override void OnDispose()
        {
            // The question window is only shown on the application's dispatcher thread; disposing
            // from another thread, or with no application, skips the question.
            if (Application.Current != null && Application.Current.Dispatcher.Thread == Thread.CurrentThread)
            {
                this.CheckShouldCommit();
            }

            if (this.ItsPropertyTableControl != null)
            {
                // Close is called before Dispose, and the reference is cleared afterwards so a
                // second dispose finds nothing to do.
                if (this.ItsPropertyTableControl is IPropertyTableControl)
                {
                    (this.ItsPropertyTableControl as IPropertyTableControl).Close();
                }

                this.ItsPropertyTableControl.Dispose();
                this.ItsPropertyTableControl = null;
            }
        }

        public void CheckShouldCommit()
        {
            if (this.PropertyTableInterface == null)
            {
                return;
            }

            if (!this.ShouldCommit)
            {
                return;
            }

            // Only reached while there are pending changes.
            LabelControlViewModel lcvm = new LabelControlViewModel(GuiTranslation.Translate("QuestionApplyRevertProperties"));
            var tool = new ToolWindowViewModel(
                GuiTranslation.Translate("TitleApplyRevertProperties") + " " + this.itsElement.ElementAddressName + "?",
                lcvm,
                Statics.Icon,
                SizeToContent.WidthAndHeight,
                ResizeMode.NoResize);
            tool.AddButtonsLevel(GuiTranslation.Translate("ButtonApply"), true, true, GuiTranslation.Translate("ButtonRevert"), true, true);
            // Choosing Apply raises OKButtonEvent, which applies the changes through ApplyProps.
            tool.OKButtonEvent += this.QuestionApplyButtonEvent;
            tool.ShowWindow(null);
            // Runs after ShowWindow returns, whichever button was chosen, so changes not applied
            // through the OK event are rolled back.
            this.PropertyTableInterface.RevertProperties();
        }

        private void QuestionApplyButtonEvent(object sender, EventArgs e)
        {
            if (this.PropertyTableInterface == null)
            {
                return;
            }

            this.ApplyProps();
        }

        public ICommand ApplyPropCommand
        {
            get
            {
                // Created once on first read; CanExecute follows ShouldCommit, so Apply is
                // disabled when nothing changed.
                return this.applyPropCommand ?? (this.applyPropCommand = new RelayCommand(this.ApplyProps, () => this.CanApply));
            }
        }

        private bool CanApply
        {
            get
            {
                return this.ShouldCommit;
            }
        }

        private void ApplyProps()
        {
            if (this.PropertyTableInterface == null)
            {
                return;
            }

            // The list is cleared and the flag reset only after ApplyProperties returns, so both
            // commands then report nothing to commit.
            Statics.ItsIModel.ApplyProperties(this.PropertyTableInterface.ChangedProperties);
            this.PropertyTableInterface.ChangedProperties.Clear();
            this.PropertyTableInterface.ShouldCommit = false;
        }

        public ICommand CancelPropCommand
        {
            get
            {
                // Built lazily like ApplyPropCommand and enabled under the same ShouldCommit
                // condition.
                return this.cancelPropCommand ?? (this.cancelPropCommand = new RelayCommand(this.CancelProps, () => this.CanCancel));
            }
        }

        private bool CanCancel
        {
            get
            {
                return this.ShouldCommit;
            }
        }

        private void CancelProps()
        {
            if (this.PropertyTableInterface == null)
            {
                return;
            }

            // Reverts the table's values, then clears the change list and flag, as ApplyProps does
            // but without sending anything to the model.
            this.PropertyTableInterface.RevertProperties();
            this.PropertyTableInterface.ChangedProperties.Clear();
            this.PropertyTableInterface.ShouldCommit = false;
        }
    }
}
