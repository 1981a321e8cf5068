using System;

namespace CompactThreadHandler
{
    /// <summary>
    /// Any method run through this delegate takes exactly one untyped argument, so several values
    /// must be packed into one object.
    /// </summary>
    public delegate void MethodCall(object parameters);        // Delegate définissant la signature d'une méthode devant être appelée par ThreadUpdate

    /// <summary>
    /// Pairs the method with its argument and a name, so a queued call can be identified without
    /// calling it.
    /// </summary>
    internal interface IMethodCall
    {
        MethodCall MethodCall { get; }
        object Parameter { get; }
        string MethodName { get; }
    }
}
