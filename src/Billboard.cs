/*
 * Each frame, the object's forward axis is pointed along the line from the main camera through it.
 */
using UnityEngine;

public class Billboard : MonoBehaviour
{
    private void Update()
    {
        transform.forward = -Camera.main.transform.position + transform.position;
    }
}
