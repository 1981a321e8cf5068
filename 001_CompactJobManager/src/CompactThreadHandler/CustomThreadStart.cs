/*
 * Holds a delegate, its argument and a name, and exposes ThreadStart as a parameterless entry
 * point that runs the delegate on the current thread between BEGIN and END debug log lines.
 */
using System;
using System.Threading;

namespace CompactThreadHandler
{
	public class CustomThreadStart : CustomThreading
	{
		internal CustomThreadStart(MethodCall     methodCall,
			                       object         parameter,
								   string         methodName): base(methodCall, parameter, methodName)
		{

		}

		internal void ThreadStart()
		{
		   CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.Thread, "ThreadStart : '" + MethodName + "' (" + System.Threading.Thread.CurrentThread.ManagedThreadId + ") - BEGIN");
		   // Parameter is read at this moment, so a SetParameter call made before the thread gets
		   // here takes effect; if the delegate throws, no END line is logged.
		   MethodCall(Parameter);
		   CompactLogManager.SpecificLogger.Debug(CompactLogManager.SpecificLogger.Type.Thread, "ThreadStart : '" + MethodName + "' (" + System.Threading.Thread.CurrentThread.ManagedThreadId + ") - END");
		}
	}
}
