/*
 * At start, sets the assigned mesh renderer's sorting order to 9999 so it draws late.
 */
using UnityEngine;

public class SetModleRener : MonoBehaviour {

    public MeshRenderer m_Rebderer;

    // Use this for initialization
    void Start () {

        m_Rebderer.sortingOrder = 9999;
	}
}
