/// <summary>
/// A singleton whose match start and pool reset do nothing.
/// </summary>
public class CloudManager : MonoBehaviourSingleton<CloudManager>
{
	public void StartMatch(Tournament t)
	{
	}

	public void ResetPool()
	{
	}
}
