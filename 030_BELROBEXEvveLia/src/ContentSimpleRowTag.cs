/*
 * Row tag for a simple content grid that carries the row's cells, an optional service and bundle
 * id, a counter type and two display ids. The constructor lets a non-empty visible id replace the
 * row's Id and a given parent id replace its ParentId. Equality and hashing then rest on Id and
 * ParentId, with ExtraId also compared when both sides are of this type.
 */
using BELROBEX.GuiRD;
using System.Collections.Generic;

namespace BELROBEX.EvveLia
{
    public class ContentSimpleRowTag : ElementRowTag
    {
        private string visibleId;

        private string extraId;

        #region Properties

        public IElement Service
        {
            get;
            private set;
        }

        public string ServiceName
        {
            get;
            private set;
        }

        public string BundleId
        {
            get;
            private set;
        }

        public EnumCounterType Type
        {
            get;
            set;
        }

        public string BundleIdString
        {
            get;
            private set;
        }

        /// <summary>
        /// Id of port for Ports/Interfaces
        /// </summary>
        public string VisibleId
        {
            get
            {return visibleId;}
            set
            {
                visibleId = value;
                OnPropertyChanged("VisibleId");
            }
        }

        /// <summary>
        /// Extra Id. This is used for VlanId in case of PortCounters and ITuChannelId in case of opticalTributarySignalCounters
        /// </summary>
        public string ExtraId
        {
            get
            {return extraId;}
            set
            {
                extraId = value;
                OnPropertyChanged("ExtraId");
            }
        }

        public List<ContentSimpleVM> Cells
        {
            get;
            private set;
        }

        #endregion Properties

        #region Constructors

        public ContentSimpleRowTag(IElement element, List<ContentSimpleVM> cells, string parentId = null, IElement service = null, string bundleId = "", EnumCounterType type = EnumCounterType.Undefined, string visibleId = "", string extraId = "")
            : base(element, service)
        {
            Service = service;
            BundleId = bundleId;
            VisibleId = visibleId;
            ExtraId = extraId;
            Type = type;
            Cells = cells;
            // BundleIdString ends up equal to BundleId in every case, including null, since a null
            // bundleId passes the inequality test and is copied as is.
            if (BundleId != string.Empty)
            {
                BundleIdString = BundleId;
            }
            else
            {
                BundleIdString = string.Empty;
            }

            if (Service != null)
            {
                ServiceName = Service.ElementAddress.Name;
            }
            else
            {
                ServiceName = string.Empty;
            }

            // This tests the parameter, not the property; a non-empty visible id overrides
            // whatever Id the base constructor set.
            if (!string.IsNullOrEmpty(visibleId))
            {
                Id = visibleId;
            }

            // A null parentId keeps whatever ParentId the base constructor set.
            if (parentId != null)
            {
                ParentId = parentId;
            }
        }

        #endregion Constructors

        #region Methods

        protected override void OnDispose()
        {
        }

        public override bool Equals(object obj)
        {
            // Two rows of this type must also match on ExtraId, so rows with the same Id and
            // parent but different ExtraId stay distinct; any other RowTag is compared on Id and
            // ParentId only.
            var item = obj as ContentSimpleRowTag;
            if (item != null)
            {
                return  this.RowTagEquals(item) && ExtraId.Equals(item.ExtraId);
            }

            var item2 = obj as RowTag;
            if (item2 != null)
            {
                return this.RowTagEquals(item2);
            }
            else
            {
                return false;
            }
        }

        private bool RowTagEquals(RowTag other)
        {
            // Requires non-null Id and ParentId on this row, since Equals is called on them
            // directly.
            return Id.Equals(other.Id) && ParentId.Equals(other.ParentId);
        }

        public override int GetHashCode()
        {
            // Sums the two string hashes; rows that are equal share Id and ParentId and so share
            // this hash, while rows differing only in ExtraId also share it.
            return Id.GetHashCode() + ParentId.GetHashCode();
        }

        #endregion Methods
    }
}
