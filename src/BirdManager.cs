/// <summary>
/// A singleton whose match start and pool reset do nothing.
/// </summary>
public class BirdManager : MonoBehaviourSingleton<BirdManager>
{
	public void StartMatch(Tournament t)
	{
	}

	public void ResetPool()
	{
	}
}
