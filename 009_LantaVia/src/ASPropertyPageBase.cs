using AstSTEELAUTOMATIONLib;
using DSCODBCCOMLib;
using DSCGEOMCOMLib;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;

namespace LantaVia
{
	/// <summary>
	/// Base for rule property pages. The host embeds each page by its window handle (see
	/// GetUserPages), so the form has no border and no taskbar entry.
	/// </summary>
	public class ASPropertyPageBase : System.Windows.Forms.Form
	{

		#region Windows Form Designer generated code

		public ASPropertyPageBase() : base()
		{

			//This call is required by the Windows Form Designer.
			InitializeComponent();
		}

		//Form overrides dispose to clean up the component list.
		protected override void Dispose(bool disposing)
		{
			if (disposing) {
				if ((components != null)) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		//Required by the Windows Form Designer
		private System.ComponentModel.IContainer components = null;
	#endregion
		//NOTE: The following procedure is required by the Windows Form Designer
		//It can be modified using the Windows Form Designer.  
		//Do not modify it using the code editor.

		public virtual System.Windows.Forms.ErrorProvider InvalidInputIndicator
		{
			get
			{
				return _InvalidInputIndicator;
			}
			// The setter locks on this instance.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				_InvalidInputIndicator = value;
			}
		}
		private System.Windows.Forms.ErrorProvider _InvalidInputIndicator;
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.InvalidInputIndicator = new System.Windows.Forms.ErrorProvider(this.components);
			((System.ComponentModel.ISupportInitialize)this.InvalidInputIndicator).BeginInit();
			this.SuspendLayout();
			//InvalidInputIndicator
			this.InvalidInputIndicator.ContainerControl = this;
			//ASPropertyPageBase
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(517, 229);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
			this.Name = "ASPropertyPageBase";
			this.ShowInTaskbar = false;
			((System.ComponentModel.ISupportInitialize)this.InvalidInputIndicator).EndInit();
			this.ResumeLayout(false);
		}


		public virtual ASRuleBase CurrentRule
		{
			get
			{
				return m_CurrentRule;
			}
			set
			{
				m_CurrentRule = value;
			}
		}

		/// <summary>
		/// Called for each page after CurrentRule is set and before the page handle is handed to
		/// the host.
		/// </summary>
		public virtual void SetControlResourceStrings()
		{

		}

		public virtual void UpdateDisplay()
		{

		}

		/// <summary>
		/// Passed unchanged as the page title in GetUserPages.
		/// </summary>
		internal int DialogTitle
		{
			get
			{
				return m_DialogTitle;
			}

			set
			{
				m_DialogTitle = value;
			}
		}

		protected int m_DialogTitle;
		protected ASRuleBase m_CurrentRule;

		private const int WS_CHILD = 0x40000000;
		protected override System.Windows.Forms.CreateParams CreateParams
		{
			get
			{
				System.Windows.Forms.CreateParams ReturnedCreateParams;

				ReturnedCreateParams = base.CreateParams;
				// WS_CHILD makes the form a child window so the host can place it inside its
				// property sheet. Without it the form would be created as a top-level window.
				ReturnedCreateParams.Style = ReturnedCreateParams.Style | WS_CHILD;

				return ReturnedCreateParams;
			}
		}

	}

}
