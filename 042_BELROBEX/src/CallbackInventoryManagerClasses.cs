/*
 * Wraps inventory-manager notifications as replayable objects. Each concrete class stores the
 * arguments of one notification when it is constructed. DoCallback later passes them to the
 * matching method on whatever IWCFInventoryManagerCallback client it is given, so one object can
 * be replayed to several clients. The shared base gives a Clear that does nothing and a DeepCopy
 * that hands back the instance itself, so nothing here is ever emptied or duplicated.
 */
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX
{
    public abstract class CallbackDataIM : ICallbackData<IWCFInventoryManagerCallback>
    {
        
        public abstract void DoCallback(IWCFInventoryManagerCallback client);
        public virtual void Clear()
        {            
        }

        /// <summary>
        /// Returns this same instance and ignores clearData, so every holder of a "copy" shares one
        /// object. The subclasses assign their fields only in their constructors.
        /// </summary>
        public ICallbackData<IWCFInventoryManagerCallback> DeepCopy(bool clearData = false)
        {
            return this;            
        }
    }

       
    public class DataIMEntryPointAdded : CallbackDataIM
    {
        private EntryPointData entryPointData;
        public DataIMEntryPointAdded(EntryPointData entryPointData)
        {
            this.entryPointData = entryPointData;
        }

        public override void DoCallback(IWCFInventoryManagerCallback client)
        {
            client.EntryPointAdded(entryPointData);
        }
    }

    public class DataIMEntryPointDeleted : CallbackDataIM
    {
        private EntryPointData entryPointData;
        public DataIMEntryPointDeleted(EntryPointData entryPointData)
        {
            this.entryPointData = entryPointData;
        }

        public override void DoCallback(IWCFInventoryManagerCallback client)
        {
            client.EntryPointDeleted(entryPointData);
        }
    }

    /// <summary>
    /// This class and the two below hold the same address and PropertyData pair. They differ only
    /// in which client method receives it: entry point, measured or configured.
    /// </summary>
    public class DataIMEntryPointPropertyChange : CallbackDataIM
    {
        private Address address;
        private PropertyData data;
        public DataIMEntryPointPropertyChange(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;
        }

        public override void DoCallback(IWCFInventoryManagerCallback client)
        {
            client.EntryPointPropertyChange(address, data);
        }
    }


    public class DataIMMeasuredPropertyChange : CallbackDataIM
    {
        private Address address;
        private PropertyData data;
        public DataIMMeasuredPropertyChange(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;
        }

        public override void DoCallback(IWCFInventoryManagerCallback client)
        {
            client.MeasuredPropertyChange(address, data);
        }
    }

    public class DataIMConfiguredPropertyChange : CallbackDataIM
    {
        private Address address;
        private PropertyData data;
        public DataIMConfiguredPropertyChange(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;
        }

        public override void DoCallback(IWCFInventoryManagerCallback client)
        {
            client.ConfiguredPropertyChange(address, data);
        }
    }   
}
