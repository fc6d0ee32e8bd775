/*
 * Serializable tank settings, filled by the data-contract serializer or copied from a CREZ record.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;
using Brivato.EKKR.Data;

namespace Brivato.EKKR
{
	[DataContract(Name = "TankConfig", Namespace = "http://registrar.example/petrol")]
	public class TankConfig : ITankConfig, INumbered
	{
		public TankConfig()
		{
		}
		public TankConfig(CREZ crez)
		{
			Number = crez.TankNumber;
			ProductNumber = crez.ProductNumber;
			Price = crez.Price;

			// Casting to Tax? makes a missing tax null rather than a default Tax; the first tax
			// becomes Tax1, the second Tax2, and any further taxes are dropped.
			Tax1 = crez.Taxes.Select(t => (Tax?)t).FirstOrDefault();
			Tax2 = crez.Taxes.Select(t => (Tax?)t).Skip(1).FirstOrDefault();
		}



		[DataMember]
		public Int32 Number { get; set; }

		/// <summary>
		/// Without DataMember, Product is not serialized; only ProductNumber is.
		/// </summary>
		public ProductConfig Product { get; set; }
		[DataMember]
		public Int32 ProductNumber { get; set; }
		[DataMember]
		public decimal Price { get; set; }

		IProductConfig ITankConfig.Product { get { return Product; } }

		[DataMember]
		public Tax? Tax1 { get; set; }
		[DataMember]
		public Tax? Tax2 { get; set; }

		[DataMember]
		public Boolean? PrintIncomingRemainder { get; set; }

	}


}
