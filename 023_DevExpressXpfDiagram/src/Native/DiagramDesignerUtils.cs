/*
 * Opens a modal ribbon window that hosts a diagram designer control for a design-time
 * DiagramControl model item, or for its TemplateDiagram property, and writes the edits back to
 * that model. RunDesignTimeDesigner and RunTemplateDesigner both lead into RunDesignerCore.
 * RunDesignerCore opens one model editing scope, passes DiagramDesigner.RunDesignerCore an
 * apply-changes callback built on a RootDeserializationContext, and then commits the scope only if
 * that callback ran; otherwise it reverts. Ribbon changes are made on the designer's Loaded event
 * through UpdateRibbonItemsCore, which queues controller actions and runs them between BeginInit
 * and EndInit. ShowBindingEditorDialog turns the binding editor dialog's result into a binding for
 * template diagram items.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Markup;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Diagram.Core.Native;
using DevExpress.Diagram.Core.Native.Serialization;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI;
using DevExpress.Mvvm.UI.Interactivity.Internal;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.UI.Native.ViewGenerator.Model;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.PropertyGrid;

namespace DevExpress.Xpf.Diagram.Native {
    #region ShowingForm
    public static partial class DiagramDesignerUtils {
        /// <summary>
        /// Adapts WPF Window to the FormTraits contract. Closing sets Cancel to the form callback's
        /// result. Show sets the native owner handle through WindowInteropHelper and then calls
        /// ShowDialog, so the designer runs modally over the host window. The property delegates
        /// bind or unbind a Window dependency property by name, and the last delegate returns the
        /// name "Title".
        /// </summary>
        internal static readonly FormTraits<Control, Window, CancelEventHandler> WindowTraits = new FormTraits<Control, Window, CancelEventHandler>(
            form => new CancelEventHandler((o, e) => e.Cancel = form()),
            (form, handler) => form.Closing += handler, (form, handler) => form.Closing -= handler,
            (form, action) => form.Loaded += (o, e) => action(),
            (form) => form.Close(),
            (form, ownerHandle) => { var window = new WindowInteropHelper(form); window.Owner = ownerHandle; form.ShowDialog(); },
            (control) => Window.GetWindow(control),
            (window, control, windowPropertyName, controlPropertyName) => {
                // The binding path is the window property name with the control as source, so the
                // control must expose a property of that same name; the binding is one-way, so
                // edits in the window never flow back.
                var binding = new Binding(windowPropertyName) { Source = control, Mode = BindingMode.OneWay };
                // The name is looked up as a dependency property registered on Window; binding and
                // clearing both depend on this lookup.
                var descriptor = DependencyPropertyDescriptor.FromName(windowPropertyName, typeof(Window), typeof(Window));
                window.SetBinding(descriptor.DependencyProperty, binding);
            },
            (window, windowPropertyName) => {
                var descriptor = DependencyPropertyDescriptor.FromName(windowPropertyName, typeof(Window), typeof(Window));
                BindingOperations.ClearBinding(window, descriptor.DependencyProperty);
            }, (window) => ExpressionHelper.GetPropertyName<Window, string>(x => x.Title));
    }
    #endregion
    #region Run Designers
    public static partial class DiagramDesignerUtils {
        /// <summary>
        /// Design-time mode: the same model item is both the editing scope root and the diagram,
        /// and there is no create callback. RunDesignerCore therefore throws
        /// InvalidOperationException if the item has no current value.
        /// </summary>
        internal static void RunDesignTimeDesigner(IModelItem modelItem, DiagramDesignerControl designerDiagram, IntPtr ownerWindowHandle, Theme theme, Func<Window, object> getImageForInsert) {
            RunDesignerCore(modelItem, modelItem, null, designerDiagram, ownerWindowHandle, theme, getImageForInsert);
        }
        internal static void RunTemplateDesigner(IModelItem modelItem, DiagramDesignerControl designerDiagram, IntPtr ownerWindowHandle, Theme theme, Func<Window, object> getImageForInsert) {
            // Template-specific setup must run before RunDesignerCore, so that its Loaded handlers
            // and adorner factory are in place when the window opens.
            InitializeTemplateDiagram(designerDiagram);
            IModelProperty templateDiagramProperty = modelItem.Properties["TemplateDiagram"];
            // The callback runs only when TemplateDiagram is empty. It stores a new DiagramControl
            // model item in the property and returns it; because it runs inside the editing scope,
            // the creation is undone together with everything else if the changes are discarded.
            RunDesignerCore(modelItem, templateDiagramProperty.Value, () => {
                templateDiagramProperty.SetValue(modelItem.Context.CreateItem(typeof(DiagramControl)));
                return templateDiagramProperty.Value;
            }, designerDiagram, ownerWindowHandle, theme, getImageForInsert);
        }
        /// <summary>
        /// Ribbon and title updates wait for Loaded because the window and ribbon only exist once
        /// the control is displayed. The adorner factory wraps each item in a binding indicator,
        /// and ShowBindingEditorDialog is registered as the binding editor.
        /// </summary>
        internal static void InitializeTemplateDiagram(DiagramControl designerDiagram) {
            designerDiagram.Loaded += (o, e) => {
                UpdateRibbon(designerDiagram as DiagramDesignerControl);
                UpdateWindowTitle(designerDiagram);
            };
            TemplateDiagramDesigner.InitializeTemplateDesignerDiagram(designerDiagram, item =>
                designerDiagram.CreateAdornerEx<BindingIndicatorAdorner, IBindingIndicatorAdorner>(new BindingIndicatorAdorner((DiagramItem)item)),
                ShowBindingEditorDialog);
        }
        /// <summary>
        /// Replaces the plain Title binding set by PrepareWindow with one that goes through
        /// TemplateDesignerTitleConverter. It does nothing when the control is not yet inside a
        /// window.
        /// </summary>
        static void UpdateWindowTitle(DiagramControl designerDiagram) {
            Window templateDesignerWindow = Window.GetWindow(designerDiagram);
            if(templateDesignerWindow == null)
                return;
            BindingOperations.ClearBinding(templateDesignerWindow, Window.TitleProperty);
            Binding binding = new Binding(DiagramControl.TitleProperty.Name) { Source = designerDiagram };
            binding.Converter = new TemplateDesignerTitleConverter();
            BindingOperations.SetBinding(templateDesignerWindow, Window.TitleProperty, binding);
        }
        /// <summary>
        /// Order matters: groups and items are moved first, then pages, groups and items are
        /// hidden. Each of these calls runs its own pass of queued actions on the ribbon.
        /// </summary>
        internal static void UpdateRibbon(DiagramDesignerControl designerDiagram) {
            var ribbon = GetRibbon(designerDiagram);
            if(ribbon == null)
                return;
            ribbon.AllowCustomization = false;
            MoveTemplateDesignerRibbonItems(designerDiagram);
            HideRibbonContainerElements(designerDiagram, TemplateDiagramDesigner.HiddenRibbonPages);
            HideRibbonContainerElements(designerDiagram, TemplateDiagramDesigner.HiddenRibbonGroups);
            HideRibbonItems(designerDiagram, TemplateDiagramDesigner.HiddenRibbonItems);
        }
        static void RunDesignerCore(IModelItem root, IModelItem originalDiagramModelItem, Func<IModelItem> createOriginalDiagramModelItem, DiagramControl designerDiagram, IntPtr ownerWindowHandle, Theme theme, Func<Window, object> getImageForInsert) {
            // A null model item gives a null diagram here, just like an item that has no current
            // value.
            DiagramControl originalDiagram = originalDiagramModelItem.Return(x => { return (DiagramControl)x.GetCurrentValue(); }, () => null);
            // The designer needs either an existing diagram or a way to create one.
            if(originalDiagram == null && createOriginalDiagramModelItem == null)
                throw new InvalidOperationException();
            PrepareWindow(designerDiagram, theme);
            // Image insertion is wired only when a callback is given. Returning null from it
            // cancels the open-image dialog. CustomLoadImage passes a Uri on as its OriginalString
            // and passes any other image data through unchanged.
            if(getImageForInsert != null) {
                designerDiagram.ShowingOpenImageDialog += (o, e) => { Window window = Window.GetWindow((DependencyObject)o); e.ImageSourceToOpen = getImageForInsert(window); e.Cancel = e.ImageSourceToOpen == null; };
                designerDiagram.CustomLoadImage += (o, e) => {
                    e.ImageSource = (e.ImageData as Uri).Return(x => (object)x.OriginalString, () => e.ImageData);
                };
            }
            // The designer control is hosted inside a design-time process, so design mode is
            // switched off and behaviors are enabled to make it act as it would at runtime.
            DesignerProperties.SetIsInDesignMode(designerDiagram, false);
            InteractionHelper.SetEnableBehaviorsInDesignTime(designerDiagram, true);
            DiagramDesigner.InitializeDesignerDiagram(designerDiagram);
            IModelItem actualOriginalDiagramModelItem = originalDiagramModelItem;
            // Every model change, including creating the template diagram, happens in this one
            // scope, so a single Complete or Revert covers all of them.
            using(var modelEditingScope = root.BeginEdit("Applying changes to DiagramControl")) {
                bool needCommitTransaction = false;
                if(originalDiagram == null) {
                    actualOriginalDiagramModelItem = createOriginalDiagramModelItem();
                    // The scope is updated before the newly created item's current value is read,
                    // so the cast below works on the freshly set instance.
                    modelEditingScope.Update();
                    originalDiagram = (DiagramControl)actualOriginalDiagramModelItem.GetCurrentValue();
                    TemplateDiagramDesigner.SetDefaultSerializableDiagramProperties(originalDiagram);
                }
                var watch = new Stopwatch();
                watch.Start();
                // needCommitTransaction is read after this call returns, so it reflects whether
                // the apply callback ran during the designer session. Each time the callback runs,
                // it replays the designer's state into the model through the deserialization
                // context.
                DiagramDesigner.RunDesignerCore(originalDiagram, designerDiagram, ownerWindowHandle, (executeApplyChanges) => {
                    executeApplyChanges(GetRootDeserializationContext(actualOriginalDiagramModelItem));
                    needCommitTransaction = true;
                }, WindowTraits,
                (customRibbonItemsInfo) => {
                    designerDiagram.Loaded += (o, e) => {
                        var controlDesigner = designerDiagram as DiagramDesignerControl;
                        UpdatePropertyGrid(controlDesigner);
                        HideRibbonItems(controlDesigner, DiagramDesigner.HiddenRibbonItems);
                        AddCustomRibbonItems(controlDesigner, customRibbonItemsInfo);
                    };
                });
                if(needCommitTransaction) {
                    // Connector points and connection points are rewritten as formatted strings
                    // before the commit, so they are stored in the model in that form.
                    FixSerialization(designerDiagram, actualOriginalDiagramModelItem);
                    modelEditingScope.Complete();
                } else {
                    modelEditingScope.Revert();
                }
                watch.Stop();
                // Records whether the changes were saved or discarded, and how long the session
                // took.
                UAlgo.Default.DoEvent(10, 3, String.Format("Designer - {0} Changes. Time - {1}", needCommitTransaction ? "Save" : "Discard", watch.Elapsed));
            }
        }
        /// <summary>
        /// Widens the properties pane to 360 and sets the property grid's value column to 90.
        /// Nothing happens if the designer has no properties pane.
        /// </summary>
        static void UpdatePropertyGrid(DiagramDesignerControl designer) {
            var layoutItem = designer.GetPropertiesPane();
            if(layoutItem == null)
                return;
            layoutItem.ItemWidth = new GridLength(360);
            (LayoutHelper.FindElementByType(layoutItem, typeof(PropertyGridControl)) as PropertyGridControl)
                .Do(x => x.ValueColumnWidth = new GridLength(90));
        }
        internal static void PrepareWindow(DiagramControl designerDiagram, Theme theme) {
            // The window opens maximized and stays out of the taskbar. Its title follows the
            // diagram's Title through a binding, and a theme is applied only when one is given.
            var window = new DXRibbonWindow() {
                ShowInTaskbar = false,
                WindowState = WindowState.Maximized,
                Icon = DiagramImageExtension.GetDiagramImage("DevExpress.Diagram.Core.Images.DX.ico")
            };
            BindingOperations.SetBinding(window, Window.TitleProperty, new Binding(DiagramControl.TitleProperty.Name) { Source = designerDiagram });
            window.Content = designerDiagram;
            if(theme != null)
                ThemeManager.SetTheme(window, theme);
        }
        /// <summary>
        /// Maps deserialization steps onto the model item: clearing the Items collection, adding to
        /// it, and setting or clearing properties by name. Each step reports true, except property
        /// updates for names the model item does not have.
        /// </summary>
        static RootDeserializationContext GetRootDeserializationContext(IModelItem diagramModelItem) {
            return new RootDeserializationContext(
                () => {
                    diagramModelItem.Properties["Items"].Collection.Clear();
                    return true;
                },
                item => {
                    diagramModelItem.Properties["Items"].Collection.Add(item);
                    return true;
                },
                (property, value) => UpdateProperty(diagramModelItem, property, (modelProperty) => modelProperty.SetValue(value)),
                (property, _) => UpdateProperty(diagramModelItem, property, (modelProperty) => modelProperty.ClearValue())
                );
        }
        /// <summary>
        /// Looks the property up by name on the model item; when it is missing, update is skipped
        /// and false is returned.
        /// </summary>
        static bool UpdateProperty(IModelItem modelItem, PropertyDescriptor property, Action<IModelProperty> update) {
            IModelProperty modelProperty = modelItem.Properties.Find(property.Name);
            if(modelProperty != null) {
                update(modelProperty);
                return true;
            }
            return false;
        }
        static void FixSerialization(DiagramControl designerDiagram, IModelItem diagramModelItem) {
            // Items are paired by index, so entry i of the designer's children and entry i of the
            // flattened model items must describe the same item. For example, children [shape,
            // connector] must match model items at positions 0 and 1.
            List<IDiagramItem> allItems = designerDiagram.RootItem.GetChildren().ToList();
            List<IModelItem> diagramModelItems = GetDiagramModelItems(diagramModelItem);
            for(int i = 0; i < allItems.Count; i++) {
                if(allItems[i] is DiagramConnector) {
                    diagramModelItems[i].Properties[ExpressionHelper.GetPropertyName<IDiagramConnector, DiagramPointCollection>(x => x.Points)].SetValue(DiagramPointCollection.Format(((DiagramConnector)allItems[i]).Points));
                }
                if(allItems[i].ConnectionPoints != null) {
                    diagramModelItems[i].Properties[ExpressionHelper.GetPropertyName<IDiagramItem, DiagramPointCollection>(x => x.ConnectionPoints)].SetValue(DiagramPointCollection.Format(allItems[i].ConnectionPoints));
                }
            }
        }
        /// <summary>
        /// Flattens the Items collection recursively. An item without an Items property adds no
        /// children.
        /// </summary>
        internal static List<IModelItem> GetDiagramModelItems(IModelItem diagramModelItem) {
            string itemPropertyName = ExpressionHelper.GetPropertyName<DiagramControl, DiagramItemCollection>(x => x.Items);
            return diagramModelItem.Properties[itemPropertyName].Collection.Flatten(item =>
                item.Properties.Find(itemPropertyName).Return(x => { return x.Collection; },
                        () => { return Enumerable.Empty<IModelItem>(); })).ToList();
        }
    }
    #endregion
    #region RibbonActions
    public static partial class DiagramDesignerUtils {
        #region UpdateRibbon
        internal static void HideRibbonContainerElements(DiagramDesignerControl designer, string[] hidingElementsNames) {
            HideRibbonItemsCore(designer, hidingElementsNames);
        }
        /// <summary>
        /// Runs two passes. The second pass queues the visibility change again and also clears
        /// KeyGesture, so a hidden command's shortcut no longer triggers it.
        /// </summary>
        internal static void HideRibbonItems(DiagramDesignerControl designer, string[] hidingItemsNames) {
            HideRibbonItemsCore(designer, hidingItemsNames);

            Func<string, IControllerAction>[] additionalActions = new Func<string, IControllerAction>[] {
                        itemName => new UpdateAction() { ElementName = itemName, Property = BarItem.KeyGestureProperty, Value = null }
            };
            HideRibbonItemsCore(designer, hidingItemsNames, additionalActions);
        }
        /// <summary>
        /// For each name, queues IsVisible = false and then one action from each additional
        /// factory. A null factory array adds nothing.
        /// </summary>
        internal static void HideRibbonItemsCore(DiagramDesignerControl designer, string[] hidingItemsNames, Func<string, IControllerAction>[] getAdditionalActions = null) {
            UpdateRibbonItemsCore(designer, (ribbon, behavior) => {
                foreach(var itemName in hidingItemsNames) {
                    behavior.Actions.Add(new UpdateAction() { ElementName = itemName, PropertyName = BarItem.IsVisibleProperty.Name, Value = false });
                    getAdditionalActions.Do((additionalActions) =>
                        additionalActions.ForEach((additionalAction) =>
                            behavior.Actions.Add(additionalAction(itemName))
                            ));
                }
            });
        }
        internal static void MoveTemplateDesignerRibbonItems(DiagramDesignerControl designer) {
            UpdateRibbonItemsCore(designer, (ribbon, behavior) => {
                var pages = ribbon.Categories.SelectMany(x => x.Pages).ToList();
                var elementRegistrator = BarNameScope.GetService<IElementRegistratorService>(ribbon);
                // The group list is copied with ToList, so removing groups from their pages does
                // not change the sequence being iterated. Groups are moved on the live ribbon
                // right away rather than through queued actions.
                foreach(var group in pages.SelectMany(x => x.Groups).Where(x => TemplateDiagramDesigner.MovingRibbonGroupMap.ContainsKey(x.Name)).ToList()) {
                    group.Page.Groups.Remove(group);
                    RibbonPage page = pages.Find((x) => object.Equals(x.Name, TemplateDiagramDesigner.MovingRibbonGroupMap[group.Name]));
                    page.Groups.Add(group);
                }
                foreach(var itemName in TemplateDiagramDesigner.MovingRibbonItemMap.Keys) {
                    // Single requires exactly one registered element with this name. The item is
                    // captured now, and the remove and insert actions run later, in the order they
                    // were queued.
                    var item = elementRegistrator.GetElements<BarItem>(itemName).Single();
                    behavior.Actions.Add(new RemoveBarItemAndLinkAction() { ItemName = itemName });
                    // Each moved item is inserted at index 0. Moving A and then B into the same
                    // container ends with B before A.
                    behavior.Actions.Add(new InsertAction() { Element = item, ContainerName = TemplateDiagramDesigner.MovingRibbonItemMap[itemName], Index = 0 });
                    // Optional property updates from UpdateRibbonItemMap are queued after the
                    // insert, so they apply to the moved item.
                    if(TemplateDiagramDesigner.UpdateRibbonItemMap.ContainsKey(itemName)) {
                        foreach(var item2name in TemplateDiagramDesigner.UpdateRibbonItemMap[itemName]) {
                            behavior.Actions.Add(new UpdateAction() { ElementName = itemName, PropertyName = item2name.Item1, Value = item2name.Item2 });
                        }
                    }
                }
            });
        }
        internal static void AddCustomRibbonItems(DiagramDesignerControl designer, CustomRibbonItemsInfo customRibbonItemsInfo) {
            UpdateRibbonItemsCore(designer, (ribbon, behavior) => {
                // Groups are queued before buttons, so the containers named by the buttons exist
                // when the button actions execute.
                foreach(var groupInfo in customRibbonItemsInfo.GroupInfo) {
                    var newRibbonGroup = new RibbonPageGroup() { Caption = groupInfo.Caption, Name = groupInfo.Name };
                    newRibbonGroup.SetContainerName(groupInfo.ContainerName);
                    behavior.Actions.Add(newRibbonGroup);
                }
                foreach(var itemInfo in customRibbonItemsInfo.ItemInfo) {
                    // RibbonItemStyle is parsed from its string name with Enum.Parse, which throws
                    // for a name that RibbonItemStyles does not define. The glyph is built from an
                    // SVG path.
                    var newRibbonButton = new BarButtonItem() {
                        Name = itemInfo.Name,
                        Content = itemInfo.Caption,
                        SuperTip = new SuperTip() {
                            Items =
                            {
                                new SuperTipHeaderItem(){ Content = itemInfo.ToolTipCaption },
                                new SuperTipItem(){ Content = itemInfo.ToolTipDescription }
                            }
                        },
                        Glyph = (ImageSource)(new DiagramSvgImageExtension() { Path = itemInfo.GlyphPath }).ProvideValue(null),
                        RibbonStyle = (RibbonItemStyles)Enum.Parse(typeof(RibbonItemStyles), itemInfo.RibbonItemStyle),
                        Command = new DelegateCommand(() => {
                            itemInfo.Command();
                        })
                    };
                    newRibbonButton.SetContainerName(itemInfo.ContainerName);
                    behavior.Actions.Add(newRibbonButton);
                }
            });
        }
        /// <summary>
        /// Each call attaches a new ControllerBehavior, lets the callback fill its Actions, and
        /// then executes them in queue order inside BeginInit/EndInit. With no ribbon, the callback
        /// is never invoked.
        /// </summary>
        private static void UpdateRibbonItemsCore(DiagramDesignerControl designer, Action<DiagramRibbonControl, ControllerBehavior> updateRibbon) {
            DiagramRibbonControl ribbon = GetRibbon(designer);
            if(ribbon == null)
                return;
            ControllerBehavior behavior = new ControllerBehavior();
            behavior.Attach(ribbon);
            updateRibbon(ribbon, behavior);
            ribbon.BeginInit();
            behavior.Actions.ForEach(x => x.Execute(null));
            ribbon.EndInit();
        }
        static DiagramRibbonControl GetRibbon(DiagramDesignerControl designer) {
            // With yields null for a null designer, which callers handle by returning early.
            return designer.With(x => x.GetRibbon());
        }
        #endregion
        #region BindingEditor
        internal static DiagramBinding ShowBindingEditorDialog(IDiagramItem item) {
            DiagramControl diagram = (DiagramControl)item.GetRootDiagram();
            // The starting binding is read before the dialog opens so it can be returned
            // unchanged.
            BindingEditorViewModel viewModel = TemplateDiagramDesigner.InitBindingEditorViewModel(item);
            DiagramBinding initialBinding = TemplateDiagramDesigner.GetContentBinding(item);
            UICommand result = null;
            UICommand clearBindingCommand = new UICommand() { Tag = "ClearBinding", Caption = "Clear Binding" };
            // The dialog buttons are Clear Binding followed by the localized OK and Cancel.
            var bindingEditorDialogCommands = clearBindingCommand.Yield()
                .Concat(UICommand.GenerateFromMessageButton(MessageButton.OKCancel, new DefaultMessageButtonLocalizer()));
            // The dialog service is built from a theme-specific template on the diagram; result is
            // set to the command used to close the dialog.
            AssignableServiceHelper2<DiagramControl, DialogService>.DoServiceAction(diagram,
                diagram.FindResourceByThemeKey<BindingEditorThemeKeysExtension, BindingEditorThemeKeys, DataTemplate>(BindingEditorThemeKeys.DialogServiceTemplate),
                service => result = service.ShowDialog(bindingEditorDialogCommands, DiagramControlLocalizer.GetString(DiagramControlStringId.BindingEditorDialogTitle), viewModel));
            // Clear Binding returns no binding; a closed or
            // cancelled dialog returns the binding unchanged.
            if(result == clearBindingCommand)
                return null;
            // Any command that is not a cancel command, here OK, returns the binding built in the
            // view model.
            if(result != null && !result.IsCancel)
                return viewModel.GetBinding();
            return initialBinding;
        }
        #endregion
    }
    #endregion
}
