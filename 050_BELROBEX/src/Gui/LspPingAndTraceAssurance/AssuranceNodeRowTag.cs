/*
 * A node row in a table where each node can be picked as source or destination. The chosen index
 * is turned into display text through the shared SourceDestSelection list, and a callback command
 * is then run with this row.
 */
using System.Collections.Generic;
using System.Windows.Input;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class AssuranceNodeRowTag : ElementRowTag
    {
        /// <summary>
        /// This list is static, so every node row shares one list of choices. It must be set before
        /// SourceDestIndex gets any value other than -1, because the setter indexes into it.
        /// </summary>
        public static List<string> SourceDestSelection { get; set; }

        private int sourceDestIndex;
        private string sourceDestString;
        private ICommand sourceDestCommand;

        public int SourceDestIndex
        {
            get { return sourceDestIndex; }
            set
            {
                sourceDestIndex = value;
                OnPropertyChanged("SourceDestIndex");

                // An index of -1 means no choice: the text is cleared and the command is skipped.
                // For example, index 1 shows SourceDestSelection[1] and then runs the command with
                // this row as its argument.
                SourceDestString = sourceDestIndex == -1 ? string.Empty : SourceDestSelection[sourceDestIndex];
                if (sourceDestCommand != null && sourceDestIndex != -1)
                {
                    sourceDestCommand.Execute(this);
                }
            }
        }

        public string SourceDestString
        {
            get { return sourceDestString; }
            set
            {
                sourceDestString = value;
                OnPropertyChanged("SourceDestString");
            }
        }

        public AssuranceNodeRowTag(IElement element, ICommand selectCommand, ICommand sourceDestCommand)
            : base(element, null, false, false, "", "")
        {
            SelectCommand = selectCommand;
            this.sourceDestCommand = sourceDestCommand;
        }
    }
}
