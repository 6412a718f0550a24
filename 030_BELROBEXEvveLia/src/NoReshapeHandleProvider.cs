/*
 * Advertises no reshape handles, and GetHandle answers null for any requested position, so items
 * using it offer no resize handles.
 */
using yWorks.Canvas.Input;

namespace BELROBEX.EvveLia
{
  public class NoReshapeHandleProvider : IReshapeHandleProvider
  {
    public HandlePositions GetAvailableHandles(IInputModeContext inputModeContext)
    {
      return HandlePositions.None;
    }

    public IHandle GetHandle(IInputModeContext inputModeContext, HandlePositions position)
    {
      return null;
    }
  }
}
