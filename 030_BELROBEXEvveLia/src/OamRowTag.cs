/*
 * Named row that carries an ICounterProperties object for binding. The two constructors differ
 * only in whether a parent id is passed to the StringRowTag base.
 */
using System.Windows;
using BELROBEX.Common;
using Common=BELROBEX.Common;
using BELROBEX.GuiRD;
using GuiRD=BELROBEX.GuiRD;


namespace BELROBEX.EvveLia
{
	public class OamRowTag : StringRowTag
    {
        #region properties
        public GuiRD.ICounterProperties CounterProperties { get; set; }
        #endregion
        #region constructors

        public OamRowTag(string name, GuiRD.ICounterProperties counterProperties)
            : base(name)
        {
            CounterProperties = counterProperties;
        }

        public OamRowTag(string name, string parentId, GuiRD.ICounterProperties counterProperties)
            : base(name, parentId)
        {
            CounterProperties = counterProperties;
        }
        #endregion

    }
}
