/*
 * Implements the element manager's service calls that read and write property values. Most public
 * methods follow one pattern. They log the call, start a stopwatch and resolve the element or
 * property at an address. Errors go into a MethodResult rather than being thrown, any exception
 * becomes an unknownException error, and the result is logged with elapsed milliseconds.
 * Single-value reads and writes first try the ordinary property lookup and then fall back to an
 * expert property described by ExpertWritePropertyHelper. Bulk writes validate property groups
 * once, write through InternalSetPropertyValue and delay group notifications until every value is
 * written.
 */
using BELROBEX.Common;
using BELROBEX.Common.Property;
using BELROBEX.Common.Util;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.ElementManager
{
  public partial class ElementManager
    : WCFElementManagerServer
  {
    /// <summary>
    /// Reads several properties as strings for one selection. A property whose lookup fails ends
    /// the loop: result becomes that lookup's result and only the entries read before it are
    /// returned. A property that is found but whose value cannot be read is still returned, paired
    /// with "Invalid Value", and propertyNotLoaded is added at the end. Example: for [A, B, C],
    /// where B's value read fails and C is not found, the list holds A's value and "Invalid Value"
    /// for B, and result holds C's lookup errors plus propertyNotLoaded.
    /// </summary>
    public override List<KeyValuePair<FullPropertyIdentifier, string>> GetPropertyValuesAsString(List<FullPropertyIdentifier> properties, Selection select, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValuesAsString({0},{1})", properties.ToCommaSeparatedString(), select.ToString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();
      var retVal = new List<KeyValuePair<FullPropertyIdentifier, string>>();

      try
      {
        // innerResult remembers any value-read failure across the whole loop, so a single
        // propertyNotLoaded code is added afterwards rather than one per property.
        var innerResult = true;
        var subResult = new MethodResult();
        foreach (var prop in properties)
        {
          // subResult is reused for every property, so it is cleared before the lookup and again
          // before the value read; otherwise an earlier error would make the current step look
          // failed.
          subResult.Clear();
          var p = this.GetProperty(prop.ElementAddress, prop.Property.TableName, prop.Property.RowIndex, prop.Property.PropertyName, true, ref subResult);
          if (subResult.Success)
          {
            subResult.Clear();
            var value = p.GetPropertyValueAsString(select, ref subResult);
            if (!subResult.Success)
              value = "Invalid Value";

            // A failed value read still adds an entry, so the caller can see which property could
            // not be read.
            retVal.Add(new KeyValuePair<FullPropertyIdentifier, string>(prop, value));
            if (!subResult.Success)
              innerResult = false;
          }
          else
          {
            // result now refers to the failing lookup's result, and the propertyNotLoaded check
            // below can still add to it.
            result = subResult;
            break;
          }
        }
        if (!innerResult)
          result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotLoaded));
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValuesAsString finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
      return retVal;
    }

    /// <summary>
    /// Reads the same properties twice, once as configured values and once as measured values, each
    /// with its own result. Both reads always run. The configured result is reported if it failed,
    /// and the measured one otherwise, so a measured failure shows only when the configured read
    /// succeeded. Both out lists start as null and stay null if an exception occurs before they are
    /// assigned.
    /// </summary>
    public override void GetBothPropertyValues(Address address, List<PropertyIdentifier> properties, out List<PropertyData> configuredValues, out List<PropertyData> measuredValues, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetBothPropertyValues({0},{1})",
                                                                            address.ToString(),
                                                                            properties.ToCommaSeparatedString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();
      configuredValues = null;
      measuredValues = null;

      try
      {
        var configuredResult = new MethodResult();
        var measuredResult = new MethodResult();

        configuredValues = InternalGetPropertyValues(address, properties, Selection.Configured, cookie, ref configuredResult);
        measuredValues = InternalGetPropertyValues(address, properties, Selection.Measured, cookie, ref measuredResult);

        if (!configuredResult.Success)
          result = configuredResult;
        else
          result = measuredResult;
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetBothPropertyValues finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Resolves one property on the element at the address and returns its value as a string for
    /// the selection. The empty string is returned when nothing could be read.
    /// </summary>
    public override string GetPropertyValueAsString(Address address, PropertyIdentifier property, Selection select, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValueAsString({0},{1},{2})",
                                                                            address.ToString(),
                                                                            property.ToString(),
                                                                            select.ToString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();
      var retVal = "";

      try
      {
        // try ssc-provided property -> Expert Property -> error
        // elements contain a dictionary to look up ssc property providers
        var subResult = MethodResult.OK;
        // The ordinary lookup runs first. Its errors are kept in subResult rather than result,
        // because they are reported only if the expert fallback fails as well.
        var prop = this.GetProperty(address, property.TableName, property.RowIndex, property.PropertyName, false, ref subResult); // if error keep it for output
        if (prop == null && !subResult.Success)
        {
          // The expert fallback looks the property up by its unindexed name and takes the row
          // index from the name itself rather than from property.RowIndex.
          var expProp = new PropertyIdentifier(property.PropertyName.GetUnindexedName(), property.PropertyName.GetIndexFromName());
          var subResultExp = MethodResult.OK;
          // When the expert property cannot be built, the ordinary lookup's errors go into result,
          // not the expert ones; subResultExp only decides whether that happens.
          prop = CreateExpertProperty(address, expProp, ref subResultExp);
          // if it fails also return error, else keep prop
          if (prop == null || !subResultExp.Success)
            result.AddErrorCodes(subResult);
        }

        // The value is read only when a property exists and no error has been recorded; the read
        // writes straight into result.
        if (prop != null && result.Success)
          retVal = prop.GetPropertyValueAsString(select, ref result);
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyValueAsString finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
      return retVal;
    }

    /// <summary>
    /// Public single-value write. It delegates to InternalSetPropertyValue with validation and
    /// dependent-property notification turned on.
    /// </summary>
    public override void SetPropertyValue(Address address, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result)
    {
      InternalSetPropertyValue(address, data, setTo, cookie, out result, true);
    }

    /// <summary>
    /// Builds an expert property for a card element, or returns null at once when result already
    /// holds an error. The checks add errors without stopping: the name needs a description, the
    /// element must be a Card, and the row index must fit the description. A table property uses
    /// RowIndex "slot.index". With the card in slot 3 and MaxRowIndex 8, "3.5" passes, "4.5" gives
    /// an unexpected-slot error, and "3.9" or "3.0" gives an out-of-range error. A non-table
    /// property uses the whole RowIndex as the slot.
    /// </summary>
    private IPropertyEM CreateExpertProperty(Address address, PropertyIdentifier data, ref MethodResult result)
    {
      if (result.Success)
      {
        // validate property
        var propDescr = this.GetExpertPropertyDescription(data);
        if (propDescr == null)
        {
          result.AddErrorCode(new EMMethodResult(EMErrorCode.expertPropertyNameNotFound, data.PropertyName, address));
        }
        else
        {
          // The as-cast gives null for an element that is not a Card. In that case no error is
          // added and null is returned, so callers check prop for null as well as checking the
          // result.
          var element = this.GetElement(address, ref result) as Card;
          if (result.Success && element != null)
          {
            // validate rowindex
            var slotstring = data.RowIndex;
            // indexOrSlot is reused: it first holds the parsed row index and is then overwritten
            // by the parsed slot number.
            int indexOrSlot;
            if (propDescr.IsTableProperty)
            {
              // Only the first two dot-separated parts are used; the part after the first dot is
              // the row index inside the card's table.
              var indices = data.RowIndex.Split('.');
              slotstring = indices[0];
              var indexstring = indices[1];
              if (int.TryParse(indexstring, out indexOrSlot))
              {
                // Valid row indices run from 1 to MaxRowIndex inclusive; 0 and negative values are
                // rejected.
                if (indexOrSlot > propDescr.MaxRowIndex || indexOrSlot <= 0)
                  result.AddErrorCode(new EMMethodResult(EMErrorCode.expertPropertyRowIndexNotInRange, data.PropertyName, indexOrSlot.ToString(), 0, propDescr.MaxRowIndex));
              }
              else
              {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.expertPropertyRowIndexIsNoInt, data.PropertyName, indexstring));
              }
            }

            // For a table property slotstring is the part before the dot; for any other property
            // it is the whole RowIndex.
            if (int.TryParse(slotstring, out indexOrSlot))
            {
              var slot = element.SlotNumber;
              if (indexOrSlot != slot)
                result.AddErrorCode(new EMMethodResult(EMErrorCode.expertPropertyUnexpectedSlotIndex, data.PropertyName, indexOrSlot.ToString(), slot, element.GetElementAddress()));
            }
            else
            {
              result.AddErrorCode(new EMMethodResult(EMErrorCode.expertPropertyRowIndexIsNoInt, data.PropertyName, slotstring));
            }

            // Every failed check above leaves an error in result, so the instance is created only
            // when all checks passed.
            if (result.Success)
            {
              // The property type named by the description is created by reflection, through a
              // constructor that takes the card and the full RowIndex string. The as-cast yields
              // null if the created object is not an IPropertyEM.
              return Activator.CreateInstance(propDescr.PropertyType, element, data.RowIndex) as IPropertyEM;
            }
          }
        }
      }

      return null;
    }

    /// <summary>
    /// A new ExpertWritePropertyHelper is created on each call. Only the property name is used, so
    /// the row index plays no part in finding the description.
    /// </summary>
    private ExpertPropertyDescription GetExpertPropertyDescription(PropertyIdentifier data)
    {
      var helper = new ExpertWritePropertyHelper();
      return helper.GetPropertyDescriptionForPropertyName(data.PropertyName);
    }

    /// <summary>
    /// Adapts a value to the generic type that an expert property expects, taking the first generic
    /// argument of the data's runtime type as its value type. A matching type is passed through
    /// unchanged. Otherwise only int, uint and string targets are built, from the value's ToString
    /// text, with PropertyName and RowIndex copied over. Example: the string "42" for an int
    /// property becomes an int data with value 42. For "abc", int.Parse throws, which ends in the
    /// caller's catch as unknownException. Any other target type adds
    /// expertPropertyValueCannotBeSetInvalidDataType and returns null.
    /// </summary>
    private static PropertyData GetExpertPropertyData(PropertyData data, ExpertPropertyDescription propDescr, MethodResult result)
    {
      // Indexing GetGenericArguments()[0] requires data's runtime type to be a generic type with
      // at least one type argument.
      var type = data.GetType().GetGenericArguments()[0];
      PropertyData retVal = null;

      if (propDescr.GenericArgumentType == type)
      {
        retVal = data;
      }
      else if (propDescr.GenericArgumentType == typeof(int) && type != typeof(int))
      {
        var d = new GenericPropertyData<int>() { Value = int.Parse(data.GetValue().ToString()) };
        d.PropertyName = data.PropertyName;
        d.RowIndex = data.RowIndex;
        retVal = d;
      }
      else if (propDescr.GenericArgumentType == typeof(uint) && type != typeof(uint))
      {
        var d = new GenericPropertyData<uint>() { Value = uint.Parse(data.GetValue().ToString()) };
        d.PropertyName = data.PropertyName;
        d.RowIndex = data.RowIndex;
        retVal = d;
      }
      else if (propDescr.GenericArgumentType == typeof(string) && type != typeof(string))
      {
        var d = new GenericPropertyData<string>() { Value = data.GetValue().ToString() };
        d.PropertyName = data.PropertyName;
        d.RowIndex = data.RowIndex;
        retVal = d;
      }

      if (retVal != null)
        return retVal;

      result.AddErrorCode(new EMMethodResult(EMErrorCode.expertPropertyValueCannotBeSetInvalidDataType, propDescr.PropertyName, type.Name, propDescr.GenericArgumentType.Name));
      return null;
    }

    // performValidation is there for mass config which does validation already and monitor updates in one go.
    private void InternalSetPropertyValue(Address address, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result, bool performValidation)
    {
      // Shared write path. It first checks the caller's rights on the address, then looks up an
      // ordinary property, falling back to an expert property whose incoming value is converted to
      // the expert type. It then checks property-level Set rights. PerformValidation runs only for
      // the two SuppliedValue modes and only when performValidation is set, and then the value is
      // written. Dependent properties are notified only when performValidation is true, which lets
      // SetPropertyValues notify grouped properties once after all of its writes.
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetPropertyValue({0},{1},{2})",
                                                                            address.ToString(),
                                                                            data.ToString(),
                                                                            setTo.ToString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();

      try
      {
        if (this.CheckUserRights(address, cookie, ref result))
        {
          // try ssc-provided property -> Expert Property -> error
          // elements contain a dictionary to look up ssc property providers
          var subResult = MethodResult.OK;
          // Lookup errors go into subResult; they are added to result only if no expert property
          // could be built either.
          var prop = this.GetProperty(address, data.TableName, data.RowIndex, data.PropertyName, false, ref subResult); // if error keep it for output
          if (prop == null && !subResult.Success)
          {
            var expProp = new PropertyIdentifier(data.PropertyName, data.RowIndex);
            // Unlike the read path, this builds the expert property from the unchanged name and
            // RowIndex, and its errors go straight into result.
            prop = CreateExpertProperty(address, expProp, ref result);
            // Turning validation off here also skips NotifyDependentProperties for expert
            // properties.
            performValidation = false; // validation makes no sense for extended properties
            if (result.Success)
            {
              var propDescr = this.GetExpertPropertyDescription(expProp);
              // data is replaced by the converted value, so the write below receives the type the
              // expert property expects.
              data = GetExpertPropertyData(data, propDescr, result);
            }
            // if it fails also return error, else continue to set the value
            if (prop == null && result.Success)
              result.AddErrorCodes(subResult);
          }

          // The write needs both a property and a result with no errors; any earlier error skips
          // the rights check and the write.
          if (prop != null && result.Success)
          {
            prop.CheckUserRights(PropertyAction.Set, cookie, ref result);
            if (result.Success)
            {
              if (setTo == SetTo.SuppliedValueAndWrite || setTo == SetTo.SuppliedValue)
              {
                if (performValidation)
                  prop.PerformValidation(data, setTo, ref result);
              }
              if (result.Success)
              {
                // This is called for every SetTo mode; only the validation step above depends on
                // the mode.
                prop.SetPropertyDataWithValidation(data, setTo, ref result);
                if (performValidation)
                  prop.NotifyDependentProperties(Selection.Configured, data, setTo);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetPropertyValue finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes many values to one element and returns a list of results. The request is first
    /// serialized with NetDataContractSerializer and written as a timestamped .wdxml file. Each
    /// key's property is then looked up. A property in groups is written only if every one of its
    /// groups validates, and those groups are notified once after the loop. When saveSNMPAgent is
    /// set, the element's SNMP agent is saved last and that result is appended.
    /// </summary>
    public override void SetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, bool saveSNMPAgent, Cookie cookie, out List<MethodResult> result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetPropertyValues({0},#{1},{2})",
        address.ToString(),
        data.Count, saveSNMPAgent);

      var methodWatch = Stopwatch.StartNew();
      var generalResult = new MethodResult();
      result = new List<MethodResult>();

      try
      {
        // Only one thread at a time writes a trace file while holding Log2File.Locker. The inner
        // catch only logs a tracing failure, so the values are still written.
        lock (Log2File.Locker)
        {
          try
          {
            var setpropDto = new SetPropertyValuesDto();
            setpropDto.Address = address;
            setpropDto.Data = data;
            setpropDto.SaveSnmpAgent = saveSNMPAgent;
            string strUtf8 = Serialization.GetXMLSerializedValue(setpropDto, new System.Runtime.Serialization.NetDataContractSerializer());
            Log2File.Write2FileWithTimestamp("SetPropertyValues", strUtf8, this.XtranTracingPath, WizardStepsDirectory, ".wdxml");
          }
          catch (Exception ex)
          {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetPropertyValues exception writing wdxml file : {0}", ex.ToString());
          }
        }

        // The element is used only for the SNMP agent save; generalResult decides whether any key
        // is processed.
        var element = GetElement(address, ref generalResult);
        var dependentPropGroups = new List<IPropertyGroup>(); // groups whose related properties need updating

        if (generalResult.Success)
        {
          // Each group is validated once against the whole data dictionary and its result cached,
          // so a group shared by several keys is not validated again. Example: if A and B are both
          // in group G, G is validated while handling A and B reuses the stored result.
          var validationResults = new Dictionary<IPropertyGroup, MethodResult>();
          foreach (var pair in data.Keys)
          {
            // A fresh result per key keeps one key's lookup error from blocking the next key; a
            // key whose lookup fails adds nothing to the result list.
            generalResult = new MethodResult();
            var prop = this.GetProperty(address, pair.TableName, pair.RowIndex, pair.PropertyName, false, ref generalResult);
            if (generalResult.Success)
            {
              if (prop.Groups.Count > 0)
              {
                var localResult = new MethodResult();
                foreach (var g in prop.Groups)
                {
                  if (!validationResults.Keys.Contains(g))
                  {
                    var res = new MethodResult();
                    g.Validate(address, data, ref res);
                    validationResults[g] = res;
                  }
                  var groupResult = validationResults[g];
                  localResult.AddErrorCodes(groupResult);
                }
                // If any group validation failed, this key gets the combined group errors as its
                // result and its value is left unset.
                if (localResult.Success)
                {
                  // performValidation is false because the group check takes the place of
                  // per-property validation, and notification is deferred to the end.
                  InternalSetPropertyValue(address, pair, data[pair], cookie, out generalResult, false);
                  result.Add(generalResult);
                  foreach (var g in prop.Groups) // delay updating related properties until after all values are set
                  {
                    if (!dependentPropGroups.Contains(g))
                    {
                      dependentPropGroups.Add(g);
                    }
                  }
                }
                else
                {
                  result.Add(localResult);
                }
              }
              else
              {
                // Properties without a group are validated and notify their dependents at once.
                InternalSetPropertyValue(address, pair, data[pair], cookie, out generalResult, true);
                result.Add(generalResult);
              }
            }
          }
          if (saveSNMPAgent)
          {
            // The save targets the address of the SNMP element that this element reports, not the
            // requested address.
            SaveSNMPAgent(element.GetSNMPElement().GetElementAddress(), cookie, out generalResult);
            result.Add(generalResult);
          }
        }
        else // element not success AKA Address validation failed
        {
          // Example: with three entries, four copies of the address error are returned, whether or
          // not saveSNMPAgent was requested.
          for (var i = 0; i < (data.Count + 1); i++)
          {
            result.Add(generalResult); // so we need to add data.Count + saveSNMPAgent (which is the +1) times the same error
          }
        }

        // This runs after all writes and passes every key in data, so each group sees the full set
        // of changes in one call. The list is empty when the element lookup failed.
        foreach (var group in dependentPropGroups)
        {
          group.NotifyDependentProperties(Selection.Configured, data.Keys.ToArray());
        }
      }
      catch (Exception e)
      {
        // After an exception, data.Count + 1 error results are appended to the results already
        // collected, so the list can be longer than data.Count + 1.
        for (var i = 0; i < (data.Count + 1); i++)
        {
          var tempResult = new MethodResult();
          tempResult.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, e.ToString()));
          result.Add(tempResult);
        }
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetPropertyValues finished : result = {0} (time in method: {1})",
        result.ToCommaSeparatedString(), methodWatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Validation-only counterpart of SetPropertyValues. It runs the same group checks and the
    /// per-property GenericValidateValue, but writes nothing and notifies nobody. One result is
    /// shared by the element lookup and by every key's lookup and validation, rather than one
    /// result per key.
    /// </summary>
    public override void TrySetPropertyValues(Address address, Dictionary<PropertyData, SetTo> data, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "TrySetPropertyValues({0},#{1})",
                                                                            address.ToString(),
                                                                            data.Count);

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();

      try
      {
        var element = GetElement(address, ref result);
        if (result.Success)
        {
          var validationResults = new Dictionary<IPropertyGroup, MethodResult>();
          foreach (var pair in data.Keys)
          {
            var prop = this.GetProperty(address, pair.TableName, pair.RowIndex, pair.PropertyName, false, ref result); // if error keep it for output
            if (result.Success)
            {
              if (prop.Groups.Count > 0)
              {
                var localResult = new MethodResult();
                foreach (var g in prop.Groups)
                {
                  // This is the same per-group cache as in SetPropertyValues, so each group's
                  // Validate runs at most once per call.
                  if (!validationResults.Keys.Contains(g))
                  {
                    var res = new MethodResult();
                    g.Validate(address, data, ref res);
                    validationResults[g] = res;
                  }
                  var groupResult = validationResults[g];
                  localResult.AddErrorCodes(groupResult);
                }
                if (localResult.Success)
                {
                  prop.GenericValidateValue(pair, ref result);
                }
                else
                {
                  // Group errors are merged into the shared result, and GenericValidateValue is
                  // skipped for this key.
                  result.AddErrorCodes(localResult);
                }
              }
              else
              {
                prop.GenericValidateValue(pair, ref result);
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "TrySetPropertyValues finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes one property given by name and string value. After the address rights check, the
    /// request is traced to a .wdxml file as in SetPropertyValues. The property is looked up, its
    /// Set rights are checked, and the string is validated for the SuppliedValue modes.
    /// SetPropertyDataWithValidation hands back a PropertyData through defaultValue. Dependents are
    /// notified with that object only when it is non-null and the write succeeded.
    /// </summary>
    public override void SetPropertyValue(Address address, string propertyName, string propertyValue, SetTo setTo, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetPropertyValue({0},{1},{2})",
                                                                            address.ToString(),
                                                                            propertyValue,
                                                                            setTo.ToString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();

      try
      {
        if (this.CheckUserRights(address, cookie, ref result))
        {

        lock (Log2File.Locker)
        {
          try
          {
            var setpropDto = new SetPropertyValueForScriptingDto();
            setpropDto.Address = address;
            setpropDto.PropertyName = propertyName;
            setpropDto.PropertyValue = propertyValue;
            setpropDto.SetTo = setTo;
            string strUtf8 = Serialization.GetXMLSerializedValue(setpropDto, new System.Runtime.Serialization.NetDataContractSerializer());
            Log2File.Write2FileWithTimestamp("SetPropertyValueForScripting", strUtf8, this.XtranTracingPath, WizardStepsDirectory, ".wdxml");
          }
          catch(Exception ex)
          {
            Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetPropertyValue (SetPropertyValueForScripting) exception writing wdxml file : {0}", ex.ToString());
          }
        }

        // Table name and row index are passed empty, so only the name identifies the property.
        var prop = this.GetProperty(address, "", "", propertyName, false, ref result); // if error keep it for output
          {
            if (result.Success)
            {
              prop.CheckUserRights(PropertyAction.Set, cookie, ref result);
              if (result.Success)
              {
                if (setTo == SetTo.SuppliedValueAndWrite || setTo == SetTo.SuppliedValue)
                  prop.PerformValidation(propertyValue, setTo, ref result);
                if (result.Success)
                {
                  PropertyData defaultValue;
                  prop.SetPropertyDataWithValidation(propertyValue, setTo, out defaultValue, ref result);
                  if (defaultValue != null && result.Success)
                    prop.NotifyDependentProperties(Selection.Configured, defaultValue, setTo);
                }
              }
            }
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetPropertyValue finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Writes one value into a named property table. If the first lookup's result contains code 12,
    /// a row is created for data.RowIndex with the Measured selection and the lookup is repeated.
    /// Because CreatePropertyTableRow's out parameter replaces result, the first lookup's errors
    /// are dropped. Rights check, validation for the SuppliedValue modes and the write follow as in
    /// the other setters; the notification follows the write without checking the write's result.
    /// </summary>
    public override void SetTablePropertyValue(Address address, string tableName, PropertyData data, SetTo setTo, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetTablePropertyValue({0},{1},{2},{3})",
                                                                            address.ToString(),
                                                                            tableName,
                                                                            data.ToString(),
                                                                            setTo.ToString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();

      try
      {
        if (this.CheckUserRights(address, cookie, ref result))
        {
          var prop = this.GetProperty(address, tableName, data.RowIndex, data.PropertyName, false, ref result); // if error keep it for output
          if (result.Contains(12))
          {
            CreatePropertyTableRow(address, tableName, data.RowIndex, Selection.Measured, cookie, out result);
            if (result.Success)
            {
              // The second lookup writes into the result produced by the row creation, so a
              // failure here is what gets reported.
              prop = this.GetProperty(address, tableName, data.RowIndex, data.PropertyName, false, ref result);
            }
          }

          if (result.Success)
            prop.CheckUserRights(PropertyAction.Set, cookie, ref result);
          if (result.Success)
          {
            if (setTo == SetTo.SuppliedValueAndWrite || setTo == SetTo.SuppliedValue)
              prop.PerformValidation(data, setTo, ref result);
            if (result.Success)
            {
              prop.SetPropertyDataWithValidation(data, setTo, ref result);
              prop.NotifyDependentProperties(Selection.Configured, data, setTo);
            }
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "SetTablePropertyValue finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Returns the element's property table names, or null when the element lookup fails or an
    /// exception occurs.
    /// </summary>
    public override List<String> GetPropertyTableNames(Address address, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyTableNames({0})", address.ToString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();
      List<String> names = null;

      try
      {
        var element = GetElement(address, ref result);
        if (result.Success)
        {
          names = element.GetPropertyTableNames();
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyTableNames finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
      return names;
    }

    /// <summary>
    /// Lists the expert property descriptions for a category, using a new
    /// ExpertWritePropertyHelper. After an exception it returns an empty list, with
    /// unknownException in result.
    /// </summary>
    public override List<ExpertPropertyDescription> GetExpertPropertyNames(Category category, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetExpertPropertyNames({0})", category.ToString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();
      try
      {
        var helper = new ExpertWritePropertyHelper();
        return helper.GetPropertyTypesForCategory(category);
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetExpertPropertyNames finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
      return new List<ExpertPropertyDescription>();
    }

    /// <summary>
    /// dataTable is passed by ref so that the element's table can fill or replace the caller's
    /// DataTable. It is left as supplied when the element or table lookup fails.
    /// </summary>
    public override void GetPropertyTable(Address address, string tableName, ref DataTable dataTable, Selection select, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyTable({0},{1},{2})",
                                                                            address.ToString(),
                                                                            tableName,
                                                                            select.ToString());

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();

      try
      {
        var element = GetElement(address, ref result);
        if (result.Success)
        {
          var table = element.GetPropertyTable(tableName, ref result);
          if (result.Success)
          {
            table.GetPropertyData(ref dataTable, select, ref result);
          }
        }
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
      }

      methodWatch.Stop();
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetPropertyTable finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
    }

    /// <summary>
    /// Returns the measured data of the named table as a DataTable, or null on any failure.
    /// </summary>
    public override DataTable GetMeasuredPropertyTableOfMibTable(Address address, string name, Cookie cookie, out MethodResult result)
    {
      Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetMeasuredPropertyTableOfMibTable({0},{1})",
                                                                            address.ToString(),
                                                                            name);

      var methodWatch = Stopwatch.StartNew();
      result = new MethodResult();

      try
      {
        var element = GetElement(address, ref result);
        if (result.Success)
        {
          var table = element.GetPropertyTable(name, ref result);
          if (result.Success)
          {
            return table.GetMeasuredPropertyDataTableOfMibTable(ref result);
          }
        }
        return null;
      }
      catch (Exception ex)
      {
        result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
        return null;
      }
      finally
      {
        // The finally block stops the stopwatch and writes the finish log on every path, including
        // the returns inside try and catch.
        methodWatch.Stop();
        Logging.Write(KnownTracer.ElementManager, TracingLevel.Information, "GetMeasuredPropertyTableOfMibTable finished : result = {0} (time in method: {1})", result, methodWatch.ElapsedMilliseconds);
      }
    }
  }
}
