/*
 * Attaches an integer id to a game object so other components can read it.
 */
using UnityEngine;

public class GUI_3DDropSurface : MonoCached {

    public int id; 
}
