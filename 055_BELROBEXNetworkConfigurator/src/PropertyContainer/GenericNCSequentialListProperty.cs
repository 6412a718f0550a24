/*
 * A property whose value is a List<T>. The item implementation is wrapped in
 * GenericNCSequentialItemProperty, so the default is an empty or one-item list. ValueList reads
 * the configured value, SetValueList stores a new list through validation, and equality compares
 * list contents.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public class GenericNCSequentialListProperty<T> : GenericNCProperty<List<T>>, IGenericNCListProperty<T>
    {
        #region Public Members


        #endregion

        #region Constructors

        public GenericNCSequentialListProperty(INCPropertyContainer propertyContainer, NCPropertyImplementation<T> propertyImplementation)
            : base(propertyContainer, new GenericNCSequentialItemProperty<T>(propertyImplementation), false)
        {
            // The name is the runtime type name of the item implementation, so two lists built on
            // the same implementation type get the same name.
            this.Name = propertyImplementation.GetType().Name;
        }
        
        #endregion

        #region Public properties

        public List<T> ValueList { get { return GetValue(Selection.Configured).Value; } }
        #endregion

        #region Public Methods
        public virtual bool SetValueList(List<T> newList, ref MethodResult result)
        {

            GenericPropertyData<List<T>> propertyData = new GenericPropertyData<List<T>>(newList);

            // The new list is stored as the configured value and passes through validation; the
            // return value reports whether it was accepted.
            return SetPropertyDataWithValidation(propertyData, SetTo.SuppliedValue, ref result);
        }

        #endregion

        public override Type ValueType => typeof(List<T>);

        /// <summary>
        /// Equality is decided by HaveSameContent instead of by reference.
        /// </summary>
        protected override bool ValuesAreEqual(List<T> value, List<T> otherValue)
        {
            return value.HaveSameContent(otherValue);
        }
    }
}
