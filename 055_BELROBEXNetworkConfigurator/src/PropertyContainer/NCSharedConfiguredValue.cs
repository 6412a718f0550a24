using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    /// <summary>
    /// An NCConfiguredValue that can be used by multiple properties (Protocol properties)
    /// </summary>
    public class NCSharedConfiguredValue<T> : NCConfiguredValue<T>
    {
        #region Data members

        // A list of all properties that have the same instance of this SharedConfiguredValue.
        // It serves mainly as a key to a list of owners, which will be in ownersThatNeedSerialisation
        private readonly List<GenericNCProperty<T>> owningProperties = new List<GenericNCProperty<T>>();
        /// <summary>
        /// Owners that could not be written because they were not serialized yet; they are retried
        /// on a later Serialize even when the value is clean.
        /// </summary>
        private List<INCPropertyContainer> ownersThatNeedSerialisation = new List<INCPropertyContainer>();

        #endregion Data members

        #region properties

        #endregion properties

        #region OwningProperties functions

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="owningProperty"></param>
        /// <param name="propertyImplementation"></param>
        public NCSharedConfiguredValue(GenericNCProperty<T> owningProperty, NCPropertyImplementation<T> propertyImplementation) : base(owningProperty, propertyImplementation)
        {
            owningProperties.Add(owningProperty);
        }

        /// <summary>
        /// Adds an owning Property
        /// </summary>
        /// <param name="property"></param>
        public void AddOwningProperty(GenericNCProperty<T> property)
        {
            owningProperties.Add(property);
        }

        /// <summary>
        /// Removes an owning property.
        /// </summary>
        public void RemoveOwningProperty(GenericNCProperty<T> property)
        {
            owningProperties.RemoveReference(property);
        }

        #endregion OwningProperties functions

        #region Serialize

        /// <summary>
        /// Serialize
        /// </summary>
        /// <param name="database"></param>
        /// <param name="transactionId"></param>
        /// <param name="result"></param>
        /// <param name="serializationInfo"></param>
        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // Runs when the value changed or some owner is still waiting for its first write.
            if (Dirty || ownersThatNeedSerialisation.Any())
            {
                InitPropertyHandler(database, ref result);

                foreach (GenericNCProperty<T> property in owningProperties)
                {
                    INCPropertyContainer owner = GetOwner(property);

                    // An owner that is not serialized yet has nowhere to write to, so it is queued
                    // instead.
                    if (owner.IsSerialized)
                    {
                        if (Dirty || ownersThatNeedSerialisation.Contains(owner))
                        {
                            // This does exactly the same as base.Serialize, except that it doesn't call the owner parameter, which does not exist in Monitoring
                            SerializeToOwner(database, transactionId, property, ref result);
                            // Removed once written successfully so the same owner is not written
                            // again for an unchanged value; a failed write is retried.
                            if (result.Success)
                            {
                                ownersThatNeedSerialisation.Remove(owner);
                            }
                        }
                    }
                    else
                    {
                        ownersThatNeedSerialisation.AddIfNotInList(owner);
                    }
                }
                // Owners queued during the loop stay in the list, because clearing Dirty does not
                // reset it. Dirty is cleared only when the writes succeeded.
                if (result.Success)
                {
                    Dirty = false;
                }
            }
        }

        protected internal override bool Dirty
        {
            get { return base.Dirty; }
            set
            {
                base.Dirty = value;
                if (value)
                {
                    // When set to true the queue is cleared, since the dirty write reaches every
                    // serialized owner anyway.
                    ownersThatNeedSerialisation = new List<INCPropertyContainer>();
                }            
            }
        }
        #endregion Serialize
    }
}
