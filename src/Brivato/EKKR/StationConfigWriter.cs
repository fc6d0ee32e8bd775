/*
 * Replaces the station configuration held in the device (products, tanks, dispensers with their
 * nozzles) with the one passed to Write. Write first probes the device to confirm it accepts the
 * highest numbers in the new configuration. It then refuses to continue if any tank or nozzle
 * still has unreported movement, and deletes the existing entries. Finally it sends the commands
 * built by the explicit generator implementations. Command failures are collected while the rest
 * of the script keeps running, except lock and control errors, which abort at once.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Brivato.EKKR.Data;
using NLog;

namespace Brivato.EKKR
{
	using Helpers;

	internal class StationConfigWriter
		: Internal.IGenerateEkkrCommands<IProductConfig>
		, Internal.IGenerateEkkrCommands<ITankConfig>
		, Internal.IGenerateEkkrCommands<IDispenserConfig>
	{
		private static Logger logger = LogManager.GetCurrentClassLogger();
		private readonly Connection ekkr;

		public StationConfigWriter(Connection ekkr)
		{
			this.ekkr = ekkr;
		}

		public void Write(IStationConfig C)
		{
			// The key position is only logged, so any failure reading it is ignored and the write
			// goes on.
			try
			{
				var key = ekkr.GetValue<CONf>().SysKey;
				logger.Info("Ключ ЭККА находится в положении {0}", key);
			}
			catch
			{}

			// Only the maximum number of each kind is probed, e.g. dispensers 1, 3, 7 probe CTRP
			// with 7; nozzles are probed with the highest dispenser and the highest nozzle number
			// across all dispensers, not per dispenser.
			if (C.Dispensers.Any())
			{
				var maxDispenserNumber = C.Dispensers.Max(a => a.Number);
				throwIfNotSupportedByEkkr<CTRP>(maxDispenserNumber);

				var nozzles = C.Dispensers.SelectMany(a => a.Nozzles).ToArray();
				if (nozzles.Any())
				{
					var maxNozzleNumber = nozzles.Max(a => a.Number);
					throwIfNotSupportedByEkkr<CKRP>(maxDispenserNumber, maxNozzleNumber);
				}
			}
			if (C.Tanks.Any())
			{
				var maxTankNumber = C.Tanks.Max(a => a.Number);
				throwIfNotSupportedByEkkr<CREZ>(maxTankNumber);
			}

			if (C.Products.Any())
			{
				var maxProductNumber = C.Products.Max(a => a.Number);
				throwIfNotSupportedByEkkr<CVPM>(maxProductNumber);
			}

			// Runs before wipe_config, so movement found here aborts the write before anything in
			// the device is deleted.
			CheckRestrictions();

			wipe_config();

			// Products come first, then tanks (whose commands carry a product number), then
			// dispensers with their nozzle commands (which carry a tank number).
			string[] allCmds = concat(generate(C.Products), generate(C.Tanks), generate(C.Dispensers));

			logger.Trace("ekkr script: {0}{2}{0}{1}{0}{2}", Environment.NewLine, allCmds.Join(Environment.NewLine), "--------------cut-here--------------");

			// run is lazy, so ToArray is what executes the commands; a null entry marks a command
			// that succeeded.
			var exceptions = run(allCmds).Where(a => a != null).ToArray();
			switch (exceptions.Length)
			{
				case 0:
					break;
				case 1:
					throw new EkkrOperationErrorException(exceptions[0].Request, exceptions[0].Response);
				default:
					throw new AggregateException("При записи конфигурации произошло несколько ({0}) ошибок".FormatWith(exceptions.Length), exceptions);
			}
		}

		static string[] concat(IEnumerable<string> first, params IEnumerable<string>[] other)
		{
			var seq = first;
			foreach (var x in other)
				seq = seq.Concat(x);
			return seq.ToArray();
		}

		public void CheckRestrictions()
		{
			проверить_движение_по_резервуарам();
			проверить_движение_по_колонкам();
		}

		/// <summary>
		/// Status entries are zero-based, so index 0 is dispenser 01. After the first four
		/// characters of the CTRK reply, each character is one nozzle state. '-' is skipped but
		/// still advances the nozzle number, '0' requires zero sales and consumes two more
		/// characters, and any other character means a pending order and aborts.
		/// </summary>
		void проверить_движение_по_колонкам()
		{
		    var dispensers = ekkr.GetDispensersStatus();
		    for (int dispenserNumber = 0; dispenserNumber < dispensers.Length; dispenserNumber++)
			    if (!dispensers[dispenserNumber].HasFlag(DispenserStatusByte.NotConfigured))
			    {
				    var dispenserNumberOne = dispenserNumber + 1;
				    var text = ekkr.GetValue("CTRK{0:D2}+", dispenserNumberOne);
				    var reader = new zStringReader(text);
				    reader.Skip(4);

				    var nozzleIndex = 0;
				    while (!reader.EndOfString)
				    {
					    var state = reader.ReadChar();
					    nozzleIndex += 1;
					    switch (state)
					    {
						    case '-': break;
						    case '0':
						    {
							    var sales = ekkr.GetValue<CPIS>(dispenserNumberOne, nozzleIndex);
							    // Any nonzero sum of the sale counters counts as movement that
							    // blocks the update.
							    if (sales.Наличные + sales.ВедомостьД + sales.ВедомостьК + sales.ПлатёжнаяКартаМ + sales.ПлатёжнаяКартаН + sales.Техпролив > 0)
								    throw new InvalidOperationException("Невозможно обновить конфигурацию: есть движение по {0}-{1} (сделайте Z-отчёт)".FormatWith(dispenserNumberOne, nozzleIndex));
							    reader.Skip(2);
							    break;
						    }
						    default: throw new InvalidOperationException("Невозможно обновить конфигурацию: есть незавершённый заказ на {0}-{1}".FormatWith(dispenserNumberOne, nozzleIndex));
					    }
				    }
			    }
		}

		void проверить_движение_по_резервуарам()
		{
			// Tanks are scanned until the register answers SOFTPARAM, which ends the range.
			// SOFTACTIVE skips a tank. Other device errors are swallowed and the scan continues;
			// an error that carries no reply ends the write.
			for (var i = 1; i <= 99; i++)
			{
				try
				{
					var tank = ekkr.GetValue<CREZ>(i);
					if (tank.Отпущено != 0 || tank.Принято != 0)
						throw new InvalidOperationException("Невозможно обновить конфигурацию: есть движение по резервуару №" + i);
				}
                catch (EkkrOperationErrorException exception) when (exception.Response != null)
                {
                    if (exception.Response.ContainsMessage("SOFTPARAM"))
                        break;
                    if (exception.Response.ContainsMessage("SOFTACTIVE"))
						continue;
				}
			}
		}

		/// <summary>
		/// Yields one entry per command, in order. If a response names HARDPCONTR, SOFTSYSLOCK or
		/// SOFTSYSLOC, the error is rethrown and later commands are never sent. Errors without a
		/// response are still recorded.
		/// </summary>
		IEnumerable<EkkrOperationErrorException> run(string[] script)
		{
			foreach (var cmd in script)
			{
				EkkrOperationErrorException ex = null;
				try
				{
					ekkr.Command(cmd);
				}
				catch (EkkrOperationErrorException e)
				{
					logger.Error("{0} при выполнении команды '{1}': {2}", e.GetType().Name, cmd, e.Message);

					if (e.Response != null)
						if (e.Response.ContainsAnyMessage("HARDPCONTR", "SOFTSYSLOCK", "SOFTSYSLOC"))
							throw;
					ex = e;
				}

				yield return ex;
			}
		}

		/// <summary>
		/// Product numbers are one hex digit, 1 to F, followed by five spaces, e.g. 10 gives "VPMMA
		/// ".
		/// </summary>
		void wipe_config()
		{
			var deleteDispensers = from i in Enumerable.Range(1, 99) select "TRAD{0:D2}".FormatWith(i);
			var deleteTanks = from i in Enumerable.Range(1, 99) select "RENA{0:D2}".FormatWith(i);
			var deleteProducts = from i in Enumerable.Range(1, 15) select "VPMM{0:X1}{1,5}".FormatWith(i, "");

			until_softparam(deleteDispensers);
			until_softparam(deleteTanks);
			until_softparam(deleteProducts);
		}

		/// <summary>
		/// Stops at the first SOFTPARAM reply, which ends the range. Lock errors are rethrown; any
		/// other failure is logged and the next command is tried.
		/// </summary>
		void until_softparam(IEnumerable<string> cmds)
		{
			foreach (var cmd in cmds)
				try
				{
					ekkr.Command(cmd);
				}
				catch (EkkrOperationErrorException exception)
				{
					if (exception.Response != null)
					{
						if (exception.Response.ContainsMessage("SOFTSYSLOCK") || exception.Response.ContainsMessage("SOFTSYSLOC"))
							throw;
						if (exception.Response.ContainsMessage("SOFTPARAM"))
							return;
					}
					logger.Error("Очистка конфигурафии АЗС: {0}", exception);
				}
		}

		/// <summary>
		/// Reads register T with the given numbers. An error reply that lacks SOFTPARAM still
		/// counts as supported. A SOFTPARAM reply, an error without a response, or any other
		/// exception type is rethrown.
		/// </summary>
		void throwIfNotSupportedByEkkr<T>(params object[] parameters)
			where T : class
		{
			try
			{
				ekkr.GetValue<T>(parameters);
			}
			catch (Exception error)
			{
				var response = (error as EkkrOperationErrorException)?.Response;
				if (response != null && !response.Any(e => e.Text == "SOFTPARAM"))
					return;
				throw;
			}
		}

		/// <summary>
		/// Dispatches on this object's own generator implementations; an item type without one gets
		/// NotSupportedException. The query stays lazy.
		/// </summary>
		IEnumerable<string> generate<T>(IEnumerable<T> items)
		{
			var generator = this as Internal.IGenerateEkkrCommands<T>;
			if (generator != null)
				return from item in items from c in generator.GenerateEkkrCommands(item) select c;

			throw new NotSupportedException();
		}

		IEnumerable<string> Internal.IGenerateEkkrCommands<IProductConfig>.GenerateEkkrCommands(IProductConfig value)
		{
			// Format index 0 takes the unused null, so fields start at 1; the number picks one
			// character from the table, e.g. 10 gives 'A'.
			yield return "VPMM{1}{2,5}{3,43}{4:D1}{5,5}".FormatWith(null,
				"_123456789ABCDEFGH"[value.Number],
				value.ShortName.ForceLength(5),
				value.FullName.ForceLength(43),
				value.FracDigits,
				value.UnitName.ForceLength(5));
		}

		IEnumerable<string> Internal.IGenerateEkkrCommands<ITankConfig>.GenerateEkkrCommands(ITankConfig tank)
		{
			// True maps to 0 and false to 1, while a missing setting stays null.
			int? disabled;
			if (tank.PrintIncomingRemainder == null)
				disabled = null;
			else
			   disabled = tank.PrintIncomingRemainder == true ? 0 : 1;
			yield return "RENA{1:D2}{2,1}{3,8}{4}".FormatWith(
				null,
				tank.Number,
				"_123456789ABCDEFGH"[tank.ProductNumber],
				convert.ToEkkrString8(tank.Tax1, tank.Tax2),
				disabled);

			// A price line is sent only for a nonzero price.
			if (tank.Price != 0.00m)
				yield return "REST{1:D2}{2:D9}".FormatWith(null, tank.Number, convert.toInt32(tank.Price, 9, 2));
		}

		IEnumerable<string> Internal.IGenerateEkkrCommands<IDispenserConfig>.GenerateEkkrCommands(IDispenserConfig value)
		{
			yield return "TRAD{1:D2}{2:D4}{3,1}{4:D2}{5:D1}{6:X8}{7:D1}{8:D1}{9:D1}".FormatWith(
				null,
				value.Number,
				value.Address,
				(char) value.Protocol,
				value.Channel,
				(int) value.Rate,
				value.DispenserOptions,
				value.Options1, value.Options2, value.Options3);

			// Each nozzle gets one ASRE command, sent after its dispenser's TRAD command.
			foreach (var nozzle in value.Nozzles)
				yield return generate(value, nozzle);
		}

		string generate(IDispenserConfig dispenser, INozzleConfig value)
		{
			// Without a product code, 18 zeros fill the same width as the padded fields of the
			// other branch (4 + 12 + 2 characters).
			if (value.ProductCode != null)
				return "ASRE{1:D2}{2:D2}{3:D2}{4,4}{5,12}{6:D2}".FormatWith(null, dispenser.Number, value.Number, value.TankNumber, null, null, value.ProductCode.Value);
			else
				return "ASRE{1:D2}{2:D2}{3:D2}000000000000000000".FormatWith(null, dispenser.Number, value.Number, value.TankNumber);
		}
	}
}
