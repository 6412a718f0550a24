/*
 * Central factory for the graph's port, edge, label, node and icon-label styles, each built on
 * first request and cached in a static field so later calls return the same object. Node styles
 * start from a rounded-rectangle shape style and are replaced by image-based styles when
 * ImageHelpMethods.IsUriValid accepts the pack URI of the picture; whichever style results is what
 * the cache keeps, so a failed check on the first call is not repeated. The connected label styles
 * wrap a simpler label style in MyConnectorLabelStyle.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Drawing;
using yWorks.yFiles.UI.LabelModels;
using yWorks.yFiles.UI.PortLocationModels;

namespace BELROBEX.EvveLia
{
  public static class MyStyles
  {
    /// <summary>
    /// Cache fields, one per factory method; null means not yet built.
    /// </summary>
    private static InvisiblePortStyle invPortStyle = null;
    private static IPortStyle protocolPortStyle = null;
    private static IEdgeStyle portAsNodeEdgeStyle = null;
    private static IEdgeStyle portAsNodeDisabledEdgeStyle = null;
    private static InvisibleLabelStyle invLabelStyle = null;
    private static ILabelStyle whiteLabelStyle = null;
    private static ILabelStyle blackFollowLabelStyle = null;
    private static ILabelStyle whiteConnectedLabelStyle = null;
    private static ILabelStyle whiteConnectedXamlLabelStyle = null;
    private static ILabelStyle blackFollowConnectedLabelStyle = null;
    private static ILabelStyle portConnectedLabelStyle = null;

    private static INodeStyle cloudNodeStyle = null;
    private static INodeStyle regionStyle = null;
    private static INodeStyle bootDeamonNodeStyle = null;
    private static INodeStyle guiNodeStyle = null;

    private static MyIconLabelStyle followMeNodeIconLabelStyle = null;
    private static MyIconLabelStyle followMeLinkIconLabelStyle = null;



    public static InvisiblePortStyle InvPortStyle()
    {
      if (invPortStyle != null) return invPortStyle;
      invPortStyle = new InvisiblePortStyle();
      return invPortStyle;
    }

    public static IPortStyle ProtocolPortStyle()
    {
      if (protocolPortStyle != null) return protocolPortStyle;
      protocolPortStyle = new MyProtocolPortStyle();
      return protocolPortStyle;
    }


    public static IEdgeStyle PortAsNodeEdgeStyle()
    {
      if (portAsNodeEdgeStyle != null) return portAsNodeEdgeStyle;
      // Edges drawn with a 1-wide pen in the brush from MyBrushes.ServiceLayerBrush, fetched once
      // when the style is first built.
      portAsNodeEdgeStyle = new PolylineEdgeStyle(new System.Windows.Media.Pen(MyBrushes.ServiceLayerBrush(), 1));
      return portAsNodeEdgeStyle;
    }

    public static IEdgeStyle PortAsNodeDisabledEdgeStyle()
    {
      if (portAsNodeDisabledEdgeStyle != null) return portAsNodeDisabledEdgeStyle;
      // The disabled variant uses a thinner 0.5-wide dark gray pen.
      portAsNodeDisabledEdgeStyle = new PolylineEdgeStyle(new System.Windows.Media.Pen(Brushes.DarkGray, 0.5));
      return portAsNodeDisabledEdgeStyle;
    }


    public static InvisibleLabelStyle InvLabelStyle()
    {
      if (invLabelStyle != null) return invLabelStyle;
      invLabelStyle = new InvisibleLabelStyle();
      return invLabelStyle;
    }

    public static ILabelStyle WhiteLabelStyle()
    {
      if (whiteLabelStyle != null) return whiteLabelStyle;
      // Plain Arial text at size 10 in white; BlackFollowLabelStyle differs only in size 12 and
      // black.
      whiteLabelStyle = new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, Brushes.White);
      return whiteLabelStyle;
    }

    public static ILabelStyle BlackFollowLabelStyle()
    {
      if (blackFollowLabelStyle != null) return blackFollowLabelStyle;
      blackFollowLabelStyle = new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 12, Brushes.Black);
      return blackFollowLabelStyle;
    }

    public static ILabelStyle WhiteConnectedLabelStyle()
    {
      if (whiteConnectedLabelStyle != null) return whiteConnectedLabelStyle;
      // Same white Arial 10 text as WhiteLabelStyle, but a separate inner instance wrapped through
      // the one-argument MyConnectorLabelStyle constructor.
      whiteConnectedLabelStyle = new MyConnectorLabelStyle(new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, Brushes.White));
      return whiteConnectedLabelStyle;
    }

    public static ILabelStyle WhiteConnectedXamlLabelStyle()
    {
      if (whiteConnectedXamlLabelStyle != null) return whiteConnectedXamlLabelStyle;
      // The inner LabelControlLabelStyle is set to the style resource key given here; the wrapper
      // also receives the LabelConnectedLayerBrush and NodeCenterAnchored for both of its location
      // parameters.
      whiteConnectedXamlLabelStyle = new MyConnectorLabelStyle(new LabelControlLabelStyle() { StyleResourceKey = "LargeTextboxLabelTemplate" },
                                                               MyBrushes.LabelConnectedLayerBrush(),
                                                               NodeScaledPortLocationModel.NodeCenterAnchored,
                                                               NodeScaledPortLocationModel.NodeCenterAnchored);
      return whiteConnectedXamlLabelStyle;
    }

    public static ILabelStyle BlackFollowConnectedLabelStyle()
    {
      if (blackFollowConnectedLabelStyle != null) return blackFollowConnectedLabelStyle;
      blackFollowConnectedLabelStyle = new MyConnectorLabelStyle(new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 12, Brushes.Black));
      return blackFollowConnectedLabelStyle;
    }

    public static ILabelStyle PortConnectedLabelStyle()
    {
      if (portConnectedLabelStyle != null) return portConnectedLabelStyle;
      // Black Arial 10 text, with dark gray passed as the wrapper's second argument.
      portConnectedLabelStyle = new MyConnectorLabelStyle(new SimpleLabelStyle(new System.Windows.Media.Typeface("Arial"), 10, Brushes.Black), Brushes.DarkGray);
      return portConnectedLabelStyle;
    }


    public static INodeStyle CloudNodeStyle()
    {
      if (cloudNodeStyle != null) return cloudNodeStyle;
      Uri uri = new Uri("pack://application:,,,/EvveLia;Component/Pictures/Cloud.png");
      // Built first as a blue-outlined rounded rectangle on white; that fallback is kept unless
      // the image URI passes the validity check, in which case the picture replaces it.
      cloudNodeStyle = new ShapeNodeStyle(ShapeNodeShape.RoundRectangle, new System.Windows.Media.Pen(Brushes.Blue, 3), Brushes.White);
      if (ImageHelpMethods.IsUriValid(uri))
      {
        cloudNodeStyle = new ImageNodeStyle(new BitmapImage(uri));
      }
      return cloudNodeStyle;
    }

    public static INodeStyle RegionStyle()
    {
      if (regionStyle != null) return regionStyle;
      Uri uri = new Uri("pack://application:,,,/EvveLia;Component/Pictures/Region.png");
      // Same fallback-then-image pattern as CloudNodeStyle, using the region picture.
      regionStyle = new ShapeNodeStyle(ShapeNodeShape.RoundRectangle, new System.Windows.Media.Pen(Brushes.Blue, 3), Brushes.White);
      if (ImageHelpMethods.IsUriValid(uri))
      {
        regionStyle = new ImageNodeStyle(new BitmapImage(uri));
      }
      return regionStyle;
    }

    public static INodeStyle BootDeamonNodeStyle()
    {
      if (bootDeamonNodeStyle != null) return bootDeamonNodeStyle;
      Uri uri = new Uri("pack://application:,,,/EvveLia;Component/Icons/server.png");
      bootDeamonNodeStyle = new ShapeNodeStyle(ShapeNodeShape.RoundRectangle, new System.Windows.Media.Pen(Brushes.Red, 3), Brushes.White);
      if (ImageHelpMethods.IsUriValid(uri))
      {
        // When the icon is available it is shown through an ImageNodeStyle inside a
        // BorderNodeStyle given green, red and 5; otherwise the red-outlined rounded rectangle
        // stays.
        bootDeamonNodeStyle = new BorderNodeStyle(Brushes.Green, 
                                                  Brushes.Red, 
                                                  5,
                                                  new ImageNodeStyle(new BitmapImage(uri)));
      }
      return bootDeamonNodeStyle;
    }


    public static INodeStyle GuiNodeStyle()
    {
      if (guiNodeStyle != null) return guiNodeStyle;
      Uri uri = new Uri("pack://application:,,,/EvveLia;Component/Icons/client.png");
      // Red-outlined fallback as in BootDeamonNodeStyle, but a valid icon is used as a bare
      // ImageNodeStyle with no border.
      guiNodeStyle = new ShapeNodeStyle(ShapeNodeShape.RoundRectangle, new System.Windows.Media.Pen(Brushes.Red, 3), Brushes.White);
      if (ImageHelpMethods.IsUriValid(uri))
      {
        guiNodeStyle = new ImageNodeStyle(new BitmapImage(uri));
      }
      return guiNodeStyle;
    }


    public static MyIconLabelStyle FollowMeNodeIconStyle()
    {
      if (followMeNodeIconLabelStyle != null) return followMeNodeIconLabelStyle;
      Uri uri = new Uri("pack://application:,,,/EvveLia;Component/Icons/viewlayout.png");
      // Stays null when the icon URI fails the check, and is then passed to MyIconLabelStyle as
      // null.
      BitmapImage bitmapImage = null;
      if (ImageHelpMethods.IsUriValid(uri))
      {
        bitmapImage = new BitmapImage(uri);
      }
      // Placed at the north-east exterior position, with empty text.
      followMeNodeIconLabelStyle = new MyIconLabelStyle(bitmapImage, ExteriorLabelModel.NorthEast, "");
      return followMeNodeIconLabelStyle;
    }

    public static MyIconLabelStyle FollowMeLinkIconStyle()
    {
      if (followMeLinkIconLabelStyle != null) return followMeLinkIconLabelStyle;
      // Loads the same icon as FollowMeNodeIconStyle into its own BitmapImage; only the label
      // model differs, centring the icon on the edge.
      Uri uri = new Uri("pack://application:,,,/EvveLia;Component/Icons/viewlayout.png");
      BitmapImage bitmapImage = null;
      if (ImageHelpMethods.IsUriValid(uri))
      {
        bitmapImage = new BitmapImage(uri);
      }
      followMeLinkIconLabelStyle = new MyIconLabelStyle(bitmapImage,
                                                        NinePositionsEdgeLabelModel.CenterCentered,
                                                        "");
      return followMeLinkIconLabelStyle;
    }
  }
}
