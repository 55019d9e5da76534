/*
 * Keeps this component's object alive across scene loads and does nothing else.
 */
using UnityEngine;

public class ScreenClick : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
        DontDestroyOnLoad(this);
	}
	
	// Update is called once per frame
	void Update () 
	{

	}
}
