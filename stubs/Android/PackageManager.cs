// Stand-in for the Java classes android.content.pm.PackageManager and PackageInfo (Android, not rebuilt): versionCode comes from the setting APP_VERSION_CODE (environment variable, default 1).
using System;

namespace android.content.pm
{
	public class PackageManager
	{
		public const int GET_ACTIVITIES = 1;

		public PackageInfo getPackageInfo(string packageName, int flags)
		{
			int code;
			if (!int.TryParse(Environment.GetEnvironmentVariable("APP_VERSION_CODE"), out code)) code = 1;
			return new PackageInfo { packageName = packageName, versionCode = code };
		}
	}

	public class PackageInfo
	{
		public string packageName;
		public int versionCode;
	}
}
