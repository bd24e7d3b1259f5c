/*
 * A drop-down style multi-select. The combo box shows the chosen levels as one comma-separated
 * string, and a mouse-down on it opens a checked list below instead of the normal drop-down.
 * Selections are held in m_Levels as 1-based item positions such as "1,3". Checking items rebuilds
 * that string and the combo text, and setting Levels checks items from it. When the list hides,
 * ChangeCompleted is raised; the control comes to the front while the list is open so the list
 * draws over neighbouring controls.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

namespace LantaVia
{
	[DesignerGenerated()]
	public class DiagonalBraceLevelList : UserControl
	{
		public DiagonalBraceLevelList()
		{
			InitializeComponent();
		}

		[DebuggerNonUserCode()]
		protected override void Dispose(bool disposing)
		{
			if (disposing && components is not null)
			{
				components.Dispose();
			}

			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		[AccessedThroughProperty("RailLevelCombo")]
		private ComboBox _RailLevelCombo;
		[AccessedThroughProperty("RailLevelList")]
		private CheckedListBox _RailLevelList;
		[DebuggerStepThrough()]
		private void InitializeComponent()
		{
			RailLevelCombo = new ComboBox();
			RailLevelList = new CheckedListBox();
			SuspendLayout();
			// 
			// RailLevelCombo
			// 
			RailLevelCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			RailLevelCombo.FormattingEnabled = true;
			RailLevelCombo.Location = new Point(0, 0);
			RailLevelCombo.Name = "RailLevelCombo";
			RailLevelCombo.Size = new Size(235, 21);
			RailLevelCombo.TabIndex = 0;
			// 
			// RailLevelList
			// 
			RailLevelList.BorderStyle = BorderStyle.FixedSingle;
			RailLevelList.CheckOnClick = true;
			RailLevelList.FormattingEnabled = true;
			RailLevelList.Location = new Point(0, 19);
			RailLevelList.Name = "RailLevelList";
			RailLevelList.Size = new Size(235, 92);
			RailLevelList.TabIndex = 1;
			// 
			// DiagonalBraceLevelList
			// 
			AutoScaleDimensions = new SizeF(6.0f, 13.0f);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(RailLevelList);
			Controls.Add(RailLevelCombo);
			Name = "DiagonalBraceLevelList";
			Size = new Size(290, 187);
			ResumeLayout(false);
		}

		/// <summary>
		/// Setting either child control moves its event handlers from the old instance to the new
		/// one, so the handlers always follow the stored control.
		/// </summary>
		internal virtual ComboBox RailLevelCombo
		{
			get
			{
				return _RailLevelCombo;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				MouseEventHandler value1 = new MouseEventHandler(RailLevelCombo_MouseDown);
				if (_RailLevelCombo is not null)
				{
					_RailLevelCombo.MouseDown -= value1;
				}

				_RailLevelCombo = value;
				if (_RailLevelCombo is not null)
				{
					_RailLevelCombo.MouseDown += value1;
				}
			}
		}

		internal virtual CheckedListBox RailLevelList
		{
			get
			{
				return _RailLevelList;
			}

			[MethodImpl(MethodImplOptions.Synchronized)]
			set
			{
				ItemCheckEventHandler value1 = new ItemCheckEventHandler(RailLevelList_ItemCheck);
				EventHandler value2 = new EventHandler(RailLevelList_LostFocus);
				EventHandler value3 = new EventHandler(RailLevelList_VisibleChanged);
				if (_RailLevelList is not null)
				{
					_RailLevelList.ItemCheck -= value1;
					_RailLevelList.LostFocus -= value2;
					_RailLevelList.VisibleChanged -= value3;
				}

				_RailLevelList = value;
				if (_RailLevelList is not null)
				{
					_RailLevelList.ItemCheck += value1;
					_RailLevelList.LostFocus += value2;
					_RailLevelList.VisibleChanged += value3;
				}
			}
		}

		public event ChangeCompletedEventHandler? ChangeCompleted;
		private string m_Levels;
		public override Size MaximumSize
		{
			get
			{
				return base.MaximumSize;
			}

			set
			{
				base.MaximumSize = value;
				// Caps the list so that the combo and the list together stay within the control's
				// maximum height.
				RailLevelList.MaximumSize = new Size(value.Width, value.Height - RailLevelCombo.Height);
			}
		}

		public delegate void ChangeCompletedEventHandler();

		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// The list starts hidden, and a null m_Levels becomes empty so Levels doesn't return
			// null after creation.
			RailLevelList.Visible = false;
			this.SendToBack();
			m_Levels ??= "";
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			RailLevelCombo.Width = this.Width;
			RailLevelList.Width = this.Width;
			RailLevelList.Height = this.Height - RailLevelCombo.Height;
			RailLevelList.Location = new Point(0, RailLevelCombo.Height);
			// Setting the height to combo plus list fits the control to the height the list
			// actually took, which can be less than requested when MaximumSize caps it.
			this.Height = RailLevelCombo.Height + RailLevelList.Height;
		}

		private void RailLevelList_LostFocus(object? sender, EventArgs e)
		{
			// Losing focus to the combo keeps the list open and leaves the toggle to the combo's
			// mouse-down handler; losing focus to anything else closes the list.
			if (RailLevelCombo.Focused)
			{
				RailLevelList.Visible = true;
				this.BringToFront();
			}
			else
			{
				RailLevelList.Visible = false;
				this.SendToBack();
			}
		}

		public bool ListVisible
		{
			get
			{
				return RailLevelList.Visible;
			}

			set
			{
				RailLevelList.Visible = value;
			}
		}

		public string Levels
		{
			get
			{
				return m_Levels;
			}

			set
			{
				m_Levels = value;
				if (m_Levels is null)
				{
					m_Levels = "";
				}

				// Every item is unchecked first, then each listed position between 1 and the item
				// count is checked. Empty tokens and out-of-range numbers are skipped, and a
				// non-numeric token makes Conversions.ToLong throw. Each change made here raises
				// ItemCheck, which rebuilds m_Levels from the list.
				var LevelArr = m_Levels.Split(',');
				long i;
				var loopTo = (long)(RailLevelList.Items.Count - 1);
				for (i = 0L; i <= loopTo; i++)
					{
						RailLevelList.SetItemCheckState((int)i, CheckState.Unchecked);
					}

				foreach (var Level in LevelArr)
				{
					if (Level != "")
					{
						long CheckedLevel = Conversions.ToLong(Level);
						if ((CheckedLevel > 0L) & (CheckedLevel <= RailLevelList.Items.Count))
						{
							RailLevelList.SetItemCheckState((int)(CheckedLevel - 1L), CheckState.Checked);
						}
					}
				}
			}
		}

		private void RailLevelCombo_MouseDown(object? sender, MouseEventArgs e)
		{
			// Closing the native drop-down stops the combo's own list from opening, so the
			// mouse-down only toggles the checked list.
			RailLevelCombo.DroppedDown = false;
			if (!RailLevelList.Visible)
			{
				RailLevelList.Visible = true;
				this.BringToFront();
				RailLevelList.Focus();
				if (RailLevelList.SelectedIndex > -1)
				{
					RailLevelList.SetSelected(RailLevelList.SelectedIndex, true);
				}
			}
			else
			{
				RailLevelList.Visible = false;
				this.SendToBack();
			}
		}

		private void RailLevelList_ItemCheck(object? sender, ItemCheckEventArgs e)
		{
			m_Levels = "";
			int i;
			var loopTo = RailLevelList.Items.Count - 1;
			for (i = 0; i <= loopTo; i++)
				{
					// When ItemCheck fires, the list still holds the old state of the changed
					// item, so e.NewValue is used for it. With item 2 checked and item 4 being
					// checked, the result is "2,4".
					if (e.Index == i)
					{
						if (e.NewValue == CheckState.Checked)
						{
							m_Levels += (i + 1).ToString() + ",";
						}
					}
					else if (RailLevelList.GetItemCheckState(i) == CheckState.Checked)
					{
						m_Levels += (i + 1).ToString() + ",";
					}
				}

			if (m_Levels.Length > 0)
			{
				m_Levels = m_Levels.Substring(0, m_Levels.Length - 1);
			}

			// The combo is a drop-down list, so the summary is shown by making it the only item
			// and selecting it.
			RailLevelCombo.Items.Clear();
			RailLevelCombo.Items.Add(m_Levels);
			RailLevelCombo.SelectedIndex = 0;
		}

		private void RailLevelList_VisibleChanged(object? sender, EventArgs e)
		{
			if (!RailLevelList.Visible)
			{
				RailLevelCombo.Focus();
				this.SendToBack();
				ChangeCompleted?.Invoke();
			}
			else
			{
				// The open list is sized to one line more than the item count; 5 items at a font
				// height of 13 give 78 pixels.
				RailLevelList.Height = (int)Math.Round((float)((RailLevelList.Items.Count + 1) * RailLevelList.Font.GetHeight()));
				this.BringToFront();
			}
		}

		public int AddItems(object item, bool isChecked)
		{
			return RailLevelList.Items.Add(item, isChecked);
		}

		public int AddItems(object item, CheckState Check)
		{
			return RailLevelList.Items.Add(item, Check);
		}

		public int AddItems(object item)
		{
			return RailLevelList.Items.Add(item);
		}

		/// <summary>
		/// Only the list is cleared; m_Levels and the combo text keep their old values.
		/// </summary>
		public void CleatItems()
		{
			RailLevelList.Items.Clear();
		}
	}
}
