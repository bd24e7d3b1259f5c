using GCSNetLib;

namespace Welvidex.ProjectExplorer
{
    /// <summary>
    /// A class that handles locking the transactions so they can act like a macro.
    /// </summary>
    internal class LocalTransactionManager
    {
        /// <summary>
        /// This works not only with lock/transaction pairs but also with (lock/unlock/transaction/unlock).
        /// </summary>
        private static int SafeCode = 0;

        /// <summary>
        /// The starting point of a saved macro. Use only on save code.
        /// This has the advantage that the locks are not reset each time by the composite commands of the macro.
        /// This is very important for the Undo command from AST.
        /// </summary>
        public static void BeginSafeCode()
        {
            // Only the outermost Begin locks the document and opens the transaction. Nested calls
            // just count, so a macro of composite commands shares one transaction.
            if (SafeCode == 0)
            {
                DocumentManager.lockCurrentDocument();
                TransactionManager.startTransaction();
            }
            // Counter example: Begin, Begin gives 2. End gives 1 and leaves the transaction open.
            // The second End gives 0 and closes it.
            ++SafeCode;
        }


        /// <summary>
        /// Same as BeginSafeCode but also marks the document for Undo. Use only on save code.
        /// </summary>
        public static void BeginSafeCodeUndo()
        {
            if (SafeCode == 0)
            {
                // The undo mark is set only at the outermost level, so one Undo reverts the whole
                // macro.
                DocumentManager.markUndo();
                DocumentManager.lockCurrentDocument();
                TransactionManager.startTransaction();
            }
            ++SafeCode;
        }


        /// <summary>
        /// The ending point of a saved macro. Use only on save code.
        /// If lock/unlock was used, it will work correctly.
        /// </summary>
        public static void EndSafeCode()
        {
            // The counter never goes below zero, so an extra End cannot leave it negative.
            if (SafeCode > 0)
                --SafeCode;
            if (SafeCode == 0)
            {
                // Commit happens before unlock, the reverse of the Begin order.
                TransactionManager.endTransaction();
                DocumentManager.unlockCurrentDocument();
            }
        }

        /// <summary>
        /// A method that return true inside a save code inside a transaction.
        /// </summary>
        public static bool IsSafeCode()
        {
            return SafeCode > 0;
        }

        /// <summary>
        /// This has the sense of an end save code without decrementing the unlock variable
        /// </summary>
        public static void SuspendSafeCode()
        {
            // Closes the transaction and unlocks without touching the counter, so IsSafeCode stays
            // true while suspended. RestartSafeCode must follow before the matching EndSafeCode.
            if (SafeCode > 0)
            {
                TransactionManager.endTransaction();
                DocumentManager.unlockCurrentDocument();
            }
        }

        /// <summary>
        /// Reverse the effect of SuspendSafeCode. Acts only if save code is started
        /// </summary>
        public static void RestartSafeCode()
        {
            // Re-locks and reopens only when a safe-code block is active, mirroring
            // SuspendSafeCode.
            if (SafeCode > 0)
            {
                DocumentManager.lockCurrentDocument();
                TransactionManager.startTransaction();
            }
        } 
    }
}
