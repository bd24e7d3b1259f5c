using System;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// Exception handler class for project explorer to dictionary if needed the exception data prior to handling them
    /// </summary>
    public static class ExceptionHandler
    {
        #region Methods

        /// <summary>
        /// Handle safe code exception
        /// </summary>
        public static void HandleSafeCode(Exception exception)
        {
            // The exception is handled first. EndSafeCode always runs afterwards, unless Handle
            // throws.
            Handle(exception);
            LocalTransactionManager.EndSafeCode();
        }

        /// <summary>
        /// Handle exception
        /// </summary>
        public static void Handle(Exception exception)
        {
        }
        #endregion
    }
}
