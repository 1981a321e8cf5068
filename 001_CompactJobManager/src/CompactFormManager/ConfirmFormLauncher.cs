/*
 * Static entry points that show confirmation, time-interval, signature, keyboard and list dialogs
 * and pass the outcome to a callback. The first three start a new thread that runs a ConfirmForm
 * dialog. The web-view and time-interval variants then post their callback to the main thread
 * through Xamarin.Forms. The keyboard variant goes through ControlHelper, and the rest forward
 * their arguments to ServiceLocator.InvokableForm.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Threading;
using CrossPlatformModule;
using CrossPlatformModule.Utils.JsApi;
using CompactFormManager;
using CrossPlatformModule.Library;
using CompactFormManager.Handles;
using CompactUtilities;
using ServiceLocation;
using System.Windows.Forms;
using Xamarin.Forms;


namespace CompactFormManager
{
    public static class ConfirmFormLauncher
    { 
        public static void ShowWebViewForm(string body, string head = null, List<DelegatedHandler> handlers = null, Action<DialogResult> callback = null)
        {
            // The dialog call returns only with the answer, so it runs on its own foreground
            // thread, which keeps the process alive while the dialog is open. Only the callback is
            // posted to the main thread, and a null callback drops the answer.
            Thread t2 = new Thread(() =>
            {
                var answer = ConfirmForm.ShowConfirmFormDialog(ConfirmForm.ConfirmType.WEB_VIEW, message: head, text: body, contextData: handlers);
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    if (callback != null)
                        callback(answer);
                });
            });
            t2.Start();
        }

        public static void ShowTimeIntervalForm(DateTime start, DateTime end, Action<DateTime, DateTime> action)
        {
            Thread t2 = new Thread(() =>
            {
                DialogResult result = ConfirmForm.ShowDialog(start, end);
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Any result other than Yes passes back the original start and end, so action
                    // is called in every case.
                    if (result == DialogResult.Yes)
                    {
                        DateTime[] array = ConfirmForm.GetFromToDateTimes();
                        action(array[0], array[1]);
                    }
                    else
                    {
                        action(start, end);
                    }
                });
            });
            t2.Start();
        }

        public static void ShowSignatureForm(Signature signature, Action<Signature> action)
        {
            Thread t2 = new Thread(() =>
            {
                // Here action goes straight into the dialog, and this method posts nothing to the
                // main thread.
                ConfirmForm.ShowDialog(signature, action);
            });
            t2.Start();
        }

        public static void ShowKeyboardForm(string content, string title, bool translate, Action<string> callbackAction)
        {
            // The DialogResult argument is ignored and the outcome is read back from KeyboardForm;
            // anything other than OK gives callbackAction null.
            Action<DialogResult> toAction = (DialogResult obj) =>
            {
                if (KeyboardForm.GetDialogResult() == DialogResult.OK)
                {
                    callbackAction(KeyboardForm.GetTextString());
                }
                else
                {
                    callbackAction(null);
                }
            };

            if (translate)
                title = Utility.Translate(title);

            ControlHelper.ShowKeyboard(KeyboardForm.KeyboardType.LETTER_AND_NUMBER, KeyboardForm.KeyboardDefaultType.LETTER, title, content, false, toAction);
        }

        public static ConfirmMsgHandle ShowConfirmMsgWithClick(string message, bool translate, SoundManager.Sound sound, int fontSize, Action<DialogResult> action)
        {
            return ServiceLocator.InvokableForm.ShowConfirmMsgWithClick(message, translate, sound, fontSize, action);
        }

        public static void ShowConfirmMsgWithClick(string message, bool translate, SoundManager.Sound sound)
        {
            ServiceLocator.InvokableForm.ShowConfirmMsgWithClick(message, translate, sound);
        }

        public static void ShowYesNoMsgWithClickSound(string message, bool translate, SoundManager.Sound sound, int fontSize, Action<DialogResult> action)
        {
            ServiceLocator.InvokableForm.ShowYesNoMsgWithClickSound(message, translate, sound, fontSize, action);
        }

        public static void ShowOKList(string message, ArrayList arrayList, bool translate, SoundManager.Sound sound, int fontSize, Action<int> callback)
        {
            ServiceLocator.InvokableForm.ShowOKList(message, arrayList, translate, sound, fontSize, callback);
        }

        public static void ShowConfirmText(string message, string longText, bool translate, int fontSize, SoundManager.Sound sound, Action<DialogResult> callback)
        {
            // This method takes fontSize before sound, while the callee takes sound before
            // fontSize.
            ServiceLocator.InvokableForm.ShowConfirmText(message, longText, translate, sound, fontSize, callback);
        }

        public static void ShowYesNoList(string message, ArrayList arrayList, bool translate, SoundManager.Sound sound, int fontSize, Action<DialogResult, int> callback)
        {
            ServiceLocator.InvokableForm.ShowYesNoList(message, arrayList, translate, sound, fontSize, callback);
        }
    }
}
