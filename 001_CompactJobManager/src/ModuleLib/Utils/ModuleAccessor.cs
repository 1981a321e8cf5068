using System;

namespace ModuleLib.Utils
{
    /// <summary> A service to be accessed by other parts of the application, 
    /// possibly not utilized or instanciated if not needed.
    /// </summary>
    public class ModuleAccessor<T> where T : class
    {
        private readonly string _name;
        private T _instance;
        private readonly object _lock = new object();

        public ModuleAccessor(string name, T instance = null)
        {
            _name = name;
            _instance = instance;
        }

        public bool Enabled
        {
            get
            {
                return this._instance != null;
            }
        }

        public T Instance
        {
            get 
            {
                lock (_lock)
                {
                    if (_instance == null)
                        throw new InvalidOperationException(string.Format("module '{0}' is not enabled", _name));
                    else
                        return _instance;
                }
            }
            set
            {
                lock (_lock)
                    _instance = value;
            }
        }
    }
}
