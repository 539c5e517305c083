namespace Audio
{
	internal static class PercentFormatter
	{
		// A 0..127 value as percent.
		public static float ToPercent(int value)
		{
			// Example: 127 gives 100, 64 gives about 50.4 and 0 gives 0.
			return value * 100f / 127f;
		}
	}
}
