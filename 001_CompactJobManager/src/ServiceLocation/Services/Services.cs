/*
 * Declares service contracts: control containers, the current job, a holder for hidden views,
 * formatted logging, mobile lists by code, navigation by address, project, long and device
 * parameter strings with completion events, a string key-value store, calling or dialling numbers,
 * GPS state changes, enabling or disabling synchros by name, and URL opening.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CompactJobManager;
using CompactListManager;
using CompactPositionManager;

namespace ServiceLocation.Services
{
    public interface IControlContainer
    {
        ControlContainer PanelContainer { get; }
        ControlContainer ModuleContainer { get; }
        ControlContainer JobSubmoduleContainer { get; }
        ControlContainer MainSubmoduleContainer { get; }
    }

    public interface ICurrentJobProvider
    {
        JobBase CurrentJob { get; }
    }

    public interface IHiddenViewsContainer
    {
        void AddHiddenView(Xamarin.Forms.View view);
    }

    public interface ILogger
    {
        void Log(string format, params object[] parameters);
    }

    public interface IMobileListManager
    {
        List<MobileListElement> GetMobiletList(string listCode);
    }

    public interface INavigationProvider
    {
        void Navigate(string address);
    }

    public interface IParametersProvider
    {
        string GetProjectParameterString(string key);
        string GetLongParameterString(string key);
        string GetDeviceParameterString(string key);
        /// <summary>
        /// There are two separate events, one for the general parameters and one for device
        /// parameters, and each passes a bool.
        /// </summary>
        event Action<bool> OnGetParameters;
        event Action<bool> OnGetDeviceParameters;
    }

    public interface IPersistentStorage
    {
        /// <summary>
        /// Keys and values are both strings, so callers convert any other types themselves.
        /// </summary>
        string this[string key] { get; set; }
    }

    public interface IPhoneManager
    {
        void CallNumber(string number);
        void DialNumber(string number);
    }

    public interface IPositionManager
    {
        event Action<PositionState> GpsStatusChanged;
    }

    public interface ISynchroContainer
    {
        void EnableSynchro(string name);
        void DisableSynchro(string name);
    }

    public interface IUrlOpener
    {
        void Open(string url);
    }
}
