/*
 * Reads one property's value out of a fixed-width controller response. For a property marked with
 * FieldAttribute, it builds a function that converts a text slice to the property's type. create
 * checks that the property has a virtual getter. UnusedFieldAttribute yields an entry with no
 * getter method and no converter. The constructor picks the converter once: an explicit custom
 * converter first, then one declared on the property type, else a default chosen by TypeCode, with
 * arrays split into equal-width items. offset is assigned through its internal setter, and
 * GetValue slices the response at data_offset plus offset.
 */
using System;
using System.Linq;
using System.Text;
using System.Reflection;
using Helpers;

namespace Brivato.EKKR.DynamicProxy
{
	class property_getter : Iproperty_getter
	{
		private PropertyInfo property;
		public readonly MethodInfo method;
		private FieldAttribute attr;
		private readonly Func<string, object> get_value_func;

		private property_getter(PropertyInfo prop, MethodInfo get_method, FieldAttribute attr)
		{
			this.property = prop;
			this.method = get_method;
			this.attr = attr;
			if (get_method != null)
			{
				// A converter given on the attribute takes precedence over a
				// CustomConverterAttribute on the property's type.
				Type custom_converter_type = get_custom_converter_type(property, attr);

				if (custom_converter_type != null && !typeof(ICustomConverter).IsAssignableFrom(custom_converter_type))
				{
					throw new ArgumentException("Тип {0} должен реализовать интерфейс ICustomConverter".FormatWith(custom_converter_type.Name));
				}
				if (custom_converter_type == null)
				{
					// type reads method.ReturnType, so method must be assigned before this point.
					get_value_func = default_converter(type, this.attr, property);
				}
				else
				{
					get_value_func = custom_converter(custom_converter_type, type);
				}
			}
		}
		
		private Type get_custom_converter_type(PropertyInfo pi, FieldAttribute a)
		{
			if(a.CustomConverter != null)
				return a.CustomConverter;
			var t = Helpers.Attr.Attr.GetAttribute<CustomConverterAttribute>(pi.PropertyType, true);
			if(t != null)
				return t.Type;
			return null;
		}

		/// <summary>
		/// Splits the slice into attr.Fields items of ItemLenght characters each and converts each
		/// item with one element converter built up front. For FieldsAttribute(3, 5, 4) there are 3
		/// items of 4 characters, read from positions 0, 4 and 8 of a 12-character slice. Only
		/// one-dimensional arrays are accepted.
		/// </summary>
		private static Func<string, object> array_converter(Type arraytype, FieldsAttribute attr, PropertyInfo property)
		{
			if(arraytype.GetArrayRank() != 1)
				throw new NotSupportedException();
			Type elementType = arraytype.GetElementType();
			var converter = default_converter(elementType, attr, property);
			return s =>
				{
					// The element converter receives the same attribute, so Trim and Exponent
					// apply to every item.
					var array = Array.CreateInstance(elementType, attr.Fields);
					for(int i = 0; i < attr.Fields; i++)
					{
						string x = s.Substring(i * attr.ItemLenght, attr.ItemLenght);
						object o = converter(x);
						array.SetValue(o, i);
					}
					return array;
				};
		}

		private static Func<string, object> custom_converter(Type cctype, Type propertyType)
		{
			// One converter instance is created with its parameterless constructor and shared by
			// every call of the returned function.
			ICustomConverter converter_instance = (ICustomConverter)Activator.CreateInstance(cctype);
			var restype = converter_instance.ResultType;
			// If the converter already yields the property type its result is returned as is;
			// otherwise a result that is not of the property type is converted to it.
			if(restype == propertyType)
				return s => converter_instance.Convert(s);
			else
				return s =>
					{
						var o = converter_instance.Convert(s);
						// ChangeType runs only when the result is not already of the property
						// type.
						return propertyType.IsInstanceOfType(o) ? o : System.Convert.ChangeType(o, propertyType);
					};
		}

		/// <summary>
		/// Builds the converter once from the type code. Strings are optionally trimmed of spaces,
		/// no-break spaces and NUL characters. Char takes the first character, so an empty slice
		/// throws. Integer and Boolean types reject a nonzero Exponent. Object types fall back to
		/// the type's own converter attribute, then to arrays described by FieldsAttribute. Any
		/// other type throws NotImplementedException.
		/// </summary>
		private static Func<string, object> default_converter(Type type, FieldAttribute attr, PropertyInfo propertyInfo)
		{
			switch (Type.GetTypeCode(type))
			{
				case TypeCode.String:
					if(attr.Trim)
						return s => s.Trim(' ', '\xa0', '\0');
					else
						return s => s;
				case TypeCode.Char:
					return s => s.First();
				case TypeCode.Boolean:
				case TypeCode.SByte:
				case TypeCode.Byte:
				case TypeCode.Int16:
				case TypeCode.UInt16:
				case TypeCode.Int32:
				case TypeCode.UInt32:
				case TypeCode.Int64:
				case TypeCode.UInt64:
					if (attr.Exponent != 0)
						throw new InvalidOperationException();
					return s => BLToolkit.Common.Convert.ChangeTypeFromString(s, type);
				case TypeCode.Decimal:
					const decimal exp = 1.00m;
					// The scale factor is computed once per property, not on each conversion.
					decimal m = exp / Power10.Get(attr.Exponent);
					return s => BLToolkit.Common.ConvertTo<decimal>.From<string>(s) * m;
				case TypeCode.Object:
					var customtype = Helpers.Attr.Attr.GetAttribute<CustomConverterAttribute>(type, false);
					if(customtype != null)
						return custom_converter(customtype.Type, type);
					if (type.IsArray && attr is FieldsAttribute)
						return array_converter(type, (FieldsAttribute)attr, propertyInfo);
					break;
			}
			throw new NotImplementedException("Тип {0} не поддерживается ({1}.{2})".FormatWith(type.FullName, propertyInfo.DeclaringType.Name, propertyInfo.Name));
		}

		/// <summary>
		/// With data_offset 2, offset 5 and length 3, the response must have at least 10
		/// characters, and characters 7 to 9 are converted.
		/// </summary>
		public object GetValue(string response, int data_offset)
		{
			if (response.Length < data_offset + offset + length)
				throw new InvalidOperationException("Поле '{0}' отсутствует в ответе".FormatWith(property.Name));
			string sub = response.Substring(data_offset + offset, length);
			return get_value_func(sub);
		}

		#region Iproperty_getter Members

		public int order { get { return attr.Number; } }

		public int offset { get; internal set; }

		public int length { get { return attr.Length; } }

		public Type type { get { return method.ReturnType; } }

		public int fields { get { return attr.Fields; } }

		/// <summary>
		/// The getter may be non-public. It must be virtual even for an unused field, because that
		/// check comes before the UnusedFieldAttribute test.
		/// </summary>
		internal static property_getter create(PropertyInfo prop, FieldAttribute fa)
		{
			var get = prop.GetGetMethod(nonPublic: true);
			if (get == null)
				throw new NotSupportedException("Свойство {0}.{1} должно иметь getter".FormatWith(prop.DeclaringType.Name, prop.Name));
			if (get.IsVirtual == false)
				throw new NotSupportedException("Свойство {0}.{1} должно быть виртуальным или абстрактным".FormatWith(prop.DeclaringType.Name, prop.Name));
			if (fa is UnusedFieldAttribute)
				return new property_getter(prop, null, fa);
			return new property_getter(prop, get, fa);
		}

		/// <summary>
		/// True for entries built from UnusedFieldAttribute, which get no getter method.
		/// </summary>
		public bool Unused { get { return method == null; } }

		#endregion
	}
}
