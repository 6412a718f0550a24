/*
 * Lists the PDF files of a documentation folder and shows each chosen one in its own tab, keeping
 * page and zoom per tab. Load reads each PDF's Title through iTextSharp to build the row list and
 * the display-name-to-file map, then opens the name that sorts first. Setting SelectedRow finds or
 * creates the tab and opens a read-only FileStream, which PdfDocument exposes for the selected
 * tab. SelectedTab, MiniAppDeselected and SetPdfPageProperties move PageNumber and PdfZoomFactor
 * in and out of per-tab PdfPageProps entries. OnDispose closes the streams held in fileStreams.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GuiRD.Common;
using System.Windows.Threading;
using iTextSharp.text.pdf;

namespace BELROBEX.EvveLia
{
    public class HelpVM : MiniAppVM
    {
        private ObservableCollection<DXTabItem> tabItems = new ObservableCollection<DXTabItem>();
        /// <summary>
        /// Saved page number and zoom per tab, keyed by the tab object; an entry is created with
        /// each new tab, starting at page 1 and zoom 1.0.
        /// </summary>
        private Dictionary<DXTabItem, PdfPageProps> usedPageProperties = new Dictionary<DXTabItem, PdfPageProps>();
        private DXTabItem selectedTab; 
        private StringRowTag selectedRow;
        /// <summary>
        /// Maps each display name (PDF Title or file name) to the file name without extension,
        /// which SelectedRow uses to build the path when opening a tab.
        /// </summary>
        private Dictionary<string, string> pdfTranslation = new Dictionary<string, string>();
        /// <summary>
        /// Open stream per display name; streams stay open while the view model lives and are
        /// closed in OnDispose.
        /// </summary>
        private Dictionary<string, FileStream> fileStreams = new Dictionary<string, FileStream>();
        /// <summary>
        /// Current page and zoom of the viewer; copied into usedPageProperties when a tab is left
        /// and restored from it when a tab is shown.
        /// </summary>
        private int pageNumber;
        private double pdfZoomFactor;

        #region Properties

        public ObservableCollection<StringRowTag> AllPdfFiles { get; private set; } 

        public ObservableCollection<StringRowTag> AllPdfFilesSelection { get; set; }

        public StringRowTag SelectedRow
        {
            get
            {
                return this.selectedRow;
            }

            set
            {
                // Wait cursor covers the file open; the early return, the normal path and the
                // catch each reset it.
                Mouse.OverrideCursor = Cursors.Wait;
                try
                {
                    this.selectedRow = value;
                    // Counts visible tabs to cap open documents: with four visible a fifth tab is
                    // created, with five visible a new document is refused with a message.
                    var pdfCount = 0;
                    foreach (var tabItem in TabItems)
                    {
                        if (tabItem.Visibility == Visibility.Visible)
                        {
                            ++pdfCount;    
                        }
                    }

                    DXTabItem tab = null;

                    // An opened document is matched by its tab header, so reselecting it reuses
                    // the tab and stream instead of opening the file again.
                    foreach (var tabItem in TabItems)
                    {
                        if (tabItem.Header.ToString() == value.DisplayName)
                        {
                            tab = tabItem;
                            break;
                        }
                    }

                    if (tab == null)
                    {
                        if (pdfCount >= 5)
                        {
                            Mouse.OverrideCursor = null;
                            DXMessageBox.Show(Application.Current.MainWindow, GuiTranslation.Translate("MaximumOpenDocReached", ModuleType.Dashboard), "Info", MessageBoxButton.OK, MessageBoxImage.Information);
                            return;
                        }
                        if (this.pdfTranslation.ContainsKey(value.DisplayName))
                        {
                            // Path is the folder, a backslash and the mapped file name plus .pdf;
                            // FileShare.Read lets other readers open the file while this stream is
                            // held.
                            FileStream stream = new FileStream(fileDirectory + "\\" + this.pdfTranslation[value.DisplayName] + ".pdf", FileMode.Open, FileAccess.Read, FileShare.Read);
                            tab = new DXTabItem();
                            this.fileStreams.Add(value.DisplayName, stream);                            
                            tab.Header = value.DisplayName;
                            tab.AllowHide = DevExpress.Utils.DefaultBoolean.False;
                            this.TabItems.Add(tab);
                            this.usedPageProperties.Add(tab, new PdfPageProps());
                        }
                    }

                    // Reshows the tab and selects it before raising PdfDocument, so the getter
                    // returns this tab's stream.
                    tab.Visibility = Visibility.Visible;
                    SelectedTab = tab;                    
                    OnPropertyChanged("PdfDocument");
                    Mouse.OverrideCursor = null;
                    // Restores the tab's saved page and zoom; a newly created tab gets page 1 and
                    // zoom 1.0.
                    this.SetPdfPageProperties(this.selectedTab);
                    OnPropertyChanged("SelectedRow");
                }
                catch (Exception exc)
                {
                    // Any failure here, such as a missing or locked file, is logged and the cursor
                    // reset; SelectedRow change is then not raised.
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "SelectedRow {0}", exc.ToString());
                    Mouse.OverrideCursor = null;
                }
            }
        }

        /// <summary>
        /// Looks up the selected tab's header in fileStreams; null when no tab is selected, the
        /// header is not a string, or no stream was opened under it.
        /// </summary>
        public FileStream PdfDocument
        {
            get
            {
                if (this.SelectedTab == null)
                {
                    return null;
                }

                var header = this.SelectedTab.Header as string;
                if (header != null && this.fileStreams.ContainsKey(header))
                {
                    return this.fileStreams[header];
                }

                return null;
            }
        }

        public ObservableCollection<DXTabItem> TabItems
        {
            get
            {
                return this.tabItems;
            }

            set
            {
                this.tabItems = value;
            }
        }

        public DXTabItem SelectedTab
        {
            get { return this.selectedTab; } 
            set
            {
                // Reselecting the current tab only re-applies its saved page and zoom.
                if (object.Equals(this.selectedTab, value)) 
                {
                    if (this.selectedTab != null && this.usedPageProperties.ContainsKey(selectedTab))
                    {
                        this.SetPdfPageProperties(this.selectedTab);
                    }
                    return;
                }

                // Before switching, stores the viewer's current page and zoom for the tab being
                // left, so returning to it restores the same position.
                if (this.selectedTab != null && this.usedPageProperties.ContainsKey(selectedTab))
                {
                    this.usedPageProperties[this.selectedTab].PdfPageNumber = this.PageNumber;
                    this.usedPageProperties[this.selectedTab].PdfZoomFactor = this.PdfZoomFactor;
                }

                this.selectedTab = value;
                OnPropertyChanged("SelectedTab");
                // PdfDocument depends on SelectedTab, so it is notified too.
                OnPropertyChanged("PdfDocument");
            }
        }

        public int PageNumber
        {
            get
            {
                return this.pageNumber;
            }

            set
            {
                this.pageNumber = value;
                OnPropertyChanged("PageNumber");
            }
        }

        public double PdfZoomFactor
        {
            get
            {
                return this.pdfZoomFactor;
            }

            set
            {
                this.pdfZoomFactor = value;
                OnPropertyChanged("PdfZoomFactor");
            }
        }

        /// <summary>
        /// Shared by all instances; counts disposals, incremented only when closing the streams and
        /// base disposal did not throw.
        /// </summary>
        public static int NumberTimesClosed { get; set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="HelpVM"/> class.
        /// </summary>
        /// <param name="mainFactory">Main AppControlFactory</param>
        /// <param name="appInterface">Base application interface</param>
        public HelpVM(IAppControlFactory mainFactory, IAppInterface appInterface)
            : base(mainFactory, appInterface)
        {
            MiniAppType = Enum_MiniApp.MiniApp_Help;
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "MiniAppVM constructor {0}", MiniAppType);
            // The wait cursor stays until Load has filled the tables and resets it.
            Mouse.OverrideCursor = Cursors.Wait;
            InitTables();
        }

        /// <summary>
        /// Loads the specified specified MiniApp.
        /// </summary>
        /// <param name="alreadyLoaded">if set to <c>true</c> [already loaded].</param>
        protected override bool Load(bool alreadyLoaded)
        {
            if (alreadyLoaded)
            {
                return true;
            }
            FillTables();
            // Picks the display name that sorts first with the default string comparer and opens
            // it through SelectedRow; nothing is opened when no PDF was listed.
            var opened = from entry in this.pdfTranslation
                         orderby entry.Key 
                         select entry;
            if (opened.Any())
            {
                var opendedEntry = opened.First().Key;
                foreach (var row in AllPdfFiles)
                {
                    if (row.DisplayName == opendedEntry)
                    {
                        SelectedRow = row;
                        break;
                    }                    
                }
            }

            Mouse.OverrideCursor = null;
            return true;
        }                
        protected override void OnDispose()
        {
            // IsDisposed is set even when closing fails, so a second call returns at once;
            // exceptions are logged, not rethrown.
            if (this.IsDisposed)
            {
                return;
            }

            try
            {
                foreach (var stream in this.fileStreams)
                {
                    stream.Value.Close();
                }

                base.OnDispose();
                ++NumberTimesClosed;
            }
            catch (Exception exc)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", this.GetType().Name, exc.ToString());
            }

            IsDisposed = true;
        }

        private void InitTables()
        {
            this.AllPdfFiles = new ObservableCollection<StringRowTag>();
            this.AllPdfFilesSelection = new ObservableCollection<StringRowTag>();
        }

        public override void MiniAppDeselected()
        {
            // Keeps the selected tab's page and zoom when the mini app is deselected, the same
            // save SelectedTab does when switching tabs.
            if (this.selectedTab != null && this.usedPageProperties.ContainsKey(selectedTab))
            {
                this.usedPageProperties[this.selectedTab].PdfPageNumber = this.PageNumber;
                this.usedPageProperties[this.selectedTab].PdfZoomFactor = this.PdfZoomFactor;
            }

        }

        private void SetPdfPageProperties(DXTabItem tab)
        {
            var tabItem = tab;
            // Both assignments are queued at Background priority, so they run after pending
            // dispatcher work of higher priority, such as data binding and rendering after the
            // PdfDocument change; the lambdas read the dictionary only when they run.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { PageNumber = this.usedPageProperties[tabItem].PdfPageNumber; }));
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Background, new Action(() => { PdfZoomFactor = this.usedPageProperties[tabItem].PdfZoomFactor; }));
        }

        private void FillTables()
        {
            // fileDirectory is relative, so it resolves against the process's current working
            // directory.
            if (Directory.Exists(fileDirectory))
            {                
                var info = Directory.GetFiles(fileDirectory, "*.pdf");
                if (info.Length > 0)
                {
                    foreach (var file in info)
                    {
                        // check if it is a valid Pdf document - throws an exception
                        try
                        {
                            var displayName = string.Empty;
                            // PdfReader throws for a file it cannot parse; the catch below logs it
                            // and the file is left out of the list.
                            using (var readerPdf = new PdfReader(file))
                            {
                                // The Title entry of the PDF info dictionary becomes the display
                                // name; e.g. Title "User Guide" in manual.pdf gives the row "User
                                // Guide" mapped to "manual".
                                if (readerPdf.Info.ContainsKey("Title"))
                                {
                                    displayName = readerPdf.Info["Title"];
                                }

                                if (!string.IsNullOrEmpty(displayName))
                                {
                                    var row = new StringRowTag(displayName);
                                    // A second file with a title already added makes Add throw, so
                                    // that file is skipped through the catch.
                                    this.pdfTranslation.Add(displayName, Path.GetFileNameWithoutExtension(file));
                                    this.AllPdfFiles.Add(row);
                                }
                                else
                                {
                                    // Without a Title the file name without extension is both
                                    // display name and target, e.g. setup.pdf maps "setup" to
                                    // "setup".
                                    var row = new StringRowTag(Path.GetFileNameWithoutExtension(file));
                                    this.pdfTranslation.Add(Path.GetFileNameWithoutExtension(file), Path.GetFileNameWithoutExtension(file));
                                    this.AllPdfFiles.Add(row);
                                }
                            }
                        }
                        catch (Exception exc)
                        {
                            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "File {0} is a bad PDF document: {1}", file, exc.ToString());

                        }
                    }
                }
                else
                {
                    // An existing folder without PDFs and a missing folder each show an error
                    // naming the folder; Load then opens nothing.
                    DXMessageBox.Show(string.Format(GuiTranslation.Translate("HelpNoPdfFilesFound", ModuleType.MainApp), fileDirectory), GuiTranslation.Translate("HelpNoPdfFilesFoundTitle", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                DXMessageBox.Show(string.Format(GuiTranslation.Translate("HelpNoPdfFilesDir", ModuleType.MainApp), fileDirectory), GuiTranslation.Translate("HelpNoPdfFilesDirTitle", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        /// <summary>
        /// Relative folder that SelectedRow joins with file names using a backslash.
        /// </summary>
        private static string fileDirectory = "..\\Documentation";
    }
}
