/*
 * Shows a custom modal message box whose layout is worked out while it paints. Show stores the
 * message, icon and title in static fields, builds a new form with three fixed-size buttons, lets
 * UpdateDisplay hide blank buttons and total the visible row width, then blocks in ShowDialog.
 * DisplayForm_Paint measures the message, draws the icon and text, and sizes the form and places
 * the buttons from that measurement. m_DisplayForm_SizeChanged shifts the form by half of each
 * size change so it stays centred. A click records its result and hides the form, which ends
 * ShowDialog; Show then disposes the form and returns the result.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic;

namespace LantaVia
{
    public class ASMessageBox
    {
        //Defining layout constants_______________________
        private const float PICTURELEFTMARGIN = 10f;
        private const float LABELLEFTMARGIN = 60f;
        private const float RIGHTMARGIN = 10f;
        private const float TOPMARGIN = 10f;
        private const float BOTTOMMARGIN = 35f;
        private const float SINGLELINEHEIGHT = 13f;
        private const float BUTTONWIDTH = 75f;
        private const float BUTTONHEIGHT = 23f;
        private const float GAPBETWEENBUTTONS = 15f;
        private const float GAPBETWEENBUTTONANDLABEL = 15f;
        //Defining labels and buttons_______

        [System.Runtime.CompilerServices.AccessedThroughProperty("m_Button1")]
        private static Button _m_Button1;
        [System.Runtime.CompilerServices.AccessedThroughProperty("m_Button2")]
        private static Button _m_Button2;
        [System.Runtime.CompilerServices.AccessedThroughProperty("m_Button3")]
        private static Button _m_Button3;
        [System.Runtime.CompilerServices.AccessedThroughProperty("m_DescriptionLabel")]
        private static Label _m_DescriptionLabel;
        [System.Runtime.CompilerServices.AccessedThroughProperty("m_DisplayForm")]
        private static Form _m_DisplayForm;
        /// <summary>
        /// Assigning a button moves the Button1_Click subscription from the old instance to the new
        /// one; removal works with a freshly created delegate because delegates to the same static
        /// method compare equal. Synchronized lets one thread at a time run the setter, and for a
        /// static member the lock is taken on the type.
        /// </summary>
        private static Button m_Button1
        {
            get
            => _m_Button1;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = new EventHandler(Button1_Click);
                if (_m_Button1 is object)
                {
                    _m_Button1.Click -= clickHandler;
                }

                _m_Button1 = value;
                if (_m_Button1 is object)
                {
                    _m_Button1.Click += clickHandler;
                }
            }
        }
        /// <summary>
        /// Same pattern as m_Button1, wiring Button2_Click to whichever button is assigned.
        /// </summary>
        private static Button m_Button2
        {
            get
            => _m_Button2;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = new EventHandler(Button2_Click);
                if (_m_Button2 is object)
                {
                    _m_Button2.Click -= clickHandler;
                }

                _m_Button2 = value;
                if (_m_Button2 is object)
                {
                    _m_Button2.Click += clickHandler;
                }
            }
        }
        /// <summary>
        /// Same pattern as m_Button1, wiring Button3_Click to whichever button is assigned.
        /// </summary>
        private static Button m_Button3
        {
            get
            => _m_Button3;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                EventHandler clickHandler = new EventHandler(Button3_Click);
                if (_m_Button3 is object)
                {
                    _m_Button3.Click -= clickHandler;
                }

                _m_Button3 = value;
                if (_m_Button3 is object)
                {
                    _m_Button3.Click += clickHandler;
                }
            }
        }
        private static Label m_DescriptionLabel
        {
            get
            => _m_DescriptionLabel;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _m_DescriptionLabel = value;
            }
        }
        /// <summary>
        /// Moves both the Paint and SizeChanged handlers from the old form to the new one, so only
        /// the current form drives layout and recentring.
        /// </summary>
        private static Form m_DisplayForm
        {
            get
            => _m_DisplayForm;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                PaintEventHandler paintHandler = new PaintEventHandler(DisplayForm_Paint);
                EventHandler sizeChangedHandler = new EventHandler(m_DisplayForm_SizeChanged);
                if (_m_DisplayForm is object)
                {
                    _m_DisplayForm.Paint -= paintHandler;
                    _m_DisplayForm.SizeChanged -= sizeChangedHandler;
                }

                _m_DisplayForm = value;
                if (_m_DisplayForm is object)
                {
                    _m_DisplayForm.Paint += paintHandler;
                    _m_DisplayForm.SizeChanged += sizeChangedHandler;
                }
            }
        }
        /// <summary>
        /// Last size seen by the SizeChanged handler; each new size is compared against it to work
        /// out how far to shift the form.
        /// </summary>
        private static Size m_DisplayFormSize;
        /// <summary>
        /// Width of the visible button row including the gaps between buttons, set by UpdateDisplay
        /// and read in DisplayForm_Paint to widen the form and centre the buttons.
        /// </summary>
        private static float m_ButtonsLength;

        //Results of current instancE
        private static ASMessageBoxResults m_ThisResult;
        //Properties of MessageBox______
        private static MessageBoxIcon m_Icon;
        private static string m_Message;
        /// <summary>
        /// Shows the box modally and returns which button closed it. A blank button text hides that
        /// button. If the form is closed without a button press, 0 (no button) is returned.
        /// </summary>
        public static ASMessageBoxResults Show(string Message, string Title = "", MessageBoxIcon Icon = MessageBoxIcon.None, string Button1Text = "", string Button2Text = "", string Button3Text = "")
        {
            m_Icon = Icon;
            m_Message = Message;
            // Reset on every call because the field is static and would otherwise still hold the
            // previous call's result.
            m_ThisResult = 0;
            m_DisplayForm = new Form();
            // The default size is captured before Width and Height are zeroed, so the SizeChanged
            // handler measures that first shrink against the default size. The real size is set
            // later in DisplayForm_Paint from the measured text.
            m_DisplayFormSize = m_DisplayForm.Size;
            m_DisplayForm.Width = 0;
            m_DisplayForm.Height = 0;
            m_DisplayForm.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            m_DisplayForm.MaximizeBox = false;
            m_DisplayForm.MinimizeBox = false;
            m_DisplayForm.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            m_DisplayForm.ShowInTaskbar = false;
            m_DisplayForm.Text = Title;
            m_Button1 = new Button();
            m_Button2 = new Button();
            m_Button3 = new Button();
            m_Button1.Width = (int)BUTTONWIDTH;
            m_Button1.Height = (int)BUTTONHEIGHT;
            m_Button2.Width = (int)BUTTONWIDTH;
            m_Button2.Height = (int)BUTTONHEIGHT;
            m_Button3.Width = (int)BUTTONWIDTH;
            m_Button3.Height = (int)BUTTONHEIGHT;
            m_Button1.Text = Button1Text;
            m_Button2.Text = Button2Text;
            m_Button3.Text = Button3Text;
            // The buttons already carry their texts when they are added, because UpdateDisplay
            // reads those texts to decide which buttons to hide.
            m_DisplayForm.Controls.Add(m_Button1);
            m_DisplayForm.Controls.Add(m_Button2);
            m_DisplayForm.Controls.Add(m_Button3);
            // Must run before ShowDialog so that m_ButtonsLength is ready for the first paint.
            UpdateDisplay();
            // Blocks until a click handler hides the form or the user closes it.
            m_DisplayForm.ShowDialog();
            m_DisplayForm.Dispose();
            return m_ThisResult;
        }
        /// <summary>
        /// Hides each button whose text is null or empty, sets its width to 0 and drops it from the
        /// count, then stores the row width. buttonWidth ends as the width of the last visible
        /// button; all three are created at BUTTONWIDTH, so it is 75 whenever any button is
        /// visible.
        /// </summary>
        private static void UpdateDisplay()
        {
            string button1Text = m_Button1.Text;
            string button2Text = m_Button2.Text;
            string button3Text = m_Button3.Text;
            float buttonWidth = default;
            int buttonCount = 3;
            // The ?? "" makes null text count as blank, the same as an empty string.
            if ((button1Text ?? "") == "")
            {
                m_Button1.Visible = false;
                m_Button1.Width = 0;
                buttonCount--;
            }
            else
            {
                m_Button1.Text = button1Text;
                buttonWidth = m_Button1.Width;
            }

            if ((button2Text ?? "") == "")
            {
                m_Button2.Visible = false;
                m_Button2.Width = 0;
                buttonCount--;
            }
            else
            {
                m_Button2.Text = button2Text;
                buttonWidth = m_Button2.Width;
            }

            if ((button3Text ?? "") == "")
            {
                m_Button3.Visible = false;
                m_Button3.Width = 0;
                buttonCount--;
            }
            else
            {
                m_Button3.Text = button3Text;
                buttonWidth = m_Button3.Width;
            }

            // Example with two buttons: 75*2 + 15*1 = 165. With no buttons buttonWidth is 0 and
            // buttonCount-1 is -1, giving -15.
            m_ButtonsLength = buttonWidth * buttonCount + GAPBETWEENBUTTONS * checked(buttonCount - 1);
        }

        private static void Button1_Click(object sender, EventArgs e)
        {
            m_ThisResult = ASMessageBoxResults.Button1;
            // Hiding the form ends the modal ShowDialog in Show, which then disposes the form and
            // returns the result set here.
            m_DisplayForm.Hide();
        }

        private static void Button2_Click(object sender, EventArgs e)
        {
            m_ThisResult = ASMessageBoxResults.Button2;
            m_DisplayForm.Hide();
        }

        private static void Button3_Click(object sender, EventArgs e)
        {
            m_ThisResult = ASMessageBoxResults.Button3;
            m_DisplayForm.Hide();
        }

        /// <summary>
        /// Layout is recomputed on every paint: the message is measured in a layout box of up to
        /// 1000 by 3000, and the form size and button positions follow from that measurement.
        /// </summary>
        private static void DisplayForm_Paint(object sender, PaintEventArgs e)
        {
            float buttonsTop = default;
            float leftMargin = LABELLEFTMARGIN;
            int diskard2 = default;
            int diskard3 = default;
            SizeF stringSize = e.Graphics.MeasureString(m_Message, new System.Drawing.Font(m_DisplayForm.Font, FontStyle.Regular), new SizeF(1000f, 3000f), new StringFormat() { FormatFlags = StringFormatFlags.DisplayFormatControl }, out diskard2, out diskard3);
            // A message measured shorter than 20 is treated as 20 high, so even a one-line message
            // gets a 20-pixel band above the buttons.
            if (stringSize.Height < 20f)
            {
                stringSize.Height = 20f;
            }

            // Information, Error, Stop and Warning share values with Asterisk, Hand and
            // Exclamation, so they reach these cases too. With None the text moves left to
            // PICTURELEFTMARGIN; any value outside these cases keeps the 60 margin but draws no
            // icon.
            switch (m_Icon)
            {
                case MessageBoxIcon.Asterisk:
                    {
                        e.Graphics.DrawIcon(System.Drawing.SystemIcons.Asterisk, (int)PICTURELEFTMARGIN, (int)TOPMARGIN);
                        break;
                    }
                case MessageBoxIcon.Hand:
                    {
                        e.Graphics.DrawIcon(System.Drawing.SystemIcons.Error, (int)PICTURELEFTMARGIN, (int)TOPMARGIN);
                        break;
                    }
                case MessageBoxIcon.Exclamation:
                    {
                        e.Graphics.DrawIcon(System.Drawing.SystemIcons.Exclamation, (int)PICTURELEFTMARGIN, (int)TOPMARGIN);
                        break;
                    }
                case MessageBoxIcon.None:
                    {
                        leftMargin = PICTURELEFTMARGIN;
                        break;
                    }
                case MessageBoxIcon.Question:
                    {
                        e.Graphics.DrawIcon(System.Drawing.SystemIcons.Question, (int)PICTURELEFTMARGIN, (int)TOPMARGIN);
                        break;
                    }
            }

            // Example with an icon and a message measured 200 by 20: width 60+200+10 = 270, height
            // 10+20+15+23+35 = 103. Changing the size raises SizeChanged, which shifts the form so
            // it stays centred.
            m_DisplayForm.Width = checked((int)Math.Round((double)(leftMargin + stringSize.Width + RIGHTMARGIN)));
            m_DisplayForm.Height = checked((int)Math.Round((double)(TOPMARGIN + stringSize.Height + GAPBETWEENBUTTONANDLABEL + BUTTONHEIGHT + BOTTOMMARGIN)));
            // Widens the form for wide button rows, keeping a margin of leftMargin on each side.
            // Example: 165 + 2*60 = 285.
            if (m_DisplayForm.Width < m_ButtonsLength)
            {
                m_DisplayForm.Width = checked((int)Math.Round((double)(m_ButtonsLength + 2f * leftMargin)));
            }

            // The buttons sit GAPBETWEENBUTTONANDLABEL below the measured text; for a 20-high
            // message that is 10+20+15 = 45.
            buttonsTop = TOPMARGIN + stringSize.Height + GAPBETWEENBUTTONANDLABEL;
            m_Button1.Top = checked((int)Math.Round((double)buttonsTop));
            m_Button2.Top = checked((int)Math.Round((double)buttonsTop));
            m_Button3.Top = checked((int)Math.Round((double)buttonsTop));
            // The first button starts half the row width left of the form's middle, and each later
            // button follows the previous one's width plus the gap. With width 285 and row 165:
            // 142.5-82.5 = 60, then button 2 at 60+75+15 = 150 and button 3 at 150+75+15 = 240.
            m_Button1.Left = checked((int)Math.Round((double)m_DisplayForm.Width / 2.0 - (double)(m_ButtonsLength / 2f)));
            m_Button2.Left = checked((int)Math.Round((double)(m_Button1.Left + m_Button1.Width) + (double)GAPBETWEENBUTTONS));
            m_Button3.Left = checked((int)Math.Round((double)(m_Button2.Left + m_Button2.Width) + (double)GAPBETWEENBUTTONS));
            // The text is drawn at the same origin, in the same layout box and with the same
            // format flags used to measure it, so it fills the area the form was sized for.
            e.Graphics.DrawString(m_Message, new System.Drawing.Font(m_DisplayForm.Font, FontStyle.Regular), System.Drawing.SystemBrushes.ControlText, new RectangleF(leftMargin, TOPMARGIN, 1000f, 3000f), new StringFormat() { FormatFlags = StringFormatFlags.DisplayFormatControl });
        }

        /// <summary>
        /// Moves the form left by half its width change and up by half its height change, then
        /// stores the new size for the next event. Example: width growing from 270 to 285 with Left
        /// 100 gives 100-7.5 = 92.5, which Math.Round rounds to even, giving 92. Sizes are read
        /// late-bound from sender through Interaction.CallByName.
        /// </summary>
        private static void m_DisplayForm_SizeChanged(object sender, System.EventArgs e)
        {
            m_DisplayForm.Left = checked((int)Math.Round(m_DisplayForm.Left - ((int)Interaction.CallByName(sender, "width", CallType.Get) - m_DisplayFormSize.Width) / 2.0));
            m_DisplayForm.Top = checked((int)Math.Round(m_DisplayForm.Top - ((int)Interaction.CallByName(sender, "height", CallType.Get) - m_DisplayFormSize.Height) / 2.0));
            m_DisplayFormSize = (System.Drawing.Size)Interaction.CallByName(sender, "size", CallType.Get);
        }
    }
}
