using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// One page of a wizard (or of an inventory or assurance dialog). The wizard dialog asks the shown
    /// page whether it is valid (Next), whether going back is allowed (Previous) and whether its work
    /// succeeded; LoadPage fills the page before it shows, PageLoaded runs when its view has loaded,
    /// NextPage and PrevPage run when the page is left. GetNextPageDiff and GetPrevPageDiff give how
    /// many pages the dialog moves (a page can skip the ones after it).
    /// </summary>
    public abstract class BasePageViewModel : BaseControl
    {
        public enum PageVisibility
        {
            Visible,
            VisibleEnabled,
            VisibleDisabled,
            Disabled,
            Hidden,
            NotVisible
        }

        public virtual string DisplayName => string.Empty;

        public virtual string WizardPageSubTitle => string.Empty;

        public virtual PageVisibility IsPageVisible => PageVisibility.Visible;

        /// <summary>
        /// The picture of the page's result (the summary's graph), saved as a JPG when the wizard ends.
        /// </summary>
        public byte[] SummaryImageArray { get; set; }

        /// <summary>
        /// A custom page shows NextButtonCustomContent on the wizard's Next button.
        /// </summary>
        public bool IsCustomPage { get; set; }

        private string nextButtonCustomContent;

        public string NextButtonCustomContent
        {
            get { return nextButtonCustomContent; }
            set { nextButtonCustomContent = value; OnPropertyChanged("NextButtonCustomContent"); }
        }

        /// <summary>
        /// Cleared by a page that does its work itself (Add, Delete) and lets the wizard go no further.
        /// </summary>
        public bool NextButtonEnabled { get; set; } = true;

        /// <summary>
        /// Set by a wizard's summary page (the last page, showing what the wizard made).
        /// </summary>
        public bool IsSummaryPage { get; set; }

        /// <summary>
        /// Set by a page once its content has been filled.
        /// </summary>
        public bool Loaded { get; set; }

        /// <summary>
        /// Set while the wizard shows this page (its editors' validations are ignored on the other pages).
        /// </summary>
        public bool IsCurrentPage { get; set; }

        public abstract bool IsValid();

        public abstract bool IsPreviousPageValid();

        public abstract bool IsSuccess();

        public abstract void LoadPage();

        public abstract void PageLoaded();

        public abstract void NextPage();

        public virtual void PrevPage()
        {
        }

        /// <summary>
        /// Whether the wizard goes back to the page before this one once it has loaded (its load failed); no by default.
        /// </summary>
        public virtual bool GoBack()
        {
            return false;
        }

        public virtual int GetNextPageDiff()
        {
            return 1;
        }

        public virtual int GetPrevPageDiff()
        {
            return 1;
        }

        /// <summary>
        /// A message the dialog shows for the page, none by default.
        /// </summary>
        public virtual string PageMessage()
        {
            return string.Empty;
        }

        public virtual bool CancelEnabled()
        {
            return true;
        }

        /// <summary>
        /// The page's own action when the dialog asks for one (IsPageCustomActionRequired); true when done.
        /// </summary>
        public virtual bool PerformCustomAction()
        {
            return true;
        }

        /// <summary>
        /// Whether the page shows the refresh grid itself, so the dialog does not.
        /// </summary>
        public virtual bool PageHandlesRefreshGrid()
        {
            return false;
        }

        /// <summary>
        /// The pack URI of the page's information picture, none by default.
        /// </summary>
        public virtual string RetrieveInfoPicture()
        {
            return null;
        }

        /// <summary>
        /// Marks the pages of a reconstruct wizard as to be loaded again.
        /// </summary>
        public virtual void ReloadReconstructPages()
        {
        }

        /// <summary>
        /// Asks the wizard control to go on with the pages of the given wizard.
        /// </summary>
        public event Action<IGuiWizardBase> ReconstructPagesRequest;

        protected void OnReconstructPagesRequest(IGuiWizardBase guiWizard)
        {
            ReconstructPagesRequest?.Invoke(guiWizard);
        }

        /// <summary>
        /// The visibility the page gives other pages of its wizard (by page number) once it is left; none by default.
        /// </summary>
        public virtual Dictionary<int, PageVisibility> GetPageChanges()
        {
            return new Dictionary<int, PageVisibility>();
        }
    }

    /// <summary>
    /// A page of a GuiAssurance (a measurement dialog): each page type has a public constructor taking
    /// the assurance (GuiAssurance.LoadWizardPages looks for it).
    /// </summary>
    public abstract class AssuranceBasePageViewModel : BasePageViewModel
    {
        public IGuiAssurance ItsGuiAssurance { get; protected set; }

        /// <summary>
        /// The assurance whose pages follow this one once the page has chosen another measurement type.
        /// </summary>
        public IGuiAssurance ReconstructGuiAssurance { get; set; }

        protected AssuranceBasePageViewModel(IGuiAssurance guiAssurance)
        {
            ItsGuiAssurance = guiAssurance;
        }
    }

    /// <summary>
    /// Content shown in a page area of a control (LoadControlViewModel.PageControlVM).
    /// </summary>
    public abstract class PageControl : BaseControl
    {
    }

    /// <summary>
    /// What a wizard tells about the configuration it makes (GuiWizard.GetWizardInfo).
    /// </summary>
    public interface IWizardInfo
    {
    }

    /// <summary>
    /// The settings an inventory dialog passes to its report.
    /// </summary>
    public interface IReportConfigData
    {
    }

    /// <summary>
    /// The settings an assurance dialog passes to its measurement.
    /// </summary>
    public interface IMeasurementConfigData
    {
    }
}
