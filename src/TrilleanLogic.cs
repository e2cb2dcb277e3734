namespace Welnevio
{
	public static class TrilleanLogic
	{
		/// <summary>
		/// True and False as bools; Any gives fallback.
		/// </summary>
		public static bool ToBool( Trillean value, bool fallback )
		{
			return value == Trillean.Any ? fallback : value == Trillean.True;
		}

		/// <summary>
		/// Whether test meets the requirement: True needs test, False needs !test, and Any gives
		/// anyValue.
		/// </summary>
		public static bool Matches( Trillean value, bool test, bool anyValue )
		{
			return value == Trillean.Any ? anyValue : ( value == Trillean.True ) == test;
		}
	}
}
