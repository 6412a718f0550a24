/*
 * Contract for an object holding wizard data for loading: it keeps the resulting address, load
 * settings, an overall load result, a warnings list and per-scenario results. It offers property
 * access by name or by key under an Address, a call that snapshots original values and a query
 * returning modified properties grouped by address.
 */
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.Scenarios;
using System.Collections.Generic;
using System.ServiceModel;

namespace BELROBEX
{
    public interface IWizardDataHandler
    {
        Address ResultingAddress { get; }

        LoadBehavior LoadBehavior { get; set; }

        void LoadWizardData(WCFWizardData wizardData);

        MethodResult LoadResult { get; set; }
        List<MethodResult> Warnings { get; }
        void AddWarning(MethodResult result);

        bool LoadToNetwork { get; set; }

        /// <summary>
        /// A list of pairs rather than a dictionary, so the same scenario may appear with several
        /// results.
        /// </summary>
        List<KeyValuePair<Scenario, MethodResult>> LoadScenarios { get; set; }

        bool IsModifying { get; set; }

        WCFWizardData WizardData { get; set; }

        void ClearWarnings();

        PropertyData GetPropertyByName(Address address, string propertyName);

        T GetPropertyValueByName<T>(Address address, string propertyName);

        PropertyData GetPropertyByKey(Address address, string propertyKey);

        Dictionary<Address, PropertyData> GetAllPropertiesByKey(string propertyKey);

        T GetPropertyValueByKey<T>(Address address, string propertyKey);

        void SetProperty(Address address, string propertyKey, PropertyData value);

        void SaveOriginalPropertyValues();

        Dictionary<Address, List<PropertyData>> GetModifiedPropertyValues();

    }
}
