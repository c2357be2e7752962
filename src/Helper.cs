/// <summary>
/// Reports every device as not weak.
/// </summary>
public static class Helper
{
	public static bool IsWeakDevice()
	{
		return false;
	}
}
