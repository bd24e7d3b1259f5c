/*
 * A window whose code only loads its markup through InitializeComponent.
 */
namespace ControlLibrary
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Ink;
  using System.Windows.Media.Animation;
  using DotNetRoots.DatabaseAccess;

  public partial class LoadingWindow : Window
  {
    public LoadingWindow()
    {
      InitializeComponent();
    }    
  }
}
