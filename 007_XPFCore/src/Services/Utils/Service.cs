/*
 * Holder for one replaceable service instance that fails loudly when empty.
 */
using System;

namespace XPFCore.Services.Utils
{
    public class Service<T> where T : class
    {
        T _instance;
        internal Service(T instance)
        {
            _instance = instance;
        }

        /// <summary>
        /// Public construction starts empty, so reads throw until Instance is set.
        /// </summary>
        public Service() { }

        public T Instance
        {
            get
            {
                if (_instance == null)
                {
                    // Also thrown after Instance is set to null.
                    throw new Exception("Service not set");
                }

                return _instance;
            }
            set
            {
                _instance = value;
            }
        }
    }
}
