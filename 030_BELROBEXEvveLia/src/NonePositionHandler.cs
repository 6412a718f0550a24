/*
 * Position handler that keeps items in place: it reports the origin as location, HandleMove
 * returns false, and the drag callbacks and SetPosition ignore their arguments, so no drag step
 * moves anything.
 */
using yWorks.Canvas.Geometry;
using yWorks.Canvas.Geometry.Structs;
using yWorks.Canvas.Input;

namespace BELROBEX.EvveLia
{
  public class NonePositionHandler : IPositionHandler
  {
    public IPoint Location
    {
      get
      {
        return ImmutablePoint.Origin;
      }
    }

    public void InitializeDrag(IInputModeContext inputModeContext) { }

    public bool HandleMove(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation)
    {
      return false;
    }

    public void CancelDrag(IInputModeContext inputModeContext, PointD originalLocation) { }

    public void DragFinished(IInputModeContext inputModeContext, PointD originalLocation, PointD newLocation) { }

    public void SetPosition(PointD location) { }
  }
}
