using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CompactFormManager
{
	public static partial class ConfirmForm
	{
		#region Constructor and types definitions

		/// <summary>
		/// The type decides which constructor arguments NewConfirmForm keeps and which closed
		/// element can be reused.
		/// </summary>
		public enum ConfirmType
		{
			YESNO,
			YESNOLIST,
			YESNOTEXT,
			OK,
			OK_TIMEOUT,
			OKLIST,
			OKTEXT,
			FORCEWAITING,
			REBOOT,
			CANCEL,
			BLOCKING,
			WEB_VIEW,
            SIGNATURE,
            TIME_INTERVAL
		}

		#endregion Constructor and types definitions

        #region Events delegates definitions and declaration

        // Event to enable any consumer to get notified when a confirmFormElement is shown.
        public static event ShowConfirmFormElementEventHandler ShowConfirmFormElementNotifier;

        // Should be run in a syncronized context
        private static void OnShowConfirmFormElement(ConfirmFormElement cfe)
        {
            // Raised from SetVisible while _lockThis is held, so handlers run inside the lock.
            if (ShowConfirmFormElementNotifier != null)
            {
                ShowConfirmFormElementNotifier(cfe);
            }
        }



        // Event to enable any consumer to get notified when a confirmFormElement is hidden.
        public static event HideConfirmFormElementEventHandler HideConfirmFormElementNotifier;

        // Should be run in a syncronized context
        private static void OnHideConfirmFormElement(ConfirmFormElement cfe)
        {
            if (HideConfirmFormElementNotifier != null)
            {
                HideConfirmFormElementNotifier(cfe);
            }
        }



        // Event to enable any consumer to get notified when no confirmForm is shown anymore.
        public static event ConfirmFormNotShownEventHandler ConfirmFormNotShownNotifier;

        // Should be run in a syncronized context
        private static void OnConfirmFormNotShown()
        {
            // Raised from HideConfirmForm while _lockThis is held.
            if (ConfirmFormNotShownNotifier != null)
            {
                ConfirmFormNotShownNotifier();
            }
        }

        #endregion Events delegates definitions and declaration

        #region Fields

        // Static lock object
        private static object _lockThis = new object();

        // The index of the current confirmForm being shown
        private static int _currentIndex = -1;

        // The list of confirmForm available
        private static ArrayList _confirmFormList = ArrayList.Synchronized(new ArrayList());
        /// <summary>
        /// Closed elements waiting for reuse. Each remove from one list is paired with an add to
        /// the other.
        /// </summary>
        private static ArrayList _confirmFormUnusedList = ArrayList.Synchronized(new ArrayList());

        // The index of the selected item (only used in TYPE_YESNOLIST & OKLIST)
        private static int _currentSelectedIndex = -1;

        // The max number of confirmForm available
        private const int _maxConfirmFormElement = 100;

        // ScreenScale for cutting text
        private static int _screenScale = -1;

        // Default font size of ConfirmForm, if you don't want another one
        private static int _defaultFontSize = -1;

        // Default font size of ConfirmForm, if you don't want another one
        public const int _DEFAULT_FONTSIZE = 12;

        #endregion Fields

        #region Properties

        // Return the list of confirmFormElement chunck
        public static List<ConfirmFormElement> ConfirmFormElementsInUse
        {
			// Builds a new list each call, so changing it does not affect the managed elements.
			get
			{
				var elements = new List<ConfirmFormElement>();


				foreach (ConfirmFormElement element in _confirmFormList.ToArray())
				{
					if (element.Used)
					{
						elements.Add(element);
					}
				}
				return elements;
			}
        }

        #endregion Properties

        #region Public Methodes

        // Enable the ConfirmForm library
        public static void Enable(int screenScale)
        {
            // Zero or negative is rejected because -1 is the "not enabled" marker that
            // NewConfirmForm checks.
            if (screenScale <= 0)
            {
                throw new System.ArgumentException("ConfirmForm - Enable() : screenScale must be a positive number greater than zero.");
            }
            _screenScale = screenScale;
        }

        // Set the default font size for ConfirmForm
        public static void SetDefaultFontSize(int defaultFontSize)
        {
            // Not validated. Zero or negative makes ShowConfirmFormDialog fall back to 12.
            _defaultFontSize = defaultFontSize;
        }

        // Get the new ConfirmForm
        private static ConfirmFormElement GetConfirmFormElement(
			int buttonDelay,
			string message,
			ConfirmType type,
			int fontSize,
			string text,
			ArrayList list,
			int waitSeconds,
			bool later,
			string nowText,
			string laterText,
			object contextData,
			out int index
		)
        {
            ConfirmFormElement cfe = null;
            lock (_lockThis)
            {
				// The new top index is one above the current one; for example, current 0 gives 1.
				var confirmFormIndex = _currentIndex + 1;
                // A closed element of the same type is recycled before a new one is created.
                cfe = GetUnusedConfirmFormElementOfType(type);
                if (cfe != null)
                {
					_confirmFormUnusedList.Remove(cfe);
					_confirmFormList.Add(cfe);

					// The element is reinitialized in place, so it keeps its existing result
					// subscription.
					cfe.InitAll(buttonDelay,
								message,
								type,
								fontSize,
								waitSeconds,
								text,
								list,
								later,
								nowText,
								laterText,
								contextData);
                }
                else
                {
                    // No reusable element was found, so this forces the creation branch below.
                    confirmFormIndex = _confirmFormList.Count;
                }
                if (confirmFormIndex == _confirmFormList.Count)
                {
                    if (_confirmFormList.Count >= _maxConfirmFormElement)
                    {
                        throw new ApplicationException("Maximum number of confirmForm reached (" + _maxConfirmFormElement + ")");
                    }

                    cfe = NewConfirmForm(buttonDelay, message, type, fontSize, text, list, waitSeconds, later, nowText, laterText, contextData);
                    _confirmFormList.Add(cfe);
                }

				index = confirmFormIndex;
            }

			return cfe;
        }

		/// <summary>
		/// Creates a new ConfirmFormElement of the specified type and subscribe to the listener event for dialog results.
		/// </summary>
		/// <returns>The ConfirmForm element.</returns>
        private static ConfirmFormElement NewConfirmForm(
            int buttonDelay,
            string message,
            ConfirmType type,
            int fontSize,
            string text,
            ArrayList list,
            int waitSeconds,
			bool later,
			string nowText,
			string laterText,
			object contextData
        )
        {
            // Enable must have run first. Only creation checks this; reuse does not.
            if (_screenScale == -1)
            {
                throw new ApplicationException("_screenScale is not set. You must call ConfirmForm.Enable(int screenScale) before using any ConfirmForm.");
            }

            ConfirmFormElement cfe;

            switch (type)
            {
                case ConfirmType.OK_TIMEOUT:
                case ConfirmType.FORCEWAITING:
                    // Only the timed types keep waitSeconds; all others pass -1.
                    cfe = new ConfirmFormElement(_screenScale, buttonDelay, message, type, fontSize, "", waitSeconds, null, false, "", "", null);
                    break;
                case ConfirmType.YESNO:
                case ConfirmType.OK:
                case ConfirmType.CANCEL:
                case ConfirmType.BLOCKING:
                    cfe = new ConfirmFormElement(_screenScale, buttonDelay, message, type, fontSize, "", -1, null, false, "", "", null);
                    break;
                case ConfirmType.WEB_VIEW:
                    cfe = new ConfirmFormElement(_screenScale, buttonDelay, message, type, fontSize, text, -1, null, false, "", "", contextData);
                    break;
                case ConfirmType.SIGNATURE:
                case ConfirmType.TIME_INTERVAL:
                    cfe = new ConfirmFormElement(_screenScale, buttonDelay, message, type, fontSize, "", -1, null, false, "", "", contextData);
                    break;
                case ConfirmType.YESNOLIST:
                case ConfirmType.OKLIST:
                    cfe = new ConfirmFormElement(_screenScale, buttonDelay, message, type, fontSize, "", -1, list, false, "", "", null);
                    break;
                case ConfirmType.YESNOTEXT:
                case ConfirmType.OKTEXT:
                    cfe = new ConfirmFormElement(_screenScale, buttonDelay, message, type, fontSize, text, -1, null, false, "", "", null);
                    break;
				case ConfirmType.REBOOT:
					// Only REBOOT keeps later and its two button texts.
					cfe = new ConfirmFormElement(_screenScale, buttonDelay, message, type, fontSize, "", waitSeconds, null, later, nowText, laterText, null);
					break;
                // A new ConfirmType value needs a case here, or creating it throws.
                default:
                    throw new ApplicationException("This type of confirmForm is not yet managed : " + type.ToString());
            }

            // Each new element is subscribed exactly once here. Reuse keeps that subscription, so
            // results always reach SetDialogResultEvent.
            cfe.SetDialogResultNotifier += new SetDialogResultEventHandler(SetDialogResultEvent);

            return cfe;
		}
        
		#endregion Public Methodes

        #region Private methods

        // Returns the index of the item selected in the last closed confirmForm
        public static int GetSelectedIndex()
        {
            return _currentSelectedIndex;
        }

        // Get a confirmType element
        private static ConfirmFormElement GetConfirmFormElementOfType(ConfirmType type)
        {
            // Searches in-use elements first, then closed ones, without taking the lock. Returns
            // the first element of the type.
            foreach (ConfirmFormElement cfe in _confirmFormList.ToArray())
            {
                if (cfe.Type == type)
                {
                    return cfe;
                }
            }

            return GetUnusedConfirmFormElementOfType(type);
        }

        // Get a confirmType element
        private static ConfirmFormElement GetUnusedConfirmFormElementOfType(ConfirmType type)
        {
            foreach (ConfirmFormElement cfe in _confirmFormUnusedList.ToArray())
            {
                if (cfe.Type == type)
                {
                    return cfe;
                }
            }
            return null;
        }

        // Returns the from/to dates of the time interval confirmForm
        public static DateTime[] GetFromToDateTimes()
        {
			// Returns null when no time-interval element exists. Otherwise ContextData is cast
			// directly to DateTime[].
			var cfe = GetConfirmFormElementOfType(ConfirmType.TIME_INTERVAL);
			if (cfe != null)
			{
				return (DateTime[])cfe.ContextData;
			}
            return null;
        }

        // Returns true if there is at least one confirmForm displayed
        public static bool Shown()
        {
            // Taking the lock means a reader sees the index as left by a complete show or hide.
            lock (_lockThis)
            {
                return _currentIndex > -1;
            }
        }

        #endregion Private methods
    }
}
