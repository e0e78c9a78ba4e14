/*
 * Holds a shared static pair of pink colours, a brighter one followed by a darker one.
 */
using UnityEngine;

public class GUI_Colors  {

    public static Color[] linePinkColors = new Color[] { new Color(0.902f,0,0.494f,1f), new Color(0.706f, 0, 0.384f, 1f) };
}
