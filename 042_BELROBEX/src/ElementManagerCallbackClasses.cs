/*
 * Wraps element-manager property changes as replayable objects. Each concrete class stores an
 * address and PropertyData when it is constructed, and DoCallback passes them to either
 * MeasuredPropertyChange or ConfiguredPropertyChange on the IWCFElementManagerCallback client it
 * is given. The abstract base gives a Clear that does nothing and a DeepCopy that returns the same
 * instance, ignoring clearData.
 */
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// WCF callback classes
    /// </summary>    
    public abstract class CallbackDataEM : ICallbackData<IWCFElementManagerCallback>
    {        
        public abstract void DoCallback(IWCFElementManagerCallback client);
        public virtual void Clear()
        {            
        }
        /// <summary>
        /// Hands back this very object rather than a copy, and a caller that asks for clearData
        /// gets the data left in place.
        /// </summary>
        public ICallbackData<IWCFElementManagerCallback> DeepCopy(bool clearData = false)
        {
            return this;            
        }
    }

    
    public class DataEMMeasuredPropertyChange : CallbackDataEM
    {
        private Address address;
        private PropertyData data;
        public DataEMMeasuredPropertyChange(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;            
        }

        public override void DoCallback(IWCFElementManagerCallback client)
        {
            client.MeasuredPropertyChange(address, data);
        }     
    }

    public class DataEMConfiguredPropertyChange : CallbackDataEM
    {
        private Address address;
        private PropertyData data;
        public DataEMConfiguredPropertyChange(Address address, PropertyData data)
        {
            this.address = address;
            this.data = data;
        }

        public override void DoCallback(IWCFElementManagerCallback client)
        {
            client.ConfiguredPropertyChange(address, data);
        }        
    }
}
