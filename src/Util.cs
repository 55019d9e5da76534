/*
 * Declares an empty class with only a parameterless constructor.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using LitJson;
using System.Security.Cryptography;


public class Util
{
    public Util()
    {
    }

}
