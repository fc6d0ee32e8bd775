/*
 * Mutable box that raises PropertyChanged for "Value" on every set, even when the value is
 * unchanged. It converts implicitly from T.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Helpers
{
	public class ValueHolder<T> : INotifyPropertyChanged
	{
		private T _value;
		public T Value
		{
			get
			{
				return _value;
			}
			set
			{
				_value = value;
				// Copies the handler first, so an unsubscribe between the null check and the call
				// cannot cause a null call.
				var handler = PropertyChanged;
				if (handler != null)
					handler(this, new PropertyChangedEventArgs("Value"));
			}
		}

		public ValueHolder() { }
		public ValueHolder(T value)
		{
			_value = value;
		}

		public static implicit operator ValueHolder<T>(T value)
		{
			return new ValueHolder<T>(value);
		}

		#region INotifyPropertyChanged Members

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		public override string ToString()
		{
			if (_value != null)
				return _value.ToString();
			return null;
		}

		/// <summary>
		/// The hash follows the current value and changes when Value is set, while Equals stays
		/// reference-based.
		/// </summary>
		public override int GetHashCode()
		{
			if (_value == null)
				return 0;
			return _value.GetHashCode();
		}
	}
}
