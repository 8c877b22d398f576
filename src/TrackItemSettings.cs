/*
 * Asset referenced by TrackItemGenerated.settings, holding a material and arrays of flag and grass
 * transforms.
 */
using UnityEngine;

public class TrackItemSettings : ScriptableObject
{
    public Material material;

    public Transform[] flags;
    public Transform[] grass;
}
