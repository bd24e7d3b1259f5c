/*
 * Shows a borderless, topmost window holding an optional system icon and wrapped text, placed by
 * screen coordinates next to an anchor element. Callers set the text with SetInformation and the
 * anchor with SetMaster or SetMasterOffset, and each of these two setters runs RefreshPosition at
 * once. RefreshPosition takes the explicit master, or the application's main window when none is
 * set, converts its top-left corner to screen coordinates, moves down by the master's height only
 * for an explicit master, and adds the stored offset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;

namespace ControlLibrary
{
    /// <summary>
    /// A small borderless window with an icon and a text, shown next to a master element (below it), or at an
    /// offset from the main window's corner where no master is set.
    /// </summary>
    public class BridetraInfoBaloon : Window
    {
        private readonly TextBlock m_text;
        /// <summary>
        /// The offsets stay 0 until SetMasterOffset is called and are kept across later SetMaster
        /// calls, so both placements use them.
        /// </summary>
        private double m_offsetX;
        private double m_offsetY;

        public BridetraInfoBaloon(MessageBoxImage image)
        {
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            // The balloon opens without taking activation from the window the user is working in,
            // while Topmost keeps it above that window.
            ShowActivated = false;
            Topmost = true;
            // The window takes its size from the content; the text's MaxWidth of 360 makes long
            // messages wrap rather than widen the balloon.
            SizeToContent = SizeToContent.WidthAndHeight;
            Background = Brushes.LightYellow;
            BorderBrush = Brushes.DimGray;
            BorderThickness = new Thickness(1);

            var panel = new StackPanel { Orientation = Orientation.Horizontal, Margin = new Thickness(6) };
            ImageSource icon = IconOf(image);
            // IconOf gives null for image kinds it does not map, and the panel then holds only the
            // text.
            if (icon != null)
                panel.Children.Add(new Image { Source = icon, Width = 16, Height = 16, Margin = new Thickness(0, 0, 6, 0), VerticalAlignment = VerticalAlignment.Top });
            m_text = new TextBlock { TextWrapping = TextWrapping.Wrap, MaxWidth = 360 };
            panel.Children.Add(m_text);
            Content = panel;
        }

        /// <summary>The element the balloon points at; null for the main window.</summary>
        public UIElement Master { get; private set; }

        public void SetInformation(string text)
        {
            m_text.Text = text;
        }

        public void SetMaster(UIElement master)
        {
            Master = master;
            RefreshPosition();
        }

        public void SetMasterOffset(double offsetX, double offsetY)
        {
            m_offsetX = offsetX;
            m_offsetY = offsetY;
            RefreshPosition();
        }

        /// <summary>Places the balloon below its master, or at the offset from the main window's top left corner.</summary>
        public void RefreshPosition()
        {
            try
            {
                UIElement master = Master ?? Application.Current?.MainWindow;
                // An element with no PresentationSource is not shown in a window, and
                // PointToScreen would throw for it; the balloon then keeps its old position.
                if (master == null || PresentationSource.FromVisual(master) == null)
                    return;
                // Example: a master whose corner is at screen (100, 200) with ActualHeight 24 and
                // an offset of (0, 4) gives Left 100 and Top 228; for the main window the height
                // is not added.
                double below = Master is FrameworkElement element ? element.ActualHeight : 0;
                Point corner = master.PointToScreen(new Point(0, 0));
                Left = corner.X + m_offsetX;
                Top = corner.Y + below + m_offsetY;
            }
            catch (Exception ex)
            {
                // A failed placement is logged, not thrown, so the setters that call this never
                // fail because of it.
                Utilities.LogException(ex);
            }
        }

        private static ImageSource IconOf(MessageBoxImage image)
        {
            System.Drawing.Icon icon;
            switch (image)
            {
                case MessageBoxImage.Hand: icon = System.Drawing.SystemIcons.Error; break;
                case MessageBoxImage.Exclamation: icon = System.Drawing.SystemIcons.Warning; break;
                case MessageBoxImage.Question: icon = System.Drawing.SystemIcons.Question; break;
                case MessageBoxImage.Asterisk: icon = System.Drawing.SystemIcons.Information; break;
                default: return null;
            }
            // Turns the GDI icon handle into a WPF BitmapSource; Int32Rect.Empty takes the whole
            // icon.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, System.Windows.Media.Imaging.BitmapSizeOptions.FromEmptyOptions());
        }
    }
}
