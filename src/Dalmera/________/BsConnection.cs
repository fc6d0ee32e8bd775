using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Collections.Concurrent;

namespace Dalmera.Терминал
{
	using Brivato.EKKR;
	using Helpers;
	using NLog;

	/// <summary> Информация о только что завершенной банковской транзакции </summary>
	public class TransactionInfo
	{
		/// <summary> Порядковый номер транзакции </summary>
		public UInt32 InvoiceNumber { get; internal set; }

		/// <summary> Код авторизации (при успешной операции) </summary>
		public string AuthCode { get; internal set; }

		/// <summary> Ссылка на транзакцию в процессинге </summary>
		public string RRN { get; internal set; }

		/// <summary> Печатный чек (ASCII) </summary>
		public string Receipt { get; internal set; }

		/// <summary> Payment System </summary>
		public string IssuerName { get; set; }

		/// <summary>
		/// Appears on the receipt when set.
		/// </summary>
		public string TerminalID { get; set; }

		/// <summary> Маскированный номер банковской карты (первые 6 и последние 4 цифры) </summary>
		public string PAN { get; set; }

		public bool RequireSignVerif { get; set; }
		public override string ToString()
		{
			return string.Format("Invoice #{0}, AuthCode:{1}, RRN:{2}", InvoiceNumber, AuthCode, RRN);
		}
	}

	/// <summary> Код ошибки в поле 39 (Response Code) ответа AS-2805.20 </summary>
	public struct ISO8583_ResponseCode
	{
		#region constructor, conversion
		/// <summary> Код ошибки в поле 39 (Response Code) ответа AS-2805.20 </summary>
		public readonly int Value;

		/// <summary>
		/// Codes missing from this table are shown as the bare two-digit number, for example 5
		/// becomes "Код ответа: 05".
		/// </summary>
		static readonly Dictionary<int, string> well_known_error_codes = new Dictionary<int, string>()
		{
			{ 00, "Операция завершена успешно" },
			{ 12, "Недопустимая транзакция" },
		};

		private ISO8583_ResponseCode(int code)
		{
			Value = code;
		}
		/// <summary>
		/// The conversion is implicit, so any int can be assigned or compared as a response code.
		/// No range check is applied.
		/// </summary>
		public static implicit operator ISO8583_ResponseCode(int code)
		{
			return new ISO8583_ResponseCode(code);
		}
		public static explicit operator int(ISO8583_ResponseCode code)
		{
			return code.Value;
		}
		#endregion

		/// <summary> Возвращает описание кода ошибки </summary>
		public string Description
		{
			get
			{
				string s;
				if (well_known_error_codes.TryGetValue(Value, out s)) return s;
				// The number is padded to two digits, so code 5 is shown as "05".
				return "Код ответа: {0:D2}".by(Value);
			}
		}

		public override string ToString()
		{
			string s;
			if (well_known_error_codes.TryGetValue(Value, out s)) return "Код ответа: {0:D2} ({1})".by(Value, s);
			return "Код ответа: {0:D2}".by(Value);
		}
	}

	/// <summary> Программная ошибка или исключительная ситуация из-за которой транзакция не проведена </summary>
	/// <remarks> Заметьте, что вполне успешная операция но похерившаяся по причине ответа из ЕПЦ
	/// не считается исключительной ситуацией и обрабатывается иначе. </remarks>
	public class ECRCommXException : Exception
	{
		/// <summary>
		/// ErrorCode and ResponseCode are not set by the constructor and stay 0 unless assigned
		/// internally. A code of 0 reads as "Операция завершена успешно".
		/// </summary>
		public ECRCommXException(string error_message) : base(error_message) { }

		/// <summary> Код из ECRCommX </summary>
		public int ErrorCode { get; internal set; }

		/// <summary> Код ошибки в поле 39 (Response Code) ответа AS-2805.20 </summary>
		public ISO8583_ResponseCode ResponseCode { get; internal set; }
	}
}
