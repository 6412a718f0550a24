/*
 * Reports validation errors to WPF through IDataErrorInfo, running ValidationRef's validation
 * whenever the ValidationRef property is queried.
 */
namespace BELROBEX.GuiRD
{
  using BELROBEX.Common;

  public class ValidationControlViewModel : BaseContentControl, System.ComponentModel.IDataErrorInfo
  {
    public ValidationControlViewModel()
    {
    }

    public string Error
    {
      get
      {
        return null;
      }
    }

    public string this[string name]
    {
      get
      {
        // The previous result is cleared on every query, so any other property name reports no
        // error; Error always returns null, meaning there is no object-level error.
        this.ValidateResult = null;
        if (name == "ValidationRef")
        {
          string validateResult = null;
            this.ValidationRef.ExecuteValidation(ref validateResult);
            this.ValidateResult = validateResult;
        }

        return this.ValidateResult;
      }
    }
  }
}
