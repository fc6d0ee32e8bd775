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

	/// <summary>
	/// The connection to the Dalmera card terminal over tcp/ip ("host:port"). A sale is the line
	/// "SALE {kopecks}"; the terminal answers "00 {invoice} {auth code} {RRN} {terminal id}
	/// {masked PAN} {0|1 signature}" when approved, or just the response code when declined.
	/// </summary>
	public sealed class BsConnection : IDisposable
	{
		static readonly Logger logger = LogManager.GetCurrentClassLogger();
		readonly TcpClient client;
		readonly System.IO.StreamReader reader;
		readonly System.IO.StreamWriter writer;

		public BsConnection(string address)
		{
			var colon = (address ?? "").LastIndexOf(':');
			int port;
			if (colon <= 0 || !int.TryParse(address.Substring(colon + 1), out port))
				throw new ECRCommXException("Не задан адрес терминала: '{0}'".by(address));
			try {
				client = new TcpClient(address.Substring(0, colon), port) { ReceiveTimeout = 120000 };
			} catch (SocketException e) {
				throw new ECRCommXException("Нет связи с терминалом {0}: {1}".by(address, e.Message));
			}
			var stream = client.GetStream();
			reader = new System.IO.StreamReader(stream, System.Text.Encoding.ASCII);
			writer = new System.IO.StreamWriter(stream, System.Text.Encoding.ASCII) { AutoFlush = true, NewLine = "\n" };
		}

		/// <summary>Charges the card; null with the response code when the payment is declined.</summary>
		public TransactionInfo Sale(decimal amount, out ISO8583_ResponseCode code)
		{
			string answer;
			try {
				writer.WriteLine("SALE {0}".by((long)(amount * 100)));
				answer = reader.ReadLine();
			} catch (System.IO.IOException e) {
				throw new ECRCommXException("Ошибка связи с терминалом: " + e.Message);
			}
			logger.Debug("terminal: {0}", answer);
			var parts = (answer ?? "").Split(' ');
			int response;
			if (!int.TryParse(parts[0], out response) || (response == 0 && parts.Length != 7))
				throw new ECRCommXException("Некорректный ответ терминала: '{0}'".by(answer));
			code = response;
			if (response != 0)
				return null;
			return new TransactionInfo {
				InvoiceNumber = uint.Parse(parts[1]), AuthCode = parts[2], RRN = parts[3],
				TerminalID = parts[4], PAN = parts[5], RequireSignVerif = parts[6] == "1"
			};
		}

		public void Dispose()
		{
			client.Close();
		}
	}
}
