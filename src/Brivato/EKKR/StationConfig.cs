/*
 * Holds a station's tanks, dispensers and products and serializes them as a data contract,
 * exchanging each collection as a plain array. After deserialization, or when called directly,
 * interlink_config_items turns stored numbers into object references: each tank gets its product
 * and each nozzle its owning dispenser and tank.
 */
namespace Brivato.EKKR
{
    using System.Linq;
    using System.Runtime.CompilerServices;
    using System.Runtime.Serialization;

    [DataContract(Name="StationConfig", Namespace="http://vendor.example/petrol")]
    public class StationConfig : IStationConfig
    {
        public const int MaxProducts = 12;
        /// <summary>
        /// 0x18 is 24.
        /// </summary>
        public const int MaxTanks = 0x18;
        public const int MaxNozzles = 8;

        public IndexedCollection<TankConfig> Tanks { get; internal set; }

        public IndexedCollection<DispenserConfig> Dispensers { get; internal set; }

        public IndexedCollection<ProductConfig> Products { get; internal set; }

        /// <summary>
        /// Carries Products through serialization. The getter copies the collection to an array, so
        /// Products must be set before serializing, and the setter wraps the incoming array in a
        /// new IndexedCollection.
        /// </summary>
        [DataMember(Name="Products")]
        private ProductConfig[] _products
        {
            get
            {
                return this.Products.ToArray();
            }
            set
            {
                this.Products = new IndexedCollection<ProductConfig>(value);
            }
        }

        IIndexedCollection<IDispenserConfig> IStationConfig.Dispensers
        {
            get
            {
                return this.Dispensers;
            }
        }

        IIndexedCollection<IProductConfig> IStationConfig.Products
        {
            get
            {
                return this.Products;
            }
        }

        IIndexedCollection<ITankConfig> IStationConfig.Tanks
        {
            get
            {
                return this.Tanks;
            }
        }

        [DataMember(Name="Tanks")]
        private TankConfig[] _tanks
        {
            get
            {
                return this.Tanks.ToArray();
            }
            set
            {
                this.Tanks = new IndexedCollection<TankConfig>(value);
            }
        }

        [DataMember(Name="Dispensers")]
        private DispenserConfig[] _dispensers
        {
            get
            {
                return this.Dispensers.ToArray();
            }
            set
            {
                this.Dispensers = new IndexedCollection<DispenserConfig>(value);
            }
        }

        /// <summary>
        /// Runs only after every data member, including the three array setters, has been assigned,
        /// so all collections exist before links are built.
        /// </summary>
        [OnDeserialized]
        private void on_deserialized(StreamingContext ctx)
        {
            this.interlink_config_items();
        }

        /// <summary>
        /// Resolves each tank's ProductNumber through the Products indexer and each nozzle's
        /// TankNumber through the Tanks indexer, so those numbers must be keys in those
        /// collections. Code that fills the collections itself needs to call this afterwards, and a
        /// repeat call overwrites the same links.
        /// </summary>
        internal void interlink_config_items()
        {
            foreach (TankConfig tank in this.Tanks)
            {
                tank.Product = this.Products[tank.ProductNumber];
            }
            foreach (DispenserConfig dispenser in this.Dispensers)
            {
                foreach (NozzleConfig nozzle in dispenser.Nozzles)
                {
                    nozzle.Dispenser = dispenser;
                    nozzle.Tank = this.Tanks[nozzle.TankNumber];
                }
            }
        }
    }
}
