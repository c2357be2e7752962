using UnityEngine;
using UnityEngine.SceneManagement;


public class SplashBeh : MonoBehaviour {

	private float timeCnt;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		timeCnt += Time.deltaTime;
		if(timeCnt > 0.5f) {
		}
	}

	/// <summary>
	/// Loads build index 1, so this depends on the scene order in the build settings.
	/// </summary>
	public void StartGame() {
		SceneManager.LoadScene(1);
	}
}
