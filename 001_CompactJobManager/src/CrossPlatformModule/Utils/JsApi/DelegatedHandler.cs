/*
 * Adapts a delegate into a client code handler, so an action can be registered without writing a
 * subclass. Both constructors leave the work in _handler: the asynchronous form stores the
 * caller's delegate directly, and the converter form stores SyncHandler, which runs the converter
 * and passes its result straight to the callback.
 */
using System;
using JsonLib;

namespace CrossPlatformModule.Utils.JsApi
{
	public class DelegatedHandler : AbstractClientCodeHandler
	{
		/// <summary>
		/// Set only by the converter constructor; it stays null when the asynchronous constructor
		/// is used, and SyncHandler is then never installed.
		/// </summary>
		private readonly Converter<XmlObject, IJSONConvertible> _syncHandler;
		private readonly Action<XmlObject, Action<IJSONConvertible>> _handler;
		private readonly string _action;

		public DelegatedHandler(string action, Action<XmlObject, Action<IJSONConvertible>> handler)
		{
			_handler = handler;
			_action = action;
		}

		public DelegatedHandler(string action, Converter<XmlObject, IJSONConvertible> converter)
		{
			_action = action;
			_handler = SyncHandler;
			_syncHandler = converter;
		}

		void SyncHandler(XmlObject argument, Action<IJSONConvertible> callback)
		{
			callback(_syncHandler(argument));
		}

		public override void HandleClientCodeCall(XmlObject argument, Action<IJSONConvertible> callback)
		{
			_handler(argument, callback);
		}

		public override string Action
		{
			get { return _action; }
		}
	}
}
