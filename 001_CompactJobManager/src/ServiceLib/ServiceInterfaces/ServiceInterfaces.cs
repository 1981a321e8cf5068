/*
 * Declares app services: pop-ups that confirm or ask yes/no with callbacks, a server API whose GET
 * returns a list while POST, PUT and DELETE return bool, and sound playback.
 */
using System;
using System.Collections.Generic;
using PopUpLib;
using SoundLib;

namespace ServiceLib.ServiceInterfaces
{
    public interface IPopUpService
    {
        void ShowConfirmMsg(string msg, PopUpType type, Action callback = null);
        void ShowYesNoMsg(string msg, PopUpType type, Action<bool> callback);
    }

    public interface IServerApiService
    {
        List<T> Get<T>(string url);
        bool Post(string url, string jsonData);
        bool Put(string url, string jsonData);
        bool Delete(string url);
    }

    public interface ISoundService
    {
        void PlaySound(Sound sound);
    }
}
