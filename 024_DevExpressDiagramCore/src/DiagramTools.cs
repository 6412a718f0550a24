/*
 * Defines diagram toolbox tools and helpers that turn mouse state into a move effect. Extension
 * methods combine the clone-selection modifier with the allowed effects to get Copy, Move or none,
 * and map that result to a cursor. Shape and container tools take their name, id and default size
 * from a shape description, ask the diagram for a new item and assign the description to it.
 * Container tools also set a default header and padding. The factory connector tool gets its id,
 * name and connector from values passed to its constructor.
 */
namespace DevExpress.Diagram.Core {
    using System;
    using DevExpress.Utils;
    using DevExpress.Diagram.Core.Localization;
    namespace Native {
        public static class AllowedMoveEffectsExtensions {
            /// <summary>
            /// The modifier state decides which single effect is tried, with no fallback. For
            /// example, if the modifier is pressed and only Move is allowed, the result is null
            /// rather than Move.
            /// </summary>
            public static Nullable<MoveEffect> GetMoveEffect(this AllowedMoveEffects allowedEffects, IMouseArgs mouse) {
                if(mouse.IsCloneSelectionModifierPressed() && allowedEffects.CanCopy())
                    return MoveEffect.Copy;
                else if(!mouse.IsCloneSelectionModifierPressed() && allowedEffects.CanMove())
                    return MoveEffect.Move;
                else
                    return null;
            }
            public static bool CanMove(this AllowedMoveEffects allowedEffects) {
                return allowedEffects.HasFlag(AllowedMoveEffects.Move);
            }
            public static bool CanCopy(this AllowedMoveEffects allowedEffects) {
                return allowedEffects.HasFlag(AllowedMoveEffects.Copy);
            }
            /// <summary>
            /// A null effect, meaning no move is allowed, gives the default cursor.
            /// </summary>
            public static DiagramCursor GetCursor(this Nullable<MoveEffect> moveEffect) {
                if(moveEffect == MoveEffect.Copy)
                    return DiagramCursor.Copy;
                else if(moveEffect == MoveEffect.Move)
                    return DiagramCursor.Move;
                else
                    return DiagramCursor.Default;
            }
        }
    }
    public abstract class ShapeToolBase : ItemTool {
        internal readonly ShapeDescriptionBase ShapeBase;
        public ShapeToolBase(ShapeDescriptionBase shape) {
            ShapeBase = shape;
        }
        /// <summary>
        /// Name and id are sealed here, so subclasses always report the shape description's string
        /// form and id.
        /// </summary>
        public sealed override string ToolName { get { return ShapeBase.ToString(); } }
        public sealed override string ToolId { get { return ShapeBase.Id; } }
        public override System.Windows.Size DefaultItemSize { get { return ShapeBase.DefaultSize; } }
    }
    public class ShapeTool : ShapeToolBase {
        public new ShapeDescription Shape { get { return (ShapeDescription)ShapeBase; } }
        public override bool IsQuick { get { return Shape.IsQuick; } }
        public ShapeTool(ShapeDescription shape) : base(shape) { }
        protected override IDiagramItem CreateItemCore(IDiagramControl diagram) {
            var result = diagram.CreateShape();
            result.Shape = Shape;
            return result;
        }
    }
    public class ContainerTool : ShapeToolBase {
        internal static readonly ThicknessInfo DefaultPadding = new ThicknessInfo(8d);
        /// <summary>
        /// Being static readonly, the header text is read from the localizer once, when the class
        /// is first initialized.
        /// </summary>
        internal static readonly string DefaultHeader = DiagramControlLocalizer.GetString(DiagramControlStringId.Container_Heading);
        public new ContainerShapeDescription Shape { get { return (ContainerShapeDescription)ShapeBase; } }
        public ContainerTool(ContainerShapeDescription shape) : base(shape) { }
        protected override IDiagramItem CreateItemCore(IDiagramControl diagram) {
            var result = diagram.CreateContainer();
            result.ShowHeader = true;
            result.Shape = Shape;
            // Padding and header padding receive the same 8-unit ThicknessInfo instance.
            result.Padding = result.HeaderPadding = DefaultPadding;
            result.Header = DefaultHeader;
            return result;
        }
    }
    public class FactoryConnectorTool : ConnectorTool {
        readonly string id;
        readonly Func<string> getName;
        readonly Func<IDiagramControl, IDiagramConnector> createItem;
        public sealed override string ToolId { get { return id; } }
        /// <summary>
        /// getName is invoked on every read, so the reported name can change between reads.
        /// </summary>
        public sealed override string ToolName { get { return getName(); } }
        /// <summary>
        /// Only the two delegates are checked for null; id is stored as given.
        /// </summary>
        public FactoryConnectorTool(string id, Func<string> getName, Func<IDiagramControl, IDiagramConnector> createItem) {
            Guard.ArgumentNotNull(createItem, "createItem");
            Guard.ArgumentNotNull(getName, "getName");
            this.id = id;
            this.getName = getName;
            this.createItem = createItem;
        }
        internal override IDiagramConnector CreateConnector(IDiagramControl diagram) {
            var result = createItem(diagram);
            // A null result from the factory delegate is turned into an InvalidOperationException
            // instead of being returned.
            if(result == null) throw new InvalidOperationException();
            return result;
        }
    }
}
