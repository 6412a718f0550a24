using BELROBEX.GuiRD;
using System.Collections.Generic;

namespace BELROBEX.GUIModel
{
  /// <summary>
  /// Interface for viewmodel classes that want to be updated with events.
  /// </summary>
  public interface IViewModelUpdate
  {
    /// <summary>
    /// Update viewmodel element
    /// </summary>
    /// <param name="element">Element that has been updated</param>
    void ElementUpdated(IElement element);

    /// <summary>
    /// Update viewmodel element name
    /// </summary>
    /// <param name="element">Element that has new name</param>
    void ElementNameChanged(IElement element);

    /// <summary>
    /// Update viewmodel with new child elements
    /// </summary>
    /// <param name="parentElement">Parent element for new elements</param>
    /// <param name="childElements">New child elements</param>
    void ElementsAdded(IElement parentElement, IList<IElement> childElements);

    /// <summary>
    /// Update viewmodel when child elements are removed from viewmodel
    /// </summary>
    /// <param name="parentElement">Parent element of deleted elements</param>
    /// <param name="childElements">Elements that are deleted</param>
    void ElementsDeleted(IElement parentElement, IList<IElement> childElements);
 
    /// <summary>
    /// Subscribe to elements in viewmodel
    /// </summary>
    void Subscribe();

    /// <summary>
    /// Un-subscribe from elements in viewmodel
    /// </summary>
    void UnSubscribe();

    /// <summary>
    /// Add log entry
    /// </summary>
    void AddLogLine(string time, string user, string address, string text);
  }
}
