/*
 * Keeps web browser controls, each paired with a pending Uri and a flag saying it still has to
 * navigate there. Callers set Uri and NeedNavigate, then ManageNeedNavigate performs pending
 * navigations only while the parent form is active. IndexOf finds an entry by control name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MobileProject
{
    public class WebBrowserStatus
    {
        private WebBrowser _wb;
        private Uri _uri;
        private bool _needNavigate;

        public WebBrowserStatus(WebBrowser wb)
        {
            _wb = wb;
        }

        public WebBrowser WebBrowser
        {
            get { return _wb; }
        }

        public Uri Uri
        {
            get { return _uri; }
            set { _uri = value; }
        }

        public bool NeedNavigate
        {
            get { return _needNavigate; }
            set { _needNavigate = value; }
        }
    }//class


    public class WebBrowserStatusList : List<WebBrowserStatus>
    {
        private object _syncRoot = new object();
        /// <summary>
        /// Lock object for callers; no method here takes it itself.
        /// </summary>
        public object SyncRoot
        {
            get { return _syncRoot; }
        }

        public int IndexOf(string wbName)
        {
            // Stays -1 when no name matches; with duplicate names the first wins.
            int index = -1;
            int count = 0;

            foreach (WebBrowserStatus wbs in this)
            {
                if (((CompactUtilities.HybridWebBrowser)wbs.WebBrowser).Name == wbName)
                {
                    index = count;
                    break;
                }
                count++;
            }//foreach

            return index;
        }

        public void ManageNeedNavigate(bool parentFormIsActiveWindow)
        {
            foreach (WebBrowserStatus wbs in this)
            {
                // When the form is inactive, every flag stays set for a later call.
                if (parentFormIsActiveWindow && wbs.NeedNavigate)
                {
                    try
                    {
                        ((CompactUtilities.HybridWebBrowser)wbs.WebBrowser).Navigate(wbs.Uri);
                        // Cleared only after Navigate returns, so a failed navigation keeps its
                        // flag and is retried next call.
                        wbs.NeedNavigate = false;
                    }
                    catch (Exception e)
                    {
                        CompactLogManager.Logger.Error("WebBrowserStatusList - ManageNeedNavigate('" + ((CompactUtilities.HybridWebBrowser)wbs.WebBrowser).Name + "') ERROR : " + e.ToString());
                    }
                }
            }
        }
    }
}
