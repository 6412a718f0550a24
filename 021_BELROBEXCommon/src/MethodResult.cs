/*
 * Collects the outcome of an operation as a list of ErrorCode entries, where each entry reports
 * whether it is a success and whether it is a warning. Callers add codes as work proceeds, then
 * query Success, Errors, Warnings or a specific domain and code, and the filtering methods remove
 * or replace entries in place. Every derived view is recomputed from ErrorCodes on each call, so
 * that list is the only state. The type is marked for both data-contract and protobuf
 * serialization, which carry just that list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;

namespace BELROBEX.Common
{
    [DataContract]
    [ProtoBuf.ProtoContract]
    public class MethodResult
    {
        public MethodResult()
            : this(new List<ErrorCode>(1))
        {
        }

        /// <summary>
        /// The list that is passed in is stored as is, not copied, so later additions through this
        /// result are visible to anyone else who holds the list.
        /// </summary>
        public MethodResult(List<ErrorCode> errorCodes)
        {
            ErrorCodes = errorCodes;
        }

        /// <summary>
        /// Makes a new list holding the same ErrorCode objects, so adding to or removing from one
        /// result does not affect the other.
        /// </summary>
        public MethodResult(MethodResult result)
        {
            this.ErrorCodes = result.ErrorCodes.ToList();
        }

        [DataMember]
        [ProtoBuf.ProtoMember(1)]
        public List<ErrorCode> ErrorCodes { get; set; }

        public bool Success
        {
            get
            {
                // Starts true, so an empty list counts as success, and any one entry whose Success
                // is false makes the whole result fail.
                bool result = true;
                foreach (ErrorCode item in ErrorCodes)
                {
                    if (!item.Success)
                    {
                        result = false;
                        break;
                    }
                }
                return result;
            }
        }

        public bool Fail
        {
            get { return !Success; }
        }

        public bool HasWarnings
        {
            get
            {
                if (Warnings.Count == 0)
                    return false;
                else
                    return true;
            }
        }

        public List<ErrorCode> Errors
        {
            get
            {
                List<ErrorCode> errors = new List<ErrorCode>();

                foreach (ErrorCode item in ErrorCodes)
                {
                    if (!item.Success)
                        errors.Add(item);
                }
                return errors;
            }
        }

        public List<ErrorCode> Warnings
        {
            get
            {
                List<ErrorCode> warnings = new List<ErrorCode>();

                foreach (ErrorCode item in ErrorCodes)
                {
                    if (item.IsWarning)
                        warnings.Add(item);
                }
                return warnings;
            }
        }

        public int SimpleCode
        {
            get
            {
                // The first entry decides the value, whether it is an error, a warning or a
                // success, and an empty result gives 0.
                if (ErrorCodes.Count > 0)
                    return ErrorCodes[0].SimpleCode;
                else return 0;
            }
        }

        public bool HasErrorFromDomain(ErrorCode.ErrorDomain errorDomain)
        {
            bool retVal = false;
            // Only failed entries are searched, so a warning or success entry from this domain
            // does not count.
            foreach (ErrorCode errorCode in Errors)
            {
                if (errorCode.Domain == errorDomain)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        public bool HasError(ErrorCode.ErrorDomain errorDomain, int errorCode)
        {
            bool retVal = false;
            //Only looks in errors, so no need to call MethodResult.Success, as long as
            //the .Success method do not finction any different
            foreach (ErrorCode code in Errors)
            {
                if (code.Domain == errorDomain && code.SimpleCode == errorCode)
                {
                    retVal = true;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Returns a fresh empty instance on every access, so callers can add codes to it without
        /// affecting other users of OK.
        /// </summary>
        public static MethodResult OK { get { return new MethodResult(); } }

        #region Manipulation methods

        public void AddErrorCode(ErrorCode errorCode)
        {
            ErrorCodes.Add(errorCode);
        }

        public void AddErrorCodes(MethodResult methodResult)
        {
            if (methodResult != null)
            {
                // Locks the target list while appending, but AddErrorCode and the other mutators
                // take no lock.
                lock (ErrorCodes)
                {
                    ErrorCodes.AddRange(methodResult.ErrorCodes);
                }
            }
        }

        public void Clear()
        {
            ErrorCodes.Clear();
        }

        public void ClearErrors()
        {
            // Replaces the list with a new one built from the entries whose IsWarning is true, so
            // other holders of the old list still see every entry.
            ErrorCodes = Warnings;
        }

        /// <summary>
        /// Matches on SimpleCode alone, across all entries, whatever their domain or success state.
        /// </summary>
        public bool Contains(int simpleCode)
        {
            foreach (ErrorCode item in ErrorCodes)
            {
                if (item.SimpleCode == simpleCode)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Checks if the method result contains an error with the specified domain and simplecode
        /// </summary>
        public bool Contains(ErrorCode.ErrorDomain domain, int simpleCode)
        {
            foreach (ErrorCode item in ErrorCodes)
            {
                if (item.Domain == domain && item.SimpleCode == simpleCode)
                {
                    return true;
                }
            }
            return false;
        }

        public void ChangeErrorCode(ErrorCode.ErrorDomain domain, int simpleCode, ErrorCode newCode)
        {
            bool replaced = false;
            // Iterates over a copy because removing from ErrorCodes while enumerating it would
            // throw. Every match is removed, and newCode is appended once at the end only if at
            // least one entry matched: [X(d,5), Y, Z(d,5)] becomes [Y, newCode].
            var oldErrorCodes = new List<ErrorCode>(ErrorCodes);
            foreach (ErrorCode item in oldErrorCodes)
            {
                if (item.Domain == domain && item.SimpleCode == simpleCode)
                {
                    ErrorCodes.Remove(item);
                    if (!replaced)
                    {
                        AddErrorCode(newCode);
                        replaced = true;
                    }
                }
            }
        }

        public void IgnoreErrorCode(ErrorCode.ErrorDomain domain, int simpleCode)
        {
            List<ErrorCode> errorCodes = new List<ErrorCode>(ErrorCodes);
            foreach (ErrorCode item in errorCodes)
            {
                if (item.Domain == domain && item.SimpleCode == simpleCode)
                {
                    ErrorCodes.Remove(item);
                }
            }
        }

        public void FilterErrorCodes(ErrorCode.ErrorDomain domain, IEnumerable<int> whitelistErrorCodes)
        {
            List<int> whitelistErrorCodeList = whitelistErrorCodes.ToList();
            List<ErrorCode> errorCodes = ErrorCodes.ToList();
            foreach (ErrorCode code in errorCodes)
            {
                // Keeps only the entries of the given domain whose code is on the whitelist, so
                // every entry from another domain is removed too. With domain d and whitelist [5],
                // [X(d,5), Y(d,6), Z(e,5)] becomes [X(d,5)].
                if (code.Domain != domain || !whitelistErrorCodeList.Contains(code.SimpleCode))
                {
                    ErrorCodes.Remove(code);
                }
            }
        }

        public void IgnoreErrorCode(ErrorCode.ErrorDomain domain, IEnumerable<int> blacklistErrorCodes)
        {
            foreach (int errorCode in blacklistErrorCodes)
            {
                IgnoreErrorCode(domain, errorCode);
            }
        }

        public override bool Equals(object obj)
        {
            MethodResult mr = obj as MethodResult;

            if (mr == null)
                return false;

            // Comparison is by position, so the same codes in a different order are not equal.
            if (ErrorCodes.Count != mr.ErrorCodes.Count)
                return false;

            for (int i = 0; i < ErrorCodes.Count; i++)
            {
                if (! ErrorCodes[i].Equals(mr.ErrorCodes[i]))
                    return false;
            }
            return true;
        }

        public override int GetHashCode()
        {
            return ErrorCodes.GetHashCode();
        }

        public override string ToString()
        {
            var returnString = new StringBuilder();
            // Produces text such as "Failure - ERROR: a - WARNING: b", listing the failed entries
            // first and the warnings after them.
            returnString.Append(Success ? "Success" : "Failure");
            foreach (ErrorCode errorCode in Errors)
            {
                returnString.Append(String.Format(" - ERROR: {0}", errorCode.ToString()));
            }
            foreach (ErrorCode errorCode in Warnings)
            {
                returnString.Append(String.Format(" - WARNING: {0}", errorCode.ToString()));
            }
            return returnString.ToString();
        }

        public string ToMultiLineString()
        {
            var returnString = new StringBuilder();
            // Lists the ErrorText of every entry, whether error, warning or success, one per line.
            foreach (ErrorCode errorCode in ErrorCodes)
            {
                returnString.AppendLine(errorCode.ErrorText);
            }
            return returnString.ToString();
        }
        #endregion

        public void AddErrorCode(List<ErrorCode> errorCodes)
        {
            foreach (ErrorCode errorCode in errorCodes)
            {
                AddErrorCode(errorCode);
            }
        }

        public void ExecuteIfSucces(Action action)
        {
            if (this.Success)
            {
                action.Invoke();
            }
        }
    }
}
