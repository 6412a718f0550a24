/*
 * Creates child properties on the parent element for auto-expansion. Deserialize adds one child
 * for each database record in the passed list. Expand adds one for each auto-expanded property in
 * a given list whose name the parent does not yet have. Both paths go through AddNewPropertyToPde,
 * which wraps a new DefaultAutoExpandingProperty<T> in a GenericNCProperty<T> and registers it
 * with the parent. After the first Deserialize call completes, the dirty flag makes later calls
 * return at once.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Protocol;
using System;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public class AutoExpandingNCProperty<T> : GenericNCProperty<T>, IAutoExpandingProperty
    {
        #region Private Members
        /// <summary>
        /// Cleared at the end of Deserialize, even when the record list was missing or nothing was
        /// created.
        /// </summary>
        private bool dirty = true;
        #endregion

        #region Protected Methods

        #endregion

        #region Constructors

        /// <summary>
        /// The base gets no container here; Deserialize and Expand later cast Parent to
        /// IProtocolDependentElement.
        /// </summary>
        public AutoExpandingNCProperty() : base(null, new DefaultAutoExpandingProperty<T>(), false) 
        { 
        }

        #endregion

        #region Public Methods

        public override void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            if (dirty == false)
            {
                return;
            }
            // The records are the List<INotifyPropertyChanged> among the extra arguments;
            // SingleOrDefault gives null when there is none and throws when there are two or more.
            List<INotifyPropertyChanged> propertiesInDatabase = deserializationInfo.OfType<List<INotifyPropertyChanged>>().SingleOrDefault();
            if (propertiesInDatabase != null)
            {
                IProtocolDependentElement pde = Parent as IProtocolDependentElement;
                // Nothing is created when Parent is not a protocol-dependent element or the list
                // is empty, and neither case adds an error.
                if (pde != null && propertiesInDatabase.Any())
                {
                    foreach (INotifyPropertyChanged dbProperty in propertiesInDatabase)
                    {
                        string propertyName = GetPropertyName(dbProperty);
                        // A record that is not a string property yields a child with a null name.
                        // Each child then deserializes from the whole record list, not only its
                        // own record.
                        ISerializable ncProperty = AddNewPropertyToPde(pde, propertyName) as ISerializable;
                        ncProperty.Deserialize(database, ref result, new object[] {propertiesInDatabase});
                    }
                }
            }
            else
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning,
                    "AutoExpandingNCProperty propertiesInDatabase is null.");
                // A missing list is logged and reported as elementNotFound, yet dirty is still
                // cleared below.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound));
            }

            dirty = false;
        }

        private string GetPropertyName(INotifyPropertyChanged dbProperty)
        {
            Belrobex_Protocol_Property_Container_String_Property stringDbProperty = dbProperty as Belrobex_Protocol_Property_Container_String_Property;
            if (stringDbProperty != null)
            {
                return stringDbProperty.Prop_String_Descr;
            }
            return null;
        }

        public void Expand(List<IProperty> properties)
        {
            IProtocolDependentElement pde = this.Parent as IProtocolDependentElement;

            IEnumerable<IProperty> autoExpendedProperties = properties.GetAutoExpandedProperties();
            List<string> myProps = pde.AllPropertyNames;
            // Example: if the list holds auto-expanded properties named A and B and the parent
            // already has A, only B is added.
            foreach (IProperty child in autoExpendedProperties.Where(p => !myProps.Contains(p.Name)))
            {
                AddNewPropertyToPde(pde, child.Name);
            }
        }

        /// <summary>
        /// Static, so it uses only the given parent and name; the child takes the parent as its
        /// container and is returned so the caller can deserialize it.
        /// </summary>
        public static IProperty AddNewPropertyToPde(IProtocolDependentElement pde, string propertyName)
        {
            DefaultAutoExpandingProperty<T> propImplementation = new DefaultAutoExpandingProperty<T>();
            
            // value does not need setting, as this only influences settings in database, which is not used anyhow.
            GenericNCProperty<T> autoExpandingChild = new GenericNCProperty<T>(pde, propImplementation, false);
            autoExpandingChild.Name = propertyName;
            
            pde.AddProperty(autoExpandingChild);

            return autoExpandingChild;
        }

        #endregion  
    }
}
