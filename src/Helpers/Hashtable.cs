/*
 * A typed view over the non-generic Hashtable whose indexer and Remove hide the base ones with
 * casts. The locked subclass guards them with the table's SyncRoot.
 */
using System.Collections;
using System.Collections.Generic;

namespace Helpers
{
	public class Hashtable<K, V> : Hashtable
	{
		public Hashtable() { }
		public Hashtable(Dictionary<K, V> d) : base(d) { }

		/// <summary>
		/// A missing key and a stored null both return default(V). Calls made through a plain
		/// Hashtable reference bypass these members and their locks.
		/// </summary>
		public virtual new V this[K key] {
			get {
				var q = base[key];
				if (q == null)
					return default(V);
				return (V)q;
			}
			set {
				base[key] = value;
			}
		}

		public virtual new void Remove(K key)
		{
			base.Remove(key);
		}

		public static implicit operator Hashtable<K, V>(Dictionary<K, V> D)
		{
			return new Hashtable<K, V>(D);
		}
	}

	public class HashtableInterlocked<K, V> : Hashtable<K, V>
	{
		private object L {
			get {
				return base.SyncRoot;
			}
		}
		public override V this[K key] {
			get {
				lock (L)
					return base[key];
			}
			set {
				lock (L)
					base[key] = value;
			}
		}
		public override void Remove(K key)
		{
			lock (L)
				base.Remove(key);
		}
	}
}
