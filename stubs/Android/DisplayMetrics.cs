// Stand-in for the Java class android.util.DisplayMetrics (Android, not rebuilt): filled by Display.getMetrics.
namespace android.util
{
	public class DisplayMetrics
	{
		public float density;
		public int widthPixels, heightPixels;
	}
}
