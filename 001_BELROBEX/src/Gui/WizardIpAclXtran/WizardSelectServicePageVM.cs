/*
 * A wizard page view model that lists the configured services, lets the user pick one, and stores
 * the chosen service's address in the shared wizard data. LoadPage fills ServiceElements only
 * while the page's loaded flag is unset. In modify mode it retrieves the existing data and
 * preselects the one service already chosen. Otherwise it runs a wizard step to fetch the
 * available services, sorts their addresses and adds each one the model resolves. Picking a
 * service clears the loaded flags of the later pages so they rebuild, and moving on runs a
 * defaults step that decides whether a page is skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;

using System.Windows;
using System.Windows.Input;

using DevExpress.Xpf.Core;
using yWorks.Canvas;
using yWorks.Canvas.Input;

using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.WizardIpAcl;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardIpAclXtran
{
  public class WizardSelectServicePageVM : WizardBasePageViewModel
  {
    #region private members
    ElementRowTag selectedService = null;
    IpAclDataHandler dataHandler = null;
    #endregion private members

    #region Create and Init Data

    public IpAclDataHandler DataHandler
    {
      get
      {
        // The handler is rebuilt whenever ItsGuiWizard.WizardData has been replaced, for example
        // after a WizardStep result is assigned, so it never wraps the previous data object.
        if ((dataHandler == null) || (dataHandler.WizardData != ItsGuiWizard.WizardData))
        {
          dataHandler = new IpAclDataHandler(ItsGuiWizard.WizardData as IpAclWizardData);
        }
        return dataHandler;
      }
    }

    public ObservableCollection<ElementRowTag> ServiceElements { get; set; }
    public ElementRowTag SelectedService
    {
      get { return selectedService; }
      set
      {
        // A null value is ignored, so clearing the list selection keeps the stored choice.
        if (value == null)
          return;

        selectedService = value;
        OnPropertyChanged("SelectedService");

        // Only a Service element updates the handler's address, but any non-null row still resets
        // the later pages below.
        GUIModel.Service service = SelectedService.ItsElement as GUIModel.Service;

        if(service != null)
        {
          DataHandler.SelectedService = service.ElementAddress;
        }

        //if pages already loaded - cleanup here
        ReloadOtherPages();
      }
    }

    public WizardSelectServicePageVM(GuiWizard gWiz)
      : base(gWiz)
    {
      ServiceElements = new ObservableCollection<ElementRowTag>();
    }

    protected override void OnDispose()
    {

    }

    /// <summary>
    /// Returns a page offset: 1 moves to the next page, 2 skips one. The step's result replaces the
    /// wizard data only on success; on failure, the port check runs against the existing data.
    /// </summary>
    public override int GetNextPageDiff()
    {
      DataHandler.WizardStep = IpAclDataHandler.IpAclWizardStep.GetDefaultSettings;
      MethodResult success;
      WCFWizardData wizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out success);
      if (success.Success == true)
      {
        ItsGuiWizard.WizardData = wizardData;
      }

      // The DataHandler getter sees the newly assigned WizardData here and wraps it before
      // CSMPortsInService is read.
      if (DataHandler.CSMPortsInService.Any())
        return 1;

      return 2;
    }

    public override string DisplayName
    {
      get
      {
        return GuiTranslation.Translate("TitleWizardXAclSelectServicePage", ModuleType.Wizard);
      }
    }

    public override bool IsSuccess()
    {
      return true;
    }

    /// <summary>
    /// In modify mode the address already exists in the retrieved data, so the page is valid
    /// without a new pick.
    /// </summary>
    public override bool IsValid()
    {
      if (DataHandler.SelectedService == null)
      {
        return false;
      }
      return true;
    }

    public override bool IsPreviousPageValid()
    {
      return true;
    }

    public override void LoadPage()
    {
      // The flag is set in PageLoaded and cleared by another page's reset, so revisiting the page
      // keeps its list and selection.
      if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)) == true)
      {
        return;
      }

      WCFWizardData wizardData;
      if (ItsGuiWizard.ModifyAction == true)
      {
        if (ItsGuiWizard.RetrieveData(out wizardData))
          ItsGuiWizard.WizardData = wizardData;

        // In modify mode only the already configured service is offered, and assigning
        // SelectedService also resets the later pages.
        ElementRowTag ipAclTag = new ElementRowTag(Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(DataHandler.SelectedService), null, false, false, "", "");
        ServiceElements.Add(ipAclTag);
        SelectedService = ipAclTag;

      }
      else
      {
        // This step fills AvailableServices in the returned wizard data.
        DataHandler.WizardStep = IpAclDataHandler.IpAclWizardStep.GetAvailableVlans;
        MethodResult success;

        wizardData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out success);

        if (success.Success == true)
        {
          ItsGuiWizard.WizardData = wizardData;
        }

        List<Address> services = DataHandler.AvailableServices;
        // The list returned by the handler is sorted in place.
        services.Sort(Statics.ElementAddressCompare);

        foreach (Address address in services)
        {
          GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(address);
          // Addresses that the model cannot resolve to a Service are left out of the list.
          if (service != null)
          {
            ElementRowTag ipAclTag = new ElementRowTag(service, null, false, false, "", "");
            ServiceElements.Add(ipAclTag);
          }
        }

      }
    }

    public override void PageLoaded()
    {
      // Marks the content as loaded so LoadPage returns early later, and clears the wait cursor
      // set in NextPage.
      ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
      Mouse.OverrideCursor = null;
    }

    public override void NextPage()
    {
      Mouse.OverrideCursor = Cursors.Wait;
    }

    /// <summary>
    /// Clearing these flags makes each later page rebuild from the new service in its own LoadPage.
    /// </summary>
    protected virtual void ReloadOtherPages()
    {
      ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSetIpAclPageVM).Name), false);
      ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSetIpAclForSwitchPortsPageVM).Name), false);
      ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageVM).Name), false);
    }

    #endregion Create and Init Data
  }
}
