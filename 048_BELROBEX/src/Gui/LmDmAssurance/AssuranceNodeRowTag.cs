/*
 * Row tag for a node in the source/destination node tables. It keeps a selected index into a
 * static list of labels shared by all rows, mirrors that index as a display string, and runs a
 * command whenever a real selection is made.
 */
using System.Collections.Generic;

using BELROBEX.GuiRD;
using BELROBEX.EvveLia;
using System.Windows.Input;

namespace BELROBEX.Gui.LmDmAssurance
{
    /// <summary>
    /// Special tag for node row in source/destination nodes tables (no performance data needed)
    /// </summary>
    public class AssuranceNodeRowTag : ElementRowTag
    {
        /// <summary>
        /// Shared by every row and must be filled before any row's index is set to a value other
        /// than -1.
        /// </summary>
        public static List<string> SourceDestSelection { get; set; }

        int sourceDestIndex;
        public int SourceDestIndex
        { 
            get { return sourceDestIndex; }
            set 
            { 
                sourceDestIndex = value;
                OnPropertyChanged( "SourceDestIndex" );
                // -1 means no selection and gives an empty string; any other value indexes the
                // shared list, so it must lie within the list's range.
                SourceDestString = sourceDestIndex == -1 ? string.Empty : SourceDestSelection [sourceDestIndex];

                // The command gets this row as its parameter, and only for a real selection, so
                // resetting to -1 runs nothing.
                if (sourceDestCommand != null && sourceDestIndex != -1)
                {
                    sourceDestCommand.Execute( this ); // execute command for source/destination selection changed
                }
            }
        }

        string sourceDestString;
        public string SourceDestString
        {
            get { return sourceDestString; }
            set { sourceDestString = value; OnPropertyChanged( "SourceDestString" ); }
        }

        private ICommand sourceDestCommand;

        public AssuranceNodeRowTag( IElement element, ICommand selectCommand, ICommand sourceDestCommand )
            : base( element )
        {
            this.SelectCommand = selectCommand;
            this.sourceDestCommand = sourceDestCommand;
        }
    }
}
