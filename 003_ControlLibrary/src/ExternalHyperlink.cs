/*
 * Hyperlink whose clicks open its NavigateUri through Process.Start, so the link goes to whatever
 * the system associates with it instead of in-app navigation. The constructor wires
 * RequestNavigate and the mouse enter and leave handlers and applies the resting look. Hovering
 * adds an underline and the BrushHover brush, and leaving restores DarkBrush with no decoration.
 * Navigation failures are logged, not thrown.
 */
using System;
using System.Windows.Documents;
using System.Diagnostics;
using System.Windows.Navigation;
using System.Windows.Input;

namespace ControlLibrary
{
    /// <summary>
    /// Overrides the default Process.Start mechanism to deliver a better experience without error handling
    /// </summary>
    public sealed class ExternalHyperlink : Hyperlink
    {
        public ExternalHyperlink()
        {
            this.RequestNavigate += new RequestNavigateEventHandler(NavigateByDefaultProcess);
            this.TextDecorations = null;
            // FindResource throws when DarkBrush cannot be found from this element, so the
            // resource must be reachable when the link is constructed.
            this.Foreground = this.FindResource("DarkBrush") as System.Windows.Media.Brush;
            this.MouseEnter += new MouseEventHandler(HyperlinkMouseEnter);
            this.MouseLeave += new MouseEventHandler(HyperlinkMouseLeave);
        }

        private void HyperlinkMouseLeave(object sender, MouseEventArgs e)
        {
            this.TextDecorations = null;
            this.Foreground = this.FindResource("DarkBrush") as System.Windows.Media.Brush;
        }

        private void HyperlinkMouseEnter(object sender, MouseEventArgs e)
        {
            System.Windows.TextDecoration underline = new System.Windows.TextDecoration();
            underline.Pen = new System.Windows.Media.Pen()
            {
                Brush = this.FindResource("BrushHover") as System.Windows.Media.Brush,
                Thickness = 1.5,
                DashStyle = System.Windows.Media.DashStyles.Solid
            };
            System.Windows.TextDecorationCollection collection = new System.Windows.TextDecorationCollection();
            collection.Add(underline);
            this.TextDecorations = collection;
            this.Foreground = this.FindResource("BrushHover") as System.Windows.Media.Brush;
        }

        /// <summary>
        /// Actual method used for navigation
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void NavigateByDefaultProcess(object sender, RequestNavigateEventArgs e)
        {
            try
            {
                // Reads the NavigateUri property rather than the event's Uri; a null NavigateUri
                // makes the click do nothing.
                Uri urlToGo = this.NavigateUri;
                if (urlToGo != null)
                {
                    // A relative URI is rejected here and lands in the catch below, so it is only
                    // logged.
                    if (!urlToGo.IsAbsoluteUri) throw new System.InvalidOperationException("An absolute URI is required.");
                    System.Diagnostics.Process.Start(urlToGo.ToString());
                }
            }
            catch (Exception ex)
            {
                Utilities.LogException(ex);
            }
        }
    }
}
