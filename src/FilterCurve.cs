using System;

namespace Audio
{
	internal static class FilterCurve
	{
		// End 0..127 to a release time in seconds: exponential, 0.05 s at 0 to 25 s at 127.
		public static float GetReleaseTime(int end)
		{
			// End 0 gives 0.05 s; end 127 gives 0.05 * 500 = 25 s; end 64 gives about 1.14 s.
			return 0.05f * (float)Math.Pow(500.0, end / 127.0);
		}
	}
}
