/*
 * Wraps a TrapRegistrationDescription made of an OID, a value, a row index, an SNMP type and a
 * comment. The OID, value and row index are strings. Each setter stores its value and raises a
 * property-change notice, then a configuration-change notice. The copy constructors take all five
 * values from a model or from another view model through these setters. ToModel creates a new
 * model and fills it through FillModel, and Copy uses the view-model copy constructor.
 */
using System;
using System.Diagnostics;
using BELROBEX.Common;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.EvveLia
{
    [DebuggerDisplay("Oid = {Oid}, Value = {Value}, Row Index = {RowIndex}, Snmp Type = {SnmpType}, Comment = {Comment}")]
    public class TrapRegistrationDescriptionViewModel : DescriptionViewModel
    {
        #region Private Fields

        private string oid;
        private string value;
        private string rowIndex;
        private SNMPType snmpType;
        private string comment;

        #endregion

        #region Properties

        public string Oid
        {
            get { return oid; }
            set
            {
                // Like the other setters, this raises both notices even when the new value equals
                // the old.
                oid = value;
                OnPropertyChanged(nameof(Oid));
                OnConfigurationChanged();
            }
        }

        public string Value
        {
            get { return value; }
            set
            {
                // 'this.' is needed because the setter parameter value hides the field of the same
                // name.
                this.value = value;
                OnPropertyChanged(nameof(Value));
                OnConfigurationChanged();
            }
        }

        public string RowIndex
        {
            get { return rowIndex; }
            set
            {
                rowIndex = value;
                OnPropertyChanged(nameof(RowIndex));
                OnConfigurationChanged();
            }
        }

        public SNMPType SnmpType
        {
            get { return snmpType; }
            set
            {
                snmpType = value;
                OnPropertyChanged(nameof(SnmpType));
                OnConfigurationChanged();
            }
        }

        public string Comment
        {
            get { return comment; }
            set
            {
                comment = value;
                OnPropertyChanged(nameof(Comment));
                OnConfigurationChanged();
            }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// All five fields keep their defaults here: null strings and the default SNMPType.
        /// </summary>
        public TrapRegistrationDescriptionViewModel()
        {
            
        }

        /// <summary>
        /// The source is read without a null check, so it must not be null; each assignment also
        /// raises both change notices.
        /// </summary>
        public TrapRegistrationDescriptionViewModel(TrapRegistrationDescription source)
            : base(source)
        {
            Oid = source.Oid;
            Value = source.Value;
            RowIndex = source.RowIndex;
            SnmpType = source.SnmpType;
            Comment = source.Comment;
        }

        /// <summary>
        /// Copies the same five values from another view model; with only strings and an enum there
        /// is nothing to rebuild.
        /// </summary>
        public TrapRegistrationDescriptionViewModel(TrapRegistrationDescriptionViewModel source)
            : base(source)
        {
            Oid = source.Oid;
            Value = source.Value;
            RowIndex = source.RowIndex;
            SnmpType = source.SnmpType;
            Comment = source.Comment;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Returns the base type but builds the concrete type through the copy constructor.
        /// </summary>
        public override DescriptionViewModel Copy()
        {
            return new TrapRegistrationDescriptionViewModel(this);
        }

        public override Description ToModel()
        {
            var trapRegistrationDescription = new TrapRegistrationDescription();
            FillModel(trapRegistrationDescription);
            return trapRegistrationDescription;
        }

        protected override void FillModel(Description description)
        {
            // Any other description type is left untouched, including its base fields.
            var trapRegistration = description as TrapRegistrationDescription;
            if (trapRegistration == null)
            {
                return;
            }

            // The base fields are filled first, then the five trap fields are written over the
            // model.
            base.FillModel(description);

            trapRegistration.Oid = Oid;
            trapRegistration.Value = Value;
            trapRegistration.RowIndex = RowIndex;
            trapRegistration.SnmpType = SnmpType;
            trapRegistration.Comment = Comment;
        }

        #endregion
    }
}
