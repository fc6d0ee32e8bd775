/*
 * A read-only list of Tax entries that loads its contents on first use. The first read of any
 * member runs Tax.LoadFrom(FR) inside BackgroundOperation.Run, and the result is cached for all
 * later calls. Every member that would change the list throws NotSupportedException.
 */
namespace SC
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using Helpers;

	internal class LazyVATConfig : IList<Tax>
	{
	  private readonly Registrator FR;
		private readonly Lazy<IList<Tax>> _src;

	  private IList<Tax> src { get { return this._src.Value; } }

		public LazyVATConfig(Registrator FR)
		{
		  this.FR = FR;
		  // Lazy with only a factory uses ExecutionAndPublication, so concurrent first reads
		  // trigger a single load. If the load throws, that exception is cached and rethrown on
		  // every later access.
		  this._src = new Lazy<IList<Tax>>(() => BackgroundOperation.Run("Загрузка конфигурации налогов", () => Tax.LoadFrom(FR)));
		}

	  public int IndexOf(Tax item) { return src.IndexOf(item); }
	  public void Insert(int index, Tax item) { throw new NotSupportedException(); }
	  public void RemoveAt(int index) { throw new NotSupportedException(); }

	  public Tax this[int index]
		{
		  get { return src[index]; }
		  set { throw new NotSupportedException(); }
		}
		public void Add(Tax item) { throw new NotSupportedException(); }
		public void Clear() { throw new NotSupportedException(); }
		public bool Contains(Tax item) { return src.Contains(item); }
		public void CopyTo(Tax[] array, int arrayIndex) { src.CopyTo(array, arrayIndex); }
		public int Count { get { return src.Count; } }
		public bool IsReadOnly { get { return true; } }
		public bool Remove(Tax item) { throw new NotSupportedException(); }
		public IEnumerator<Tax> GetEnumerator() { return src.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator() { return ((IEnumerable)src).GetEnumerator(); }
	}

}
