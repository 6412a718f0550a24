/*
 * Runs a modal designer that edits a copy of a diagram and can write the edits back to the
 * original. RunDesignerCore copies the original into the designer diagram, starts tracking
 * changes, hooks the form's closing to a confirm-and-apply step, adds a ribbon button that applies
 * and closes, and then shows the form. Every write-back goes through the caller's
 * executeApplyChanges callback, which supplies the deserialization context for the copy.
 * InitializeDesignerDiagram separately swaps protection-related item properties for proxy
 * properties. These proxies read and write a dictionary kept in each item's Tag instead of the
 * item's own properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using DevExpress.Diagram.Core.Native.Serialization;
using DevExpress.Internal;
using DevExpress.Utils.Design;

namespace DevExpress.Diagram.Core.Native {
    static class DiagramDesigner {
        internal const string TransactionName = "Applying changes to DiagramControl";
        const string ProtectionCategoryID = "Protection";
        const string ChildProtectionCategoryID = "Child Protection";
        internal const int PropertyGridWidth = 360;
        internal const int PropertyGridValueColumnWith = 90;
        internal const int PropertyGridRecordWith = 60;
        internal const string RibbonGroupDesignerName = "gDesignerGroup";
        internal const string RibbonItemCloseDesignerAndApplyChangesName = "bCloseDesignerAndApplyChanges";
        internal const string CloseConfirmationMessage = "Do you want to apply the changes and close the designer?";
        internal static readonly string[] HiddenRibbonItems = new string[] { DefaultBarItemNames.Save, DefaultBarItemNames.SaveFile };

        /// <summary>
        /// Builds one "Designer" group on the Home ribbon page. Its Name is the ContainerName of
        /// the button created in CreateAddingRibbonItemInfo, so both must use
        /// RibbonGroupDesignerName or the button has no group to go into.
        /// </summary>
        static CustomRibbonGroupInfo[] CreateAddingRibbonGroupInfo() {
            return new CustomRibbonGroupInfo[] { 
                new CustomRibbonGroupInfo() { 
                    Name = RibbonGroupDesignerName,
                    ContainerName = DefaultBarItemNames.HomeRibbonPage,
                    Caption = "Designer",
                },
            };
        }

        static CustomRibbonItemInfo[] CreateAddingRibbonItemInfo<TDiagram, TControl, TForm, TClosingHandler>(
            TDiagram designerDiagram,
            TDiagram originalDiagram,
            Action<Action<RootDeserializationContext>> executeApplyChanges,
            FormTraits<TControl, TForm, TClosingHandler> traits,
            Action unsubscribeConfirmation)
            where TDiagram : TControl, IDiagramControl
            where TForm : class {

            // The form is looked up when the command runs, not when the ribbon info is built, so
            // it finds whatever form hosts designerDiagram at that moment.
            Action closeDesigner = () => traits.Close(traits.FindForm((TControl)designerDiagram));
            return new CustomRibbonItemInfo[] {
                new CustomRibbonItemInfo() {
                    Name = RibbonItemCloseDesignerAndApplyChangesName,
                    ContainerName = RibbonGroupDesignerName,
                    Caption = "Close and Apply Changes",
                    ToolTipCaption = "Apply Changes",
                    ToolTipDescription = "Close Designer and apply changes",
                    GlyphPath = "Images/Svg/ApplyChanges.svg",
                    RibbonItemStyle = "Large",
                    Command = () => {
                        // Detaches the closing handler before applying and closing. Otherwise
                        // closeDesigner would fire that handler, which could ask the confirmation
                        // question and apply the changes a second time.
                        unsubscribeConfirmation();
                        ApplyChanges(designerDiagram, originalDiagram, executeApplyChanges);
                        closeDesigner();
                    },
                },
            };
        }

        /// <summary>
        /// The order matters: the copy runs before CanApplyChanges subscribes, so events raised
        /// while copying are not counted as user changes. The closing handler and the ribbon
        /// command share designerForm and formClosing, so the command can unsubscribe the exact
        /// handler that was subscribed.
        /// </summary>
        internal static void RunDesignerCore<TDiagram, TControl, TForm, TClosingHandler>(
            TDiagram originalDiagram,
            TDiagram designerDiagram,
            IntPtr ownerWindowHandle,
            Action<Action<RootDeserializationContext>> executeApplyChanges,
            FormTraits<TControl, TForm, TClosingHandler> traits,
            Action<CustomRibbonItemsInfo> updateAppearance)
            where TDiagram : TControl, IDiagramControl
            where TForm : class {

            // With a null original, the designer keeps whatever designerDiagram already holds, and
            // any later attempt to apply throws InvalidOperationException inside ApplyChanges.
            if (originalDiagram != null) {
                DiagramExtensionsCore.CopyTo(originalDiagram, designerDiagram, null);
            }

            var canApplyChanges = CanApplyChanges(designerDiagram);

            // The handler's callback returns the negation of TryCloseDesigner, so it yields true
            // exactly when that close attempt returns false.
            var formClosing = traits.CreateClosingHandler(() => !TryCloseDesigner(designerDiagram, originalDiagram, executeApplyChanges, canApplyChanges));
            var designerForm = traits.FindForm((TControl)designerDiagram);
            traits.SubscribeClosing(designerForm, formClosing);

            updateAppearance(new CustomRibbonItemsInfo() {
                GroupInfo = CreateAddingRibbonGroupInfo(),
                ItemInfo = CreateAddingRibbonItemInfo(designerDiagram, originalDiagram, executeApplyChanges, traits, () => traits.UnsubscribeClosing(designerForm, formClosing))
            });

            // Replaces the Save File command so that saving inside the designer closes the form,
            // which in turn goes through the closing handler above.
            UpdateDefaultCommandHandlers(designerDiagram, traits);

            // Fit-to-page is deferred to the form's Shown event instead of being run before the
            // dialog opens.
            traits.SubscribeShown(designerForm, () => ZoomActions.FitToPage(designerDiagram));

            traits.ShowDialog(designerForm, ownerWindowHandle);
        }

        /// <summary>
        /// The copy back runs inside the action handed to executeApplyChanges, so the caller
        /// decides when it runs and provides the context. The null check sits inside that action,
        /// so the exception is raised only if the caller actually invokes it.
        /// </summary>
        static void ApplyChanges(IDiagramControl designerDiagram, IDiagramControl originalDiagram, Action<Action<RootDeserializationContext>> executeApplyChanges) {
            executeApplyChanges(rootDeserializationContext => {
                if(originalDiagram == null)
                    throw new InvalidOperationException();
                designerDiagram.CopyTo(originalDiagram, rootDeserializationContext);
            });
        }

        /// <summary>
        /// hasChanges is a captured local, and the returned delegate reads its current value on
        /// each call. The |= makes the flag sticky. For example, an edit sets HasChanges true, so
        /// the flag becomes true; an undo back to HasChanges false leaves the flag true. Loading a
        /// document always sets the flag, whatever HasChanges says.
        /// </summary>
        internal static Func<bool> CanApplyChanges(IDiagramControl designerDiagram) {
            var hasChanges = false;
            designerDiagram.Events.SubscribeHasChangesChangedInternal(e => hasChanges |= designerDiagram.HasChanges);
            designerDiagram.Events.SubscribeDocumentLoaded(e => hasChanges = true);
            return () => hasChanges;
        }

        static bool TryCloseDesigner(
            IDiagramControl designerDiagram,
            IDiagramControl originalDiagram,
            Action<Action<RootDeserializationContext>> executeApplyChanges,
            Func<bool> canApplyChanges) {
            // Passes three callbacks: a predicate that ignores its argument and asks
            // canApplyChanges, an apply step that copies from the diagram it is given into
            // originalDiagram, and the confirmation text.
            return designerDiagram.TryApplyDiagramChanges(
                x => canApplyChanges(),
                x => ApplyChanges(x, originalDiagram, executeApplyChanges),
                () => CloseConfirmationMessage
            );
        }

        static void UpdateDefaultCommandHandlers<TDiagram, TControl, TForm, TClosingHandler>(
            TDiagram designerDiagram,
            FormTraits<TControl, TForm, TClosingHandler> traits)
            where TDiagram : TControl, IDiagramControl
            where TForm : class {
            // Registers a SaveFileCommand handler that only closes the hosting form; the null and
            // false arguments are passed through unchanged.
            designerDiagram.Commands().RegisterHandlers(
                 registrator => registrator.RegisterHandler(DiagramCommandsBase.SaveFileCommand,
                 () => traits.Close(traits.FindForm((TControl)designerDiagram)), null),
                 false);
        }

        /// <summary>
        /// Attach these handlers to the designer diagram so that its property grid and serializer
        /// see the proxy properties built below.
        /// </summary>
        internal static void InitializeDesignerDiagram(IDiagramControl diagram) {
            diagram.Events.SubscribeCustomGetEditableItemProperties(AddEditableItemProperties);
            diagram.Events.SubscribeCustomGetSerializableItemProperties(AddSerializableItemProperties);
        }

        /// <summary>
        /// Removes any descriptor already registered under the same name, then adds the one
        /// described by the expression. The item's real property stays visible, with no proxying.
        /// </summary>
        static void AddBrowsableProperty<TItem, T>(PropertyDescriptorCollection properties, Expression<Func<TItem, T>> getProperty) where TItem : IDiagramItem {
            var property = ExpressionHelper.GetProperty<TItem, T>(getProperty);
            properties.Remove(properties[property.Name]);
            properties.Add(property);
        }

        /// <summary>
        /// Picks which properties become proxies from the item type. Every item gets the seven
        /// common flags. Connectors get the connector flags; other items get the attach, snap,
        /// parent and resize flags. CanEdit is proxied for connectors, containers and shapes but
        /// not images, and CanRotate only for shapes and images. Containers are tested before
        /// shapes, so a type that is both takes only the container branch.
        /// </summary>
        static void ReplaceFakeItemProperties(PropertyDescriptorCollection properties, Type itemType) {
            ReplaceWithFakeItemProperty<IDiagramItem, bool>(properties,
                x => x.AffectedByLayoutAlgorithms, ProtectionCategoryID);
            ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                x => x.CanDeleteWithoutParent, ProtectionCategoryID);
            ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                x => x.CanCopyWithoutParent, ProtectionCategoryID);
            ReplaceWithFakeItemProperty<IDiagramItem, bool>(properties,
                x => x.CanDelete, ProtectionCategoryID);
            ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                x => x.CanSelect, ProtectionCategoryID);
            ReplaceWithFakeItemProperty<IDiagramItem, bool>(properties,
                x => x.CanCopy, ProtectionCategoryID);
            ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                x => x.CanMove, ProtectionCategoryID);
            if (typeof(IDiagramConnector).IsAssignableFrom(itemType)) {
                ReplaceWithFakeItemProperty<IDiagramConnector, ConnectorPointRestrictions>(properties,
                    x => x.BeginPointRestrictions, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramConnector, ConnectorPointRestrictions>(properties,
                    x => x.EndPointRestrictions, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramConnector, bool>(properties,
                    x => x.CanChangeRoute, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramConnector, bool>(properties,
                    x => x.CanDragBeginPoint, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramConnector, bool>(properties,
                    x => x.CanDragEndPoint, ProtectionCategoryID);
                // The point indexes are re-added as real browsable properties, not proxies, so
                // editing them changes the connector itself.
                AddBrowsableProperty<IDiagramConnector, int>(properties, x => x.BeginItemPointIndex);
                AddBrowsableProperty<IDiagramConnector, int>(properties, x => x.EndItemPointIndex);
                ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties, x => x.CanEdit, ProtectionCategoryID);
            } else {
                ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                    x => x.CanAttachConnectorBeginPoint, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                    x => x.CanSnapToOtherItems, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                    x => x.CanSnapToThisItem, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                    x => x.CanAttachConnectorEndPoint, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                    x => x.CanChangeParent, ProtectionCategoryID);
                ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                    x => x.CanResize, ProtectionCategoryID);
                // Child-related flags go under the Child Protection category, while DragMode and
                // CanEdit stay under Protection.
                if (typeof(IDiagramContainer).IsAssignableFrom(itemType)) {
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanDeleteWithoutParent, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanCopyWithoutParent, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanAttachConnectorBeginPoint, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanSnapToOtherItems, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanSnapToThisItem, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanAttachConnectorEndPoint, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanChangeParent, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanSelect, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanResize, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanRotate, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanEdit, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.ItemsCanMove, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, bool>(properties,
                        x => x.CanAddItems, ChildProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramContainer, ContainerDragMode>(properties,
                        x => x.DragMode, ProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties, x => x.CanEdit, ProtectionCategoryID);
                } else if (typeof(IDiagramShape).IsAssignableFrom(itemType)) {
                    ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                        x => x.CanRotate, ProtectionCategoryID);
                    ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties, x => x.CanEdit, ProtectionCategoryID);
                } else if (typeof(IDiagramImage).IsAssignableFrom(itemType)) {
                    ReplaceWithFakeItemProperty<IDiagramItem, bool?>(properties,
                        x => x.CanRotate, ProtectionCategoryID);
                }
            }
        }
        /// <summary>
        /// Removes the real property and adds a proxy with the same name. The proxy's getter reads
        /// the item's PropertyBag and its setter writes there, so the item's own property never
        /// changes. If the bag has no entry, the getter returns the value of the property's
        /// DefaultValueAttribute, so the property must carry that attribute. For example, reading
        /// CanMove on a new item returns its default; setting it to false stores false under
        /// "CanMove" in Tag.
        /// </summary>
        static void ReplaceWithFakeItemProperty<TItem,TProperty>(PropertyDescriptorCollection properties, Expression<Func<TItem, TProperty>> getProperty, string categoryID = ProtectionCategoryID) {
            var property = ExpressionHelper.GetProperty<TItem, TProperty>(getProperty);
            properties.Remove(property.Name);
            var defaultValueAttribute = property.Attribute<DefaultValueAttribute>();
            var attributes = new Attribute[] { new CategoryAttribute(categoryID), defaultValueAttribute };
            // Only bool? properties get NullableBooleanConverter; every other type gets a null
            // converter.
            TypeConverter converter = typeof(TProperty) == typeof(bool?) ? new NullableBooleanConverter() : null;
            var proxyProperty = 
                CustomPropertiesHelper.CreateProxyProperty<TProperty>(
                property.Name,
                x => (TProperty)(((IDictionary<string, object>)x.PropertyBag())
                    .GetValueOrDefault(property.Name, defaultValueAttribute.Value)),
                (x, v) => x.PropertyBag()[property.Name] = v, attributes, converter);
            properties.Add(proxyProperty);
        }

        /// <summary>
        /// Reuses Tag when it already holds a Dictionary&lt;string, object&gt;; otherwise Tag is
        /// replaced by a new empty dictionary, dropping its previous value. This happens even on a
        /// read, so merely getting a proxy value claims Tag.
        /// </summary>
        static Dictionary<string, object> PropertyBag(this IDiagramItem item) {
            var result = (item.Tag as Dictionary<string, object>) ?? new Dictionary<string, object>();
            item.Tag = result;
            return result;
        }

        static void AddEditableItemProperties(IDiagramCustomGetEditableItemPropertiesEventArgs e) {
            // The diagram root is skipped, so it gets neither proxies nor the extra browsable
            // properties.
            if(e.Item is IDiagramRoot)
                return;
            ReplaceFakeItemProperties(e.Properties, e.Item.GetType());
            // Anchors is exposed for every non-root item except connectors, and StrokeDashArray
            // for every non-root item.
            if(!(e.Item is IDiagramConnector)) {
                AddBrowsableProperty<IDiagramItem, Sides>(e.Properties, x => x.Anchors);
            }
            AddBrowsableProperty<IDiagramItem, DiagramDoubleCollection>(e.Properties, x => x.StrokeDashArray);
        }

        static void AddSerializableItemProperties(IDiagramCustomGetSerializableItemPropertiesEventArgs e) {
            // No item instance is available here, so the checks use e.ItemType.
            if(typeof(IDiagramRoot).IsAssignableFrom(e.ItemType))
                return;
            string propertyName = ExpressionHelper.GetPropertyName<IDiagramItem, object>(x => x.Tag);
            // Tag is taken out of the serializable list, and the proxy properties are added in its
            // place. The values kept in Tag are therefore exposed to serialization under the
            // proxies' names rather than as the Tag object.
            e.Properties.Remove(propertyName);
            ReplaceFakeItemProperties(e.Properties, e.ItemType);
        }
    }
}
