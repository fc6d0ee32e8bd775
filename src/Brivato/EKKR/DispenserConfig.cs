/*
 * Holds the settings of one dispenser in a form that DataContract serialization can read and
 * write. The second constructor copies every setting from a Data.CTRP record and wraps the given
 * nozzles in an IndexedCollection. Protocol and Rate are not data members themselves; private int
 * properties carry them as their numeric enum values. Nozzles is likewise stored as a plain array
 * and rebuilt into an IndexedCollection when the data is read back.
 */
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Brivato.EKKR
{
	[DataContract(Name = "DispenserConfig", Namespace = "http://vendor.example/petrol")]
	public class DispenserConfig : IDispenserConfig, INumbered
	{
		public DispenserConfig()
		{
		}

		/// <summary>
		/// Copies the CTRP values one to one, so a property set here matches the record exactly.
		/// </summary>
		public DispenserConfig(Data.CTRP ctrp, IEnumerable<NozzleConfig> nozzles)
		{
			Number = ctrp.Number;
			Address = ctrp.Address;
			Protocol = ctrp.Protocol;
			Channel = ctrp.Channel;
			Rate = ctrp.Rate;
			DispenserOptions = ctrp.DispenserOptions;
			Options1 = ctrp.Options1;
			Options2 = ctrp.Options2;
			Options3 = ctrp.Options3;
			Nozzles = new IndexedCollection<NozzleConfig>(nozzles);
		}

		[DataMember]
		public int Number { get; internal set; }
		/// <summary>
		/// адрес ТРК
		/// </summary>
		[DataMember]
		public int Address { get; internal set; }
		/// <summary>
		/// протокол
		/// </summary>
		[DataMember(Name = "Protocol")]
		int _Protocol { get { return (int)Protocol; } set { Protocol = (Data.DispenserProtocol)value; } }
		/// <summary>
		/// Serialized only through _Protocol above, so renaming or renumbering enum members changes
		/// the stored data.
		/// </summary>
		public Data.DispenserProtocol Protocol { get; set; }
		/// <summary>
		/// колодка каналов связи (MASTER => 1, SLAVE => 2)
		/// </summary>
		[DataMember]
		public int Channel { get; internal set; }
		/// <summary>
		/// скорость передачи
		/// </summary>
		[DataMember(Name = "Rate")]
		int _Rate { get { return (int)Rate; } set { Rate = (Data.DispenserRate)value; } }
		/// <summary>
		/// Serialized only through _Rate above, as the enum's numeric value.
		/// </summary>
		public Data.DispenserRate Rate { get; set; }
		/// <summary>
		/// дополнительные опции контроллера ТРК
		/// </summary>
		[DataMember]
		public uint DispenserOptions { get; internal set; }

		/// <summary>
		/// Not a data member itself; the _nozzles array below stands in for it.
		/// </summary>
		public IndexedCollection<NozzleConfig> Nozzles { get; internal set; }
		/// <summary>
		/// On read, the stored array is wrapped in a new IndexedCollection and assigned to Nozzles.
		/// </summary>
		[DataMember(Name = "Nozzles")]
		NozzleConfig[] _nozzles { get { return Nozzles.ToArray(); } set { Nozzles = new IndexedCollection<NozzleConfig>(value); } }
		/// <summary>
		/// Exposes the same collection through the interface, typed as INozzleConfig items.
		/// </summary>
		IIndexedCollection<INozzleConfig> IDispenserConfig.Nozzles { get { return Nozzles; } }

		[DataMember]
		public int Options1 { get; set; }
		[DataMember]
		public int Options2 { get; set; }
		[DataMember]
		public int Options3 { get; set; }
	}
}
