/// <summary>
/// Holds one static flag, false until set.
/// </summary>
public class ScreenTutorial
{
	public static bool IsActive { get; set; }
}
