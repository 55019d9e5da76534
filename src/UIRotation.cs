/*
 * Turns the object four degrees about z every frame, so its speed follows the frame rate.
 */
using UnityEngine;

public class UIRotation:MonoBehaviour
{
    private float angle = -4 ;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
       
        transform.Rotate(new Vector3(0,0,1),angle);
    }
}
