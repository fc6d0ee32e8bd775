namespace Helpers
{
	public static class Power10
	{
		/// <summary>
		/// 10 to the power n, n ≥ 0, as a decimal: Get(2) is 100.
		/// </summary>
		public static decimal Get(int n)
		{
			decimal r = 1;
			for (int i = 0; i < n; i++)
				r *= 10;
			return r;
		}
	}
}
