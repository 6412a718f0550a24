/*
 * Builds a fixed, data-only description of a diagram editor's ribbon UI as a tree of item objects:
 * an application menu, a quick-access toolbar, a status bar and six pages, each page split into
 * groups of buttons, check items, sub-menus, editors and galleries. The parts live in static
 * readonly fields that are built once, when the class's static fields are initialized.
 * CreateRibbon is the only entry point, and it wires those fields into a new Ribbon root. Buttons
 * name a command through the string CommandName and, where one command serves several buttons,
 * tell them apart with CommandParameter. Items without a command are identified only by their
 * ItemName from DefaultBarItemNames.
 */
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Localization;
using DevExpress.Diagram.Core.Native.Generation;
using DevExpress.Diagram.Core.Themes;
using DevExpress.Diagram.Core.Layout;
using System.Collections.Generic;

namespace DevExpress.Diagram.Core.Native.Ribbon
{
	/// <summary>
	/// Holds no mutable logic; every field below is assigned once in its initializer and never
	/// reassigned. None of the initializers reads another field of this class, so their textual
	/// order does not matter.
	/// </summary>
	public static class RibbonDescription
	{
		/// <summary>
		/// Each call allocates a new Ribbon and a new page list, but Menu, ToolBarItems, StatusBar
		/// and the six Page objects are the same instances on every call. A change made to a page
		/// reached through one returned ribbon is therefore seen through every other ribbon built
		/// here.
		/// </summary>
		public static Ribbon CreateRibbon()
		{
			// The page sequence comes from this list: Home, Insert, Design, View, then the two
			// tool pages. It does not follow the order the fields are declared in, so reordering
			// the fields has no effect, and reordering this list does.
			return new Ribbon()
			{
				Menu = Menu,
				ToolbarItems = ToolBarItems,
				StatusBar = StatusBar,
				Items = new List<RibbonItem>()
				{
					HomePage,
					InsertPage,
					DesignPage,
					ViewPage,
					ImageToolsPage,
					ContainerToolsPage
				}
			};
		}
		/// <summary>
		/// The application menu has file commands, a separator, a print preview button and two
		/// split buttons, Print and Export. Only the split buttons nest further items, one level
		/// deep.
		/// </summary>
		static readonly RibbonMenu Menu = new RibbonMenu()
		{
			Items = new List<BarItem>()
			{
				new BarButtonItem()
				{
					// The first four entries carry single-letter key tips, N, O, S and A. The Save
					// As item pairs the command SaveFileAs with the item name SaveAsFile, so the
					// command string and the item name are not spelled the same way.
					CommandName = "NewFile",
					ItemName = DefaultBarItemNames.NewFile,
					KeyTip = "N",
				},
				new BarButtonItem()
				{
					CommandName = "OpenFile",
					ItemName = DefaultBarItemNames.OpenFile,
					KeyTip = "O",
				}, 
				new BarButtonItem()
				{
					CommandName = "SaveFile",
					ItemName = DefaultBarItemNames.SaveFile,
					KeyTip = "S",
				}, 
				new BarButtonItem()
				{
					CommandName = "SaveFileAs",
					ItemName = DefaultBarItemNames.SaveAsFile,
					KeyTip = "A"
				},
				new BarItemSeparator()
				{
					ItemName = DefaultBarItemNames.MenuSeparator
				},
				new BarButtonItem()
				{
					GlyphType = GlyphType.Large,
					CommandName = "ShowPrintPreview",
					ItemName = DefaultBarItemNames.ShowPrintPreview
				},
				new BarSplitButtonItem()
				{
					GlyphPath = "DevExpress.Diagram.Core.Images.Menu.Print_32x32.png",
					GlyphType = GlyphType.Large,
					ItemName = DefaultBarItemNames.PrintMenu,
					Items = new List<BarItem>()
					{
						new BarButtonItem()
						{
							// The Print split button sets no command of its own, only an image
							// path. Its two children, Print and QuickPrint, carry the commands.
							GlyphType = GlyphType.Large,
							CommandName = "Print",
							ItemName = DefaultBarItemNames.Print
						},
						new BarButtonItem()
						{
							GlyphType = GlyphType.Large,
							CommandName = "QuickPrint",
							ItemName = DefaultBarItemNames.QuickPrint
						}
					}
				},
				new BarSplitButtonItem()
				{
					GlyphType = GlyphType.Large,
					ItemName = DefaultBarItemNames.ExportAs,
					Items = new List<BarItem>()
					{
						new BarButtonItem()
						{
							// All four export entries share the command ExportDiagram and differ
							// only in the DiagramExportFormat passed as CommandParameter, for
							// example PNG here and GIF last. A new format needs one more entry
							// with its own parameter and item name, not a new command.
							GlyphType = GlyphType.Large,
							CommandName = "ExportDiagram",
							CommandParameter = DiagramExportFormat.PNG,
							ItemName = DefaultBarItemNames.ExportDiagramPNG
						},
						new BarButtonItem()
						{
							ItemStyle = ItemStyle.Large,
							CommandName = "ExportDiagram",
							CommandParameter = DiagramExportFormat.JPEG,
							ItemName = DefaultBarItemNames.ExportDiagramJPEG
						},
						new BarButtonItem()
						{
							ItemStyle = ItemStyle.Large,
							CommandName = "ExportDiagram",
							CommandParameter = DiagramExportFormat.BMP,
							ItemName = DefaultBarItemNames.ExportDiagramBMP
						}, 
						new BarButtonItem()
						{
							ItemStyle = ItemStyle.Large,
							CommandName = "ExportDiagram",
							CommandParameter = DiagramExportFormat.GIF,
							ItemName = DefaultBarItemNames.ExportDiagramGIF
						},
					}
				}
			}
		};
		/// <summary>
		/// The quick-access toolbar holds three buttons whose key tips are the digits 1, 2 and 3
		/// rather than letters.
		/// </summary>
		static readonly List<BarItem> ToolBarItems = new List<BarItem>()
		{
			new BarButtonItem()
			{
				// This button uses the same SaveFile command as the menu entry but a different
				// item name, Save instead of SaveFile, so the two stay separate items that run one
				// command.
				CommandName = "SaveFile",
				ItemName = DefaultBarItemNames.Save,
				KeyTip = "1",
			},
			new BarButtonItem()
			{
				CommandName = "Undo",
				GlyphType = GlyphType.Small,
				ItemName = DefaultBarItemNames.Undo,
				KeyTip = "2",
			},
			new BarButtonItem()
			{
				CommandName = "Redo",
				GlyphType = GlyphType.Small,
				ItemName = DefaultBarItemNames.Redo,
				KeyTip = "3",
			},
		};
		/// <summary>
		/// The status bar holds two items, neither with a command: a static shape-info label and a
		/// zoom editor set to Alignment.Far.
		/// </summary>
		static readonly StatusBar StatusBar = new StatusBar()
		{
			ItemName = DefaultBarItemNames.StatusBar,
			Items = new List<BarItem>()
			{
				new BarStaticItem()
				{
					// GlyphType.None on both status items means neither is given an image. The
					// zoom editor's ContentType is typeof(int), so unlike the nullable font-size
					// editor its value type has no null.
					GlyphType = GlyphType.None,
					ItemName = DefaultBarItemNames.StatusBarShapeInfo
				},
				new BarEditItem()
				{
					GlyphType = GlyphType.None,
					Alignment = Alignment.Far,
					ItemName = DefaultBarItemNames.StatusBarZoomEditor,
					ContentType = typeof(int)
				}
			}
		};
		/// <summary>
		/// The View page has a Show group of check items plus a Panes sub-menu, and a Zoom group
		/// with two fit buttons. Its key tip is W.
		/// </summary>
		static readonly Page ViewPage = new Page()
		{
			Caption = DiagramControlStringId.RibbonPage_View,
			ItemName = DefaultBarItemNames.ViewRibbonPage,
			KeyTip = "W",
			Items = new List<GroupItem>()
			{
				new PageGroup()
				{
					// The three check items and the two panel toggles in the Panes sub-menu set no
					// CommandName. They are tied to behaviour only through their ItemName.
					Caption = DiagramControlStringId.RibbonPageGroup_Show,
					ItemName = DefaultBarItemNames.ShowGroup,
					Items = new List<BarItem>()
					{
						new BarCheckItem()
						{
							// Rulers, Grid and Page Breaks use ItemStyle.SmallWithText with
							// GlyphType.None, so they are shown as text with no image, with key
							// tips R, G and B.
							GlyphType = GlyphType.None,
							ItemStyle = ItemStyle.SmallWithText,
							ItemName = DefaultBarItemNames.ShowRulers,
							KeyTip = "R"
						},
						new BarCheckItem()
						{
							GlyphType = GlyphType.None,
							ItemStyle = ItemStyle.SmallWithText,
							ItemName = DefaultBarItemNames.ShowGrid,
							KeyTip = "G"
						},
						new BarCheckItem()
						{
							GlyphType = GlyphType.None,
							ItemStyle = ItemStyle.SmallWithText,
							ItemName = DefaultBarItemNames.ShowPageBreaks,
							KeyTip = "B"
						},
						new BarSubItem()
						{
							GlyphType = GlyphType.Large,
							ItemStyle = ItemStyle.Large,
							ItemName = DefaultBarItemNames.Panes,
							KeyTip = "V",
							Items = new List<BarItem>()
							{
								new BarCheckItem()
								{
									// The panel toggles reuse key tips already used on this page
									// (S, H). They sit one level down inside the Panes sub-menu,
									// whose own key tip is V.
									ItemName = DefaultBarItemNames.ShapesPanel,
									ItemStyle = ItemStyle.Large,
									GlyphType = GlyphType.Large,
									KeyTip = "S",
								},
								new BarCheckItem()
								{
									ItemName = DefaultBarItemNames.PropertiesPanel,
									ItemStyle = ItemStyle.Large,
									GlyphType = GlyphType.Large,
									KeyTip = "H",
								}
							}
						},
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_Zoom,
					ItemName = DefaultBarItemNames.ZoomGroup,
					Items = new List<BarItem>()
					{
						new BarButtonItem()
						{
							// The FitToWindow item runs the command FitToPage, so the item name
							// and the command string differ here as well.
							CommandName = "FitToPage",
							ItemStyle = ItemStyle.SmallWithText,
							ItemName = DefaultBarItemNames.FitToWindow,
							KeyTip = "F"
						},
						new BarButtonItem()
						{
							CommandName = "FitToWidth",
							ItemStyle = ItemStyle.SmallWithText,
							ItemName = DefaultBarItemNames.FitToWidth,
							KeyTip = "I"
						}
					}
				}
			}
		};
		/// <summary>
		/// The Home page holds six groups in this order: Clipboard, Font, Paragraph, Tools, Shape
		/// Styles and Arrange. Its key tip H matches the toolbar-level letter for the page.
		/// </summary>
		static readonly Page HomePage = new Page()
		{
			Caption = DiagramControlStringId.RibbonPage_Home,
			ItemName = DefaultBarItemNames.HomeRibbonPage,
			KeyTip = "H",
			Items = new List<GroupItem>()
			{
				new PageGroup()
				{
					// The Clipboard group puts Paste at Large size and Cut and Copy at
					// SmallWithText with small images, giving one large button beside two stacked
					// small ones.
					Caption = DiagramControlStringId.RibbonPageGroup_Clipboard,
					ItemName = DefaultBarItemNames.ClipboardRibbonGroup,
					Items = new List<BarItem>()
					{
						new BarButtonItem()
						{
							// Paste sets ItemStyle.Large but no GlyphType, while Cut and Copy set
							// GlyphType.Small explicitly.
							CommandName = "Paste",
							ItemStyle = ItemStyle.Large,
							ItemName = DefaultBarItemNames.Paste,
							KeyTip = "V"
						},
						new BarButtonItem()
						{
							CommandName = "Cut",
							ItemStyle = ItemStyle.SmallWithText,
							GlyphType = GlyphType.Small,
							ItemName = DefaultBarItemNames.Cut,
							KeyTip = "X"
						},
						new BarButtonItem()
						{
							CommandName = "Copy",
							ItemStyle = ItemStyle.SmallWithText,
							GlyphType = GlyphType.Small,
							ItemName = DefaultBarItemNames.Copy,
							KeyTip = "C"
						}
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_Font,
					ItemName = DefaultBarItemNames.FontRibbonGroup,
					Items = new List<BarItem>()
					{
						new BarEditItem()
						{
							// The Font group splits its items between two GroupId values. The
							// first four (family, size, grow, shrink) share
							// FontSizeAndFamilyButtonGroup. The next six (bold, italic, underline,
							// strikethrough, a separator and the foreground color) share
							// FontTypeAndColorButtonGroup. The font-size editor's ContentType is
							// typeof(int?), so its value may be null, unlike the status-bar zoom
							// editor's int.
							GlyphType = GlyphType.None,
							ItemName = DefaultBarItemNames.FontFamily,
							GroupId = DefaultBarItemNames.FontSizeAndFamilyButtonGroup,
							KeyTip = "FF",
							ContentType = typeof(string)
						},
						new BarEditItem()
						{
							GlyphType = GlyphType.None,
							ItemName = DefaultBarItemNames.FontSize,
							GroupId = DefaultBarItemNames.FontSizeAndFamilyButtonGroup,
							KeyTip = "FS",
							ContentType = typeof(int?)
						},
						new BarButtonItem()
						{
							CommandName = "IncreaseFontSize",
							GlyphType = GlyphType.Small,
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.FontSizeAndFamilyButtonGroup,
							KeyTip = "FG",
							ItemName = DefaultBarItemNames.FontSizeIncrease
						},
						new BarButtonItem()
						{
							CommandName = "DecreaseFontSize",
							GlyphType = GlyphType.Small,
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.FontSizeAndFamilyButtonGroup,
							KeyTip = "FK",
							ItemName = DefaultBarItemNames.FontSizeDecrease
						},
						new BarCheckItem()
						{
							CommandName = "ToggleFontBold",
							GlyphType = GlyphType.Small,
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.FontTypeAndColorButtonGroup,
							KeyTip = "FB",
							ItemName = DefaultBarItemNames.FontBold
						},
						new BarCheckItem()
						{
							CommandName = "ToggleFontItalic",
							GlyphType = GlyphType.Small,
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.FontTypeAndColorButtonGroup,
							KeyTip = "FI",
							ItemName = DefaultBarItemNames.FontItalic
						},
						new BarCheckItem()
						{
							CommandName = "ToggleFontUnderline",
							GlyphType = GlyphType.Small,
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.FontTypeAndColorButtonGroup,
							KeyTip = "FU",
							ItemName = DefaultBarItemNames.FontUnderline
						},
						new BarCheckItem()
						{
							CommandName = "ToggleFontStrikethrough",
							GlyphType = GlyphType.Small,
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.FontTypeAndColorButtonGroup,
							KeyTip = "FX",
							ItemName = DefaultBarItemNames.FontStrikethrough
						},
						new BarItemSeparator()
						{
							GlyphType = GlyphType.None,
							GroupId = DefaultBarItemNames.FontTypeAndColorButtonGroup,
							ItemName = DefaultBarItemNames.FontRibbonGroupSeparator,
						},
						new BarColorSplitButtonItem()
						{
							ItemName = DefaultBarItemNames.ForegroundColor,
							GroupId = DefaultBarItemNames.FontTypeAndColorButtonGroup,
							KeyTip = "FC",
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.FillForeground_16x16.png"
						},
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_Paragraph,
					ItemName = DefaultBarItemNames.TextToolsGroup,
					Items = new List<BarItem>()
					{
						new BarCheckItem()
						{
							// The Paragraph group uses two commands, each spread over several
							// check items by CommandParameter. SetVerticalAlignment has three
							// (Top, Center, Bottom) under VerticalTextAlignmentButtonGroup, and
							// SetHorizontalAlignment has four (Left, Center, Right, Justify) under
							// HorizontalTextAlignmentButtonGroup. The last item, Justify, is the
							// only item in this description that sets GenerationPlatform, here to
							// Platform.WPF. Key tips use two-letter codes starting with A.
							CommandName = "SetVerticalAlignment",
							CommandParameter = VerticalAlignmentKind.Top,
							GlyphType = GlyphType.Small,
							KeyTip = "AT",
							ItemStyle = ItemStyle.SmallWithoutText,
							ItemName = DefaultBarItemNames.VerticalTextAlignmentTop,
							GroupId = DefaultBarItemNames.VerticalTextAlignmentButtonGroup
						},
						new BarCheckItem()
						{
							CommandName = "SetVerticalAlignment",
							CommandParameter = VerticalAlignmentKind.Center,
							GlyphType = GlyphType.Small,
							KeyTip = "AM",
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.VerticalTextAlignmentButtonGroup,
							ItemName = DefaultBarItemNames.VerticalTextAlignmentCenter
						},
						new BarCheckItem()
						{
							CommandName = "SetVerticalAlignment",
							CommandParameter = VerticalAlignmentKind.Bottom,
							GlyphType = GlyphType.Small,
							KeyTip = "AB",
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.VerticalTextAlignmentButtonGroup,
							ItemName = DefaultBarItemNames.VerticalTextAlignmentBottom
						},
						new BarCheckItem()
						{
							CommandName = "SetHorizontalAlignment",
							CommandParameter = TextAlignmentKind.Left,
							GlyphType = GlyphType.Small,
							KeyTip = "AL",
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.HorizontalTextAlignmentButtonGroup,
							ItemName = DefaultBarItemNames.HorizontalTextAlignmentLeft
						},
						new BarCheckItem()
						{
							CommandName = "SetHorizontalAlignment",
							CommandParameter = TextAlignmentKind.Center,
							GlyphType = GlyphType.Small,
							KeyTip = "AC",
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.HorizontalTextAlignmentButtonGroup,
							ItemName = DefaultBarItemNames.HorizontalTextAlignmentCenter
						},
						new BarCheckItem()
						{
							CommandName = "SetHorizontalAlignment",
							CommandParameter = TextAlignmentKind.Right,
							GlyphType = GlyphType.Small,
							KeyTip = "AR",
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.HorizontalTextAlignmentButtonGroup,
							ItemName = DefaultBarItemNames.HorizontalTextAlignmentRight
						},
						new BarCheckItem()
						{
							CommandName = "SetHorizontalAlignment",
							CommandParameter = TextAlignmentKind.Justify,
							GlyphType = GlyphType.Small,
							KeyTip = "AG",
							ItemStyle = ItemStyle.SmallWithoutText,
							GroupId = DefaultBarItemNames.HorizontalTextAlignmentButtonGroup,
							ItemName = DefaultBarItemNames.HorizontalTextAlignmentJustify,
							GenerationPlatform = Platform.WPF
						},
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_Tools,
					ItemName = DefaultBarItemNames.ToolsGroup,
					Items = new List<BarItem>()
					{
						new BarCheckItem()
						{
							// The tool items set ThemeKeyName, a plain-string CaptionId and an
							// explicit GlyphPath, which no other group in this file combines.
							// CaptionId here is a string, not a DiagramControlStringId value like
							// the Caption properties elsewhere.
							CommandName = "SelectPointerTool",
							GlyphType = GlyphType.Small,
							ItemStyle = ItemStyle.SmallWithText,
							KeyTip = "P",
							ItemName = DefaultBarItemNames.PointerTool, ThemeKeyName = "SelectTool_PointerToolCommandItemStyle",
							CaptionId = "DiagramCommand_SelectTool_PointerTool",
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.SelectTool_PointerTool_16x16.png"
						},
						new BarCheckItem()
						{
							CommandName = "SelectConnectorTool",
							GlyphType = GlyphType.Small,
							ItemStyle = ItemStyle.SmallWithText,
							KeyTip = "H",
							ItemName = DefaultBarItemNames.ConnectorTool,
							ThemeKeyName = "SelectTool_ConnectorToolCommandItemStyle",
							CaptionId = "DiagramCommand_SelectTool_ConnectorTool",
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.SelectTool_ConnectorTool_16x16.png"
						},
						new BarCheckDropDownItem()
						{
							ItemName = DefaultBarItemNames.ToolsContainer,
							GlyphType = GlyphType.None,
							ItemStyle = ItemStyle.SmallWithText,
							KeyTip = "D",
							Items = new List<BarItem>()
							{
								new BarCheckItem()
								{
									// These four shape tools sit inside the ToolsContainer check
									// drop-down. That item has GlyphType.None and no command of
									// its own, so only the nested items select a tool. The Hexagon
									// tool's key tip H repeats the Connector tool's H one level
									// up.
									CommandName = "SelectRectangleTool",
									GlyphType = GlyphType.Small,
									ItemStyle = ItemStyle.SmallWithText,
									KeyTip = "R",
									ItemName = DefaultBarItemNames.RectangleTool, ThemeKeyName = "SelectTool_RectangleToolCommandItemStyle",
									CaptionId = "DiagramCommand_SelectTool_RectangleTool",
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.SelectTool_RectangleTool_16x16.png"
								},
								new BarCheckItem()
								{
									CommandName = "SelectEllipseTool",
									GlyphType = GlyphType.Small,
									ItemStyle = ItemStyle.SmallWithText,
									KeyTip = "E",
									ItemName = DefaultBarItemNames.EllipseTool, ThemeKeyName = "SelectTool_EllipseToolCommandItemStyle",
									CaptionId = "DiagramCommand_SelectTool_EllipseTool",
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.SelectTool_EllipseTool_16x16.png"
								},
								new BarCheckItem()
								{
									CommandName = "SelectRightTriangleTool",
									GlyphType = GlyphType.Small,
									ItemStyle = ItemStyle.SmallWithText,
									KeyTip = "T",
									ItemName = DefaultBarItemNames.RightTriangleTool, ThemeKeyName = "SelectTool_RightTriangleToolCommandItemStyle",
									CaptionId = "DiagramCommand_SelectTool_RightTriangleTool",
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.SelectTool_RightTriangleTool_16x16.png"
								},
								new BarCheckItem()
								{
									CommandName = "SelectHexagonTool",
									GlyphType = GlyphType.Small,
									ItemStyle = ItemStyle.SmallWithText,
									KeyTip = "H",
									ItemName = DefaultBarItemNames.HexagonTool, ThemeKeyName = "SelectTool_HexagonToolCommandItemStyle",
									CaptionId = "DiagramCommand_SelectTool_HexagonTool",
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.SelectTool_HexagonTool_16x16.png"
								},
							}
						},
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_ShapeStyles,
					ItemName = DefaultBarItemNames.ShapeStylesGroup,
					Items = new List<BarItem>()
					{
						new RibbonGalleryBarItem()
						{
							// The Shape Styles gallery's ContentType is
							// typeof(DiagramItemStyleId). The two color split buttons after it,
							// Background and Stroke, set no command and use 16x16 fill images.
							GlyphType = GlyphType.None,
							ItemName = DefaultBarItemNames.ShapeStyles,
							ContentType = typeof(DiagramItemStyleId), 
							KeyTip = "SS"
						},
						new BarColorSplitButtonItem()
						{
							ItemName = DefaultBarItemNames.BackgroundColor, ItemStyle = ItemStyle.SmallWithText,
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.FillBackground_16x16.png",
							KeyTip = "I"
						},
						new BarColorSplitButtonItem()
						{
							ItemName = DefaultBarItemNames.StrokeColor, ItemStyle = ItemStyle.SmallWithText,
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.FillStroke_16x16.png",
							KeyTip = "L"
						}
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_Arrange,
					ItemName = DefaultBarItemNames.ArrangeGroup,
					Items = new List<BarItem>()
					{
						new BarSplitButtonItem()
						{
							// Each Arrange split button names as its own command the same one as
							// its second child, BringToFront or SendToBack. The drop-down adds the
							// one-step variants BringForward and SendBackward.
							CommandName = "BringToFront", GlyphType = GlyphType.Small, ItemStyle = ItemStyle.SmallWithText,
							ItemName = DefaultBarItemNames.BringToFrontContainer,
							KeyTip = "AF",
							Items = new List<BarItem>()
							{
								new BarButtonItem() { CommandName = "BringForward", GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.BringForward,
									KeyTip = "F"
								},
								new BarButtonItem() { CommandName = "BringToFront", GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.BringToFront,
									KeyTip = "R"
								},
							}  
						},
						new BarSplitButtonItem()
						{
							CommandName = "SendToBack", GlyphType = GlyphType.Small, ItemStyle = ItemStyle.SmallWithText,
							ItemName = DefaultBarItemNames.SendToBackContainer,
							KeyTip = "AE",
							Items = new List<BarItem>()
							{
								new BarButtonItem() { CommandName = "SendBackward", GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.SendBackward,
									KeyTip = "B"
								},
								new BarButtonItem() { CommandName = "SendToBack", GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.SendToBack,
									KeyTip = "K"
								},
							}  
						},
					}
				},
			}
		};
		/// <summary>
		/// The Insert page has a single Diagram Parts group with a container gallery split button
		/// and a Picture button.
		/// </summary>
		static readonly Page InsertPage = new Page()
		{
			Caption = DiagramControlStringId.RibbonPage_Insert,
			ItemName = DefaultBarItemNames.InsertRibbonPage,
			KeyTip = "N",
			Items = new List<GroupItem>()
			{
				new PageGroup()
				{
					// The split button below sets no CommandName. It has a ContentType of
					// typeof(ContainerShapeDescription) and DropDownType.GalleryDropDown, the same
					// content type the Container Styles gallery uses.
					Caption = DiagramControlStringId.RibbonPageGroup_DiagramParts,
					ItemName = DefaultBarItemNames.DiagramPartsRibbonGroup,
					Items = new List<BarItem>()
					{
						new BarSplitButtonItem()
						{
							// Only this item in the group sets an explicit Caption from
							// DiagramControlStringId. The Picture button runs InsertImage and
							// relies on its ItemName alone.
							ItemName = DefaultBarItemNames.InsertContainer,
							ContentType = typeof(ContainerShapeDescription),
							Caption = DiagramControlStringId.InsertContainer,
							ItemStyle = ItemStyle.Large, GlyphPath = "DevExpress.Diagram.Core.Images.Menu.InsertContainer_32x32.png",
							KeyTip = "O",
							DropDownType = DropDownType.GalleryDropDown
						},
						new BarButtonItem()
						{
							CommandName = "InsertImage", ItemStyle = ItemStyle.Large, ItemName = DefaultBarItemNames.Picture,
							KeyTip = "H"
						}
					}
				}
			}
		};
		/// <summary>
		/// This page and ContainerToolsPage are the only pages that carry a PageCategory, set to
		/// PageCategoryType.Custom with its own caption, item name and color string. Their
		/// two-letter key tips, JP here and JC, start with the same J.
		/// </summary>
		static readonly Page ImageToolsPage = new Page()
		{
			Caption = DiagramControlStringId.RibbonPage_FormatImage,
			ItemName = DefaultBarItemNames.ImageToolsRibbonPage,
			KeyTip = "JP",
			PageCategory = new PageCategory()
			{
				Caption = DiagramControlStringId.RibbonPageCategory_ImageTools,
				ItemName = DefaultBarItemNames.ImageToolsPageCategory,
				Color = "#FF49A349",
				Type = PageCategoryType.Custom
			},
			Items = new List<GroupItem>()
			{
				new PageGroup()
				{
					// The arrange split buttons here, unlike the Home page ones, set no
					// CommandName of their own. They carry a Caption from the DiagramCommand
					// string ids and a 32x32 image instead. Their children repeat the Home
					// commands under separate ImageTools item names.
					Caption = DiagramControlStringId.RibbonPageGroup_ImageTools_Arrange,
					ItemName = DefaultBarItemNames.ImageToolsArrangeGroup,
					Items = new List<BarItem>()
					{
						new BarSplitButtonItem()
						{
							// Key tips AF and AE, and the child tips F, R, B and K, repeat the
							// Home page Arrange group's values, since they are on a different
							// page.
							ItemName = DefaultBarItemNames.ImageToolsBringToFrontContainer,
							Caption = DiagramControlStringId.DiagramCommand_BringToFront,
							GlyphType = GlyphType.Large,
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.BringToFront_32x32.png",
							KeyTip = "AF",
							Items = new List<BarItem>()
							{
								new BarButtonItem() { CommandName = "BringForward", GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.ImageToolsBringForward,
									KeyTip = "F"
								},
								new BarButtonItem() { CommandName = "BringToFront", GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.ImageToolsBringToFront,
									KeyTip = "R"
								},
							}
						},
						new BarSplitButtonItem()
						{
							ItemName = DefaultBarItemNames.ImageToolsSendToBackContainer,
							Caption = DiagramControlStringId.DiagramCommand_SendToBack,
							GlyphType = GlyphType.Large,
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.SendToBack_32x32.png",
							KeyTip = "AE",
							Items = new List<BarItem>()
							{
								new BarButtonItem() { CommandName = "SendBackward", GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.ImageToolsSendBackward,
									KeyTip = "B"
								},
								new BarButtonItem() { CommandName = "SendToBack", GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.ImageToolsSendToBack,
									KeyTip = "K"
								},
							}
						},
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_ImageTools_Picture,
					ItemName = DefaultBarItemNames.ImageToolsImagePictureGroup,
					Items = new List<BarItem>()
					{
						new BarSubItem()
						{
							// The Rotate sub-menu mixes two commands. Rotate takes an
							// AngleParameters value (Right90, Left90), and FlipImage takes an
							// ImageFlipMode (Vertical, Horizontal). The sub-menu's own image is
							// the Right90 rotate picture.
							ItemName = DefaultBarItemNames.ImageToolsRotate,
							Caption = DiagramControlStringId.ImageToolsRotate,
							GlyphType = GlyphType.Large,
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.Rotate_Right90_32x32.png",
							KeyTip = "AY",
							Items = new List<BarItem>()
							{
								new BarButtonItem()
								{
									// The key tips R, L, V and H apply inside the Rotate sub-menu,
									// which is itself opened with AY.
									CommandName = "Rotate", CommandParameter = AngleParameters.Right90, GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.ImageToolsRotateRight90,
								    KeyTip = "R"
								},
								new BarButtonItem()
								{
									CommandName = "Rotate", CommandParameter = AngleParameters.Left90, GlyphType = GlyphType.Small, ItemName = DefaultBarItemNames.ImageToolsRotateLeft90,
								    KeyTip = "L"
								},
								new BarButtonItem()
								{
									CommandName = "FlipImage", CommandParameter = ImageFlipMode.Vertical, GlyphType = GlyphType.Small,
									ItemName = DefaultBarItemNames.ImageToolsFlipVertical,
								    KeyTip = "V"
								},
								new BarButtonItem()
								{
									CommandName = "FlipImage", CommandParameter = ImageFlipMode.Horizontal, GlyphType = GlyphType.Small,
									ItemName = DefaultBarItemNames.ImageToolsFlipHorizontal,
								    KeyTip = "H"
								},
							}
						},
						new BarSubItem()
						{
							ItemName = DefaultBarItemNames.ImageToolsStretchMode,
							GlyphType = GlyphType.Large, GlyphPath = "DevExpress.Diagram.Core.Images.Menu.Image_StretchMode_32x32.png",
							Items = new List<BarItem>()
							{
								new BarCheckItem()
								{
									// The three stretch-mode check items share
									// SetSelectedImagesStretchMode and differ by StretchMode:
									// Stretch, Uniform and UniformToFill. Neither they nor their
									// sub-menu set a key tip.
									CommandName = "SetSelectedImagesStretchMode", CommandParameter = StretchMode.Stretch, GlyphType = GlyphType.Small,
									ItemName = DefaultBarItemNames.ImageToolsStretchModeStretch
								},
								new BarCheckItem()
								{
									CommandName = "SetSelectedImagesStretchMode", CommandParameter = StretchMode.Uniform, GlyphType = GlyphType.Small,
									ItemName = DefaultBarItemNames.ImageToolsStretchModeUniform
								},
								new BarCheckItem()
								{
									CommandName = "SetSelectedImagesStretchMode", CommandParameter = StretchMode.UniformToFill, GlyphType = GlyphType.Small,
									ItemName = DefaultBarItemNames.ImageToolsStretchModeUniformToFill
								},
							}
						},
						new BarSubItem()
						{
							ItemName = DefaultBarItemNames.ImageToolsSetImageScale,
							ItemsSourceItemType = typeof(BarCheckItem), ItemsSource = ItemsSources.ImageScales,
						},
						new BarButtonItem()
						{
							ItemName = DefaultBarItemNames.ImageToolsResetToOriginalSize,
							CommandName = "ResetSelectedImages", GlyphType = GlyphType.Large,
						},
						new BarButtonItem()
						{
							CommandName = "LoadImage", ItemName = DefaultBarItemNames.ImageToolsLoadImage, GlyphType = GlyphType.Large
						}
					}
				}
			}
		};
		/// <summary>
		/// The Container Tools page has a size group with two padding sub-menus and a styles group
		/// with a gallery and a header toggle.
		/// </summary>
		static readonly Page ContainerToolsPage = new Page()
		{
			Caption = DiagramControlStringId.RibbonPage_FormatContainer,
			ItemName = DefaultBarItemNames.ContainerToolsRibbonPage,
			KeyTip = "JC",
			PageCategory = new PageCategory()
			{
				Caption = DiagramControlStringId.RibbonPageCategory_ContainerTools,
				ItemName = DefaultBarItemNames.ContainerToolsPageCategory,
				Color = "#FFFF9D00",
				Type = PageCategoryType.Custom
			},
			Items = new List<GroupItem>()
			{
				new PageGroup()
				{
					// Both padding sub-menus take ItemsSources.ContainerPaddings as their
					// ItemsSource with ItemsSourceItemType typeof(BarCheckItem), rather than a
					// fixed Items list. The value is read once, during this class's static
					// initialization.
					Caption = DiagramControlStringId.RibbonPageGroup_ContainerSize,
					ItemName = DefaultBarItemNames.ContainerSizeGroup,
					Items = new List<BarItem>()
					{
						new BarSubItem()
						{
							// Padding and header padding share the one ContainerPaddings source
							// and differ only in item name and key tip, P and HP.
							ItemName = DefaultBarItemNames.ContainerPadding, ItemsSourceItemType = typeof(BarCheckItem),
							ItemsSource = ItemsSources.ContainerPaddings, KeyTip = "P"
						},
						new BarSubItem()
						{
							ItemName = DefaultBarItemNames.ContainerHeaderPadding, ItemsSourceItemType = typeof(BarCheckItem),
							ItemsSource = ItemsSources.ContainerPaddings, KeyTip = "HP"
						}
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_ContainerStyles,
					ItemName = DefaultBarItemNames.ContainerStylesGroup,
					Items = new List<BarItem>()
					{
						new RibbonGalleryBarItem()
						{
							// The Container Styles gallery reuses the InsertContainer 32x32 image
							// path but sets GlyphType.None. Its ContentType matches the Insert
							// page's container split button. The ShowContainerHeader check item
							// after it has no command.
							GlyphType = GlyphType.None, ItemName = DefaultBarItemNames.ContainerStyles,
							GlyphPath = "DevExpress.Diagram.Core.Images.Menu.InsertContainer_32x32.png",
							ContentType = typeof(ContainerShapeDescription),
							KeyTip = "S"
						}, 
						new BarCheckItem()
						{
							GlyphType = GlyphType.Large, ItemName = DefaultBarItemNames.ShowContainerHeader,
							KeyTip = "SH"
						},
					}
				}
			}
		};
		/// <summary>
		/// The Design page has four groups: Page Setup, Themes, Options and a layout group. Its key
		/// tip is G.
		/// </summary>
		static readonly Page DesignPage = new Page()
		{
			Caption = DiagramControlStringId.RibbonPage_Design,
			ItemName = DefaultBarItemNames.DesignRibbonPage,
			KeyTip = "G",
			Items = new List<GroupItem>()
			{
				new PageGroup()
				{
					// The Page Setup group itself carries SetPageParameters with
					// PageSetupTabs.PageSize and the key tip SP. The MorePageSize button inside
					// the page-size sub-menu repeats that exact command and parameter. The
					// page-size sub-menu sets both an ItemsSource (ItemsSources.PaperSizes) and a
					// fixed Items list holding FitToDrawing and MorePageSize. Orientation and
					// AutoSize use only ItemsSource, with ItemsSources.Orientations and
					// ItemsSources.CanvasSizeModes.
					Caption = DiagramControlStringId.RibbonPageGroup_PageSetup,
					ItemName = DefaultBarItemNames.PageSetupGroup,
					CommandName = "SetPageParameters",
					CommandParameter = PageSetupTabs.PageSize,
					KeyTip = "SP",
					Items = new List<BarItem>()
					{
						new BarSubItem() { ItemName = DefaultBarItemNames.PageOrientation, ItemsSourceItemType = typeof(BarCheckItem),
							ItemsSource = ItemsSources.Orientations, KeyTip = "O"
						},
						new BarSubItem()
						{
							ItemName = DefaultBarItemNames.PageSize, ItemsSourceItemType = typeof(BarCheckItem),
							ItemsSource = ItemsSources.PaperSizes, KeyTip = "SZ",
							Items = new List<BarItem>()
							{
								new BarButtonItem() { CommandName = "FitToDrawing", ItemName = DefaultBarItemNames.FitToDrawing, KeyTip = "F" },
								new BarButtonItem() { CommandName = "SetPageParameters", CommandParameter = PageSetupTabs.PageSize, ItemName = DefaultBarItemNames.MorePageSize, GlyphType = GlyphType.None }
							}
						},
						new BarSubItem()
						{
							ItemName = DefaultBarItemNames.AutoSize, ItemsSourceItemType = typeof(BarCheckItem),
							ItemsSource = ItemsSources.CanvasSizeModes, KeyTip = "A"
						},
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_Themes,
					ItemName = DefaultBarItemNames.ThemesGroup,
					Items = new List<BarItem>()
					{
						new RibbonGalleryBarItem()
						{
							// The Themes gallery's ContentType is typeof(DiagramTheme). It is the
							// third RibbonGalleryBarItem, next to the shape-style and
							// container-style galleries, each with its own content type.
							GlyphType = GlyphType.None, ItemName = DefaultBarItemNames.Themes, ContentType = typeof(DiagramTheme), KeyTip = "H"
						}
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_Options,
					ItemName = DefaultBarItemNames.OptionsGroup,
					Items = new List<BarItem>()
					{
						new BarCheckItem()
						{
							// The snap toggles are check items with GlyphType.None and no command,
							// known only by their ItemNames, with key tips SI and SG.
							GlyphType = GlyphType.None, ItemName = DefaultBarItemNames.SnapToItems,
							KeyTip = "SI"
						},
						new BarCheckItem()
						{
							GlyphType = GlyphType.None, ItemName = DefaultBarItemNames.SnapToGrid,
							KeyTip = "SG"
						},
					}
				},
				new PageGroup()
				{
					Caption = DiagramControlStringId.RibbonPageGroup_TreeLayout,
					ItemName = DefaultBarItemNames.LayoutGroup,
					CommandName = "SetPageParameters",
					CommandParameter = PageSetupTabs.LayoutAndRouting,
					KeyTip = "LR",
					Items = new List<BarItem>()
					{
						new BarSubItem()
						{
							// Like Page Setup, this group carries SetPageParameters, here with
							// PageSetupTabs.LayoutAndRouting and the key tip LR. Its ReLayout
							// sub-menu is split into four sections by BarHeaderItem entries.
							ItemName = DefaultBarItemNames.ReLayout,
							KeyTip = "R",
							Items = new List<BarItem>()
							{
								new BarHeaderItem()
								{
									// The four sections are Tree, with four TreeLayout buttons
									// taking Direction Down, Up, Right and Left; TipOver, with two
									// TipOverTreeLayout buttons taking TipOverDirection values;
									// Sugiyama, with four SugiyamaLayout buttons taking the same
									// Direction values as Tree; and Circular, whose one
									// CircularLayout button takes no parameter. None of the layout
									// buttons sets a key tip.
									ItemName = DefaultBarItemNames.ReLayoutTree
								},
								new BarButtonItem()
								{
									CommandName = "TreeLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.TopDown_32x32.png", CommandParameter = Direction.Down,
									ItemName = DefaultBarItemNames.ReLayoutTreeTopToBottom
								},
								new BarButtonItem()
								{
									CommandName = "TreeLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.DownTop_32x32.png", CommandParameter = Direction.Up,
									ItemName = DefaultBarItemNames.ReLayoutTreeBottomToTop
								},
								new BarButtonItem()
								{
									CommandName = "TreeLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.LeftRight_32x32.png", CommandParameter = Direction.Right,
									ItemName = DefaultBarItemNames.ReLayoutTreeLeftToRight
								},
								new BarButtonItem()
								{
									CommandName = "TreeLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.RightLeft_32x32.png", CommandParameter = Direction.Left,
									ItemName = DefaultBarItemNames.ReLayoutTreeRightToLeft
								},
								new BarHeaderItem()
								{
									ItemName = DefaultBarItemNames.ReLayoutTipOverTreeHeader
								},
								new BarButtonItem()
								{
									CommandName = "TipOverTreeLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.TipOverTree_Right_32x32.png", CommandParameter = TipOverDirection.LeftToRight,
									ItemName = DefaultBarItemNames.ReLayoutTipOverTreeLeftToRight
								},
								new BarButtonItem()
								{
									CommandName = "TipOverTreeLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.TipOverTree_Left_32x32.png", CommandParameter = TipOverDirection.RightToLeft,
									ItemName = DefaultBarItemNames.ReLayoutTipOverTreeRightToLeft
								},
								new BarHeaderItem()
								{
									ItemName = DefaultBarItemNames.ReLayoutSugiyama
								},
								new BarButtonItem()
								{
									CommandName = "SugiyamaLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.Sugiyama_TopDown_32x32.png", CommandParameter = Direction.Down,
									ItemName = DefaultBarItemNames.ReLayoutSugiyamaTopToBottom
								},
								new BarButtonItem()
								{
									CommandName = "SugiyamaLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.Sugiyama_DownTop_32x32.png", CommandParameter = Direction.Up,
									ItemName = DefaultBarItemNames.ReLayoutSugiyamaBottomToTop
								},
								new BarButtonItem()
								{
									CommandName = "SugiyamaLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.Sugiyama_LeftRight_32x32.png", CommandParameter = Direction.Right,
									ItemName = DefaultBarItemNames.ReLayoutSugiyamaLeftToRight
								},
								new BarButtonItem()
								{
									CommandName = "SugiyamaLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.Sugiyama_RightLeft_32x32.png", CommandParameter = Direction.Left,
									ItemName = DefaultBarItemNames.ReLayoutSugiyamaRightToLeft
								},
								new BarHeaderItem()
								{
									ItemName = DefaultBarItemNames.ReLayoutCircularHeader
								},
								new BarButtonItem()
								{
									CommandName = "CircularLayout", GlyphType = GlyphType.Large,
									GlyphPath = "DevExpress.Diagram.Core.Images.Menu.CircularLayout_32x32.png",
									ItemName = DefaultBarItemNames.ReLayoutCircular
								},
							}
						}
					}
				}
			}
		};
	}
}
