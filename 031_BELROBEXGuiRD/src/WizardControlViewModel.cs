using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using BELROBEX.Common;
using GalaSoft.MvvmLight.Command;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// Steps through the pages of a wizard (or of an assurance or inventory dialog): builds each page
    /// from the wizard's page constructors, loads it, and moves by the page's own Next and Previous
    /// differences. Leaving the last page, or Cancel, ends the wizard.
    /// </summary>
    public class WizardControlViewModel : BaseControl
    {
        private GuiWizardBase wizard;
        private int pageNumber;
        private BasePageViewModel currentPage;
        private string wizardPageTitle = string.Empty;
        private ICommand nextCommand;
        private ICommand previousCommand;
        private ICommand cancelCommand;

        public event EventHandler WizardClosed;

        /// <summary>
        /// The overlay grid and label of the wizard control (set when the control has loaded).
        /// </summary>
        public Grid RefreshGrid { get; set; }

        public Label RefreshLabel { get; set; }

        public WizardControlViewModel(GuiWizardBase wizard)
        {
            this.wizard = wizard;
            this.wizard.InitGuiWizard();
            // Pages are numbered from 1: a wizard that is not modifying (first page 0) starts at its first page.
            pageNumber = wizard.FirstPage == 0 && wizard.PagesConstructInfo.Count > 0 ? wizard.PagesConstructInfo.Keys.Min() : wizard.FirstPage;
        }

        public string WizardPageTitle
        {
            get { return wizardPageTitle; }
            set { wizardPageTitle = value; OnPropertyChanged("WizardPageTitle"); }
        }

        public BasePageViewModel CurrentPage
        {
            get { return currentPage; }
            private set
            {
                if (currentPage != null) currentPage.IsCurrentPage = false;
                currentPage = value;
                if (currentPage != null) currentPage.IsCurrentPage = true;
                OnPropertyChanged("CurrentPage"); OnPropertyChanged("NextButtonContent");
            }
        }

        public string NextButtonContent
        {
            get
            {
                return currentPage != null && currentPage.IsCustomPage && !string.IsNullOrEmpty(currentPage.NextButtonCustomContent)
                    ? currentPage.NextButtonCustomContent
                    : GuiTranslation.Translate("WPFWizardButtonNext");
            }
        }

        public ICommand NextCommand => nextCommand ?? (nextCommand = new RelayCommand(Next, () => currentPage == null || currentPage.NextButtonEnabled));

        public ICommand PreviousCommand => previousCommand ?? (previousCommand = new RelayCommand(Previous, () => wizard.PrevButtonEnabled && currentPage != null && currentPage.IsPreviousPageValid()));

        public ICommand CancelCommand => cancelCommand ?? (cancelCommand = new RelayCommand(Close, () => currentPage == null || currentPage.CancelEnabled()));

        /// <summary>
        /// The page the wizard shows first (callers that open a wizard past its start page).
        /// </summary>
        public void SetPageNumber(int number)
        {
            pageNumber = number;
        }

        /// <summary>
        /// Merges the wizard's resource dictionary (the views of its pages) into the application's resources, where
        /// the page view models find their DataTemplates; a dictionary is merged once.
        /// </summary>
        public void MergeWizardResources()
        {
            var resources = System.Windows.Application.Current.Resources;
            if (!resources.MergedDictionaries.Contains(wizard.WizardXamlResourceDict))
            {
                resources.MergedDictionaries.Add(wizard.WizardXamlResourceDict);
            }
        }

        /// <summary>
        /// Builds and loads the page of the current page number.
        /// </summary>
        public void ShowPage()
        {
            if (!wizard.PagesConstructInfo.TryGetValue(pageNumber, out var constructor) || constructor == null)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "WizardControlViewModel: {0} has no page {1}", wizard.WizardName, pageNumber);
                Close();
                return;
            }

            var page = (BasePageViewModel)constructor.Invoke(new object[] { wizard });
            page.PropertyChanged += (sender, e) => OnPropertyChanged("NextButtonContent");
            // The pages after this one are those of the wizard (or measurement type) the page chose.
            page.ReconstructPagesRequest += reconstructWizard =>
            {
                wizard = (GuiWizardBase)reconstructWizard;
                MergeWizardResources();
            };
            page.LoadPage();
            if (page.GoBack() && pageNumber > wizard.PagesConstructInfo.Keys.Min())
            {
                pageNumber--;
                ShowPage();
                return;
            }
            CurrentPage = page;
        }

        private void Next()
        {
            if (currentPage == null || !currentPage.IsValid())
            {
                return;
            }

            currentPage.NextPage();
            int next = pageNumber + currentPage.GetNextPageDiff();
            while (wizard.PageVisibilities.TryGetValue(next, out var visibility)
                && (visibility == BasePageViewModel.PageVisibility.Hidden || visibility == BasePageViewModel.PageVisibility.NotVisible))
            {
                next++;
            }
            if (next > wizard.PagesConstructInfo.Keys.Max())
            {
                ResultSuccess = currentPage.IsSuccess();
                Close();
                return;
            }

            pageNumber = next;
            ShowPage();
        }

        private void Previous()
        {
            currentPage.PrevPage();
            pageNumber = Math.Max(wizard.PagesConstructInfo.Keys.Min(), pageNumber - currentPage.GetPrevPageDiff());
            ShowPage();
        }

        private void Close()
        {
            WizardClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
