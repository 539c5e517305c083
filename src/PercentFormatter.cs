namespace Audio
{
	internal static class PercentFormatter
	{
		// A 0..127 value as percent.
		public static float a(int value)
		{
			return (float)value * 100f / 127f;
		}
	}
}
