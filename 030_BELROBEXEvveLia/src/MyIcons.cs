/*
 * Loads the application's bitmap icons from pack URIs that point at image resources in the EvveLia
 * assembly, and keeps each loaded image in its own static field so that later calls return the
 * same BitmapImage. Each icon method follows the same steps: it returns the cached field if set,
 * otherwise builds the Uri, loads the image only when myUri.IsUriValid() reports true, and returns
 * the field. Two methods return fixed strings instead of images. The promote overview converters
 * call NotInDbIcon, PartialInDbIcon and InDbIcon.
 */
using System;
using System.Windows.Media.Imaging;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia {
  /// <summary>
  /// icon helper
  /// </summary>
  public static class MyIcons {
    /// <summary>
    /// There is one cache field per icon method. A field stays null until its image has loaded, and
    /// because the fields are static, every caller shares the same image object for the rest of the
    /// process.
    /// </summary>
    private static BitmapImage checkedIcon;
    private static BitmapImage critAlarmIcon;
    private static BitmapImage minorAlarmIcon;
    private static BitmapImage majorAlarmIcon;
    private static BitmapImage offlineIcon;
    private static BitmapImage selectedIcon;
    private static BitmapImage selectedGrayIcon;
    private static BitmapImage toGraphIcon;
    private static BitmapImage fromGraphIcon;
    private static BitmapImage followGraphIcon;
    private static BitmapImage ownerIcon;
    private static BitmapImage neighbourIcon;
    private static BitmapImage followIcon;
    private static BitmapImage serverIcon;
    private static BitmapImage clientIcon;
    private static BitmapImage notInDbIcon;
    private static BitmapImage partialInDbIcon;
    private static BitmapImage inDbIcon;

    /// <summary>
    /// CheckedIcon
    /// </summary>
    public static BitmapImage CheckedIcon() {
      // The null check is the only cache test, so a failed load leaves the field null and the next
      // call builds the Uri again.
      if(checkedIcon != null) {
        return checkedIcon;
      }
      // In WPF pack URI syntax, application:,,, names the application package and
      // /EvveLia;Component/ selects a resource in the EvveLia assembly, followed by the image
      // path.
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/addtograph-background.png");
      // When this check is false, no image is created and the method returns null, which callers
      // receive as it is.
      if(myUri.IsUriValid()) {
        checkedIcon = new BitmapImage(myUri);
      }
      return checkedIcon;
    }

    /// <summary>
    /// CriticalAlarmIcon
    /// </summary>
    public static BitmapImage CriticalAlarmIcon() {
      if(critAlarmIcon != null) {
        return critAlarmIcon;
      }
      // The alarm icons differ only in file name: alarmdarkred, alarmred, alarmorange and
      // alarmfinished back the critical, major, minor and offline icons.
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/alarmdarkred.png");
      if(myUri.IsUriValid()) {
        critAlarmIcon = new BitmapImage(myUri);
      }
      return critAlarmIcon;
    }
    /// <summary>
    /// MajorAlarmIcon
    /// </summary>
    public static BitmapImage MajorAlarmIcon() {
      if(majorAlarmIcon != null) {
        return majorAlarmIcon;
      }
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/alarmred.png");
      if(myUri.IsUriValid()) {
        majorAlarmIcon = new BitmapImage(myUri);
      }
      return majorAlarmIcon;
    }
    /// <summary>
    /// MinorAlarmIcon
    /// </summary>
    public static BitmapImage MinorAlarmIcon() {
      if(minorAlarmIcon != null) {
        return minorAlarmIcon;
      }
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/alarmorange.png");
      if(myUri.IsUriValid()) {
        minorAlarmIcon = new BitmapImage(myUri);
      }
      return minorAlarmIcon;
    }
    /// <summary>
    /// OfflineIcon
    /// </summary>
    public static BitmapImage OfflineIcon() {
      if(offlineIcon != null) {
        return offlineIcon;
      }
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/alarmfinished.png");
      if(myUri.IsUriValid()) {
        offlineIcon = new BitmapImage(myUri);
      }
      return offlineIcon;
    }

    /// <summary>
    /// SelectedIcon
    /// </summary>
    public static BitmapImage SelectedIcon() {
      if(selectedIcon != null) {
        return selectedIcon;
      }
      // SelectedIcon loads addselected-background.png, while SelectedGrayIcon below loads a
      // different file, so the two are separate images with separate caches.
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/addselected-background.png");
      if(myUri.IsUriValid()) {
        selectedIcon = new BitmapImage(myUri);
      }
      return selectedIcon;
    }

    /// <summary>
    /// SelectedGrayIcon
    /// </summary>
    public static BitmapImage SelectedGrayIcon() {
      if(selectedGrayIcon != null) {
        return selectedGrayIcon;
      }
      // Loads checked-background.png, a different file from the one CheckedIcon loads despite the
      // name.
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/checked-background.png");
      if(myUri.IsUriValid()) {
        selectedGrayIcon = new BitmapImage(myUri);
      }
      return selectedGrayIcon;
    }

    /// <summary>
    /// ToGraphIcon
    /// </summary>
    public static BitmapImage ToGraphIcon() {
      if(toGraphIcon != null) {
        return toGraphIcon;
      }
      // Same file as CheckedIcon, but cached in toGraphIcon, so the two methods return two
      // separate BitmapImage objects for one image.
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/addtograph-background.png");
      if(myUri.IsUriValid()) {
        toGraphIcon = new BitmapImage(myUri);
      }
      return toGraphIcon;
    }

    /// <summary>
    /// FromGraphIcon
    /// </summary>
    public static BitmapImage FromGraphIcon() {
      if(fromGraphIcon != null) {
        return fromGraphIcon;
      }
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/deletefromgraph.png");
      if(myUri.IsUriValid()) {
        fromGraphIcon = new BitmapImage(myUri);
      }
      return fromGraphIcon;
    }
    /// <summary>
    /// String that represents the content of checkbox clicked on add to graph
    /// </summary>
    public static string ToGraphString() {
      // Returns the same literal on each call; no image is involved, unlike the icon methods
      // around it.
      return "X";
    }
    /// <summary>
    /// String that represents the content of checkbox clicked on add to graph with followers
    /// </summary>
    public static string FollowGraphString() {
      // Differs from ToGraphString's X in letter case and in the parentheses, so text compared
      // against either must match exactly.
      return "(x)";
    }
    /// <summary>
    /// FollowGraphIcon
    /// </summary>
    public static BitmapImage FollowGraphIcon() {
      if(followGraphIcon != null) {
        return followGraphIcon;
      }
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/addfollowerstograph-background.png");
      if(myUri.IsUriValid()) {
        followGraphIcon = new BitmapImage(myUri);
      }
      return followGraphIcon;
    }

    /// <summary>
    /// OwnerIcon
    /// </summary>
    public static BitmapImage OwnerIcon() {
      if(ownerIcon != null) {
        return ownerIcon;
      }
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/nodeowner.png");
      if(myUri.IsUriValid()) {
        ownerIcon = new BitmapImage(myUri);
      }
      return ownerIcon;
    }

    /// <summary>
    /// NeighbourIcon
    /// </summary>
    public static BitmapImage NeighbourIcon() {
      if(neighbourIcon != null) {
        return neighbourIcon;
      }
      Uri myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/nodeneighbour.png");
      if(myUri.IsUriValid()) {
        neighbourIcon = new BitmapImage(myUri);
      }
      return neighbourIcon;
    }

    /// <summary>
    /// FollowIcon
    /// </summary>
    public static BitmapImage FollowIcon() {
      // Here and in the icon methods below, myUri is declared before the cache check; the
      // behaviour matches the earlier methods.
      System.Uri myUri;
      if(followIcon != null) {
        return followIcon;
      }
      // FollowIcon loads viewlayout.png, a different file from the addfollowerstograph image
      // behind FollowGraphIcon.
      myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/viewlayout.png");
      if(myUri.IsUriValid()) {
        followIcon = new BitmapImage(myUri);
      }
      return followIcon;
    }
    /// <summary>
    /// ServerIcon
    /// </summary>
    public static BitmapImage ServerIcon() {
      System.Uri myUri;
      if(serverIcon != null) {
        return serverIcon;
      }
      myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/server.png");
      if(myUri.IsUriValid()) {
        serverIcon = new BitmapImage(myUri);
      }
      return serverIcon;
    }
    /// <summary>
    /// ClientIcon
    /// </summary>
    public static BitmapImage ClientIcon() {
      System.Uri myUri;
      if(clientIcon != null) {
        return clientIcon;
      }
      myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/client.png");
      if(myUri.IsUriValid()) {
        clientIcon = new BitmapImage(myUri);
      }
      return clientIcon;
    }
    /// <summary>
    /// NotInDbIcon
    /// </summary>
    public static BitmapImage NotInDbIcon() {
      System.Uri myUri;
      if(notInDbIcon != null) {
        return notInDbIcon;
      }
      // The empty-database image: both DcnPromoteOverview converters return it for null, empty or
      // all-NotInDb input, so whether it loads affects both converters.
      myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/emptydatabase.png");
      if(myUri.IsUriValid()) {
        notInDbIcon = new BitmapImage(myUri);
      }
      return notInDbIcon;
    }
    /// <summary>
    /// PartialInDbIcon
    /// </summary>
    public static BitmapImage PartialInDbIcon() {
      System.Uri myUri;
      if(partialInDbIcon != null) {
        return partialInDbIcon;
      }
      // The promote converters show this when the InDb and NotInDb counts are mixed.
      myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/loadingintodatabase.png");
      if(myUri.IsUriValid()) {
        partialInDbIcon = new BitmapImage(myUri);
      }
      return partialInDbIcon;
    }
    /// <summary>
    /// InDbIcon
    /// </summary>
    public static BitmapImage InDbIcon() {
      System.Uri myUri;
      if(inDbIcon != null) {
        return inDbIcon;
      }
      // The promote converters show this only when every entry is InDb.
      myUri = new Uri(@"pack://application:,,,/EvveLia;Component/Icons/fulldatabase.png");
      if(myUri.IsUriValid()) {
        inDbIcon = new BitmapImage(myUri);
      }
      return inDbIcon;
    }
  }
}
