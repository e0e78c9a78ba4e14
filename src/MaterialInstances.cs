/*
 * Hands out shared material copies by name. The first request for a name clones source, and later
 * requests return that same copy, ignoring the source passed.
 */
using UnityEngine;
using System.Collections.Generic;

public class MaterialInstances : SingletonComponent<MaterialInstances>
{

    List<Material> materials = new List<Material>();

    public Material GetMaterial(string name, Material source)
    {
        for (int i = 0; i < materials.Count; i++)
        {
            if (materials[i].name == name)
            {
                return materials[i];
            }
        }
        Material m = new Material(source);
        m.name = name;
        materials.Add(m);
        return m;
    }

}
