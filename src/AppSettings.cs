/*
 * Stores three folder paths as user-scoped settings, each read and written through the
 * ApplicationSettingsBase indexer under its own key; the whole program shares the one wrapped
 * instance that Default returns.
 */
using System.Configuration;

namespace Audio
{
	/// <summary>
	/// The user's settings, kept between runs: the folders last used.
	/// </summary>
	internal sealed class AppSettings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the instance so that indexer calls from different threads are locked;
		/// a changed value lasts across runs only once Save is called on it.
		/// </summary>
		private static readonly AppSettings defaultInstance = (AppSettings)Synchronized(new AppSettings());

		public static AppSettings Default
		{
			get
			{
				return defaultInstance;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string LastCardPath
		{
			get
			{
				return (string)this["LastCardPath"];
			}
			set
			{
				this["LastCardPath"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string LastSamplePath
		{
			get
			{
				return (string)this["LastSamplePath"];
			}
			set
			{
				this["LastSamplePath"] = value;
			}
		}

		[UserScopedSetting]
		[DefaultSettingValue("")]
		public string LastImagePath
		{
			get
			{
				return (string)this["LastImagePath"];
			}
			set
			{
				this["LastImagePath"] = value;
			}
		}
	}
}
