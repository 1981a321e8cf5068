/*
 * Shows confirmation dialogs as a stack of reusable elements. Every public ShowDialog overload
 * calls ShowConfirmFormDialog, which, under _lockThis, takes a pooled or new element, hides the
 * current top and makes the new element the top. When an element reports its result through
 * SetDialogResultEvent, HideConfirmForm pops it and returns it to the unused pool. It then raises
 * the not-shown event once nothing is left. _currentIndex, both element lists and the last
 * selected index are static state shared by every caller.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;

namespace CompactFormManager
{
	public static partial class ConfirmForm
	{
		#region Public Methodes

        #region ShowDialog

        public static DialogResult ShowDialog(CrossPlatformModule.Library.Signature signature, Action<CrossPlatformModule.Library.Signature> callback)
        {
			// The signature and its callback travel together in an object array as the element's
			// context data.
			return ShowConfirmFormDialog(ConfirmType.SIGNATURE, contextData: new object[]{ signature, callback });
        }

        public static DialogResult ShowDialog(DateTime from, DateTime to)
        {
			// The two dates are stored as a DateTime array, which GetFromToDateTimes later casts
			// back.
			return ShowConfirmFormDialog(ConfirmType.TIME_INTERVAL, contextData: new DateTime[] { from, to });
        }

        public static DialogResult ShowDialog(string message, ConfirmType type)
        {
            return ShowConfirmFormDialog(type, 0, message);
        }

        public static DialogResult ShowDialog(string message, ConfirmType type, int fontSize)
        {
            return ShowConfirmFormDialog(type, 0, message, fontSize);
        }

		public static DialogResult ShowDialog(int buttonDelay, string message, ConfirmType type, int fontSize)
		{
			return ShowConfirmFormDialog(type, buttonDelay, message, fontSize);
		}

		public static DialogResult ShowDialog(int buttonDelay, string message, ConfirmType type, int fontSize, Action<ConfirmFormElement> configureHandle)
		{
			return ShowConfirmFormDialog(type, buttonDelay, message, fontSize, configureHandle: configureHandle);
		}

		public static DialogResult ShowDialog(string message, ConfirmType type, ArrayList list, int fontSize)
        {
            return ShowConfirmFormDialog(type, 0, message, fontSize, list: list);
        }

        public static DialogResult ShowDialog(string message, ConfirmType type, string text, int fontSize)
        {
            return ShowConfirmFormDialog(type, 0, message, fontSize, text);
        }

        public static DialogResult ShowDialog(string message, ConfirmType type, string text, int fontSize, int waitSeconds)
        {
            return ShowConfirmFormDialog(type, 0, message, fontSize, text, waitSeconds: waitSeconds);
        }

		public static DialogResult ShowDialog(
			string message,
			ConfirmType type,
			int waitSeconds,
			bool later,
			string nowText,
			string laterText
		)
        {
            // When a new element is built, only REBOOT keeps the later flag and the now/later
            // labels. Only REBOOT, OK_TIMEOUT and FORCEWAITING keep waitSeconds.
            return ShowConfirmFormDialog(
				type,
				0,
				message,
				waitSeconds: waitSeconds,
				later: later,
				nowText: nowText,
				laterText: laterText
			);
        }

        #endregion ShowDialog

        #endregion Public Methodes

        internal static DialogResult ShowConfirmFormDialog(ConfirmType type, int buttonDelay = 0, string message = "", int fontSize = -1, string text = "", ArrayList list = null, int waitSeconds = -1, bool later = false, string nowText = "", string laterText = "", object contextData = null, Action<ConfirmFormElement> configureHandle = null)
		{
			// A positive caller size wins, then a positive default from SetDefaultFontSize, else
			// 12: -1 with no default set gives 12.
			fontSize =
				fontSize > 0 ?
				fontSize :
				(_defaultFontSize > 0 ?
				_defaultFontSize :
				_DEFAULT_FONTSIZE);

			// Lock the ConfirmFormElement so its properties (e.g. Message, FontSize, etc) don't change anymore,
			// while we prepare the dialogs.
			string content = string.Empty; int index;
			ConfirmFormElement cfe;
			lock (_lockThis)
			{
				// Reuses a pooled element of the same type or builds a new one, throwing at 100
				// listed elements. It reports through index the slot the element occupies.
				cfe = GetConfirmFormElement(
					buttonDelay,
					message,
					type,
					fontSize,
					text,
					list,
					waitSeconds,
					later,
					nowText,
					laterText,
					contextData,
					out index	
				);

				// Hide the current top before moving _currentIndex, so the hide and show events
				// each name the right element.
				SetVisible(false);
				_currentIndex = index;
				SetVisible(true);

				content = cfe.Message;
			}

			// Configure the confirmFormElement UI form values through a lambda callback parameter.
			// It avoids the creation of helper methods and unfortunate base class methods overriding and/or hiding.
			if (configureHandle != null)
			{
				// Runs after the lock is released, so the callback can adjust the element without
				// holding _lockThis.
				configureHandle(cfe);
			}

			return ShowConfirmFormDialog(cfe, content, index);
		}


		#region Private methods

		// Shows a confirmFormElement dialog.
		// This method is separate from ShowConfirmFormDialog() because required on main UI thread.
		private static DialogResult ShowConfirmFormDialog(ConfirmFormElement cfe, string content, int index)
		{
			CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.FormShowDialog, "CONFIRMFORM - Begin ("
                                                                         + index + "): '" + content + "'");

            DialogResult dr;
			// On the thread with managed id 1, the end log is handed to ShowDialog as a result
			// callback; elsewhere it is written after ShowDialog returns.
			if (Thread.CurrentThread.ManagedThreadId == 1)
			{
                dr = cfe.ShowDialog(
					(result) =>
					{
						CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.FormShowDialog, "CONFIRMFORM - End (" + index + "): '" + content + "'");
					}
				);
			}
			else
			{
				dr = cfe.ShowDialog();
				CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.FormShowDialog, "CONFIRMFORM - End (" + index + "): '" + content + "'");
            }

			return dr;
		}

        // Hide a specific confirmForm.
        private static void HideConfirmForm(ConfirmFormElement cfe)
		{
			lock (_lockThis)
			{
                if (_currentIndex > -1)
                {
                    // Only the element at _currentIndex is hidden and replaced by the one below,
                    // but _currentIndex drops by one either way. Example: with two elements and
                    // _currentIndex 1, closing slot 1 hides it, sets the index to 0 and shows slot
                    // 0.
                    bool isTop = _confirmFormList.IndexOf(cfe) == _currentIndex;
                    if (isTop)
                    {
                        SetVisible(false);
                    }

                    cfe.Used = false;
                    // Kept so that GetSelectedIndex can report the selection of the last closed
                    // dialog.
                    _currentSelectedIndex = cfe.SelectedIndex;

                    _currentIndex--;
                    if (isTop)
                    {
                        SetVisible(true);
                    }


                    _confirmFormUnusedList.Add(cfe);
                    _confirmFormList.Remove(cfe);

                    // Raised when _currentIndex has fallen to -1, so no element remains on the
                    // stack.
                    if (!Shown())
                    {
                        OnConfirmFormNotShown();
                    }
                }
			}
		}

        // Set visible the current ConfirmForm
        private static void SetVisible(bool visible)
		{
			lock (_lockThis)
			{
				if (_currentIndex > -1)
				{
					ConfirmFormElement cfe = (ConfirmFormElement)_confirmFormList[_currentIndex];

					cfe.Shown = visible;
					if (visible)
					{
						OnShowConfirmFormElement(cfe);
					}
					else
					{
						OnHideConfirmFormElement(cfe);
					}
				}
			}
		}


		/// <summary>
		/// Subscribed to every new element in NewConfirmForm; it stores the result on the element,
		/// then pops the element from the stack.
		/// </summary>
		private static void SetDialogResultEvent(ConfirmFormElement cfe, DialogResult dr)
		{
			cfe.DialogResult = dr;
			HideConfirmForm(cfe);
		}

		/// <summary>
		/// Sets the result only on the top element, and does nothing when none is shown.
		/// </summary>
		private static void SetDialogResult(DialogResult dr)
		{
			lock (_lockThis)
			{
				if (_currentIndex > -1)
				{
					((ConfirmFormElement)_confirmFormList[_currentIndex]).DialogResult = dr;
				}
			}
		}

        /// <summary>
        /// Marked as an error, so any call to this method fails to compile.
        /// </summary>
        [Obsolete("SetAutoDialogResult() is obsolete. Find a new solution if really necessary. There is no way to know which ConfirmForm is being set.", true)]
        public static void SetAutoDialogResult(DialogResult dr)
        {
            SetDialogResult(dr);
        }

        [Obsolete("CancelForm() is obsolete. Find a new solution if really necessary. There is no way to know which ConfirmForm is being set.", true)]
        public static void CancelForm()
        {
            SetDialogResult(DialogResult.None);
        }

        #endregion Private methods
    }
}
