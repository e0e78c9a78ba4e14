/*
 * Serializable direction setting whose type decides the vector that GetDirForIndex returns.
 */
using UnityEngine;
[System.Serializable]
public class Set_Direction  
{
    public enum Set_DirType
    {
        stationary,
        fix,
        random,
        threeDCircle,
        twoDCircle
    }
   
    public Set_DirType dirType;
    /// <summary>
    /// Only random gives a non-zero vector; its components lie between 0 and 1 before normalizing,
    /// so it always points into the positive octant. Every other type returns zero.
    /// </summary>
    public Vector3 GetDirForIndex()
    {
        Vector3 dir = Vector3.zero;
        switch (dirType)
        {
            case Set_DirType.random:
                dir = new Vector3(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f)).normalized;
                break;
            default:
                dir = Vector3.zero;
                break;
        }
        return dir;
    }
}
