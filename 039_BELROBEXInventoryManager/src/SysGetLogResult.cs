/*
 * Declares the log-retrieval result as a read-through integer property with ten codes. The labels
 * are fixed untranslated strings.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.InventoryManager
{
    public class SysGetLogResult : IPropertyImplementationCommon<int>
    {
        /// <summary>
        /// Codes run from 1, Pending, to 10, FileWriteFailed.
        /// </summary>
        public enum Values
        {
            Pending = 1,
            Success,
            Aborted,
            FileOpenFailLocal,
            FileOpenFailRemote,
            BadDomainName,
            UnreachableIpAddress,
            LinkFailed,
            FileReadFailed,
            FileWriteFailed
        };

        /// <summary>
        /// Public and shared: code that changes this dictionary changes the labels GetEnums returns
        /// everywhere.
        /// </summary>
        public static readonly Dictionary<int, string> EnumToString = new Dictionary<int, string>
            {
                {(int) Values.Pending, "Pending"},
                {(int) Values.Success, "Success"},
                {(int) Values.Aborted, "Aborted"},
                {(int) Values.FileOpenFailLocal, "FileOpenFailLocal"},
                {(int) Values.FileOpenFailRemote, "FileOpenFailRemote"},
                {(int) Values.BadDomainName, "BadDomainName"},
                {(int) Values.UnreachableIpAddress, "UnreachableIpAddress"},
                {(int) Values.LinkFailed, "LinkFailed"},
                {(int) Values.FileReadFailed, "FileReadFailed"},
                {(int) Values.FileWriteFailed, "FileWriteFailed"}
            };

        /// <summary>
        /// Read-through only; the result is reported by the device rather than set from here.
        /// </summary>
        public override PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }

        public override Dictionary<int, string> GetEnums()
        {
            return EnumToString;
        }
    }
}
