/*
 * Tracks a first-run flag per instance and a dialogs-displayed flag that is static, so every
 * RuleStatus shares it; only this assembly can set either.
 */
namespace LantaVia
{
	public class RuleStatus
	{
		private bool m_IsFirstRun;
		private static bool m_AreDialogsDisplayed = false;

		public RuleStatus()
		{
			m_IsFirstRun = false;
		}

		internal void SetIsFirstRun(bool Value)
		{
			m_IsFirstRun = Value;
		}

		internal void SetAreDialogsDisplayed(bool Value)
		{
			m_AreDialogsDisplayed = Value;
		}

		public bool IsFirstRun
		{
			get
			{
				return m_IsFirstRun;
			}
		}

		public bool AreDialogsDisplayed
		{
			get
			{
				return m_AreDialogsDisplayed;
			}
		}
	}
}
