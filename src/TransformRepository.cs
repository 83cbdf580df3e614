/*
 * Holds a saved position and rotation; SaveInformation overwrites both fields at once.
 */
using UnityEngine;

public class TransformRepository
{
    public Vector3 Position;
    public Quaternion Rotation;

    public void SaveInformation(Vector3 position, Quaternion rotation)
    {
        Position = position;
        Rotation = rotation;
    }
}
