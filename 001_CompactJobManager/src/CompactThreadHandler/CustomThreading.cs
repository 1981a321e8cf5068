/*
 * Base record of the delegate, argument and display name that the thread helpers pass around as
 * IMethodCall. Only the argument can change after construction, through SetParameter.
 */
namespace CompactThreadHandler
{
	public abstract class CustomThreading : IMethodCall
	{

		private MethodCall _methodCall = null;
		private object     _parameter  = null;
		private string     _methodName = string.Empty;

		/// <summary>
		/// Leaves Parameter null; CustomTimerBase uses this and later queues itself as the
		/// argument.
		/// </summary>
		protected CustomThreading(MethodCall methodCall,
			                      string     methodName) : this(methodCall, null, methodName)
        {
        }


		internal CustomThreading(MethodCall     methodCall,
			                     object         parameter,
								 string         methodName)
		{
			_methodCall = methodCall;
			_parameter  = parameter;
			_methodName = methodName;
		}

		public MethodCall MethodCall
		{
			get { return _methodCall; }
		}

		public object Parameter
		{
			get { return _parameter; }
		}


		public string MethodName
		{
			get { return _methodName; }
		}

        public void SetParameter(object parameter)
        {
           _parameter = parameter;
        }
	}
}
