/*
 * Keeps an observable list of counter rows in step with the model's SNMP counter added and removed
 * events, and offers a command to remove the selected row's counter. Events raised off the UI
 * thread are queued onto the WPF dispatcher before the list is touched, because the list is bound
 * to the view. The command does not edit the list itself: it asks the model to remove the counter,
 * and the list changes only through the removed event. Subscriptions made in the constructor are
 * undone in OnDispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.CodeView;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.GUI.SNMPNorthbound
{
    public class SNMPCountersMonitorVM : BaseControl
    {
        public ObservableCollection<SNMPCounterRowTag> Counters { get; } = new ObservableCollection<SNMPCounterRowTag>();
        public SNMPCounterRowTag MonitorCounterFollowMe { get; set; }

        public SNMPCountersMonitorVM()
        {
            Model.SnmpCountersAdded += OnSnmpCountersAdded;
            Model.SnmpCountersRemoved += OnSnmpCountersRemoved;
        }

        private void OnSnmpCountersAdded(object sender, SnmpCountersAddedEventArgs snmpCountersAddedEventArgs)
        {
            // BeginInvoke queues the work asynchronously, so the handler returns before the rows
            // are actually added.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new AddRemoveCountersDelegate(AddCounters), snmpCountersAddedEventArgs.AddedCounters);
            }
            else
            {
                AddCounters(snmpCountersAddedEventArgs.AddedCounters);
            }
        }

        private void AddCounters(IReadOnlyList<CounterData> counters)
        {
            // Counters already shown (by CounterData equality) are skipped, so a repeated add
            // event for the same counter creates no second row.
            var newCounters = counters.Where(ac => !Counters.Any(c => c.CounterData.Equals(ac)))
                .ToList();

            Counters.AddRange(newCounters.Select(ac => new SNMPCounterRowTag(ac)));
        }

        private void OnSnmpCountersRemoved(object sender, SnmpCountersRemovedEventArgs snmpCountersRemovedEventArgs)
        {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new AddRemoveCountersDelegate(RemoveCounters), snmpCountersRemovedEventArgs.RemovedCounters);
            }
            else
            {
                RemoveCounters(snmpCountersRemovedEventArgs.RemovedCounters);
            }
        }

        private void RemoveCounters(IReadOnlyList<CounterData> counters)
        {
            // Matches are gathered first and removed afterwards; only the first row equal to each
            // removed counter is taken, and counters with no row are ignored.
            var rowsToRemove = new List<SNMPCounterRowTag>();
            foreach (var removedCounter in counters)
            {
                var counterRow = Counters.FirstOrDefault(c => c.CounterData.Equals(removedCounter));

                if (counterRow != null)
                {
                    rowsToRemove.Add(counterRow);
                }
            }

            foreach (var sNMPCounterRowTag in rowsToRemove)
            {
                // Clearing the selection before removal keeps it from pointing at a row no longer
                // in Counters, and makes CanRemoveCounters return false.
                if (MonitorCounterFollowMe != null && MonitorCounterFollowMe.Equals(sNMPCounterRowTag))
                {
                    MonitorCounterFollowMe = null;
                }

                Counters.Remove(sNMPCounterRowTag);
            }
        }

        /// <summary>
        /// Detaching both handlers stops the model from calling into this disposed view model.
        /// </summary>
        protected override void OnDispose()
        {
            Model.SnmpCountersAdded -= OnSnmpCountersAdded;
            Model.SnmpCountersRemoved -= OnSnmpCountersRemoved;
            Counters.Clear();
        }

        /// <summary>
        /// The typed delegate lets BeginInvoke pass the counter list as the argument to AddCounters
        /// or RemoveCounters.
        /// </summary>
        private delegate void AddRemoveCountersDelegate(IReadOnlyList<CounterData> counter);

        private ICommand _removeCountersCommand;

        public ICommand RemoveCountersCommand
        {
            // Built on first access and cached, so later reads return the same command instance.
            get { return _removeCountersCommand ?? (_removeCountersCommand = new RelayCommand(RemoveCounters, CanRemoveCounters)); }
        }

        private bool CanRemoveCounters()
        {
            return MonitorCounterFollowMe != null;
        }

        private void RemoveCounters()
        {
            // Expects MonitorCounterFollowMe to be set, as CanRemoveCounters requires; the row
            // itself is removed only when the model raises its removed event.
            var countersToRemove = new List<CounterData>{MonitorCounterFollowMe.CounterData};
            Statics.ItsIModel.RemoveCountersFromSnmpNorthbound(countersToRemove);
        }
    }
}
