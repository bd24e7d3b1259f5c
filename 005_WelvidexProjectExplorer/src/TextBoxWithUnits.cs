/*
 * Text box for a length value that keeps a numeric value beside its text. It formats and parses
 * through the units set of the document that was current when the box was created, or through
 * plain double parsing if there is none. Each edit validates the text and stores a valid value
 * silently; Enter or losing focus commits, reformatting the text and raising the bubbling
 * ValueChanged event. Invalid text is kept while typing and replaced by the last valid value on
 * commit.
 */
using System;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;
using DotNetRoots.Units;
using GCSNetLib;

namespace Welvidex.ProjectExplorer
{
    public class TextBoxWithUnits : TextBox
    {
        /// <summary>
        /// Bubbling routed event, so parent elements can handle ValueChanged from any
        /// TextBoxWithUnits inside them.
        /// </summary>
        public static readonly RoutedEvent ValueChangedEvent = EventManager.RegisterRoutedEvent("ValueChanged", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(TextBoxWithUnits));
        /// <summary>
        /// Last accepted numeric value; Text can differ from it while the user types invalid input.
        /// </summary>
        private double CurrentValue = 0;
        public bool AllowNegativeValues = true;
        /// <summary>
        /// When null, parsing falls back to double.TryParse and formatting to ToString.
        /// </summary>
        private UnitsSet MyUnits = null;
        public TextBoxWithUnits()
        {
            // DoubleValue is set before the handlers are attached, so formatting the initial 0
            // triggers no validation.
            MyUnits = DocumentManager.getCurrentDocument().CurrentDatabase.getUnitsSet();
            DoubleValue = 0.0;
            AllowNegativeValues = true;
            LostFocus += new RoutedEventHandler(TextBoxWithUnits_LostFocus);
            TextChanged += new TextChangedEventHandler(TextBoxWithUnits_TextChanged);
            KeyDown += new KeyEventHandler(TextBoxWithUnits_KeyDown);
        }

        /// <summary>
        /// The setter rewrites Text with the formatted value; once the handlers are attached that
        /// fires TextChanged, which reads the shown text back into CurrentValue when the units set
        /// accepts it.
        /// </summary>
        public double DoubleValue
        {
            get
            {
                return CurrentValue;
            }
            set
            {
                CurrentValue = value;
                if (MyUnits != null)
                {
                    this.Text = MyUnits.GetUnit(Unit.eUnitType.kLength).GetDisplayString(CurrentValue,false, false, false, false,' ');
                }
                else
                {
                    this.Text = CurrentValue.ToString();
                }
            }
        }


        # region Events

        /// <summary>
        /// To allow us to hook into the event from class that is using the control
        /// </summary>
        public event RoutedEventHandler ValueChanged
        {
            add { this.AddHandler(ValueChangedEvent, value); }
            remove { this.RemoveHandler(ValueChangedEvent, value); }
        }

        /// <summary>
        /// Sets parameters to be passed with the event when we raise it
        /// </summary>
        private void RaiseValueChangedEvent()
        {
            RoutedEventArgs routedEventArgs = new RoutedEventArgs(ValueChangedEvent);
            this.RaiseEvent(routedEventArgs);
        }

        # endregion

        /// <summary>
        /// Return commits the same way as losing focus: the text is reformatted and ValueChanged is
        /// raised.
        /// </summary>
        private void TextBoxWithUnits_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Key == Key.Return)
                {
                    ValidateInput(true);
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Runs on every edit, including edits made by this class, and never commits.
        /// </summary>
        private void TextBoxWithUnits_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                ValidateInput(false);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        private void TextBoxWithUnits_LostFocus(object sender, RoutedEventArgs e)
        {
            try
            {
                ValidateInput(true);
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// With updateText true (Enter, lost focus), valid text becomes the value, Text is
        /// reformatted and ValueChanged is raised, while invalid text is replaced by the formatted
        /// last value. With updateText false (typing), valid values are stored silently and invalid
        /// text stays as typed.
        /// </summary>
        private void ValidateInput(bool updateText)
        {
            try
            {
                // A null units set makes this condition true, so the plain-number branch below
                // decides validity with TryParse.
                if (MyUnits == null || MyUnits.GetUnit(Unit.eUnitType.kLength).IsValid(Text))
                {
                    if (MyUnits != null)
                    {
                        if (updateText)
                        {
                            DoubleValue = MyUnits.GetUnit(Unit.eUnitType.kLength).GetDoubleValue(Text);
                        }
                        else
                        {
                            CurrentValue = MyUnits.GetUnit(Unit.eUnitType.kLength).GetDoubleValue(Text);
                        }
                    }
                    else
                    {
                        double minVal = 0;
                        if (double.TryParse(Text, out minVal))
                        {
                            if (updateText)
                            {
                                DoubleValue = minVal;
                            }
                            else
                            {
                                CurrentValue = minVal;
                            }
                        }
                        else
                        {
                            // Without a units set, unparseable text is replaced even while typing;
                            // for example, typing a letter after 12 puts 12 back in the box.
                            Text = CurrentValue.ToString();
                        }
                    }
                    // ValueChanged is raised only on commit and only for accepted input.
                    if (updateText)
                    {
                        RaiseValueChangedEvent();
                    }
                }
                else
                {
                    if (updateText)
                    {
                        // Reassigning the property rewrites Text from the stored value, dropping
                        // the rejected input.
                        DoubleValue = DoubleValue;
                    }
                    else
                    {
                        // Leaves the stored value unchanged; the rejected text stays visible until
                        // the next commit.
                        CurrentValue = DoubleValue;
                    }
                }
            }
            catch (Exception ex)
            {
                ExceptionHandler.Handle(ex);
            }
        }

        /// <summary>
        /// Clearing the text fires TextChanged; with no units set, that validation finds the empty
        /// string unparseable and refills the box with the current value.
        /// </summary>
        public void Empty()
        {
            this.Text = "";
        }
    }
}
