/*
 * Keeps default expert property values for the FXS cards and ports used by voice applications,
 * stored on protocol dependent elements (PDEs) of those cards and ports. Adding a voice app or
 * port registers the port, its card and the card's node, and seeds default card, port and account
 * properties. Each property is checked against a list of known properties, fetched once from the
 * first card's element manager and then cached. When PDEs are loaded or modified, the values are
 * grouped by card, written through the node's SetExpertPropertyValue, and each affected card is
 * committed once per entry in the involved-cards list. Errors pile up in a shared MethodResult
 * passed by ref.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Property;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.BunkerHill;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig.Helpers;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig
{
    public class VoiceAppDefaultConfig : NCProtocol, IVoiceAppDefaultConfig
    {
        /// <summary>
        /// Known property descriptions, null until RetrieveKnownExpertProperties gets a successful
        /// answer. Nothing in this class resets it, so once filled it is reused for the rest of the
        /// object's life.
        /// </summary>
        private List<ExpertPropertyDescription> knownExpertPropertiesCache;

        #region Constructors
        public VoiceAppDefaultConfig(INetworkElementContainer owner, string name, ref MethodResult result)
            : base(owner, name, ProtocolTypeName, ref result, true)
        {
        }

        /// <summary>
        /// Only this constructor, which loads by database id, sets the configuring state to Done.
        /// </summary>
        public VoiceAppDefaultConfig(INetworkElementContainer owner, int databaseId)
            : base(owner, databaseId)
        {
            ConfiguringState = Protocol.ConfiguringState.Done;
        }

        public VoiceAppDefaultConfig(INetworkElementContainer owner, string name, Guid guid)
            : base(owner, name, ProtocolTypeName, guid)
        {
        }
        #endregion


        /// <summary>
        /// Gives one string AutoExpandingNCProperty when the list holds a single card or port
        /// element. It gives an empty list for any other count or address type; the shared flag is
        /// not read.
        /// </summary>
        public override List<IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
            List<IProperty> result = new List<IProperty>();

            if (elementList.Count == 1)
            {
                var element = elementList[0];
                if (element.AddressType == AddressType.CardAddress)
                {
                    result.Add(new AutoExpandingNCProperty<string>());
                }
                else if (element.AddressType == AddressType.PortAddress)
                {
                    result.Add(new AutoExpandingNCProperty<string>());
                }
            }

            return result;
        }

        #region Properties

        /// <summary>
        /// The class's own type name, passed to the base constructors as the protocol type.
        /// </summary>
        public static string ProtocolTypeName => typeof(VoiceAppDefaultConfig).Name;

        /// <summary>
        /// Cards and ports are the dependent elements registered under the card and port address
        /// types, so these lists reflect what AddCard and AddPort have added.
        /// </summary>
        public List<IVoiceServiceFxsCard> CardList => GetDependentNetworkElements<IVoiceServiceFxsCard>(AddressType.CardAddress);

        public List<INCVoiceServiceFxsPort> PortList => GetDependentNetworkElements<INCVoiceServiceFxsPort>(AddressType.PortAddress);

        #endregion

        #region IFxsPortDefaultConfig

        /// <summary>
        /// Checks the value against the known descriptions, finds the PDE of the card or port it
        /// belongs to, creates the indexed property if it is missing, then sets the value. Nothing
        /// is stored if the check fails.
        /// </summary>
        public void AddProperty(IVoiceServiceFxsCard card, ExpertPropertyValue propertyValue, ref MethodResult result)
        {
            ExpertPropertyDescription propertyDescription = CheckValidProperty(propertyValue, ref result);

            if (result.Success && propertyDescription != null)
            {
                // With row index "3" and a port-indexed description, the value goes on port 3's
                // PDE. A non-table property, or a table property without port indexing, goes on
                // the card's PDE.
                IElementNc element = propertyValue.RowIndex != null && propertyDescription.PortbasedIndexing ? GetFxsPort(card, propertyValue.RowIndex) : card;
                var pde = this.GetProtocolDependentElement(element.Address, ref result);
                if (pde != null && result.Success)
                {
                    var indexedName = propertyValue.Name.GetIndexedName(propertyValue.RowIndex);
                    if (pde.GetProperty(indexedName) == null)
                    {
                        AutoExpandingNCProperty<string>.AddNewPropertyToPde(pde, indexedName);
                    }
                    pde.SetPropertyValue(indexedName, propertyValue.Value, ref result);
                }

            }
        }

        /// <summary>
        /// Turns a row index into a port number: rows above 8 lose 8, so row 11 gives port 3. This
        /// matches the 8 + PortNumber rows used for redundancy accounts. It returns null if no port
        /// has that number.
        /// </summary>
        private INCVoiceServiceFxsPort GetFxsPort(IVoiceServiceFxsCard card, string propertyValueRowIndex)
        {
            var portNumber = propertyValueRowIndex.ToInt();
            if (portNumber > 8)
            {
                portNumber -= 8;
            }

            return card.PortList.Cast<INCVoiceServiceFxsPort>().SingleOrDefault(p => p.PortNumber == portNumber);
        }

        /// <summary>
        /// On success this returns the cached list itself, not a copy. On failure it returns a new
        /// empty list.
        /// </summary>
        public List<ExpertPropertyDescription> GetAllAvailableProperties(ref MethodResult result)
        {
            RetrieveKnownExpertProperties(ref result);
            return result.Success ? this.knownExpertPropertiesCache : new List<ExpertPropertyDescription>();
        }

        /// <summary>
        /// Returns the description only when the name is known and the row index fits its kind.
        /// Table properties need an integer index from 1 to MaxRowIndex; non-table properties need
        /// a null index. For example, with MaxRowIndex 16, "17" adds a not-in-range error and "abc"
        /// adds a not-an-integer error.
        /// </summary>
        private ExpertPropertyDescription CheckValidProperty(ExpertPropertyValue property, ref MethodResult result)
        {
            RetrieveKnownExpertProperties(ref result);

            if (result.Success)
            {
                // The match is an exact, case-sensitive string comparison. SingleOrDefault throws
                // if two descriptions share a name.
                var description = this.knownExpertPropertiesCache?.SingleOrDefault(p => p.PropertyName.Equals(property.Name));
                if (this.knownExpertPropertiesCache == null || description == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceAppDefaultConfigPropertyNameNotFound, property.Name));
                }
                else if (description.IsTableProperty)
                {
                    if (int.TryParse(property.RowIndex, out var index))
                    {
                        if (index > description.MaxRowIndex || index < 1)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceAppDefaultConfigPropertyRowIndexNotInRange, index.ToString(), 1, description.MaxRowIndex, description.PropertyName));
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceAppDefaultConfigPropertyRowIndexIsNoInt, property.RowIndex, description.PropertyName));
                    }
                }
                else if (!description.IsTableProperty && (property.RowIndex != null))
                {
                    // A non-table property given a row index reuses the not-in-range code, passing
                    // only the name.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceAppDefaultConfigPropertyRowIndexNotInRange, property.Name));
                }

                // result.Success also covers errors that were in result before this call, so an
                // earlier failure makes this return null.
                if (result.Success)
                {
                    return description;
                }
            }

            return null;
        }

        /// <summary>
        /// Loads the cache only on the first call, or after a failed one, since the cache is
        /// assigned only when the fetch succeeds. At least one card must be in CardList; its
        /// element manager supplies the FXS property names.
        /// </summary>
        private void RetrieveKnownExpertProperties(ref MethodResult result)
        {
            if (this.knownExpertPropertiesCache == null)
            {
                var firstFxsCard = this.CardList.FirstOrDefault();
                var vfxsCardManager = firstFxsCard?.GetElementManager();
                if (vfxsCardManager == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceAppDefaultConfigNoCardAddedElementManagerNotFound));
                }

                // If result already holds an error, the fetch is skipped as well.
                if (vfxsCardManager != null && result.Success)
                {
                    MethodResult getExpertPropertiesTask;
                    var expertProperties = vfxsCardManager.GetExpertPropertyNames(Category.Fxs, new Cookie(), out getExpertPropertiesTask);
                    if (getExpertPropertiesTask.Success)
                    {
                        this.knownExpertPropertiesCache = expertProperties;
                    }

                    // Errors from the fetch are merged into the caller's result, whether or not it
                    // succeeded.
                    result.AddErrorCodes(getExpertPropertiesTask);
                }
            }
        }

        /// <summary>
        /// Collects the card's own properties, then those of every port in PortList whose Card is
        /// this card. Once a PDE lookup fails, GetPropertiesForPde returns empty for the remaining
        /// PDEs, because it checks result.Success.
        /// </summary>
        public List<ExpertPropertyValue> GetProperties(IVoiceServiceFxsCard card, ref MethodResult result)
        {
            var pde = this.GetProtocolDependentElement(card.Address, ref result);
            List<ExpertPropertyValue> properties = this.GetPropertiesForPde(pde, ref result);

            foreach (var port in this.PortList.Where(p => p.Card == card))
            {
                var pp = this.GetProtocolDependentElement(port.Address, ref result);
                properties.AddRange(this.GetPropertiesForPde(pp, ref result));
            }

            return properties;
        }

        /// <summary>
        /// Turns each auto-expanded property into an ExpertPropertyValue, splitting the indexed
        /// name into its base name and row index. It returns an empty list when pde is null or
        /// result already failed.
        /// </summary>
        private List<ExpertPropertyValue> GetPropertiesForPde(IProtocolDependentElement pde, ref MethodResult result)
        {
            var properties = new List<ExpertPropertyValue>();

            if (pde != null && result.Success)
            {
                foreach (IProperty p in pde.AllProperties.GetAutoExpandedProperties().ToList())
                {
                    properties.Add(new ExpertPropertyValue
                    {
                        Name = p.Name.GetUnindexedName(),
                        Value = p.GetPropertyValueAsString(Selection.Configured, ref result),
                        RowIndex = p.Name.GetIndexFromName()
                    });
                }
            }

            return properties.ToList();
        }

        #endregion

        /// <summary>
        /// Each distinct node that hosts a card of this protocol.
        /// </summary>
        public override List<INode> GetAllInvolvedNodes()
        {
            return this.CardList.Select(p => p.GetNode()).Distinct().ToList();
        }

        #region ManageProtocolFree

        /// <summary>
        /// Returns the scenarios for the loading of the NC element
        /// </summary>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC node)
        {
            // The protocol adds no load steps of its own; card writes come from
            // GetPDEModificationScenarios.
            return new Scenario();
        }

        /// <summary>
        /// Returns the scenarios for the unloading of the element
        /// </summary>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC node, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            return new Scenario();
        }

        /// <summary>
        /// Returns the scenarios for the modification of the loadable element
        /// </summary>
        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC node, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            return new Scenario();
        }

        #endregion


        #region Provide to Protocols

        /// <summary>
        /// Returns the scenarios to change a PDE
        /// </summary>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC node, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            // Steps run in the order unload, modify, load, then one commit per involved card. The
            // three helpers add to the shared involvedCards list.
            var result = new Scenario(node.Address, true);

            // A direct cast: any other node type throws InvalidCastException.
            var bunkerHillNode = (IBunkerHillNode)node;
            var involvedCards = new List<IVoiceServiceFxsCard>();
            result.Combine(UnLoadPdes(bunkerHillNode, pdesToUnload, involvedCards));
            result.Combine(ModifyPdes(bunkerHillNode, pdesToModify, involvedCards));
            result.Combine(LoadPdes(bunkerHillNode, pdesToLoad, involvedCards));

            // Send new values
            foreach (IVoiceServiceFxsCard card in involvedCards)
            {
                result.Combine(card.CommitVoiceApplicationChangesToCard());
            }

            return result;
        }

        /// <summary>
        /// Adds no steps and no cards, so unloaded PDEs cause no writes to a card.
        /// </summary>
        private Scenario UnLoadPdes(IBunkerHillNode node, ICollection<IProtocolDependentElement> pdesToUnload, List<IVoiceServiceFxsCard> involvedCards)
        {
            var result = new Scenario(node.Address, true);

            return result;
        }

        /// <summary>
        /// Keeps the PDEs of this node's FXS cards and groups them by owning card (a port's Card,
        /// or the card itself). For each card it writes expected properties that are missing from
        /// the measured side. It also writes shared ones whose Value differs, because that
        /// comparison is done separately from Equals.
        /// </summary>
        private Scenario ModifyPdes(IBunkerHillNode node, ICollection<PDEModificationInfo> pdesToModify, List<IVoiceServiceFxsCard> involvedCards)
        {
            var result = new Scenario(node.Address, true);

            var myFxsPdes = pdesToModify.FilterMyFxsCards(node).ToList();
            foreach (var pde in myFxsPdes.GroupBy(pde =>
            {
                var pp = pde.ExpectedPDE.NcElement as INCVoiceServiceFxsPort;
                return (pp?.Card ?? pde.ExpectedPDE.NcElement) as IVoiceServiceFxsCard;
            }))
            {
                var card = pde.Key;
                // The measured card is taken from the group's first entry and is assumed to match
                // all of the group's entries.
                var measuredElement = pde.First().MeasuredPDE.NcElement;
                var measuredCard = ((measuredElement as INCVoiceServiceFxsPort)?.Card ??
                                     measuredElement) as IVoiceServiceFxsCard;

                // All filtered PDEs are passed in; GetPropertiesForCard keeps only those that
                // belong to the given card.
                var expectedProperties = GetPropertiesForCard(card, myFxsPdes.Select(m => m.ExpectedPDE));
                var measuredProperties = GetPropertiesForCard(measuredCard, myFxsPdes.Select(m => m.MeasuredPDE));

                var difference = expectedProperties.Except(measuredProperties).ToList();
                foreach (var property in expectedProperties.Intersect(measuredProperties))
                {
                    // Throws if the measured list holds two entries that Equals treats as the
                    // same.
                    var measuredProperty = measuredProperties.Single(p => p.Equals(property));
                    if (!property.Value.Equals(measuredProperty.Value))
                    {
                        difference.Add(property);
                    }
                }

                // A card counts as involved only if something differs. Properties that are
                // measured but not expected are left on the card.
                if (difference.Any())
                {
                    result.AddComment("MODIFY: Voice application expert properties on card {0}", card.Address);
                    involvedCards.Add(card);
                }

                foreach (var property in difference)
                {
                    result.Combine(node.SetExpertPropertyValue(card, property.Name, property.Value, property.RowIndex));
                }
            }

            return result;
        }

        /// <summary>
        /// Gathers properties from PDEs whose element is the card itself or a port whose Card is
        /// the card. Each PDE gets a fresh OK result, so one failure does not empty the rest, and
        /// those errors are dropped.
        /// </summary>
        private List<ExpertPropertyValue> GetPropertiesForCard(IVoiceServiceFxsCard card,
            IEnumerable<IProtocolDependentElement> pdes)
        {
            var properties = new List<ExpertPropertyValue>();

            foreach (var pde in pdes)
            {
                var result = MethodResult.OK;
                var pp = pde.NcElement as INCVoiceServiceFxsPort;
                if (pp != null && pp.Card == card)
                {
                    // port
                    properties.AddRange(GetPropertiesForPde(pde, ref result));
                }
                else if (pde.NcElement == card)
                {
                    properties.AddRange(GetPropertiesForPde(pde, ref result));
                }
            }

            return properties;
        }

        /// <summary>
        /// Grouped in the same way as ModifyPdes, but every property of the loaded PDEs is written
        /// without any comparison.
        /// </summary>
        private Scenario LoadPdes(IBunkerHillNode node, ICollection<IProtocolDependentElement> pdesToLoad, List<IVoiceServiceFxsCard> involvedCards)
        {
            var result = new Scenario(node.Address, true);

            var myFxsPdes = pdesToLoad.FilterMyFxsCards(node).ToList();
            foreach (var pde in myFxsPdes.GroupBy(pde =>
            {
                var pp = pde.NcElement as INCVoiceServiceFxsPort;
                return (pp?.Card ?? pde.NcElement) as IVoiceServiceFxsCard;
            }))
            {
                var card = pde.Key;
                var properties = GetPropertiesForCard(card, myFxsPdes);

                if (properties.Any())
                {
                    result.AddComment("LOAD: Voice application expert properties to card {0}", card.Address);
                    involvedCards.Add(card);
                }

                foreach (var property in properties)
                {
                    result.Combine(node.SetExpertPropertyValue(card, property.Name, property.Value, property.RowIndex));
                }
            }

            return result;
        }

        #endregion

        protected override Address CreateAddress()
        {
            // Wraps the base address as an application address.
            return Address.CreateApplicationAddress(base.CreateAddress());
        }

        public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
        {
            // We only want one VoiceAppDefaultConfig object for all the voice applications (=> maximum is 1)
            return 1;
        }

        #region Management of the element

        /// <summary>
        /// The first type that matches decides the branch. Any element that is not a voice app, FXS
        /// card or FXS port adds a cannotAddElementToProtocol error.
        /// </summary>
        public override void AddElementToProtocol(IElementNc element, ref MethodResult result)
        {
            if (element is IVoiceProtocolApp)
            {
                AddVoiceApp(element as IVoiceProtocolApp);
            }
            else if (element is IVoiceServiceFxsCard)
            {
                AddCard(element);
            }
            else if (element is INCVoiceServiceFxsPort)
            {
                AddPort(element);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotAddElementToProtocol, element));
            }
        }

        /// <summary>
        /// Registers the app, adds each of its ports (which adds their cards and nodes too), then
        /// enables this protocol on the app. The result of enabling is not passed back.
        /// </summary>
        private void AddVoiceApp(IVoiceProtocolApp app)
        {
            AddProtocolDependentElement(app);

            foreach (var port in app.PortList)
            {
                AddPort(port);
            }

            var result = MethodResult.OK;
            app.EnableProtocol(this, ref result);
        }

        /// <summary>
        /// Non-FXS ports are ignored. The port's PDE is added before the defaults are seeded,
        /// because AddFxsPortDefaultExpertProperties counts the card's ports in PortList to detect
        /// the first one.
        /// </summary>
        private void AddPort(IElementNc port)
        {
            var fxsPort = port as INCVoiceServiceFxsPort;
            if (fxsPort != null)
            {
                AddCard(fxsPort.Card);
                AddProtocolDependentElement(fxsPort);

                MethodResult result = MethodResult.OK;
                fxsPort.EnableProtocol(this, ref result);
                AddFxsPortDefaultExpertProperties(fxsPort, result);
            }
        }

        /// <summary>
        /// Card defaults are added only when this is the only port of its card in PortList. Port
        /// and account defaults use the port number as row index. If redundancy is configured,
        /// account defaults are also added at row 8 + port, so port 3 also gets row 11.
        /// </summary>
        private void AddFxsPortDefaultExpertProperties(INCVoiceServiceFxsPort port, MethodResult result)
        {
            if (port == null)
            {
                return;
            }

            var card = port.Card as IVoiceServiceFxsCard;

            if (this.PortList.Count(p => p.Card == card) == 1)
            {
                AddDefaultExpertProperties(card, DefaultExpertProperties.CardProperties, null, result);
            }

            AddDefaultExpertProperties(card, DefaultExpertProperties.PortProperties, port.PortNumber.ToString(), result);
            AddDefaultExpertProperties(card, DefaultExpertProperties.AccountProperties, port.PortNumber.ToString(), result);

            // Single throws unless the port has exactly one voice service with exactly one enabled
            // voice app.
            var app = port.GetAllConfiguredServices<IVoiceService>().Single().GetEnabledProtocols<IVoiceProtocolApp>().Single();
            var fxsPortProperties = app.GetFxsPortProperties(port, ref result);

            if (result.Success && fxsPortProperties.HasRedudancyConfigured(app.Service))
            {
                AddDefaultExpertProperties(card, DefaultExpertProperties.AccountProperties, (8 + port.PortNumber).ToString(), result);
            }
        }

        private void AddDefaultExpertProperties(IVoiceServiceFxsCard card, Dictionary<string, string> properties, string rowIndex, MethodResult result)
        {
            foreach (var property in properties)
            {
                AddExpertProperty(card, property.Key, property.Value, rowIndex, result);
            }
        }

        /// <summary>
        /// Re-reads all of the card's properties on each call, and adds the value only if an equal
        /// ExpertPropertyValue is not already there. This keeps repeated seeding from writing
        /// again.
        /// </summary>
        private void AddExpertProperty(IVoiceServiceFxsCard card, string propertyName, string value, string rowIndex, MethodResult result)
        {
            var existingProperties = GetProperties(card, ref result);
            var property = new ExpertPropertyValue { Name = propertyName, Value = value, RowIndex = rowIndex };

            if (!existingProperties.Contains(property))
            {
                AddProperty(card, property, ref result);
            }
        }

        /// <summary>
        /// Registers the card's node and enables this protocol on it, then does the same for the
        /// card. Elements that are not FXS cards are ignored.
        /// </summary>
        private void AddCard(IElementNc card)
        {
            if (card is IVoiceServiceFxsCard)
            {
                var node = card.GetNode();

                AddProtocolDependentElement(node);
                MethodResult resultNode = MethodResult.OK;
                node.EnableProtocol(this, ref resultNode);

                AddProtocolDependentElement(card);

                card.EnableProtocol(this, ref resultNode);
            }
        }

        /// <summary>
        /// Only voice apps are handled. For other elements the cast gives null and nothing happens,
        /// with result left as it was.
        /// </summary>
        public override void RemoveElementFromProtocol(IElementNc element, ref MethodResult result)
        {
            RemoveVoiceApp(element as IVoiceProtocolApp);
        }

        private void RemoveVoiceApp(IVoiceProtocolApp app)
        {
            if (app != null)
            {
                // The cards are collected from the ports before the ports are removed.
                var cards = app.PortList.GetCards<IVoiceServiceFxsCard>();

                foreach (INCVoiceServiceFxsPort port in app.PortList)
                {
                    RemovePort(port);
                }

                // RemoveCard keeps a card that still has ports in PortList, such as ports of
                // another voice app.
                foreach (IVoiceServiceFxsCard card in cards)
                {
                    RemoveCard(card);
                }

                DeleteProtocolDependentElement(app);
                app.DisableProtocol(this);
            }
        }

        private void RemovePort(INCVoiceServiceFxsPort port)
        {
            DeleteProtocolDependentElement(port);
            port.DisableProtocol(this);
        }

        private void RemoveCard(IVoiceServiceFxsCard card)
        {
            if (this.PortList.Count(p => p.Card == card) == 0)
            {
                DeleteProtocolDependentElement(card);
                card.DisableProtocol(this);
            }
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            return new List<string>();
        }

        /// <summary>
        /// Any dependent element may be removed automatically.
        /// </summary>
        public override bool CanBeAutoRemoved(IElementNc elementNc, ref MethodResult result)
        {
            return true;
        }

        /// <summary>
        /// Deletion is refused every time, with a cannotBeDeleted error.
        /// </summary>
        public override bool DeleteAllowed(ref MethodResult result)
        {
            result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceAppDefaultConfigCannotBeDeleted));
            return false;
        }

        /// <summary>
        /// After the base handling, tries to drop the removed port's card. The card stays if any of
        /// its ports is still listed in PortList.
        /// </summary>
        public override void NotifyDependentElementChildRemoved(IElementNc dependentElement, IElementNc removedChild)
        {
            base.NotifyDependentElementChildRemoved(dependentElement, removedChild);

            if (dependentElement is IVoiceProtocolApp && removedChild is INCVoiceServiceFxsPort)
            {
                var cardToRemove = (removedChild as INCVoiceServiceFxsPort)?.Card as IVoiceServiceFxsCard;
                RemoveCard(cardToRemove);
            }
        }

        /// <summary>
        /// Seeds the port's defaults again. Entries that already exist with the same value are
        /// skipped by AddExpertProperty.
        /// </summary>
        public void NotifyDependentElementChildModified(IVoiceProtocolApp app, INCVoiceServiceFxsPort port)
        {
            MethodResult result = MethodResult.OK;
            AddFxsPortDefaultExpertProperties(port, result);
        }

        /// <summary>
        /// For a port added to a voice app, AddElementToProtocol registers it and its card, enables
        /// the protocol and seeds defaults. The protocol is then enabled and defaults seeded once
        /// more, and that second pass skips entries already present.
        /// </summary>
        public override void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild)
        {
            base.NotifyDependentElementChildAdded(dependentElement, addedChild);

            if (dependentElement is IVoiceProtocolApp && addedChild is INCVoiceServiceFxsPort)
            {
                MethodResult result = MethodResult.OK;
                AddElementToProtocol(addedChild, ref result);
                addedChild.EnableProtocol(this, ref result);
                AddFxsPortDefaultExpertProperties(addedChild as INCVoiceServiceFxsPort, result);
            }
        }

        public override int GetMeasuredProtocolOrderIndex(IList<INCProtocol> protocols)
        {
            // Uses the largest possible int as this protocol's order index for the measured model.
            return int.MaxValue;
        }
        #endregion
    }
}
