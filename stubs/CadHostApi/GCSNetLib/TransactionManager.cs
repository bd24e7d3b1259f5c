// Stands in for the host's transaction manager (GCSNetLib.TransactionManager): nested transactions on the
// current database.
namespace GCSNetLib
{
    public static class TransactionManager
    {
        /// <summary>How many transactions are open.</summary>
        public static int Depth { get; private set; }

        /// <summary>How many outermost transactions were committed.</summary>
        public static int Committed { get; private set; }

        public static void startTransaction()
        {
            Depth++;
        }

        /// <summary>Ends the innermost transaction; does nothing when none is open.</summary>
        public static void endTransaction()
        {
            if (Depth > 0 && --Depth == 0)
                Committed++;
        }
    }
}
