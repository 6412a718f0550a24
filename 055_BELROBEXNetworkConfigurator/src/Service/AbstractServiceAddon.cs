namespace BELROBEX.NetworkConfigurator.Service
{
  using BELROBEX.Common;
  using BELROBEX.NetworkConfigurator.ServiceWizard;
  using System;
  using System.Collections.Generic;

  /// <summary>
  /// Base for service addons: tracks the properties it created for the service and for each network
  /// element, and decides whether a reload is needed by comparing them with a measured service.
  /// </summary>
  public abstract class AbstractServiceAddon<T> : IGenericServiceAddon<T>, IServiceAddon, IDisposable where T : class, IService
  {
    // Use a real reference to the owner here, because otherwise the copying for compare does weird things with the reference.
    // Moreover, addons with WeakReferences will break when serializing and deserializing them, which we often do. Just
    // pointing to the object is the way to go.

    private IService owner;

    /// <summary>
    /// Gets or sets the Owner
    /// </summary>
    public IService Owner
    {
      get
      {
        return owner;
      }
      private set
      {
        // A service of the wrong type is only logged, not rejected, so Service can then be null
        // while Owner is set. A null value throws on GetType while logging.
        if (!(value is T))
        {
          Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning, "Constructed a ServiceAddon with a service {0} (type {1}) while expected type {2}", value, value.GetType().Name, typeof(T).Name);
        }
        owner = value;
      }
    }

    /// <summary>
    /// Null when the owner is not a T.
    /// </summary>
    public T Service { get => Owner as T; }

    /// <summary>
    /// Get type of this addon
    /// </summary>
    public abstract string AddonType { get; }

    private readonly List<IProperty> serviceProperties = new List<IProperty>();
    private readonly Dictionary<IServiceNetworkElementProperties, List<IProperty>> serviceNeProperties = new Dictionary<IServiceNetworkElementProperties, List<IProperty>>();

    protected AbstractServiceAddon(IService service)
    {
      Owner = service;
    }

    /// <summary>
    /// Creates the properties for a Service
    /// on Service creation etc.
    /// </summary>
    public List<IProperty> CreatePropertiesForService()
    {
      // Cleared first so repeated calls replace the list rather than append to it.
      serviceProperties.Clear();
      serviceProperties.AddRange(InternalCreatePropertiesForService());
      // Returns the internal list, so a caller's changes affect what ShouldLoadAddon compares.
      return serviceProperties;
    }

    protected virtual List<IProperty> InternalCreatePropertiesForService()
    {
      return new List<IProperty>();
    }

    /// <summary>
    /// Creates the properties for an added <see cref="IElementNc"/>
    /// on Service creation, <b>RecreateServiceByAddedNetworkElement</b> etc.
    /// </summary>
    public List<IProperty> CreatePropertiesForAddedNetworkElement(IServiceNetworkElementProperties propertyContainer, IElementNc addedElement)
    {
      // Dictionary.Add throws if the same container is added twice without ClearCache in between.
      serviceNeProperties.Add(propertyContainer, InternalCreatePropertiesForAddedNetworkElement(propertyContainer, addedElement));
      return serviceNeProperties[propertyContainer];
    }

    /// <summary>
    /// Initializes the property values.
    /// </summary>
    /// <param name="wizardStage">The wizard stage.</param>
    /// <param name="result">The result.</param>
    public virtual void InitializePropertyValues(ServiceWizardStage wizardStage, ref MethodResult result)
    {     
    }

    protected virtual List<IProperty> InternalCreatePropertiesForAddedNetworkElement(IServiceNetworkElementProperties propertyContainer, IElementNc addedElement)
    {
      return new List<IProperty>();
    }

    public virtual IEnumerable<string> PrerequisiteAddons
    {
      get { return new string[0]; }
    }

    /// <summary>
    /// Gets the load scenario.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="measuredService">Measured Service.</param>
    public Scenario ServiceAddonLoad(INode node, IService measuredService)
    {
      var loadScenario = new Scenario(node.Address, true);

      // The load scenario stays empty unless the addon decides a reload is needed.
      if (ShouldLoadAddon(node, measuredService))
      {
        loadScenario.Combine(GetLoadScenario(node, measuredService));
      }

      return loadScenario;
    }

    /// <summary>
    /// Gets the AfterServiceLoad scenario.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <param name="measuredService">Measured Service.</param>
    public Scenario ServiceAddonAfterServiceLoad(INode node, IService measuredService)
    {
      return GetAfterServiceLoadScenario(node, measuredService);
    }

    protected virtual bool ShouldLoadAddon(INode node, IService measuredService)
    {
      // With no measured service there is nothing to compare, so the addon always loads.
      var loadService = measuredService == null;

      #region Addon properties
      if (!loadService)
      {
        foreach (var property in serviceProperties)
        {
          // A property missing from the measured service counts as a difference and triggers a
          // load.
          var mProperty = measuredService.GetProperty(property.Name);
          if (mProperty == null)
          {
            loadService = true;
            break;
          }
          var result = MethodResult.OK;
          var loadedValue = property.GetPropertyData(Selection.Configured, ref result);
          var measuredValue = mProperty.GetPropertyData(Selection.Configured, ref result);

          // Any single differing value is enough to trigger a load, so the loop stops at the first
          // one.
          if (!loadedValue.GetValue().Equals(measuredValue.GetValue()))
          {
            loadService = true;
            break;
          }
        }
      }
      #endregion

      #region NE properties
      if (!loadService)
      {
        var service = Service as ServiceNC;
        var mService = measuredService as ServiceNC;

        foreach (var neProperty in serviceNeProperties)
        {
          var ne = neProperty.Key.NetworkElement as NetworkElementNC;
          var serviceNeProps = service != null && ne != null ? service.FindNetworkElementProperties(ne) : null;
          // Looks up the matching element in the measured service's owner by address, since the
          // loaded and measured objects differ.
          var mNe = measuredService.Owner.FindElement<NetworkElementNC>(neProperty.Key.NetworkElement.Address);
          var mServiceNeProps = mService != null && mNe != null ? mService.FindNetworkElementProperties(mNe) : null;
          // Only elements related to the given node are compared; others never trigger a load on
          // this node.
          if (serviceNeProps != null && mServiceNeProps != null && ne.IsRelatedToNode(node.Address))
          {
            foreach (var property in neProperty.Value)
            {
              var mProperty = mServiceNeProps.GetProperty(property.Name);
              if (mProperty == null)
              {
                loadService = true;
                break;
              }
              var result = MethodResult.OK;
              var loadedValue = property.GetPropertyData(Selection.Configured, ref result);
              var measuredValue = mProperty.GetPropertyData(Selection.Configured, ref result);

              if (!loadedValue.GetValue().Equals(measuredValue.GetValue()))
              {
                loadService = true;
                break;
              }
            }
          }

          // Leaves the outer loop too once a difference is found.
          if (loadService)
            break;
        }
      }
      #endregion

      return loadService;
    }

    protected virtual Scenario GetLoadScenario(INode node, IService measuredService)
    {
      return new Scenario(node.Address, true);
    }

    protected virtual Scenario GetAfterServiceLoadScenario(INode node, IService measuredService)
    {
      return new Scenario(node.Address, true);
    }

    public virtual void ClearCache()
    {
      // Only per-element properties are cleared; service-level properties stay until
      // CreatePropertiesForService runs again.
      serviceNeProperties.Clear();
    }


    /// <summary>
    /// This method should be implemented in a service addon if it should support Service creation and edit using the service wizard.
    /// </summary>
    /// <param name="wizardDataHandler">The wizard data handler.</param>
    /// <param name="result">The result.</param>
    /// <typeparam name="TDatahandlerType"></typeparam>
    public virtual void HandleWizardStep<TDatahandlerType>(TDatahandlerType wizardDataHandler, ref MethodResult result)
      where TDatahandlerType : class, IServiceWizardDataHandler
    {
    }

    /// <summary>
    /// Handles the recreate service.
    /// </summary>
    /// <typeparam name="TDatahandlerType">The type of the t datahandler type.</typeparam>
    /// <param name="wizardDataHandler">The wizard data handler.</param>
    /// <param name="result">The result.</param>
    public virtual void HandleRecreateService<TDatahandlerType>(TDatahandlerType wizardDataHandler, ref MethodResult result)
      where TDatahandlerType : class, IServiceWizardDataHandler
    {
    }

    public bool IsDisposed { get; protected set; }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    /// <param name="disposing">
    /// <c>true</c> to release both managed and unmanaged resources; 
    /// <c>false</c> to release only unmanaged resources.
    /// </param>
    protected virtual void Dispose(bool disposing)
    {
      // Makes Dispose idempotent.
      if (IsDisposed)
        return;

      IsDisposed = true;
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources.
    /// </summary>
    public void Dispose()
    {
      Dispose(true);
    }
  }
}
