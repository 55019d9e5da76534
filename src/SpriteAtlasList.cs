/*
 * Holds a sprite atlas array that is filled in the inspector for other code to read.
 */
using UnityEngine;
using UnityEngine.U2D;

public class SpriteAtlasList : MonoBehaviour
{
    [SerializeField]
    public SpriteAtlas[] AtlasList;
}
