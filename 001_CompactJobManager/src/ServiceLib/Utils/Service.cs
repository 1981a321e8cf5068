/*
 * Holds one service instance and whether it has been assigned, so a read before any assignment
 * throws instead of returning a default value.
 */
using System;

namespace ServiceLib.Utils
{
    internal class Service<T>
    {
        private bool _initialized;
        private T _instance;
        private readonly string _name;

        public Service(string name = null)
        {
            _name = name;
        }

        public T Instance
        {
            get 
            {
                if (_initialized)
                    return _instance;
                else
                    throw new ApplicationException(string.Format("Service {0} not initialized", _name));
            }
            set
            {
                _instance = value;
                // Assigning null still counts as initialized, so later reads return null rather
                // than throwing.
                _initialized = true;
            }
        }
    }
}
