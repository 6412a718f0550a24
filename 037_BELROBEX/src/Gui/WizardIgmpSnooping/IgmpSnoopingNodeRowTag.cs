/*
 * Backs one node row in the IGMP snooping wizard. A static holder supplies shared combo item lists
 * and index/enum translators, and the row tag stores the node's enabled flag and four selected
 * combo indexes. Each index setter refreshes its display string when the index is in range,
 * records the changed setting in WhichPropertyChanged, and runs ApplyCommand with the row as
 * parameter, so the handler reads the new value from the row. The enum getters turn stored indexes
 * back into enum values through the same shared translators.
 */
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.IGMPSnooping;
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    /// <summary>
    /// Holds one translator per combo, created with a fixed enum value on first access and reused
    /// afterwards. The list properties return each translator's VisibleInfoValues, which the row
    /// tag indexes to get display strings.
    /// </summary>
    public static class IgmpComboItems
    {
        static GuiXIgmpSnoopingLeaveMode leaveModeProperty;
        public static GuiXIgmpSnoopingLeaveMode LeaveModeProperty
        {
            get
            {
                return leaveModeProperty ?? (leaveModeProperty = new GuiXIgmpSnoopingLeaveMode(IGMPSnoopingLeaveMode.Normal));
            }
        }
        public static List<string> LeaveModes
        {
            get
            {
                return LeaveModeProperty.VisibleInfoValues;
            }
        }

        static GuiIgmpSnoopingRole snoopingModeProperty;
        public static GuiIgmpSnoopingRole SnoopingModeProperty
        {
            get
            {
                return snoopingModeProperty ?? (snoopingModeProperty = new GuiIgmpSnoopingRole(IGMPSnoopingMode.Proxy));
            }
        }
        public static List<string> SnoopingModes
        {
            get
            {
                return SnoopingModeProperty.VisibleInfoValues;
            }
        }

        static GuiIgmpSnoopingReportProcessConfigLevel reportProcessProperty;
        public static GuiIgmpSnoopingReportProcessConfigLevel ReportProcessProperty
        {
            get
            {
                return reportProcessProperty ?? (reportProcessProperty = new GuiIgmpSnoopingReportProcessConfigLevel(IGMPSnoopingReportProcessConfigLevel.AllPorts));
            }
        }
        public static List<string> ReportProcess
        {
            get
            {
                return ReportProcessProperty.VisibleInfoValues;
            }
        }

        static GuiIgmpSnoopingReportFwdOnAllPorts reportFwdProperty;
        public static GuiIgmpSnoopingReportFwdOnAllPorts ReportFwdProperty
        {
            get
            {
                return reportFwdProperty ?? (reportFwdProperty = new GuiIgmpSnoopingReportFwdOnAllPorts(IGMPSnoopingReportFwdOnAllPorts.AllPorts));
            }
        }
        public static List<string> ReportFwd
        {
            get
            {
                return ReportFwdProperty.VisibleInfoValues;
            }
        }

        static GuiIgmpSnoopingQueryFwdOnAllPorts queryFwdProperty;
        public static GuiIgmpSnoopingQueryFwdOnAllPorts QueryFwdProperty
        {
            get
            {
                return queryFwdProperty ?? (queryFwdProperty = new GuiIgmpSnoopingQueryFwdOnAllPorts(IGMPSnoopingQueryFwdOnAllPorts.AllPorts));
            }
        }
        public static List<string> QueryFwd
        {
            get
            {
                return QueryFwdProperty.VisibleInfoValues;
            }
        }
    }

    public class IgmpSnoopingNodeRowTag : ElementRowTag
    {
        /// <summary>
        /// Tells the apply handler which setting the last setter changed. The numeric values are
        /// pinned explicitly.
        /// </summary>
        public enum EnumProperty
        {
            eIgmpEnabled = 0,
            eIgmpMode = 1,
            eReportProcess = 2,
            eReportFwd = 3,
            eQueryFwd = 4
        };

        /// <summary>
        /// The constructor writes this field directly, so building a row neither runs the apply
        /// command nor raises notifications for the enabled flag.
        /// </summary>
        bool nodeEnabled;
        public bool NodeEnabled
        {
            get { return nodeEnabled; }
            set 
            {
                nodeEnabled = value;
                // Set before executing, so the command, which receives this row, can tell that the
                // enabled flag was the one changed.
                WhichPropertyChanged = EnumProperty.eIgmpEnabled;
                ApplyCommand.Execute( this );
                OnPropertyChanged("NodeEnabled"); 
                // PassiveMode and NotPassiveMode both read the enabled flag, so bindings to them
                // must be refreshed when it changes.
                OnPropertyChanged("PassiveMode");
                OnPropertyChanged("NotPassiveMode");
            }
        }

        /// <summary>
        /// Only raises a change notification; unlike the selection setters it never runs the apply
        /// command.
        /// </summary>
        bool remark;
        public bool Remark
        {
            get { return remark; }
            set
            {
                remark = value;
                OnPropertyChanged("Remark");
            }
        }

        int selectedSnoopingMode;
        public int SelectedSnoopingMode
        {
            get { return selectedSnoopingMode; }
            set
            {
                selectedSnoopingMode = value;

                // Out-of-range indexes, such as a negative one, are still stored and applied but
                // leave the display string as it was. For example, 7 on a shorter list keeps the
                // previous string.
                if (selectedSnoopingMode < IgmpComboItems.SnoopingModes.Count && selectedSnoopingMode >= 0 )
                {
                    SelectedSnoopingModeString = IgmpComboItems.SnoopingModes[selectedSnoopingMode];
                }

                WhichPropertyChanged = EnumProperty.eIgmpMode;
                ApplyCommand.Execute(this);

                // Index 0 is the passive mode. The PassiveMode setter raises notifications for
                // both passive flags.
                PassiveMode = (value == 0); // passive
            }
        }

        string selectedSnoopingModeString;
        public string SelectedSnoopingModeString
        {
            get { return selectedSnoopingModeString; }
            set
            {
                selectedSnoopingModeString = value;
                OnPropertyChanged("SelectedSnoopingModeString");
            }
        }

        public IGMPSnoopingMode SelectedSnoopingModeEnum
        {
            get
            {
                // Maps the stored combo index back to the mode enum through the same shared
                // translator the constructor uses for the opposite direction.
                return (IGMPSnoopingMode)IgmpComboItems.SnoopingModeProperty.TranslateEnumIndexToValue(selectedSnoopingMode);
            }
        }

        bool passiveMode;
        public bool PassiveMode
        {
            // This and NotPassiveMode are both false while the node is disabled. For example,
            // index 0 with the node disabled gives false for both.
            get { return passiveMode && nodeEnabled; }
            set
            {
                passiveMode = value;
                OnPropertyChanged("PassiveMode");
                OnPropertyChanged("NotPassiveMode");
            }
        }

        public bool NotPassiveMode
        {
            get { return !passiveMode && nodeEnabled; }
        }

        int selectedReportProcess;
        public int SelectedReportProcess
        {
            get { return selectedReportProcess; }
            set
            {
                selectedReportProcess = value;

                // Same rule as for the snooping mode index: the string changes only for indexes
                // inside the ReportProcess list, while the apply still runs.
                if (selectedReportProcess < IgmpComboItems.ReportProcess.Count && selectedReportProcess >=0 )
                {
                    SelectedReportProcessString = IgmpComboItems.ReportProcess[selectedReportProcess];
                }
                
                WhichPropertyChanged = EnumProperty.eReportProcess;
                ApplyCommand.Execute(this);
            }
        }

        string selectedReportProcessString;
        public string SelectedReportProcessString
        {
            get { return selectedReportProcessString; }
            set
            {
                selectedReportProcessString = value;
                OnPropertyChanged("SelectedReportProcessString");
            }
        }

        public IGMPSnoopingReportProcessConfigLevel SelectedReportProcessEnum
        {
            get
            {
                return (IGMPSnoopingReportProcessConfigLevel)IgmpComboItems.ReportProcessProperty.TranslateEnumIndexToValue(selectedReportProcess);
            }
        }
        
        int selectedReportFwd;
        public int SelectedReportFwd
        {
            get { return selectedReportFwd; }
            set
            {
                selectedReportFwd = value;

                // Same range rule applied against the ReportFwd list.
                if (selectedReportFwd < IgmpComboItems.ReportFwd.Count && selectedReportFwd >= 0 )
                {
                    SelectedReportFwdString = IgmpComboItems.ReportFwd[selectedReportFwd];
                }
                
                WhichPropertyChanged = EnumProperty.eReportFwd;
                ApplyCommand.Execute(this);
            }
        }

        string selectedReportFwdString;
        public string SelectedReportFwdString
        {
            get { return selectedReportFwdString; }
            set
            {
                selectedReportFwdString = value;
                OnPropertyChanged("SelectedReportFwdString");
            }
        }

        public IGMPSnoopingReportFwdOnAllPorts SelectedReportFwdEnum
        {
            get
            {
                return (IGMPSnoopingReportFwdOnAllPorts)IgmpComboItems.ReportFwdProperty.TranslateEnumIndexToValue(selectedReportFwd);
            }
        }

        int selectedQueryFwd;
        public int SelectedQueryFwd
        {
            get { return selectedQueryFwd; }
            set
            {
                selectedQueryFwd = value;

                // Same range rule applied against the QueryFwd list.
                if (selectedQueryFwd < IgmpComboItems.QueryFwd.Count && selectedQueryFwd >= 0 )
                {
                    SelectedQueryFwdString = IgmpComboItems.QueryFwd[selectedQueryFwd];
                }
                
                WhichPropertyChanged = EnumProperty.eQueryFwd;
                ApplyCommand.Execute(this);
            }
        }
        
        string selectedQueryFwdString;
        public string SelectedQueryFwdString
        {
            get { return selectedQueryFwdString; }
            set
            {
                selectedQueryFwdString = value;
                OnPropertyChanged("SelectedQueryFwdString");
            }
        }

        public IGMPSnoopingQueryFwdOnAllPorts SelectedQueryFwdEnum
        {
            get
            {
                return (IGMPSnoopingQueryFwdOnAllPorts)IgmpComboItems.QueryFwdProperty.TranslateEnumIndexToValue(selectedQueryFwd);
            }
        }

        /// <summary>
        /// Overwritten by NodeEnabled and by each selection setter just before ApplyCommand runs,
        /// so it holds only the most recent change.
        /// </summary>
        public EnumProperty WhichPropertyChanged { get; set; }

        /// <summary>
        /// The base row gets no parent and is marked as neither a child nor a last child. Enum
        /// values are converted to combo indexes and assigned through the setters so that the
        /// display strings are filled in too.
        /// </summary>
        public IgmpSnoopingNodeRowTag(IElement element, bool enabled, bool remark, IGMPSnoopingMode snoopingMode, IGMPSnoopingReportProcessConfigLevel reportProcess,
                                      IGMPSnoopingReportFwdOnAllPorts reportFwd, IGMPSnoopingQueryFwdOnAllPorts queryFwd,
                                      ICommand applyCommand)
            : base(element, null, false/*isChild*/, false/*isLastChild*/, "", "")
        {
            // Uses the field rather than NodeEnabled so that no apply runs here.
            this.nodeEnabled = enabled;
            this.Remark = remark;
            // Each of these four setters runs ApplyCommand. Because the field is still null at
            // this point, the getter creates the do-nothing relay command, so no real apply
            // happens during construction.
            SelectedSnoopingMode = IgmpComboItems.SnoopingModeProperty.TranslateEnumValueToIndex((int)snoopingMode);
            SelectedReportProcess = IgmpComboItems.ReportProcessProperty.TranslateEnumValueToIndex((int)reportProcess);
            SelectedReportFwd = IgmpComboItems.ReportFwdProperty.TranslateEnumValueToIndex((int)reportFwd);
            SelectedQueryFwd = IgmpComboItems.QueryFwdProperty.TranslateEnumValueToIndex((int)queryFwd);
            // Must stay after the four setters: moved before them, constructing a row would run
            // the caller's command four times. It replaces the placeholder created above. If null
            // is passed, the getter creates a fresh do-nothing command on next use.
            this.applyCommand = applyCommand;
            
            // The row's display name is the element's node card name.
            ElementDisplayName = element.GetNodeCardName();
        }

        /// <summary>
        /// The row has no dispose work of its own.
        /// </summary>
        protected override void OnDispose()
        {
        }

        ICommand applyCommand = null;
        public ICommand ApplyCommand
        {
            get
            {
                // Falls back to a relay command whose action calls NoCommand, so the setters can
                // call Execute without a null check.
                return applyCommand ?? (applyCommand = new GalaSoft.MvvmLight.Command.RelayCommand<object>(param => this.NoCommand()));
            }
            set
            {
                applyCommand = value;
            }
        }

        /// <summary>
        /// this empty function only needed to use relay command instead of using delegates, which has several disadvantages
        /// </summary>
        void NoCommand()
        {
        }
    }
}
