using System;
using System.Data;
using System.Data.Common;
using System.ComponentModel;
using System.Collections.Generic;
using Devart.Data.Linq;
using Devart.Data.Linq.Mapping;
using Devart.Data.MySql;
using Devart.Data.MySql.Linq;
namespace BELROBEX.ConfigurationDatabaseAccess
{
	/// <summary>
	/// Maps one number setting that belongs to a Belrobex_Extlantermination. The link key and the
	/// parent reference below are kept in step by the association setter.
	/// </summary>
	[global::Devart.Data.Linq.Mapping.TableAttribute(Name="belrobex_extlantermination_integer_properties")]
	public class Belrobex_Extlantermination_Integer_Property : INotifyPropertyChanging, INotifyPropertyChanged
	{
		private long _Prop_Int_Id;

		private string _Prop_Int_Descr;

		/// <summary>
		/// Stored as BIGINT, so the value has the range of a long, wider than the INT link key
		/// below.
		/// </summary>
		private long _Prop_Int_Value;

		private int _Lnk_Belrobex_ExtLanTerminations;

		/// <summary>
		/// Holds the parent reference plus its loaded-or-assigned state; the key setter checks that
		/// state before allowing a change.
		/// </summary>
		private EntityRef<Belrobex_Extlantermination> _Belrobex_Extlantermination;


		#region Standard Methods
		/// <summary>
		/// Initializes a new instance of the Belrobex_Extlantermination_Integer_Property class.
		/// </summary>
		public Belrobex_Extlantermination_Integer_Property()
		{
			this._Belrobex_Extlantermination = default(EntityRef<Belrobex_Extlantermination>);
		}
		#endregion // Standard Methods


		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Id", AutoSync=AutoSync.OnInsert, CanBeNull=false, DbType="BIGINT(20) NOT NULL AUTO_INCREMENT", IsPrimaryKey=true, IsDbGenerated=true)]
		public long Prop_Int_Id
		{
			get
			{
				return _Prop_Int_Id;
			}
			set
			{
				if (_Prop_Int_Id != value)
				{
					this.SendPropertyChanging("Prop_Int_Id");
					this._Prop_Int_Id = value;
					this.SendPropertyChanged("Prop_Int_Id");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Descr", DbType="VARCHAR(50) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public string Prop_Int_Descr
		{
			get
			{
				return _Prop_Int_Descr;
			}
			set
			{
				if (_Prop_Int_Descr != value)
				{
					this.SendPropertyChanging("Prop_Int_Descr");
					this._Prop_Int_Descr = value;
					this.SendPropertyChanged("Prop_Int_Descr");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Storage="_Prop_Int_Value", DbType="BIGINT(20) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public long Prop_Int_Value
		{
			get
			{
				return _Prop_Int_Value;
			}
			set
			{
				if (_Prop_Int_Value != value)
				{
					this.SendPropertyChanging("Prop_Int_Value");
					this._Prop_Int_Value = value;
					this.SendPropertyChanged("Prop_Int_Value");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.ColumnAttribute(Name="lnk_Belrobex_ExtLanTerminations", Storage="_Lnk_Belrobex_ExtLanTerminations", DbType="INT(11) NOT NULL", CanBeNull=false, UpdateCheck=UpdateCheck.Never)]
		public int Lnk_Belrobex_ExtLanTerminations
		{
			get
			{
				return _Lnk_Belrobex_ExtLanTerminations;
			}
			set
			{
				// Only an actual change reaches the guard, so writing the current key back never
				// throws, even with a parent loaded.
				if (_Lnk_Belrobex_ExtLanTerminations != value)
				{
					// Once a parent is loaded or assigned, the raw key cannot be changed, because
					// it would then disagree with the reference. Change the
					// Belrobex_Extlantermination property instead.
					if (this._Belrobex_Extlantermination.HasLoadedOrAssignedValue)
					{
                        throw new ForeignKeyReferenceAlreadyHasValueException();
					}
					this.SendPropertyChanging("Lnk_Belrobex_ExtLanTerminations");
					this._Lnk_Belrobex_ExtLanTerminations = value;
					this.SendPropertyChanged("Lnk_Belrobex_ExtLanTerminations");
				}
			}
		}

		[global::Devart.Data.Linq.Mapping.AssociationAttribute(Name="Belrobex_Extlantermination_Belrobex_Extlantermination_Integer_Property", Storage="_Belrobex_Extlantermination", ThisKey="Lnk_Belrobex_ExtLanTerminations", OtherKey="ExtLanTerm_Id", IsForeignKey=true)]
		public Belrobex_Extlantermination Belrobex_Extlantermination
		{
			get
			{
				return this._Belrobex_Extlantermination.Entity;
			}
			set
			{
				// Captures the current parent before anything changes, since both the comparison
				// and the detach step need it.
				Belrobex_Extlantermination previousValue = this._Belrobex_Extlantermination.Entity;
				if (((previousValue != value) 
							|| (this._Belrobex_Extlantermination.HasLoadedOrAssignedValue == false)))
				{
					// The changing event fires before either collection or the key is touched, so
					// listeners see the old state.
					this.SendPropertyChanging("Belrobex_Extlantermination");
					if ((previousValue != null))
					{
						this._Belrobex_Extlantermination.Entity = null;
						// Removing this row from the old parent's collection means that parent's
						// list no longer holds it after the move.
						previousValue.Belrobex_Extlantermination_Integer_Properties.Remove(this);
					}
					this._Belrobex_Extlantermination.Entity = value;
					if ((value != null))
					{
						// Copies the new parent's ExtLanTerm_Id straight into the field, skipping
						// the key setter and its exception. For example, a parent with id 5 yields
						// key 5, and no key events are raised.
						this._Lnk_Belrobex_ExtLanTerminations = value.ExtLanTerm_Id;
						// Adding this row to the new parent's collection completes the two-way
						// link, so the row is reachable from either side.
						value.Belrobex_Extlantermination_Integer_Properties.Add(this);
					}
					else
					{
						// Setting the parent to null leaves the key at default(int), that is 0.
						this._Lnk_Belrobex_ExtLanTerminations = default(int);
					}
					this.SendPropertyChanged("Belrobex_Extlantermination");
				}
			}
		}
		public event PropertyChangingEventHandler PropertyChanging;
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual void SendPropertyChanging()
		{
			PropertyChangingEventHandler h = PropertyChanging;
			if ((h != null))
			{
				h(this, emptyChangingEventArgs);
			}
		}

        protected virtual void SendPropertyChanging(string propertyName)
        {
            if ((this.PropertyChanging != null))
            {
                this.PropertyChanging(this, new PropertyChangingEventArgs(propertyName));
            }
        }

        protected virtual void SendPropertyChanged(String propertyName)
        {
            if ((this.PropertyChanged != null))
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        private static PropertyChangingEventArgs emptyChangingEventArgs = new PropertyChangingEventArgs(String.Empty);
	}
}
#pragma warning restore 1591
