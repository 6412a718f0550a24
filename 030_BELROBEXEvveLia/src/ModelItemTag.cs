using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using BELROBEX.GuiRD;
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Model;
using yWorks.Support;
using yWorks.Support.Extensions;
using yWorks.yFiles.UI.Model;
using System.Windows.Converters;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia {
	/// <summary>
	/// Related from yWorks yGUIFrame, this class is used to tag any type of model item (graph element) with an element
	/// </summary>
	public class ModelItemTag : BELROBEX.GuiRD.BaseControl {

		/// <summary>
		/// DisplayName of the ModelItem, used for instance in the tooltip
		/// </summary>
		public string DisplayName { get; set; }

		/// <summary>
		/// Handle to the attached element in the CommunicationModule
		/// </summary>
		public IElement ItsElement { get; set; }

		/// <summary>
		/// Marker used in the eventhandling, e.g. during rerendering of element (alarm) state
		/// </summary>
		public bool ReRenderElement { get; set; }

		/// <summary>
		/// Marker used in the event handling, e.g. set when the direct parent, an equip module, is dragged or changes its state,
		/// is internally used by the cards to be able to recognize whether the following redraw is because of their own alarms etc, 
		/// or because of the reaction on the parent events
		/// </summary>
		public bool FollowElement { get; set; }

		/// <summary>
		/// Name for the ModelItem, please use this too differentiate between instances!
		/// </summary>
		public string ItsName { get; set; }

		/// <summary>
		/// Used in context menu
		/// </summary>
		public string DeleteText => BELROBEX.GuiRD.GuiTranslation.Translate("Delete", ModuleType.Wizard);

		/// <summary>
		/// Used in context menu
		/// </summary>
		public string EditText => BELROBEX.GuiRD.GuiTranslation.Translate("Edit", ModuleType.Wizard);

		/// <summary>
		/// Used in context menu
		/// </summary>
		public string ApplyText => BELROBEX.GuiRD.GuiTranslation.Translate("Apply", ModuleType.Wizard);

		/// <summary>
		/// Used in context menu
		/// </summary>
		public string CancelText => BELROBEX.GuiRD.GuiTranslation.Translate("Cancel", ModuleType.Wizard);

		public bool ElementExtraHighlight { get; set; }
		public Brush ExtraHighlightBrush { get; set; }

		/// <summary>
		/// Integer for displayal and hittesting in the different layers
		/// </summary>
		public int IhlLayer { get; set; }
		/// <summary>
		/// Integer for displayal and hittesting in the different layers
		/// </summary>
		public int SeqLayer { get; set; }


		public virtual bool ShowToolTip => true;
		public virtual bool ShowLabelToolTipFromOwner => true;

		/// <summary>
		/// Each new tag gets a unique GUID name, so tags without an element only compare equal when
		/// names are set explicitly.
		/// </summary>
		public ModelItemTag() {
			this.ItsName = Guid.NewGuid().ToString();
			IhlLayer = 0;
			ElementExtraHighlight = false;
		}

		/// <summary>
		/// Creates a new tag with this name.
		/// </summary>
		/// <param name="itsName">the name of the tag.</param>
		public ModelItemTag(string itsName) : this() {
			this.ItsName = itsName;
		}

		/// <summary>
		/// Creates a new tag for this element.
		/// </summary>
		/// <param name="itsElement">the element of the tag.</param>
		public ModelItemTag(IElement itsElement) : this() {
			this.ItsElement = itsElement;
		}

		/// <summary>
		/// Virtual function, to fill potential nodes: slot/card/ring
		/// </summary>
		/// <param name="graphControl"></param>
		/// <param name="modelItem"></param>
		/// <returns></returns>
		public virtual DrawingVisual GetToolTip(AutomatableGraphControl graphControl, IModelItem modelItem) {
			if (ItsElement == null) {
				return null;
			}

			// Tooltip sizes are divided by the zoom so they stay constant on screen. The 0.001
			// floor keeps the division from reaching zero; at zoom 0.5 the font is 14 / 0.5 = 28
			// units.
			double toolTipZoom = Math.Max(graphControl.Zoom, 0.001);

			DrawingVisual drawingVisual = new DrawingVisual();

			// An element that yields blank text produces no tooltip at all.
			string toolTipText = GetToolTipText();
			if (string.IsNullOrWhiteSpace(toolTipText)) {
				return null;
			}

			using (DrawingContext drawingContext = drawingVisual.RenderOpen()) {
				double padding = 5 / toolTipZoom;
				double fontSize = 14 / toolTipZoom;

				var formattedText = new FormattedText(toolTipText, System.Globalization.CultureInfo.CurrentCulture,
					System.Windows.FlowDirection.LeftToRight, new Typeface("Arial"), fontSize, Brushes.Black);

				double width = formattedText.WidthIncludingTrailingWhitespace;
				double height = formattedText.Height;

				double toolTipWidth = width + padding * 2;
				double toolTipHeight = height + padding * 2;

				var location = GetToolTipPosition(graphControl, modelItem, toolTipWidth, toolTipHeight);

				Pen pen = new Pen(Brushes.Black, 2 / toolTipZoom);
				drawingContext.DrawRoundedRectangle(Brushes.AliceBlue, pen,
					new Rect(location.X, location.Y, toolTipWidth, toolTipHeight), 3 / toolTipZoom, 3 / toolTipZoom);

				Point textLocation = new Point(location.X + padding, location.Y + padding);

				drawingContext.DrawText(formattedText, textLocation);
			}

			return drawingVisual;
		}

		/// <summary>
		/// Virtual function, to fill potential nodes: slot/card/ring
		/// </summary>
		/// <returns></returns>
		protected virtual string GetToolTipText() {
			if (ItsElement == null) {
				return string.Empty;
			}
			if (ItsElement is Port p) {
				// Ports show the tooltip of the node that owns them.
				return p.GetNode().GetToolTipText();
			}
			return ItsElement.GetToolTipText();
		}

		/// <summary>
		/// Virtual function to calculate the tooltip position
		/// </summary>
		/// <param name="graphControl"></param>
		/// <param name="modelItem"></param>
		/// <param name="toolTipWidth"></param>
		/// <param name="toolTipHeight"></param>
		/// <returns></returns>
		protected virtual Point GetToolTipPosition(AutomatableGraphControl graphControl, IModelItem modelItem, double toolTipWidth, double toolTipHeight) {
			INode node = modelItem as INode;

			if (node == null) {
				var port = modelItem as IPort;
				if (port != null) {
					node = (node = port.Owner as INode) as INode;
				}
			}

			if (node != null)
			{
				// Centres the tooltip horizontally above the node. For a node at X 100, width 40
				// and a tooltip 60 wide, tipX = 100 + (40 - 60) * 0.5 = 90.
				double tipX = node.Layout.X + (node.Layout.Width - toolTipWidth) * 0.5;
				double tipY = node.Layout.Y - toolTipHeight;

				return new System.Windows.Point(tipX, tipY);
			}

			if (modelItem is IEdge) {
				// Edges place the tooltip centred above the last mouse position, lifted a further
				// 5 units.
				var tipLocation = graphControl.LastMouse2DEvent.Location.ToPoint() - new Vector(toolTipWidth * 0.5, toolTipHeight);
				tipLocation.Y -= 5;
				return (Point)tipLocation;
			}

			// Any other item falls back to the origin.
			return new System.Windows.Point();
		}

		/// <summary>
		/// Overriden Equals method for key comparisons in Dictionary/hashtables
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj) {
			ModelItemTag pNewTag = obj as ModelItemTag;

			if (pNewTag == null) {
				return false;
			}

			// Tags are compared by name when either side has no element, and by element address
			// otherwise. GetHashCode must follow the same rule so that equal tags hash alike.
			if ((ItsElement == null) || (pNewTag.ItsElement == null)) {
				return ItsName.Equals(pNewTag.ItsName);
			}
			return ItsElement.ElementAddress.Equals(pNewTag.ItsElement.ElementAddress);
		}

		/// <summary>
		/// we do not wont to actually override GetHashCode, but we have do it,
		/// because of the overriden Equals method
		/// </summary>
		/// <returns>hashcode</returns>
		public override int GetHashCode() {
			// This matches Equals only when both tags have an element or both lack one. A tag with
			// an element and one without can be equal by name yet hash differently.
			if (ItsElement == null) {
				return this.ItsName.GetHashCode();
			}
			return ItsElement.ElementAddress.GetHashCode();
		}
	}

	/// <summary>
	/// Specialization for Nodes, add style informatioin
	/// </summary>
    public class DefaultElementTag : ModelItemTag {
		/// <summary>
		/// Counts outstanding AddEnable calls, so the node is only disabled once every enabler has
		/// called RemoveEnable.
		/// </summary>
		int enableCounter;

		/// <summary>
		/// Reference to the style which should be produced or actually produces the look of the element
		/// </summary>
		public IDefaultNodeStyle DefaultNodeStyle { get; set; }

		/// <summary>
		/// Flag to enable the showing of alarm/active/in service states, otherwise, nothing is shown below the element
		/// </summary>
		public bool ShowElementStatus { get; set; }

		public bool NodeEnabledStatus { get; set; }

		public bool CanSelectThisNode { get; set; }

		public bool ElementSelectedStatus { get; set; }

		/// <summary>
		/// Ctor for the tag with an image node style
		/// </summary>
		/// <param name="nodeStyle"></param>
		public DefaultElementTag(yWorks.yFiles.UI.Drawing.ImageNodeStyle nodeStyle) {
			this.DefaultNodeStyle = new DefaultNodeStyle(nodeStyle);
			CanSelectThisNode = false;
		}

		/// <summary>
		/// Ctor for the tag with any type of node style
		/// </summary>
		/// <param name="nodeStyle"></param>
		public DefaultElementTag(IDefaultNodeStyle nodeStyle) {
			this.DefaultNodeStyle = nodeStyle;
			CanSelectThisNode = false;
		}

		/// <summary>
		/// A new element tag with the same style
		/// </summary>
		/// <param name="element">element to copy</param>
		public virtual DefaultElementTag GetCopy(IElement element) {
			// The copy shares the style instance and is named after the element address, so it
			// equals other tags for the same element.
			return new DefaultElementTag(this.DefaultNodeStyle) { 
				ItsElement = element, 
				ShowElementStatus = this.ShowElementStatus,
				ItsName = element.ElementAddress.ToString()
			};
		}

		/// <summary>
		/// To disable a node we also have to remove possible selection marks.
		/// </summary>
		public void DisableElement() {
			// Resets the counter, which overrides every pending enabler at once.
			NodeEnabledStatus = false;
			ElementSelectedStatus = false;
			enableCounter = 0;
		}

		public void AddEnable() {
			NodeEnabledStatus = true;
			enableCounter++; // we have to trace who is able to disable node, otherwise it may be wrongly disabled
		}

		public void RemoveEnable() {
			// The counter never goes below zero, so extra RemoveEnable calls simply keep the node
			// disabled.
			if (enableCounter > 0) {
				enableCounter--;
			}
			if (enableCounter == 0) {
				NodeEnabledStatus = false;
			}
		}
	}
}
