/*
 * Declares a form contract that extends OpenNETCF's IInvokable. It exposes an integer scale and a
 * module top-left offset. It offers refresh, sound, title and panel display, and many overloads
 * for confirm and yes/no messages. The overloads differ in optional blocking, translate, font size
 * and sound parameters. Several accept an Action<DialogResult> callback. ShowNotifWait and
 * HideNotifWait form a show/hide pair for a wait notification.
 */
using System;
using System.Windows.Forms;

using CompactUtilities;

namespace CompactFormManager
{
	public interface IInvokableForm : OpenNETCF.Windows.Forms.IInvokable
	{
		int _screenScale { get; }

		int MODULE_TOP { get; }

		int MODULE_LEFT { get; }

		void Refresh();

		void PlaySound(SoundManager.Sound s);

		void SetTitle(string title);

		void ShowPanel(Panel p);

		void ShowConfirmMsg(string msg, SoundManager.Sound sound);

		void ShowConfirmMsg(string msg, SoundManager.Sound sound, int fontSize);

		void ShowConfirmMsg(bool blocking, string msg, SoundManager.Sound sound, int fontSize);

		void ShowConfirmMsg(string msg, bool translate, SoundManager.Sound sound, int fontSize);

		void ShowConfirmMsg(string msg, bool translate, SoundManager.Sound sound);

		void ShowConfirmMsg(bool blocking, string msg, bool translate, SoundManager.Sound sound, int fontSize);

		void ShowConfirmMsgWithClick(string msg, SoundManager.Sound sound, Action<DialogResult> OnFinishedCallback);

		void ShowConfirmMsgWithClick(string msg, bool translate, SoundManager.Sound sound);

		/// <summary>
		/// This is the only message overload that returns anything: a ConfirmMsgHandle alongside
		/// the callback.
		/// </summary>
		Handles.ConfirmMsgHandle ShowConfirmMsgWithClick(string msg, bool translate, SoundManager.Sound sound, int fontSize, Action<DialogResult> OnFinishedCallback);

		void ShowConfirmText(string msg, string text, SoundManager.Sound sound);

		void ShowYesNoMsg(string msg, SoundManager.Sound sound);

		void ShowYesNoMsg(string msg, SoundManager.Sound sound, int fontSize);

		void ShowYesNoMsg(string msg, bool translate, SoundManager.Sound sound);

		void ShowYesNoMsg(string key, bool translate, SoundManager.Sound sound, Action<DialogResult> OnFinishedCallback);

		void ShowYesNoMsg(string msg, bool translate, SoundManager.Sound sound, int fontSize);

		void ShowYesNoMsgWithClickSound(string msg, bool translate, SoundManager.Sound sound);

		void ShowYesNoMsgWithClickSound(string msg, bool translate, SoundManager.Sound sound, Action<DialogResult> OnFinishedCallback);

		void ShowYesNoMsgWithClickSound(string msg, bool translate, SoundManager.Sound sound, int fontSize, Action<DialogResult> OnFinishedCallback);

		void ShowNotifWait();

		void HideNotifWait();
	}
}
