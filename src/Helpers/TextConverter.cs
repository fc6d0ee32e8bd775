using System;
using System.ComponentModel;
using System.Globalization;

namespace Helpers
{
	/// <summary>A value typed as text, as a grid's cell takes it: an empty text is null, any other is parsed.</summary>
	public abstract class TextConverter : TypeConverter
	{
		protected abstract object Parse(string text, CultureInfo culture);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			var text = (value as string)?.Trim();
			if (text == null)
				return base.ConvertFrom(context, culture, value);
			return text == "" ? null : Parse(text, culture);
		}
	}
}
