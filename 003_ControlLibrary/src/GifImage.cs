/*
 * WPF Image that animates a multi-frame GIF set as its Source. On the first visibility change it
 * decodes the source stream into a GDI+ Bitmap and counts its frames. While the image is visible,
 * a 700 ms DispatcherTimer steps through the frames; when it is hidden, the timer stops and frame
 * 0 is drawn. Each frame is copied out of the shared Bitmap and converted to a BitmapSource
 * through an HBITMAP handle.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace ControlLibrary
{
    /// <summary>
    /// Represents a loop gif that will display an animation in a gif like format
    /// </summary>
    public class GifImage : System.Windows.Controls.Image
    {
        private Bitmap _Bitmap;
        private FrameDimension _dimension;
        private int _curFrame;
        /// <summary>
        /// Starts at 1 so nothing animates until the source has been decoded and found to have more
        /// than one frame.
        /// </summary>
        private int _frameCount = 1;
        private DispatcherTimer _dispatcherTimer;

        public GifImage()
        {
            this.IsVisibleChanged += (GifImage_IsVisibleChanged);
        }

        #region Internals
        [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
        public static extern IntPtr DeleteObject(IntPtr hDc);
        private BitmapSource GetBitmapSource(Bitmap gdiBitmap)
        {
            var bmp = gdiBitmap.GetHbitmap();
            var source =
                System.Windows.Interop.Imaging.CreateBitmapSourceFromHBitmap(bmp, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            // GetHbitmap returns a GDI handle that the caller owns. Deleting it right after
            // conversion keeps each drawn frame from holding on to one.
            DeleteObject(bmp);
            return source;
        }
        #endregion

        #region Animation related methods (private methods)
        /// <summary>
        /// Eventhandler called whenever the element is visible or not
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GifImage_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (this.Source == null)
                return;
            if (_Bitmap == null)
            {
                // Decoded only once. The Source must be a BitmapImage whose StreamSource is set,
                // and a later Source change does not rebuild the bitmap.
                _Bitmap = Bitmap.FromStream((this.Source as BitmapImage)
                    .StreamSource) as Bitmap;
                _dimension = new FrameDimension(_Bitmap.FrameDimensionsList[0]);
                _frameCount = _Bitmap.GetFrameCount(_dimension);
            }
            if (_frameCount > 1)
            {
                if ((e.NewValue as bool?) == true)
                {
                    if (_dispatcherTimer == null)
                    {
                        _dispatcherTimer = new DispatcherTimer();
                        _dispatcherTimer.Tick += new EventHandler(dispatcherTimer_Tick);
                        _dispatcherTimer.Interval = new TimeSpan(0, 0, 0, 0, 700);
                    }
                    // Set to -1 because each tick increments before drawing, so the first tick,
                    // 700 ms after becoming visible, shows frame 0.
                    _curFrame = -1;
                    _dispatcherTimer.Start();
                }
                else
                {
                    if (_dispatcherTimer != null)
                        _dispatcherTimer.Stop();
                    _curFrame = 0;
                    Draw();
                }
            }
        }

        /// <summary>
        /// Handles the animation in IsVisibleChanged as a result of a timer event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dispatcherTimer_Tick(object sender, EventArgs e)
        {
            // Wraps around. With 4 frames, a tick at frame 3 resets the index to -1 and the
            // increment lands on 0.
            if (_curFrame == _frameCount - 1)
                _curFrame = -1;
            _curFrame++;
            Draw();
        }

        /// <summary>
        /// Draw the correct frame at the correct time
        /// </summary>
        private void Draw()
        {
            try
            {
                _Bitmap.SelectActiveFrame(_dimension, _curFrame);
                // The clone is disposed once converted. Any exception in this block is swallowed,
                // which leaves the previous frame on screen.
                using (var frame = _Bitmap.Clone() as Bitmap)
                    this.Source =
                        GetBitmapSource(frame);
                this.InvalidateVisual();
            }
            catch
            {
            }
        }
        #endregion
    }
}
