/*
 * A COMException whose error code is always CancelRuleCode; the parameterless form has an empty
 * message.
 */
using System.Runtime.InteropServices;

namespace LantaVia
{
	public class CancelRuleException : COMException
	{
		public CancelRuleException() : base("", checked((int)ASErrorCodes.CancelRuleCode))
		{
		}

		public CancelRuleException(string message) : base(message, checked((int)ASErrorCodes.CancelRuleCode))
		{
		}
	}
}
