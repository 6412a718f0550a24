/*
 * Chooses and applies a rule that sets each network element's VersionState.
 * ValidationPolicy.Create maps a VersionValidationPolicy value to one of two subclasses. Every
 * value it does not match gets the info policy. The info policy marks every element Info and
 * leaves result OK. The same-type-same-version policy groups elements by type, extended with the
 * detected card type, and then by measured current version. It marks a whole type group
 * Incompatible when that group holds more than one version. NeedsUpdatedCurrentVersion is true
 * only for this grouping policy, the one that reads each element's measured current version.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.InventoryManager.Download
{
    internal abstract class ValidationPolicy
    {
        public abstract bool NeedsUpdatedCurrentVersion { get; }

        public abstract void ValidateVersions(IEnumerable<NetworkElementIM> networkElements, ref MethodResult result);

        public static ValidationPolicy Create(VersionValidationPolicy policy)
        {
            switch (policy)
            {
                case VersionValidationPolicy.Info:
                    return new InfoValidationPolicy();
                case VersionValidationPolicy.SameTypeSameVersion:
                    return new SameTypeSameVersionValidationPolicy();
            }
            // Values not matched above fall back to the info policy rather than throwing.
            return new InfoValidationPolicy();
        }
    }

    internal class InfoValidationPolicy : ValidationPolicy
    {
        public override bool NeedsUpdatedCurrentVersion
        {
            get { return false; }
        }

        public override void ValidateVersions(IEnumerable<NetworkElementIM> networkElements, ref MethodResult result)
        {
            result = MethodResult.OK;

            foreach (var nei in networkElements)
            {
                nei.VersionState = VersionState.Values.Info;
            }
        }
    }

    internal class SameTypeSameVersionValidationPolicy : ValidationPolicy
    {
        public override bool NeedsUpdatedCurrentVersion
        {
            get { return true; }
        }

        public override void ValidateVersions(IEnumerable<NetworkElementIM> networkElements, ref MethodResult result)
        {
            result = MethodResult.OK;

            // The outer key is the element type, possibly suffixed with "+" and the card type. The
            // inner key is the current version string, and each inner list holds the elements that
            // share both.
            var neis = new Dictionary<string, Dictionary<string, List<NetworkElementIM>>>();
            foreach (var nei in networkElements)
            {
                var version = nei.CurrentVersionProperty;
                // Elements without a current-version property are skipped and keep whatever
                // VersionState they already had.
                if (version == null)
                    continue;
                var currentVersion = version.GetValue(Selection.Measured);
                // An unreadable measured version marks only this element ErrorWhileValidating and
                // leaves it out of the grouping, so it does not affect its type group's result.
                if (currentVersion.ValueNotValid)
                {
                    nei.VersionState = VersionState.Values.ErrorWhileValidating;
                    continue;
                }

                string type = nei.Type;
                // For types other than the CSM type (compared upper-cased), the card type is
                // appended so different card kinds are grouped apart; e.g. type "A" with card type
                // 7 becomes "A+7".
                if (type.ToUpper() != InventoryManager.TYPE_XTRAN_CSM)
                {
                    var cardType = nei.GetProperty(typeof (IfcMgrDetectedCardType).Name) as Indication<int>;
                    if (cardType != null)
                    {
                        var cardTypeValue = cardType.GetValue(Selection.Measured);
                        // If the card type property is missing or invalid, the bare type is kept.
                        // Such elements group with others of the same type that also lack a card
                        // type.
                        if (!cardTypeValue.ValueNotValid)
                        {
                            type += "+";
                            type += cardTypeValue.Value.ToString();
                        }
                    }
                }

                Dictionary<string, List<NetworkElementIM>> list;
                if (!neis.TryGetValue(type, out list))
                {
                    list = new Dictionary<string, List<NetworkElementIM>>();
                    neis.Add(type, list);
                }

                List<NetworkElementIM> list2;
                if (!list.TryGetValue(currentVersion.Value, out list2))
                {
                    list2 = new List<NetworkElementIM>();
                    list.Add(currentVersion.Value, list2);
                }
                list2.Add(nei);
            }

            foreach (var list in neis.Values)
            {
                VersionState.Values state = VersionState.Values.Compatible;

                // More than one distinct version under a type marks every element of that type, in
                // each version bucket, Incompatible. E.g. two "A+7" elements at 1.2 and one at 1.3
                // all become Incompatible, while a single version gives Compatible.
                if (list.Count > 1)
                    state = VersionState.Values.Incompatible;

                foreach (var list2 in list.Values)
                {
                    foreach (var nei in list2)
                    {
                        nei.VersionState = state;
                    }
                }
            }
        }
    }
}
