/*
 * Base class for wizard pages. It holds the owning wizard control, a title and a page identifier,
 * which subclasses set in their constructors, plus a PageContinue hook the parent calls when the
 * user clicks Continue.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;


namespace ControlLibrary
{
    public class WizardPage : UserControl
    {
        #region Private Members
        private WizardControl        parentControl;
        private string          pageTitle;
        private PageIdentifiers pageId;
        #endregion Private Members

        #region Public Operations
        /// <summary>
        /// called from parent control when the user clicks continue
        /// </summary>
        virtual public void PageContinue() { }
        #endregion Public Operations

        #region Accessors
        /// <summary>
        /// The base class never sets this; each subclass assigns it in its constructor before using
        /// the parent's buttons.
        /// </summary>
        public WizardControl ParentControl { get { return parentControl; } set { parentControl = value; } }

        /// <summary>
        /// Plain storage; the derived pages fill it from a prompt during construction.
        /// </summary>
        public string PageTitle { get { return pageTitle; } set { pageTitle = value; } }

        public PageIdentifiers PageId { get { return pageId; } set { pageId = value; } }
        #endregion Accessors
    }
}
