/*
 * Wraps an IElement as a grid row tag and exposes its name, id, type, position, status and extra
 * info as bound properties that call OnPropertyChanged when set. The row Id is the element's
 * address; with pairing on it also includes the parent's address and the extra text, so one
 * element gets distinct ids under different parents. ReCalculateId rewrites Id and ParentId when a
 * related id changes. Equals and GetHashCode compare rows by element and parent instead of by
 * reference.
 */
using System;
using System.Runtime.CompilerServices;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia.View.Base;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
   // ReSharper disable once InconsistentNaming
   // ReSharper disable once CheckNamespace
   public class ElementRowTag : RowTag,  IMyRow
   {
      #region privateMembers

      private string displayName;
      private string displayType;
      private EnumLedStatus elementStatus;
      private string elementPosition;
      private string elementExtraInfo;
      private string extraInfoId;
      /// <summary>
      /// Set only by the first constructor; ElementPosition uses it to choose the full address
      /// string over the address Name.
      /// </summary>
      private bool showLongPosition;

      #endregion

      #region properties

      /// <summary>
      /// When true and a parent is given, Id is built from element address, parent address and
      /// extra text, and Equals compares only Id.
      /// </summary>
      public bool PairedId { get; set; }

      public IElement ItsElement { get; set; }

      public IElement ItsParentElement { get; set; }
     
      public string ElementDisplayName
      {
         get { return displayName; }
         set
         {
            displayName = value; 
            // Position is notified as well, so a bound position cell re-reads its getter whenever
            // the name changes.
            OnPropertyChanged(nameof(ElementDisplayName));
            OnPropertyChanged(nameof(ElementPosition));
         }
      }

      /// <summary>
      /// A ConfiguredNode shows its node number; any other element shows ElementId; with no element
      /// the result is an empty string.
      /// </summary>
      public string ElementIdString => ItsElement is ConfiguredNode ? 
         (ItsElement as ConfiguredNode).NodeNumberString :
         ItsElement?.ElementId.ToString() ?? string.Empty;

      /// <summary>
      /// Falls back to -1 when there is no element.
      /// </summary>
      public int ElementId => ItsElement is ConfiguredNode ? 
         (ItsElement as ConfiguredNode).NodeNumber :
         ItsElement?.ElementId ?? -1;

     public string ElementType
      {
         get
         {
            if (ItsElement == null)
            {
               // The value stored by the setter is read only when no element is attached.
               return displayType;
            }
            return ItsElement.ElementType;
         }
         set
         {
            displayType = value;
         }
      }

      public string ElementPosition
      {
         get
         {
            // Links and rows without an element return the stored value; for other elements the
            // setter still raises a notification, but the getter ignores the stored value.
            if (ItsElement == null || ItsElement is ConfiguredLink)
            {
               return elementPosition;
            }
            return !showLongPosition ? ItsElement.ElementAddress.Name : ItsElement.ElementAddress.ToString();
         }
         set 
         { 
            elementPosition = value;
            OnPropertyChanged(nameof(ElementPosition));
         }
      }

      public string ElementExtraInfo
      {
         get { return elementExtraInfo; }
         set { elementExtraInfo = value; OnPropertyChanged(nameof(ElementExtraInfo)); }
      }


      public string ExtraInfoId
      {
         get { return extraInfoId; }
         set { extraInfoId = value; }
      }


      public virtual EnumLedStatus ElementStatus
      {
         get
         {
            // Reads always go to the element, or Unreachable when there is none; the setter's
            // field only stops repeated notifications for the same value.
            return ItsElement?.ElementStatus ?? EnumLedStatus.Unreachable;
         }
         set
         {
            if (elementStatus == value)
            {
               return;
            }
            elementStatus = value;
            OnPropertyChanged(nameof(ElementStatus));
         }
      }


      public bool IsExternalElement
      {
         get { return ItsElement?.IsExternalElement ?? false; }
      }

      #endregion

      #region constructors, destructors

      /// <summary>
      /// itsElement must not be null because its address becomes the base id. For example, with
      /// pairing, element address A, parent address P and extra x, the Id becomes APx.
      /// </summary>
      public ElementRowTag(IElement itsElement, IElement parent = null, bool usePairId = false, bool showLongPosition = false, string extra = "", string extraId = "")
         : base(itsElement.ElementAddress.ToString())
      {
         this.showLongPosition = showLongPosition;
         ItsElement = itsElement;
         ParentId = string.Empty;
         PairedId = usePairId;
         ElementExtraInfo = extra;
         ExtraInfoId = extraId;
         if (parent != null)
         {
            ItsParentElement = parent;
            ParentId = parent.ElementAddress.ToString();
         }
         if (usePairId && parent != null)
         {
            Id = itsElement.ElementAddress.ToString() + parent.ElementAddress.ToString() + extra; 
         }
         UpdateElementDisplayName();
      }

      /// <summary>
      /// Builds a row with no element, so ElementType and ElementPosition return their stored
      /// values.
      /// </summary>
      public ElementRowTag(string id, string parentId)
         : base(id, parentId)
      {
      }

      /// <summary>
      /// The element's own address is passed as the parent id.
      /// </summary>
      public ElementRowTag(string id, IElement itsElement)
         : base(id, itsElement.ElementAddress.ToString())
      {
         ItsElement = itsElement;
         UpdateElementDisplayName();
      }

      public ElementRowTag(IElement itsElement, string parentId)
         : base(itsElement.ElementAddress.ToString())
      {
         ItsElement = itsElement;
         ParentId = parentId;
         UpdateElementDisplayName();
      }

      #endregion

      #region methods

      /// <summary>
      /// For a paired row with Id APx, renaming parent P to Q rebuilds the Id as AQx. This uses
      /// ElementExtraInfo, which holds the extra text given to the first constructor. If both
      /// checks match, the rebuilt paired Id replaces newId.
      /// </summary>
      public void ReCalculateId(string oldId, string newId, string parentId)
      {
         if (this.Id == oldId)
         {
            this.Id = newId;
            UpdateElementDisplayName();
         }
         if (this.ParentId == oldId)
         {
            this.ParentId = newId;
            if (PairedId)
            {
               Id = ItsElement.ElementAddress.ToString() + newId + ElementExtraInfo;
            }
         }
      }

      public virtual bool PropertiesVisible { get; set; }
      public virtual bool CellEnabled { get { return true; } }

      #endregion

      #region Overrides

      /// <summary>
      /// Requires an attached element. The assignment only notifies when the status differs from
      /// the last stored value.
      /// </summary>
      public virtual void UpdateRow()
      {
         ElementStatus = ItsElement.ElementStatus;
         OnPropertyChanged(nameof(ElementId));
         OnPropertyChanged(nameof(ElementIdString));
      }

      public virtual void UpdateElementDisplayName()
      {
         ElementDisplayName = ItsElement?.GetElementName();
      }

      public override bool Equals(object obj)
      {
         var other = obj as ElementRowTag;
         if (other == null)
         {
            return false;
         }
         // Paired rows compare by Id. Unpaired rows that have a parent compare both element and
         // parent. Rows with only an element compare the element alone.
         if (ItsElement != null && ItsParentElement != null)
         {
            if (PairedId)
            {
               return this.Id.Equals(other.Id);
            }
            return ItsElement.Equals(other.ItsElement) && ItsParentElement.Equals(other.ItsParentElement);
         }
         if (ItsElement != null)
         {
            return ItsElement.Equals(other.ItsElement);
         }
         return base.Equals(other);
      }

      public override int GetHashCode()
      {
         if (ItsElement != null && ItsParentElement != null)
         {
            // Adds the element and parent hashes, mirroring the cases in Equals.
            return ItsElement.GetHashCode() + ItsParentElement.GetHashCode();
         }
         if (ItsElement != null)
         {
            return ItsElement.GetHashCode();
         }
         return base.GetHashCode();
      }

      #endregion

      protected delegate void ItsProperty_ChangedDelegate(object sender, EventArgs e);
   }
}
