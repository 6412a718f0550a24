/*
 * Exposes a PropertyGui<T>'s display state through the IPropertyImplementationGUI contract. Label,
 * wizard type, GUI type, visibility, unit label, enum translation and the visible values and their
 * selection are read from and written to the owner's GuiBaseContent. The extra values, extra
 * selection and behaviours are read from the owner itself. The adapter holds no state besides the
 * owner reference, so OwningProperty must be set before any other member is used, since every
 * member dereferences it directly.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
    public class PropertyImplementationGUI<T> : IPropertyImplementationGUI
    {
        PropertyGui<T> owningProperty;

        public PropertyGui<T> OwningProperty
        {
            get { return owningProperty; }
            set { owningProperty = value; }
        }

        #region GUI implementation

        public override string GetGuiLabel()
        {
            return owningProperty.GuiBaseContent.GuiLabel;
        }

        public override void SetGuiLabel(string label)
        {
            owningProperty.GuiBaseContent.GuiLabel = label;
        }

        public override string GetGuiPropertyWizardType()
        {
            return owningProperty.GuiBaseContent.GuiPropertyWizardType;
        }

        public override void SetGuiPropertyWizardType(string propertyWizardType)
        {
            owningProperty.GuiBaseContent.GuiPropertyWizardType = propertyWizardType;
        }

        public override EGuiType GetGuiType()
        {
            return owningProperty.GuiBaseContent.GuiType;
        }

        public override void SetGuiType(EGuiType type)
        {
            owningProperty.GuiBaseContent.GuiType = type;

        }

        public override bool GetVisibility()
        {
            return owningProperty.GuiBaseContent.Visible;
        }

        public override void SetVisibility(bool visible)
        {
            owningProperty.GuiBaseContent.Visible = visible;
        }

        public override string GetGuiUnitLabel()
        {
            return owningProperty.GuiBaseContent.GuiUnitLabel;
        }

        public override void SetGuiUnitLabel(string guiUnitLabel)
        {
            owningProperty.GuiBaseContent.GuiUnitLabel = guiUnitLabel;
        }

        /// <summary>
        /// In this dictionary the keys are list indexes and the values are enum values, as the two
        /// translate methods below read it.
        /// </summary>
        public override Dictionary<int, int> GetEnumTranslation()
        {
            return owningProperty.GuiBaseContent.EnumTranslation;
        }

        public override void SetEnumTranslation(Dictionary<int, int> translationDict)
        {
            owningProperty.GuiBaseContent.EnumTranslation = translationDict;
        }

        /// <summary>
        /// Adds one index-to-value pair through GuiBaseContent.
        /// </summary>
        public override void AddToEnumTranslation(int enumIndex, int enumValue)
        {
            owningProperty.GuiBaseContent.AddToEnumTranslation(enumIndex, enumValue);
        }

        /// <summary>
        /// Looks the index up as a key, and an unknown index yields 0. Example: with {0:5, 1:9},
        /// index 1 gives 9 and index 3 gives 0.
        /// </summary>
        public override int TranslateEnumIndexToValue(int enumIndex)
        {
            if (owningProperty.GuiBaseContent.EnumTranslation.ContainsKey(enumIndex))
                return owningProperty.GuiBaseContent.EnumTranslation[enumIndex];

            return 0;
        }

        /// <summary>
        /// Reverse lookup that returns the key of the first pair met whose value matches. With
        /// {0:5, 1:9}, value 9 gives 1. Value 7 gives 0, the same result as value 5, because 0 is
        /// both the fallback and a real key.
        /// </summary>
        public override int TranslateEnumValueToIndex(int enumValue)
        {
            if (owningProperty.GuiBaseContent.EnumTranslation.ContainsValue(enumValue))
            {
                foreach (KeyValuePair<int, int> ev in owningProperty.GuiBaseContent.EnumTranslation)
                {
                    if (ev.Value == enumValue)
                        return ev.Key;
                }
            }
            return 0;
        }

        /// <summary>
        /// Only a getter is offered for the visible list, unlike the extra values, which can be
        /// replaced through SetExtraInfoValues.
        /// </summary>
        public override List<string> VisibleInfoValues
        {
            get
            {
                return owningProperty.GuiBaseContent.VisibleInfoValues;
            }
        }

        /// <summary>
        /// The Indication kind clears the shown text through this setter by assigning an empty
        /// string.
        /// </summary>
        public override String VisibleInfoValue
        {
            get
            {
                return owningProperty.GuiBaseContent.VisibleInfoValue;
            }
            set
            {
                owningProperty.GuiBaseContent.VisibleInfoValue = value;
            }
        }

        public override int GetSelectedVisibleItemsIndex()
        {
            return owningProperty.GuiBaseContent.SelectedVisibleItemsIndex;
        }

        /// <summary>
        /// An index of -1 means no visible item is selected.
        /// </summary>
        public override void SetSelectedVisibleItemsIndex(int index)
        {
            owningProperty.GuiBaseContent.SelectedVisibleItemsIndex = index;
        }

        /// <summary>
        /// Extra values are stored on the property itself, not in GuiBaseContent.
        /// </summary>
        public override List<string> GetExtraInfoValues()
        {
            return owningProperty.ExtraInfoValues;
        }

        public override void SetExtraInfoValues(List<string> values)
        {
            owningProperty.ExtraInfoValues = values;
        }

        public override String GetExtraInfoValue()
        {
            return owningProperty.ExtraInfoValue;
        }

        public override void SetExtraInfoValue(String value)
        {
            owningProperty.ExtraInfoValue = value;
        }

        public override int GetSelectedExtraItemsIndex()
        {
            return owningProperty.SelectedExtraItemsIndex;
        }

        public override void SetSelectedExtraItemsIndex(int index)
        {
            owningProperty.SelectedExtraItemsIndex = index;
        }

        /// <summary>
        /// The property update methods index this list with ActiveBehaviour to read the active
        /// behaviour's EmPropertyType.
        /// </summary>
        public override List<GuiPropertyBehaviour> PropertyBehaviours
        {
            get
            {
                return owningProperty.PropertyBehaviours;
            }
        }
        #endregion
    }
}
