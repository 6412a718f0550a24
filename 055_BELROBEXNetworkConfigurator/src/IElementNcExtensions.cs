/*
 * Finds which node an element belongs to and, through that node, its WCF element manager, and
 * reports whether an element is a measured model. The general GetNode checks node, then card, then
 * port; the typed overloads are chosen at compile time when the static type is already known.
 */
using System.Data.SqlTypes;

namespace BELROBEX.NetworkConfigurator
{
    public static class IElementNcExtensions
    {
        /// <summary>
        /// IElementNC extension to support getting the WCF elementmanager.
        /// </summary>
        public static IWCFElementManager GetElementManager(this IElementNc element)
        {
            // Stays null when GetNode finds no node, so callers must handle a null manager.
            IWCFElementManager elementManager = null;
            INode node = element.GetNode();
            if (node != null)
            {
                elementManager = node.ElementManager;
            }
            return elementManager;
        }

        public static bool IsMeasured(this IElementNc element)
        {
            // True only when the element implements ICanBeMeasuredModel and its IsMeasured flag is
            // set; every other element counts as not measured.
            ICanBeMeasuredModel model = element as ICanBeMeasuredModel;
            if (model != null && model.IsMeasured)
            {
                return true;
            }
            return false;
        }
                
        /// <summary>
        /// IElementNC extension to get the node an element belongs to
        /// </summary>
        public static INode GetNode(this IElementNc element)
        {
            // The element itself if it is an INode, else the Node of an ICard, else the Node of an
            // INCPort; any other element gives null.
            INode node = element as INode;
            if (node == null)
            {
                ICard card = element as ICard;
                if (card != null)
                {
                    node = card.Node;
                }
            }

            if (node == null)
            {
                Layer2.INCPort port = element as Layer2.INCPort;
                if (port != null)
                {
                    node = port.Node;
                }
            }

            return node;
        }

        public static INode GetNode(this INode node)
        {
            return node;
        }

        public static INode GetNode(this Card card)
        {
            // Calls on a null card or port throw NullReferenceException, unlike the IElementNc
            // overload.
            return card.Node;
        }

        public static INode GetNode(this Layer2.INCPort port)
        {
            return port.Node;
        }
    }
}
