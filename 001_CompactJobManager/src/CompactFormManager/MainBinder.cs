/*
 * Binder that gives a bound activity the service object passed at construction, plus plain flags
 * describing the binding's state.
 */
using Android.OS;

namespace CompactFormManager
{
    public class MainBinder : Binder
    {
		private IBindableService _service;
        private IBindableActivity _activity;
        private bool _isActivityBound;
		private bool _isServiceLoaded;
		private bool _isActivityUIReady;

		public IBindableActivity Activity
        {
            get { return _activity; }
            // Assigning any value, including null, sets IsActivityBound to true; nothing in this
            // class clears it.
            set { _activity = value; IsActivityBound = true; }
        }

        public IBindableService Service
        {
            get { return _service; }
        }

		public bool IsActivityUIReady
		{
			get { return _isActivityUIReady; }
            set { _isActivityUIReady = value; }
        }

		public bool IsActivityBound
        {
			get { return _isActivityBound; }
            set { _isActivityBound = value; }
        }

		public bool IsServiceLoaded
        {
			get { return _isServiceLoaded; }
            set { _isServiceLoaded = value; }
        }

		public MainBinder(IBindableService service)
        {
            this._service = service;
        }
    }
}
