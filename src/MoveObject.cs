/*
 * Serializable pair of a GameObject and a Vector3 offset.
 */
using UnityEngine;

[System.Serializable]
public class MoveObject
{
    public GameObject go;
    public Vector3 offset;
}
