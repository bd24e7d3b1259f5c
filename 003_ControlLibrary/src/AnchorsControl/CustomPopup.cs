/*
 * A popup that swallows the left-button press that closes it, so the dismissing click does not
 * reach the control underneath.
 */
namespace ControlLibrary.AnchorsControl
{
  using System.Linq;
  using System.Windows.Controls.Primitives;
  using System.Windows.Input;

  public class CustomPopup : Popup
  {
    public CustomPopup()
    {
    }

    protected override void OnPreviewMouseLeftButtonDown(MouseButtonEventArgs e)
    {
      // IsOpen is read before the base handler runs, because that handler may close the popup
      // during this press.
      bool oldIsOpen = IsOpen;
      base.OnPreviewMouseLeftButtonDown(e);
      if (oldIsOpen && !IsOpen)
        e.Handled = true; // this prevents the mouse event from further processing
    }
  }
}
