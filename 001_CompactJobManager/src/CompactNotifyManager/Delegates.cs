/*
 * Declares a void notifier callback that takes a single untyped object.
 */
using System;

namespace CompactNotifyManager
{
    #region Public delegate description
    public delegate void Notifier(Object obj);
    #endregion
}
