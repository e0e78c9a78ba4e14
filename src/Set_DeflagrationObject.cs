/*
 * Serializable entry for one prefab that is spawned when a shell deflagrates.
 */
using UnityEngine;
[System.Serializable]
public class Set_DeflagrationObject 
{
    public GameObject prefab;
    public Vector3 direction;
    public Set_Direction.Set_DirType directionSetting;
    public Color color;
}
