public class Variables
{
	public enum BuildPlatform
	{
		Steam,
		Android
	}
	
	/// <summary>
	/// Stands for the build target; Steam unless set.
	/// </summary>
	public static BuildPlatform Platform { get; set; }
}
