/*
 * Exposes five fixed numeric codes for input outcomes and rule cancellation through read-only
 * static properties, while the constants themselves stay protected.
 */
namespace LantaVia
{
	public class ASErrorCodes
	{
		protected const long ERR_INPUT_USER_ABORT = -2147467260L;
		protected const long ERR_INPUT_OTHER_ERROR = -2147467259L;
		protected const long ERR_INPUT_RET_ABORT = -2147483641L;
		protected const long ERR_INPUT_USER_CANCEL = 909999L;
		protected const long ERR_INPUT_SELECT_NULL = 909995L;

		public ASErrorCodes()
		{
		}

		public static long NullSelectionCode
		{
			get
			{
				return ERR_INPUT_SELECT_NULL;
			}
		}

		public static long SelectionCancelCode
		{
			get
			{
				return ERR_INPUT_USER_CANCEL;
			}
		}

		public static long CancelRuleCode
		{
			get
			{
				// CancelRuleException casts this to int with checked arithmetic, so it must stay
				// within the int range.
				return ERR_INPUT_RET_ABORT;
			}
		}

		public static long InputErrorCode
		{
			get
			{
				return ERR_INPUT_OTHER_ERROR;
			}
		}

		public static long InputAbortCode
		{
			get
			{
				return ERR_INPUT_USER_ABORT;
			}
		}
	}
}
