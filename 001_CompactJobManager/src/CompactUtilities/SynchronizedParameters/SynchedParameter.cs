/*
 * Wraps one named parameter of type T and reads it lazily through ServiceLocator.Parameters. The
 * result is cached until the matching parameters event fires. The constructor picks a parser and
 * an invalidation event from the ParameterType. Value calls the current getter, which is either
 * GetValue (parse, then switch to the cache) or GetCachedValue. Invalidate swaps GetValue back in,
 * so the next read parses again.
 */
namespace CompactUtilities.SynchronizedParameters
{

	using System;

	public class SynchedParameter<T>
	{

		private delegate T ValueGetter();
		private delegate void ValueParser(string name, Converter<string, T> convert, ref T value);

		private readonly Converter<string, T> _convert;

		private readonly string _name;

		private readonly ParameterType _type;
		private T _value;
		private ValueGetter _valueGetter;
		private ValueParser _parserValue;

		public SynchedParameter(string name, Converter<string, T> convert, ParameterType type, T defaultValue)
		{
			_name = name;
			_convert = convert;
			_type = type;
			_value = defaultValue;

			switch (type)
			{
				case ParameterType.DEVICE:
					_parserValue = ServiceLocation.ServiceLocator.Parameters.GetDeviceParameter<T>;
					ServiceLocation.ServiceLocator.Parameters.OnGetDeviceParameters += Invalidate;
					break;
				case ParameterType.PROJECT:
					_parserValue = ServiceLocation.ServiceLocator.Parameters.GetProjectParameter<T>;
					ServiceLocation.ServiceLocator.Parameters.OnGetProjectParameters += Invalidate;
					break;
				case ParameterType.DEVICE_OR_PROJECT:
					_parserValue = ServiceLocation.ServiceLocator.Parameters.GetDeviceOrProjectParameter<T>;
					ServiceLocation.ServiceLocator.Parameters.OnGetDeviceOrProjectParameters += Invalidate;
					break;
				case ParameterType.LONG_PARAMETER:
					_parserValue = ServiceLocation.ServiceLocator.Parameters.GetLongParameter<T>;
					ServiceLocation.ServiceLocator.Parameters.OnGetProjectParameters += Invalidate;
					break;
				default:
					// Any other type throws, so every constructed instance has both a parser and
					// an event subscription.
					throw new ApplicationException("unhandled parameter type : " + type);
			}


			_valueGetter = GetValue;
		}

		public string Name
		{
			get { return _name; }
		}

		public ParameterType Type
		{
			get { return _type; }
		}

		public T Value
		{
			get { return _valueGetter(); }
		}

		private T GetValue()
		{
			// The field is passed by ref, so the parser writes straight into it; if the parser
			// leaves it unassigned, the default or last value is kept.
			_parserValue.Invoke(_name, _convert, ref _value);

			// From here on, reads return the cached field without parsing until Invalidate runs.
			_valueGetter = GetCachedValue;

			return _value;
		}

		private T GetCachedValue()
		{
			return _value;
		}


		/// <summary>
		/// Whatever its refresh flag, any raised event forces a new parse on the next read of
		/// Value.
		/// </summary>
		private void Invalidate(bool refresh)
		{
			_valueGetter = GetValue;
		}
	}
}
