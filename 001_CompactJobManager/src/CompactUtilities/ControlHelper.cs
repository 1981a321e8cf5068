/*
 * Static helpers for Compact Framework forms: they place and show panels, open the on-screen
 * keyboard, fill and search combo boxes, and check focus across nested controls. Every
 * ShowKeyboard overload ends in KeyboardForm.ShowDialog and reports the result through a callback
 * rather than a return value, so code that needs the typed text must run inside that callback. The
 * combo fill adds a leading space to each item, so GetIndexOf must be given the same spaced text
 * to find an entry.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactListManager;
using OpenNETCF.Windows.Forms;
using CompactFormManager;

namespace CompactUtilities
{
    public class ControlHelper
    {
        /// <summary>
        /// Avoid using moveToBack and moveToTop for physical panels, since they are normally used as is ie using opacity or colors
        /// These functions are done to avoid the screen flickering as much as possible vs. the regular SetVisibility
        /// </summary>
        public static void ShowPanel(Panel p, int x, int y)
        {
            p.Location = new System.Drawing.Point(x, y);
            p.Visible = true;
            // Bringing the panel to the front after making it visible puts it on top of its
            // siblings, so it is not drawn hidden behind another panel at the same location.
            p.BringToFront();
        }

        #region KeyboardForm

        public static void ShowKeyboard(KeyboardForm.KeyboardType type, string title, bool emptyReturnCancel, Action<DialogResult> OnFinishedCallback)
        {
            ShowKeyboard(type, KeyboardForm.KeyboardDefaultType.LETTER, title, "", emptyReturnCancel, OnFinishedCallback);
        }

        public static void ShowKeyboard(KeyboardForm.KeyboardType type, string title, Action<DialogResult> OnFinishedCallback)
        {
            ShowKeyboard(type, KeyboardForm.KeyboardDefaultType.LETTER, title, "", false, OnFinishedCallback);
        }

        public static void ShowKeyboard(KeyboardForm.KeyboardType type, KeyboardForm.KeyboardDefaultType defaultType, string title, string text, bool emptyReturnCancel, Action<DialogResult> OnFinishedCallback)
        {
            // The wrapper lets callers pass a null callback; the dialog is still shown and its
            // result is simply dropped.
            KeyboardForm.ShowDialog(false, type, defaultType, title, text, true, emptyReturnCancel, delegate (DialogResult result)
            {
                if (OnFinishedCallback != null) OnFinishedCallback(result);
            });
        }

        public static void ShowKeyboard(TextBoxBase tb, KeyboardForm.KeyboardType type, KeyboardForm.KeyboardDefaultType defaultType, string title, Action<DialogResult> OnFinishedCallback)
        {
            // The box's current text seeds the keyboard and its MaxLength caps the input; the text
            // is copied back only on OK, so a cancelled edit leaves the box unchanged.
            KeyboardForm.ShowDialog(false, type, defaultType, title, tb.Text, true, false, tb.MaxLength, delegate (DialogResult result)
            {
                if (result == DialogResult.OK) tb.Text = KeyboardForm.GetTextString();
                if (OnFinishedCallback != null) OnFinishedCallback(result);
            });
        }

        public static void ShowKeyboard(TextBoxBase tb, KeyboardForm.KeyboardType type, string title)
        {
            ShowKeyboard(tb, type, KeyboardForm.KeyboardDefaultType.LETTER, title, null);
        }
        public static void ShowKeyboard(TextBoxBase tb, KeyboardForm.KeyboardType type, KeyboardForm.KeyboardDefaultType defaultType, string title)
        {
            ShowKeyboard(tb, type, defaultType, title, null);
        }

        #endregion

        #region ComboBox
        /// <summary>
        /// Each item is cast to string, so a non-string item throws InvalidCastException. The match
        /// is exact: an item added by StandardFillComboBox as " Foo" is found with " Foo", not
        /// "Foo", and -1 is returned when nothing matches.
        /// </summary>
        public static int GetIndexOf(ComboBox cb, string text)
        {
            int index = -1;
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if ((string)cb.Items[i] == text)
                {
                    index = i;
                    break;
                }
            }
            return index;
        }

        /// <summary>
        /// The combo's items are replaced by the translated codes of the list, each with a leading
        /// space, and the first item is selected; an empty list leaves no selection (-1). A null
        /// combo box throws ArgumentException before anything changes.
        /// </summary>
        public static void StandardFillComboBox(Converter<string, string> translate, ComboBox cb, MobileList list)
        {
            if (cb != null)
            {
                cb.Items.Clear();
                foreach (MobileListElement mle in list)
                {
                    cb.Items.Add(" " + translate(mle.Code));
                }

                if (cb.Items.Count > 0)
                {
                    cb.SelectedIndex = 0;
                }
                else
                {
                    cb.SelectedIndex = -1;
                }
            }
            else
            {
                throw new ArgumentException("ControlHelper - StandardFillComboBox() : one or more parameters are null");
            }
        }
        #endregion

        #region button
        public static void MakeMultiline(Button b)
        {
        }
        #endregion

        #region textbox
        /// <summary>
        /// A null box is ignored. Putting the caret at the end lets further typing append to the
        /// existing text.
        /// </summary>
        public static void Focus(TextBox focusedTb)
        {
            if (focusedTb != null)
            {
                focusedTb.Focus();
                //fait un focus mais tout sélectionné... on met le cursor à la fin du texte
                focusedTb.SelectionStart = focusedTb.Text.Length;
            }
        }
        #endregion 

        public static bool HasFocus(Control c)
        {
            // Only direct children are searched, plus children of Panels and of controls whose
            // immediate base type is Panel; deeper Panel subclasses are not entered.
            if (c.Focused) return true;
            // Each child is cast to ITranslatableControl in the foreach, so a child that does not
            // implement it throws InvalidCastException.
            foreach (ITranslatableControl child in c.Controls)
            {
                // A text box is not a Control in this shim, so it is checked on its own.
                Control sub = child as Control;
                TextBox tb = child as TextBox;
                if ((sub != null && sub.Focused) || (tb != null && tb.Focused))
                {
                    return true;
                }
                else if (sub != null && (sub.GetType() == typeof(Panel) || sub.GetType().BaseType == typeof(Panel)))
                {
                    // Recursion applies the same rules inside the panel, so focus held anywhere in
                    // a chain of panels is reported.
                    if (HasFocus(sub))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the control's Container reports it as the panel currently shown;
        /// a control with no Container gives false.
        /// </summary>
        public static bool IsControlAtFrontExcept(Control control, List<object> controlAllowingAtFront)
        {
            if (control.Container != null && control.Container.GetShownPanel() == control)
            {
                return true;
            }
            return false;
        }

        #region ListBox managmeeent

        /// <summary>
        /// With error set to true, any reference to this delegate fails to compile;
        /// ListBoxHelper.OnListBoxFilled has the same signature.
        /// </summary>
        [Obsolete("Moved into ListBoxHelper", true)]
        public delegate void OnListBoxFilled();

        #endregion
    }
}
