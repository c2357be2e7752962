/*
 * MonoBehaviour component; Unity calls Start once before the first frame, then Update every frame.
 */
using UnityEngine;

public class MenuWeather : MonoBehaviour 
{
	
	void Start()
	{
	}


	void Update() 
	{
		
	}
}
