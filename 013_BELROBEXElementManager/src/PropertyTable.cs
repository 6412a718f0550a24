using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
	/// <summary>
	/// Base class for property table
	///
	/// </summary>
	public abstract class PropertyTable
	{
		/// <summary>
		/// All classes derived from PropertyTable should implement this method. Overwriting this method
		/// dynamically creates a new row in the model containing the table with all properties.
		/// </summary>
		/// <param name="rowIndex">index specifying the appropriate row (see readthrough helper)</param>
		/// <returns>a properly configured property table row which</returns>
		public abstract PropertyTableRow CreateRowInModel(string rowIndex);

		/// <summary>
		/// The row-index of the row in which a property is not available. (see MIB of the PAT)
		/// </summary>
		public static readonly String ROWINDEX = "RowIndex";

		/// <summary>
		/// All classes derived from PropertyTable should implement this method.
		/// </summary>
		/// <returns></returns>
		public abstract string GetOid();

		/// <summary>
		/// Gets a value indicating whether this instance is disposed.
		/// </summary>
		/// <value>
		/// 	<c>true</c> if this instance is disposed; otherwise, <c>false</c>.
		/// </value>
		public bool IsDisposed { get; private set; }

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
		protected virtual void Dispose(bool disposing)
		{
			// Repeated calls do nothing after the first, so rows and their properties are disposed
			// at most once per table.
			if (!IsDisposed)
			{
				// Properties are only gathered on an explicit Dispose; on the finalizer path they
				// may already have been collected, so only the flag is set.
				if (disposing)
				{
					MethodResult result = new MethodResult();
					// A fresh result is used so that a failure while collecting properties skips
					// disposal instead of throwing; when it fails, no property is disposed but the
					// table is still marked disposed.
					List<IProperty> properties = GetProperties(ref result);
					if (result.Success)
					{
						foreach (IProperty property in properties)
						{
							((IDisposable)property).Dispose();
						}
					}
				}
				// Set even when disposing is false or GetProperties failed, so a second Dispose
				// never retries.
				IsDisposed = true;
			}
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
		}

		/// <summary>
		/// The container which holds all properties of this property table.
		/// </summary>
		/// <value>The parent model element.</value>
		public IElement ParentElement => parentElement;

		/// <summary>
		/// This field holds the type name of the PropertyTable. It is needed for serialisation and deserialisation
		/// to and from a database.
		/// </summary>
		/// <value>The table's name.</value>
		public string Name => name;

		/// <summary>
		/// To improve thread-safety the returned Type is Thread-Safe
		/// </summary>
		/// <value>The rows.</value>
		protected ThreadsafeDictionary<string, PropertyTableRow> Rows => rows;

		/// <summary>
		/// Keyed by row index as reported by the agent; each row is added once and carries its own
		/// measured/configured flags.
		/// </summary>
		private ThreadsafeDictionary<string, PropertyTableRow> rows = new ThreadsafeDictionary<string, PropertyTableRow>();

		/// <summary>
		/// Gets the rows.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		public Dictionary<string, PropertyTableRow> GetRows(ref MethodResult result)
		{
			// Returns a snapshot copy, so callers can iterate while other threads add or remove
			// rows; later changes are not reflected in it.
			return new Dictionary<string, PropertyTableRow>(rows);
		}

		/// <summary>
		/// Adds the row specified by the rowIndex.
		/// </summary>
		/// <param name="rowIndex">the index of the (possibly new) row</param>
		/// <param name="select">select whether to determine configured or measured values?</param>
		/// <param name="result">out Parameter, for status information.</param>
		public virtual void AddToRows(string rowIndex, Selection select, ref MethodResult result)
		{
			// Only ArgumentException is caught, which covers a duplicate key if another thread
			// adds the same row between the check and the add; other exceptions reach the caller.
			try
			{
				// "-1" is rejected as a row index and reported as InvalidRowIndex; no row is
				// created for it.
				if (rowIndex != "-1")
				{
					// An existing row is reused, so a row read both as measured and as configured
					// stays a single object with both flags set.
					if (!rows.ContainsKey(rowIndex))
					{
						// The row is fully built, with extra properties and parent set, before it
						// is published in rows, so readers never see a half-built row.
						var propertyTableRow = CreateRowInModel(rowIndex);
						// creates new row and adds it to rows
						var additionalRowProperties = GetAdditionalRowProperties(rowIndex);
						foreach (var additionalRowProperty in additionalRowProperties)
						{
							// Add row properties that are neiter measured nor configured but extend the row automatically
							propertyTableRow.AddProperty(additionalRowProperty);
						}
						propertyTableRow.ParentTable = this;
						rows.Add(rowIndex, propertyTableRow);
					}

					// Any selection other than Measured is treated as Configured.
					if (select == Selection.Measured)
					{
						rows[rowIndex].IsMeasured = true;
					}
					else
					{
						rows[rowIndex].IsConfigured = true;
					}
				}
				else
				{
          // The row dictionary is left unchanged on this path; only the error code tells the
          // caller.
          BELROBEX.Common.Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, $"{nameof(AddToRows)} failed : invalid {nameof(rowIndex)}");

				  result.AddErrorCode(new EMMethodResult(EMErrorCode.invalidRowIndex));
				}				
			}
			catch (ArgumentException argexception)
			{
        BELROBEX.Common.Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, nameof(AddToRows) + " failed : {0}", argexception.ToString());
				result.AddErrorCode(new EMMethodResult(EMErrorCode.addRowFailed));
			}
		}

		/// <summary>
		/// Removes a previously added row from the property table rows.
		///
		/// This method resets the measured or configured flag of the row and
		/// removes the row when it is neither measured nor configured.
		///
		/// </summary>
		/// <param name="rowIndex">the row index which gets deleted</param>
		/// <param name="select">select whether to remove configured or measured values?</param>
		/// <param name="result">out Parameter, for status information.</param>
		public void RemoveFromRows(string rowIndex, Selection select, ref MethodResult result)
		{
			// Declared outside the try so the finally block can dispose the row even when removal
			// threw.
			PropertyTableRow propertyTableRow = null;
			try
			{
				// Removing an unknown row index is a silent no-op and adds no error.
				if (rows.ContainsKey(rowIndex))
				{
					propertyTableRow = rows[rowIndex];

					if (select == Selection.Measured)
					{
						propertyTableRow.IsMeasured = false;
					}
					else
					{
						propertyTableRow.IsConfigured = false;
					}

					// A row stays as long as either flag is set; for example, clearing Measured on
					// a row that is also Configured keeps it.
					if (!propertyTableRow.IsMeasured && !propertyTableRow.IsConfigured)
					{
						// the table row is marked to be deleted, remove it from the collection
						rows.Remove(rowIndex);
					}
				}
			}
			catch (ArgumentException argexception)
			{
        BELROBEX.Common.Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, nameof(RemoveFromRows) + " failed : {0}", argexception.ToString());
        result.AddErrorCode(new EMMethodResult(EMErrorCode.removeRowFailed));
			}
      finally
			{
				// Disposal happens after removal from rows, so other threads never get a disposed
				// row from the table; a row still flagged measured or configured is never disposed
				// here.
				if (propertyTableRow != null && !propertyTableRow.IsMeasured && !propertyTableRow.IsConfigured)
				{
					propertyTableRow.Dispose();
				}
			}
		}

		/// <summary>
		/// Create a object instance of the PropertyTable.
		/// This constructor is encapsulated by the method PropertyTableFactory.CreatePropertyTable(string).
		/// </summary>
    /// <param name="parent">Parent element</param>
		protected PropertyTable(IElement parent)
		{
			this.parentElement = parent;
			// The runtime type name is the table's name, so renaming a derived class changes the
			// name under which it is stored in the database.
			this.name = GetType().Name;
		}

		/// <summary>
		/// Completes a partially given SignalIdentifier with additional attributes.
		/// </summary>
		/// <param name="propertyIdentifier">The Identifier which is to be completed.</param>
		public void CompletePropertyIdentifier(ref BELROBEX.Common.PropertyIdentifier propertyIdentifier)
		{
			// Only the table name is filled in; the other identifier fields are left as given.
			propertyIdentifier.TableName = Name;
		}

		/// <summary>
		/// Gets the specified property.
		/// </summary>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		public IProperty GetProperty(string rowIndex, string propertyName, ref MethodResult result)
		{
			return GetProperty(rowIndex, propertyName, false, ref result);
		}

		/// <summary>
		/// Gets the specified property.
		/// </summary>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="propertyName">Name of the property.</param>
		/// <param name="createRowIfNotExists">if set to <c>true</c> [create row if not exists].</param>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		public IProperty GetProperty(string rowIndex, string propertyName, bool createRowIfNotExists, ref MethodResult result)
		{
			// Works on a snapshot; a row added concurrently after this call is not seen until the
			// row is created below.
			var ownRows = GetRows(ref result);

			if (result.Success)
			{
				if (ownRows.ContainsKey(rowIndex))
				{
					return ownRows[rowIndex].GetProperty(propertyName, ref result);
				}

				// Without createRowIfNotExists an unknown row is an error and null is returned.
				if (!createRowIfNotExists)
				{
					result.AddErrorCode(new EMMethodResult(EMErrorCode.rowNotFound));
				}
				else
				{
					// A separate result keeps AddToRows errors out of the caller's result; on
					// failure only RetrieveRowPropertyFailed is reported.
					var localResult = new MethodResult();
					// A row created on demand is always flagged as measured, never as configured.
					AddToRows(rowIndex, Selection.Measured, ref localResult);
					if (localResult.Success)
					{
						// The snapshot is taken again because the earlier copy does not contain
						// the row just added.
						ownRows = GetRows(ref result);
						return ownRows[rowIndex].GetProperty(propertyName, ref result);
					}
					result.AddErrorCode(new EMMethodResult(EMErrorCode.rowNotFound));
				}
			}
			return null;
		}

		/// <summary>
		/// Gets the property data, used for simple readthrough.
		/// </summary>
		/// <param name="dataTable">The data table.</param>
		/// <param name="select">Setting or Measured Value?</param>
		/// <param name="result">The result.</param>
		public virtual void GetPropertyData(ref DataTable dataTable, Selection select, ref MethodResult result)
		{
			// Only measured data refreshes the row set from the device first; configured data uses
			// the rows already held.
			if (select == Selection.Measured)
			{
				ReadAllRows(ref result);
			}

			// If the SNMP read failed, nothing is added to dataTable.
			if (result.Success)
			{
				var propertyTableRows = GetRows(ref result);

				if (result.Success)
				{
					var rowIndices = new List<string>();

					foreach (var itRowIndex in propertyTableRows.Keys)
					{
						if (select == Selection.Configured && propertyTableRows[itRowIndex].IsConfigured)
						{
							rowIndices.Add(itRowIndex);
						}

						if (select == Selection.Measured && propertyTableRows[itRowIndex].IsMeasured)
						{
							rowIndices.Add(itRowIndex);
						}
					}

					// Rows are added in the order of the snapshot's keys, with no sorting.
					foreach (var rowIndex in rowIndices)
					{
						// all properties of the new row are set to null in the data table (if they are not returned by the agent)
						var dataRow = dataTable.NewRow();

						// Every column except ROWINDEX must match a property name of the row; an
						// unknown column fails the whole call.
						foreach (var column in dataTable.Columns)
						{
							if (((DataColumn)column).ColumnName == ROWINDEX)
							{
								dataRow[((DataColumn)column).ColumnName] = rowIndex;
							}
							else
							{
								var localResult = new MethodResult();
								// Lookup errors go into result, while value errors go into
								// localResult and are only copied into result when the lookup
								// fails.
								var pClass = GetProperty(rowIndex, ((DataColumn)column).ColumnName, ref result);
								if (result.Success)
								{
									dataRow[((DataColumn)column).ColumnName] =
										pClass.GetPropertyData(select, ref localResult);
								}
								else
								{
									result.AddErrorCode(localResult.ErrorCodes);
									// On failure the table is cleared, so callers get either all
									// rows or none; rows added by earlier iterations are dropped.
									dataTable.Clear();
									return;
								}
							}
						}

						dataTable.Rows.Add(dataRow);
					}
				}
			}
		}

		/// <summary>
		/// Gets the measured property data of extended read-through table accessible via MIB using SNMP.
		/// </summary>
		/// <param name="result">if something went wrong , this parameter contains error informations</param>
		/// <returns>The property data of the property table</returns>
		public DataTable GetMeasuredPropertyDataTableOfMibTable(ref MethodResult result)
		{
      // Unlike ReadAllRows, this reads the whole table from the device into a DataTable and does
      // not change the rows held in memory.
      BELROBEX.Common.Logging.Write(KnownTracer.ElementManager,
        TracingLevel.Debug,
        "GetMeasuredPropertyDataTableOfMibTable from table {0} on node {1}",
        GetType().Name,
        ParentElement.GetElementAddress());

			var outputTable = new DataTable(Name);
			// ROWINDEX is the primary key, so each agent row index can appear only once in the
			// output.
			var primaryKey = outputTable.Columns.Add(ROWINDEX, typeof (string));
			outputTable.PrimaryKey = new[] { primaryKey };

			var valueToSNMPType = new Dictionary<string, int>();
			var oidToValueString = new Dictionary<string, string>();
			// A throwaway row built with an empty index serves only as a template for columns,
			// SNMP types and OIDs; it is never added to rows.
			var propertiesOfMibTable = CreateRowInModel(string.Empty).Properties;
			var propertyList = new List<IProperty>(propertiesOfMibTable);

			foreach (var property in propertyList)
			{
				outputTable.Columns.Add(property.Name, property.ValueType);

				// Property names and OIDs must be unique within a row, or Dictionary.Add throws
				// ArgumentException here.
				valueToSNMPType.Add(property.Name, (int) property.PropertyImplementationSNMP.GetSNMPType());
				oidToValueString.Add(property.PropertyImplementationSNMP.GetOid(), property.Name);
			}

			// Line state is checked before connection state, so a down line is reported as
			// link-down even if the connection is also down.
			if (ParentElement.GetSNMPElement().GetLineState() != LineState.Values.Online)
			{
				result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, ParentElement.GetElementAddress().ToString()));
			}
			else if (ParentElement.GetSNMPElement().GetConnectionState() != ConnectionState.Values.Reachable)
			{
				result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsNotReachable, ParentElement.GetElementAddress().ToString()));
			}

			// When the device can't be reached the table is still returned, with columns but no
			// rows, and the reason is in result.
			if (result.Success)
			{
				// All SNMP access to one element is serialized on its SNMP manager object,
				// matching the lock used in ReadAllRows.
				lock (ParentElement.GetSNMPElement().GetSnmpManager())
				{
					var oid = GetOid();
					// remove trailing dot as it is added during read
					if (oid.EndsWith("."))
					{
						oid = oid.Substring(0, oid.Length - 1);
					}

					ParentElement.GetSNMPElement().GetSnmpManager().ReadCompleteTable(ParentElement.GetSNMPElement().GetIpAddress(),oid,outputTable,oidToValueString, valueToSNMPType,ref result);
				}
			}

			return outputTable;
		}

		/// <summary>
		/// Gets a list of properties in the Table.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <returns></returns>
		public List<IProperty> GetProperties(ref MethodResult result)
		{
			var ret = new List<IProperty>();

			var ownRows = GetRows(ref result);

			// A failed snapshot gives an empty list, not null.
			if (result.Success)
			{
				foreach (var rowKey in ownRows.Keys)
				{
					ret.AddRange(ownRows[rowKey].Properties);
				}
			}
			return ret;
		}

		/// <summary>
		/// Changes the subscription of all properties of the table with regard to a certain notification profile.
		/// </summary>
		/// <param name="profile">The notification profile.</param>
		/// <param name="type">Activation or deactivation of subscription.</param>
		/// <param name="result">The result.</param>
		public void ChangeSubscription(NotificationProfile profile, SubscriptionType type, ref MethodResult result)
		{
			var properties = GetProperties(ref result);
			if (result.Success)
			{
				foreach (var prop in properties)
				{
					((IPropertyEM) prop).ChangeSubscription(profile, type);
				}
			}
		}

		/// <summary>
		/// Creates the row in SNMP-Element.
		/// </summary>
		public virtual void CreateRowInSNMP(string rowIndex, ref MethodResult result)
		{
		    // do nothing per default
		}

		/// <summary>
		/// All classes derived from PropertyTable may implement this method.
		/// </summary>
		public virtual void DeleteRowInSNMP(string rowIndex, ref MethodResult result)
		{
			// do nothing by default;
		}

		/// <summary>
		/// Gets the number of properties from this representation class in this row.
		/// </summary>
		/// <param name="predicate">Number of properties that should be determined.</param>
		/// <returns></returns>
		public int GetNumberOfProperties(Func<IProperty, bool> predicate)
		{
			// Errors from GetProperties are discarded; a failure simply counts as zero matching
			// properties.
			var result = MethodResult.OK;
			return GetProperties(ref result).Count(predicate);
		}

		#region IPropertyTableClassEM Member

		/// <summary>
		/// Updates the measured value.
		/// </summary>
		/// <param name="pollingMode">The polling mode that is used for updating.</param>
		/// <param name="initiator">The element that called the UpdateMeasuredValue method. </param>
		/// <param name="result">The result.</param>
		/// <remarks>This Method checks if this Row is in Alarm. After the update of each Property,
		/// the parent Tables methode CheckForAlarms is called. After this Method returns, each PropertyTableRow 
		/// should know about it's state. By calling PropertyTableRow.isAlarm, it can be seen, if the row is in 
		/// alarm. Please dont forget to override the PropertyTable's CheckForAlarms method for implementing 
		/// your alarming mechanism.</remarks>
		public virtual void UpdateMeasuredValue(PollingMode pollingMode, IElement initiator, ref MethodResult result)
		{
			var properties = GetProperties(ref result);
			if (result.Success)
			{
				// Every property must implement IPropertyEM, or the foreach cast throws
				// InvalidCastException.
				foreach (IPropertyEM property in properties)
				{
					if (property.CanBeLoadedByInitiator(initiator))
					{
						property.UpdateMeasuredValue(pollingMode, ref result);
						// The first failing property stops the update; later properties keep their
						// old values and CheckForAlarms is skipped.
						if (!result.Success)
						{
							return;
						}
					}
				}
			}

			if (result.Success)
			{
				CheckForAlarms(ref result);
			}
		}

		/// <summary>
		/// Creates the row in the SNMP element.
		/// </summary>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="result">The result.</param>
		public virtual void InternalCreateRowInSNMP(string rowIndex, ref MethodResult result)
		{
			CreateRowInSNMP(rowIndex, ref result);
		}

		/// <summary>
		/// Deletes the row in the SNMP element.
		/// </summary>
		/// <param name="rowIndex">Index of the row.</param>
		/// <param name="result">The result.</param>
		public virtual void InternalDeleteRowInSNMP(string rowIndex, ref MethodResult result)
		{
			DeleteRowInSNMP(rowIndex, ref result);
		}

		/// <summary>
		/// Loads this instance.
		/// </summary>
		/// <param name="phase">The phase.</param>
		/// <param name="forceLoadAllProperties">if set to <c>true</c> [force load all properties].</param>
		/// <param name="result">The result.</param>
		/// <param name="initiator"></param>
		public virtual void Load(LoadPhase phase, bool forceLoadAllProperties, ref MethodResult result, IElement initiator)
		{
            // Initiator must not be null, because its address is read before anything else.
            var node = initiator.GetElementAddress();

			var localResult = new MethodResult();
			var properties = GetProperties(ref localResult);
			if (localResult.Success)
			{
				foreach (IPropertyEM prop in properties)
				{
					if (prop.CanBeLoadedByInitiator(initiator))
					{
						// Load errors collect in result but do not stop the loop, so later
						// properties are still loaded.
						prop.Load(phase, forceLoadAllProperties, ref result);
					}

					// The scenario step event is raised only outside the Commit and Check phases,
					// and only when something will actually be written.
					if ((phase != LoadPhase.Commit)
						&& (phase != LoadPhase.Check)
						&& (ParentElement != null)
						&& (forceLoadAllProperties || prop.IsCommandProperty() || prop.HasMismatchingValues(ref result)))
					{

						// Only settings of int, string or bool type count as scenario steps; other
						// setting types raise no event.
						if (prop is Setting<int> || prop is Setting<string> || prop is Setting<bool>)
						{
							BELROBEX.Common.DomainEvents.Raise(new ScenarioStepProcessed { Node = node });
						}
					}
				}
			}
		}

		/// <summary>
		/// Stores the value of all properties to their propertyImplementations
		/// </summary>
		/// <param name="result">The result.</param>
		public void Save(ref MethodResult result)
		{
			var localResult = new MethodResult();
			var properties = GetProperties(ref localResult);
			if (localResult.Success)
			{
				// Every property is saved even after one fails; all errors collect in result.
				foreach (var prop in properties)
				{
					((IPropertyEM) prop).Save(ref result);
				}
			}
		}

		/// <summary>
		/// Checks for alarms. Derived classes can override this method.
		/// This method is called by the UpdateMeasuredValueMethod of
		/// this property table class. The use of the MethodeResult is optional.
		/// The alarm state of each row can be determined by calling the
		/// PropertyTableRow.IsAlarmCleared or PropertyTableRow.HasNewAlarm.
		///
		/// If the result is false, a general failure occurs in the call chain.
		/// </summary>
		/// <param name="result">The result.</param>
		public virtual void CheckForAlarms(ref MethodResult result)
		{
			// Overwrite in derived classes.
		}

		/// <summary>
		/// Reads all rows of the table.
		/// </summary>
		/// <param name="result">The result.</param>
		/// <param name="isDDMibTable">flag to indicate wether the activemib dictated passing in a ctable or ddmib like containing oid path while updating measured value</param>
		public void ReadAllRows(ref MethodResult result, bool isDDMibTable = false)
		{
			var rowList = new List<string>();
			// No read is attempted unless the line is operational; otherwise the row set is left
			// unchanged.
			if (ParentElement.GetSNMPElement().GetLineState() == LineState.Values.Online)
			{
				// Serializes SNMP table reads on the shared manager with other tables of the same
				// element.
				lock(ParentElement.GetSNMPElement().GetSnmpManager())
				{
					rowList = ParentElement.GetSNMPElement().GetSnmpManager().ReadTable(ParentElement.GetSNMPElement().GetIpAddress(),GetOid(),ref result, isDDMibTable);
				}
			}
			else
			{
				result.AddErrorCode(new EMMethodResult(EMErrorCode.networkElementIsOffline, ParentElement.GetElementAddress().ToString()));
			}

			if (result.Success)
			{
				// Candidates are gathered first and removed afterwards, so the snapshot is not
				// iterated while rows change.
				var rowsToRemove = new List<string>();
				var ownRows = GetRows(ref result);
				if (result.Success)
				{
					foreach (var rowIndex in ownRows.Keys)
					{
						if (!rowList.Contains(rowIndex))
						{
							rowsToRemove.Add(rowIndex);
						}
					}
				}

				foreach (var rowIndex in rowsToRemove)
				{
					// Only the Measured flag is cleared, so a row that is also configured stays
					// but is no longer flagged measured.
					RemoveFromRows(rowIndex, Selection.Measured, ref result);
				}

				// Every row the agent reports is added or flagged measured, including ones already
				// present.
				foreach (var row in rowList)
				{
					AddToRows(row, Selection.Measured, ref result);
				}
			}
		}

		/// <summary>
		/// Returns properties that do not correspond to an
		/// SNMP variable bindings (neither measured nor configured).
		/// </summary>
		/// <param name="rowIndex"></param>
		/// <returns>Enumerable collection of all additional row properties.</returns>
		public virtual IEnumerable<IProperty> GetAdditionalRowProperties(string rowIndex)
		{
		    // A new empty list on each call, so nothing extra is added to rows by default.
		    return new List<IProperty>();
		}

	    #endregion

        /// <summary>
        /// public method to call the private deserialisation method.
        /// (needed because of encapsulation)
        /// </summary>
        /// <param name="database">Gets and sets attributes from a configDatabase.</param>
        /// <param name="propertiesFromDb">Properties that were read-out from db</param>
        public void Deserialize(IConfigDbAccess database, List<string> propertiesFromDb, ref MethodResult result)
		{
			var error = false;
			var tableProperties = GetProperties(ref result);

            if (result.Success)
            {
                foreach (IPropertyEM tableProperty in tableProperties)
                {
                    // The lookup key is "Name.RowIndex"; for example, property "Speed" in row "3"
                    // is found as "Speed.3".
                    var deserializeRequired = propertiesFromDb.Contains(((IProperty)tableProperty).Name + "." + ((IProperty)tableProperty).GetPropertyIdentifier().RowIndex);
                    // Deserialize runs for every property; the flag only tells it whether the
                    // database holds a stored value.
                    tableProperty.Deserialize(database, deserializeRequired, ref result);

                    // notify dependents that this setting's value has changed
                    tableProperty.NotifyConfigurationOnlyDependentProperties(Selection.Configured);

                    // result carries over between properties, so once one fails every later
                    // iteration also sets error, though all are still deserialized.
                    if (!result.Success)
                    {
                        error = true;
                    }
                }
            }
            else
            {
                error = true;
            }

            if (error)
			{
				result.AddErrorCode(new EMMethodResult(EMErrorCode.deserializeFailed));
			}
		}

        /// <summary>
        /// public method to call the private unserialisation method.
        /// (needed because of encapsulation)
        /// </summary>
        /// <param name="rowIndex">Row index</param>
        /// <param name="database">Gets and sets attributes from a configDatabase.</param>
        /// <param name="transactionId"></param>
        public void Unserialize(string rowIndex, IConfigDbAccess database, int transactionId, ref MethodResult result)
		{
			var rowsDict = GetRows(ref result);
			// An unknown row index is silently skipped, with no error added.
			if (result.Success && rowsDict.ContainsKey(rowIndex))
			{
				rowsDict[rowIndex].Unserialize(database, transactionId, ref result);
			}
		}

		private readonly string name;
		private readonly IElement parentElement;
	}

	/// <summary>
	///
	/// </summary>
	public static class PropertyTableExtensions
	{
		/// <summary>
		/// Adds the rows identified by rowIndices.
		/// </summary>
		/// <param name="table">The table to add rows to.</param>
		/// <param name="selection">What kind of property</param>
		/// <param name="result">out Parameter, for status information.</param>
		/// <param name="rowIndices">The indices of the rows to be added.</param>
		public static PropertyTable WithRows(this PropertyTable table, Selection selection, ref MethodResult result, params string[] rowIndices)
		{
			// All rows are tried even after one fails; errors build up in result and the same
			// table is returned for chaining.
			foreach (var rowIndex in rowIndices)
        {
          table.AddToRows(rowIndex, selection, ref result);
        }

			return table;
		}
	}

	/// <summary>
	///
	/// </summary>
	public class PropertyTableRow : PropertyContainer
	{
		private bool isMeasured;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is measured.
		/// </summary>
		/// <value><c>true</c> if this instance is measured; otherwise, <c>false</c>.</value>
		public bool IsMeasured
		{
			get { return isMeasured; }
			set { isMeasured = value; }
		}

		private bool isConfigured;

		/// <summary>
		/// Gets or sets a value indicating whether this instance is configured.
		/// </summary>
		/// <value><c>true</c> if this instance is configured; otherwise, <c>false</c>.</value>
		public bool IsConfigured
		{
			get { return isConfigured; }
			set { isConfigured = value; }
		}

		private PropertyTable parentElement;

		/// <summary>
		/// Gets or sets the parent element.
		/// </summary>
		/// <value>The parent element.</value>
		public PropertyTable ParentTable
		{
			get { return parentElement; }
			set { parentElement = value; }
		}


		private readonly TableRowMismatchAlarmState tableRowMismatchAlarmState;

		/// <summary>
		///
		/// </summary>
		public TableRowMismatchAlarmState AlarmState => tableRowMismatchAlarmState;

		private AlarmData alarmData;

		/// <summary>
		///
		/// </summary>
		public AlarmData AlarmData
		{
			get { return alarmData; }
			set { alarmData = value; }
		}

		/// <summary>
		/// Dont make this constructor private because of SerializingState of DynamicProperties
		/// </summary>
    public PropertyTableRow()
    {
      // Each row owns its mismatch alarm state for its whole life; it is cleared on dispose.
      tableRowMismatchAlarmState = new TableRowMismatchAlarmState(this);
    }

    /// <summary>
    /// Releases unmanaged and - optionally - managed resources
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (!IsDisposed)
      {
        if (disposing)
        {
          // The alarm is cleared before the base container disposes its properties.
          tableRowMismatchAlarmState.Clear();
        }

        base.Dispose(disposing);
        IsDisposed = true;
      }
    }

		/// <summary>
		/// Unserializes the specified database.
		/// </summary>
		/// <param name="database">The database.</param>
		/// <param name="transactionId">The transaction id.</param>
		/// <param name="result">The result.</param>
		public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
		{
			// Every property of the row must implement IPropertyEM, or the cast throws
			// InvalidCastException.
			foreach (var property in Properties)
			{
				((IPropertyEM) property).Unserialize(database, transactionId, ref result);
			}
		}

		/// <summary>
		/// Gets the alarm state of a complete row.
		/// </summary>
		/// <returns></returns>
		public virtual AlarmState GetAlarmState()
		{
			return tableRowMismatchAlarmState.State;
		}

		/// <summary>
		/// Sets the property value. If the property belongs to this row it is updated.
		/// (E.g. to set the port mode property of a digital port row to Fx: port.SetPropertyValue&lt;DigitalPortMode, DigitalPortMode&gt;(DigitalPortMode.Fx);)
		/// </summary>
		/// <typeparam name="TProp">Type of the property.</typeparam>
		/// <typeparam name="T">Type of the property value.</typeparam>
		/// <param name="value">The value.</param>
		public void SetPropertyValue<TProp, T>(T value)
		{
			var result = new MethodResult();
			// The property is looked up by the simple type name of TProp, so the property class
			// name must equal its property name.
			var propertyData = new GenericPropertyData<T>
			{
				PropertyName = typeof (TProp).Name,
				Value = value
			};
			var property = GetProperty(propertyData.PropertyName);
			if (property != null)
			{
				// Writes the measured value, not the configured one; a missing property is skipped
				// silently and errors from the write are dropped.
				property.SetPropertyData(propertyData, SetTo.OnlyToMeasuredValue, ref result);
			}
		}
	}

	/// <summary>
	/// Abstract class for readings.
	/// </summary>
	/// <typeparam name="T">The type of the managed reading.</typeparam>
	public abstract class Reading<T>: DatabaseNetworkProperty<T>, IReading
	{

		#region Properties, Fields and Initializations

		/// <summary>
		/// Gets gets the InvalidAlarmState which corresponds to this property.
		/// </summary>
		/// <value>The InvalidAlarmState.</value>
		public InvalidAlarmState InvalidAlarmState => invalidAlarmState;

		private readonly InvalidAlarmState invalidAlarmState;


		/// <summary>
		/// This is the constructor of Reading. It creates a reading with the given element as parent and
		/// index.
		/// </summary>
		/// <param name="parent">Parent element.</param>
		protected Reading(IElement parent) : base(parent, GetPropertyType())
		{
			invalidAlarmState = new InvalidAlarmState(this);
		}

		/// <summary>
		/// Create representation instance of a PropertyTable child class.
		/// </summary>
		/// <param name="parent">The element.</param>
		/// <param name="rowIndex">Index of the table row.</param>
		protected Reading(IElement parent, string rowIndex) : base(parent, rowIndex, GetPropertyType())
		{
			invalidAlarmState = new InvalidAlarmState(this);
		}

		/// <summary>
		/// This is the constructor of Reading. It creates a reading with the given table as parent and
		/// index.
		/// </summary>
		/// <param name="table">The table that contains this property.</param>
		/// <param name="rowIndex">The index for the properties residing in this table.</param>
		protected Reading(PropertyTable table, string rowIndex) : base(table, rowIndex, GetPropertyType())
		{
			invalidAlarmState = new InvalidAlarmState(this);
		}

		/// <summary>
		/// This is the constructor of Reading. It creates a reading with the given element as parent,
		/// using the specified PropertyImplementationSNMP for an object property. The uniform type is
		/// passed to determine a specific property used for AddressBook.
		/// </summary>
		/// <param name="parent">Parent element.</param>
		/// <param name="propertyImplementationCommon"></param>
		/// <param name="propertyImplementationSnmp"></param>
		protected Reading(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp) : base(parent, propertyImplementationCommon, propertyImplementationSnmp)
		{
			invalidAlarmState = new InvalidAlarmState(this);
		}

		/// <summary>
		/// Create representation instance of a PropertyTable child class.
		/// </summary>
		/// <param name="parent">The element.</param>
		/// <param name="rowIndex">Index of the table row.</param>
		/// <param name="propertyImplementationCommon"></param>
		/// <param name="propertyImplementationSnmp"></param>
		protected Reading(IElement parent, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp) : base(parent, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
		{
			invalidAlarmState = new InvalidAlarmState(this);
		}

		/// <summary>
		/// This is the constructor of Reading. It creates a reading with the given element as parent,
		/// using the specified PropertyImplementationSNMP for an object property. The row index is given by
		/// table's name and index property's name.
		/// </summary>
		/// <param name="table">The table containing this property.</param>
		/// <param name="rowIndex">The index for the properties residing in this table.</param>
		/// <param name="propertyImplementationCommon"></param>
		/// <param name="propertyImplementationSnmp"></param>
		protected Reading(PropertyTable table, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp) : base(table, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
		{
			invalidAlarmState = new InvalidAlarmState(this);
		}

    #endregion
		/// <summary>
    /// Implementation of the virtual Dispose(...)-method to free any unmanaged resources used through
    /// this class.
    /// </summary>
    /// <param name="disposing"><c>True</c> if both managed and unmanaged resources shall be
    /// released and <c>False</c> if only unmanaged resources shall be released.</param>
    protected override void Dispose(bool disposing)
    {
      if (!IsDisposed)
      {
        if (disposing)
        {
          // free property specific alarmstate
          invalidAlarmState.Clear();
        }

        base.Dispose(disposing);
        IsDisposed = true;
      }
    }

		/// <summary>
		/// Checks for alarms of Property.
		/// </summary>
		/// <param name="result">if something failed, the result containes error informations</param>
		public override void CheckForAlarms(ref MethodResult result)
		{
			// If the measured value can't be read, the alarm is cleared, not raised, so unreadable
			// values never alarm.
			var value = MeasuredValue.Get(ref result);

			if (result.Success)
			{
				var genericPropertyData = new GenericPropertyData<T> {Value = value};

				GenericValidateValue(genericPropertyData, ref result);
				if (result.Success)
				{
					var newValue = ConfiguredValue.Get(ref result);
					// A failure reading the configured value also ends up clearing the alarm; only
					// a readable configured value that differs raises it.
					if (result.Success && (!newValue.Equals(value)))
					{
						RaiseAlarm();
					}
					else
					{
						ClearAlarm();
					}
				}
				else
				{
					// A measured value that fails validation always raises the alarm, whatever the
					// configured value is.
					RaiseAlarm();
				}
			}
			else
			{
				ClearAlarm();
			}
		}

		/// <summary>
		/// Gets the alarm state of the named property.
		/// </summary>
		/// <returns>
		/// 	<c>AlarmState</c> of the named property.
		/// </returns>
		public override AlarmState GetAlarmState()
		{
			return invalidAlarmState.State;
		}

		/// <summary>
		/// Gets the AlarmData.
		/// </summary>
		/// <returns>
		/// 	<c>AlarmData</c> that correspond to this property.
		/// </returns>
		public override AlarmData GetAlarmData()
		{
			var genericInvalidAlarm = AlarmCodes.GenericInvalidAlarm;

			// Every reading reports the same generic invalid code with Warning severity; its
			// fields come from AlarmTexts for that code.
			return new AlarmData(
				new BELROBEX.Alarms.AlarmCode(1, (int) genericInvalidAlarm),
				AlarmSeverity.Warning,
				AlarmTexts.GetMessage(genericInvalidAlarm),
				AlarmTexts.GetText(genericInvalidAlarm),
				AlarmTexts.GetHelp(genericInvalidAlarm));
		}

    /// <summary>
    /// Calls all SNMP operations to update this property's measured value.
    /// </summary>
    /// <param name="pollingMode">The polling mode that is used for updating.</param>
    /// <param name="result">The MethodResult</param>
    public override void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
    {
      // Properties excluded from polling, or polls that only read writable values, invalidate the
      // measured value instead of reading it.
      if (!IsExcludedFromNetworkPolling && pollingMode != PollingMode.WritableOnly && pollingMode != PollingMode.WritableOnlyQuick)
      {
        (MeasuredValue as MeasuredValue<T>).Update(pollingMode, ref result);
      }
      else
      {
        (MeasuredValue as MeasuredValue<T>).Update(PollingMode.Invalidate, ref result);
      }
    }

		/// <summary>
		/// Raises the alarm.
		/// </summary>
		protected virtual void RaiseAlarm()
		{
			invalidAlarmState.Raise();
		}

		/// <summary>
		/// Clears the alarm.
		/// </summary>
		protected virtual void ClearAlarm()
		{
			invalidAlarmState.Clear();
		}

		/// <summary>
		/// Returns the property type of a Reading
		/// </summary>
		/// <returns></returns>
		public static PropertyType GetPropertyType()
		{
			return PropertyType.Reading;
		}
	}

	/// <summary>
	/// Abstract class for using ReadThroughs in property tables.
	/// </summary>
	/// <typeparam name="T"></typeparam>
	/// <remarks>
	///  It should only be used for readings which do not change their value in sie.e.g. PortFxLocalMACAddress.
	///  The normal Readings are checking for alarms every measurement cycle, where ReadThroughs are only done
	///  when the UserInterface requests data. (This is a performance aspect.)
	/// </remarks>
	public abstract class ReadThrough<T>: NetworkProperty<T>
	{

		/// <summary>
		/// This is the constructor of ReadThrough. It creates a trough with the given element as parent and
		/// index.
		/// </summary>
		/// <param name="parent">Parent element.</param>
		protected ReadThrough(IElement parent) : base(parent, GetPropertyType())
		{
		}

		/// <summary>
		/// Create representation instance of a PropertyTable child class.
		/// </summary>
		/// <param name="parent">The element.</param>
		/// <param name="rowIndex">Index of the table row.</param>
		protected ReadThrough(IElement parent, string rowIndex) : base(parent, rowIndex, GetPropertyType())
		{
		}

		/// <summary>
		/// This is the constructor of ReadThrough. It creates a trough with the given table as parent and
		/// index.
		/// </summary>
		/// <param name="table">The table that contains this property.</param>
		/// <param name="rowIndex">The index for the properties residing in this table.</param>
		protected ReadThrough(PropertyTable table, string rowIndex) : base(table, rowIndex, GetPropertyType())
		{
		}

		/// <summary>
		/// This is the constructor of ReadThrough. It creates a trough with the given element as parent,
		/// using the specified PropertyImplementationSNMP for an object property. The uniform type is
		/// passed to determine a specific property used for AddressBook.
		/// </summary>
		/// <param name="parent">Parent element.</param>
		/// <param name="propertyImplementationCommon"></param>
		/// <param name="propertyImplementationSnmp"></param>
		protected ReadThrough(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp) : base(parent, propertyImplementationCommon, propertyImplementationSnmp)
		{
		}

		/// <summary>
		/// This is the constructor of ReadThrough. It creates a trough with the given element as parent,
		/// using the specified PropertyImplementationSNMP for an object property. The row index is given by
		/// table's name and index property's name.
		/// </summary>
		/// <param name="table">The table containing this property.</param>
		/// <param name="rowIndex">The index for the properties residing in this table.</param>
		/// <param name="propertyImplementationCommon"></param>
		/// <param name="propertyImplementationSnmp"></param>
		protected ReadThrough(PropertyTable table, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp) : base(table, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
		{
		}

    /// <summary>
    /// Calls all SNMP operations to update this property's measured value.
    /// </summary>
    /// <param name="pollingMode">The polling mode that is used for updating.</param>
    /// <param name="result">The MethodResult</param>
    public override void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
    {
      // do nothing
    }

    /// <summary>
    /// Returns the type of a DefaultReadThrough
    /// </summary>
    /// <returns></returns>
    public static PropertyType GetPropertyType()
    {
      // ReadThroughs are typed as Throughput, not Reading, so they take no part in reading-only
      // handling such as cyclic alarm checks.
      return PropertyType.ReadThrough;
    }
  }
}
