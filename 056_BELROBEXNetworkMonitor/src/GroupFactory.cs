/*
 * Creates groups wired to a shared state calculator and numbered by a replaceable generator
 * delegate; the setters ignore null, so the defaults stay in place.
 */
using BELROBEX.ElementManager;

namespace BELROBEX.NetworkMonitor
{
    class GroupFactory : IGroupFactory
    {
        public IGroupStateCalculator GroupStateCalculator
        {
            get { return groupStateCalculator; }
            set { if (value != null) groupStateCalculator = value; }
        }

        public GroupNumberGenerator GroupNumberGenerator
        {
            get { return groupNumberGenerator; }
            set { if (value != null) groupNumberGenerator = value; }
        }       

        private IGroupStateCalculator groupStateCalculator = new DefaultGroupStateCalculator();
        /// <summary>
        /// By default every group gets number -1.
        /// </summary>
        private GroupNumberGenerator groupNumberGenerator = (IGroup group) => -1;

        public IGroup CreateGroup(IGroupManager groupManager, string groupName)
        {
            var network = new Group(groupManager, groupName);
            // The calculator is attached before the generator runs, so the generator receives a
            // group that already has it.
            network.StateCalculator = this.GroupStateCalculator;
            network.Number = this.GroupNumberGenerator(network);
            return network;
        }
    }
}
