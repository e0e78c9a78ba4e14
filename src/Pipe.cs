//Pipe.cs

using UnityEngine;

/// <summary>
/// Launch point that InFlame turns into a shell or cone placed at the pipe and aimed along its up
/// axis. The spawned object is registered with LevelSpecificInstances.
/// </summary>
public class Pipe : MonoCached {

    public float lifetime;

    public int triggerChannel;
    public bool fired = false;
    public bool reusable = false;

    public int userConfiguredShellID = -1;
    public int userConfiguredConeID = -1;
    public Vector3 altUpVector = Vector3.zero;

    public void InFlame()
    {
        // A pipe fires once unless reusable is set.
        if (fired == false || reusable == true)
        {
            // In the level named "testforce", fired is never set, so the pipe can fire again on
            // each call.
            if (Application.loadedLevelName != "testforce")
            {
                fired = true;
            }

            GameObject g = null;
            // The shell ID takes priority: a cone is used only when no shell ID is set, and the
            // pipe's lifetime applies only to that configured cone.
            if (userConfiguredShellID != -1)
            {
                g = new GameObject("shot");
                g.transform.position = cachedTransform.position;
                Shell shell = g.AddComponent<Shell>();
                shell.Init(userConfiguredShellID, cachedTransform.up);
            }
            else if (userConfiguredConeID != -1)
            {
                g = new GameObject("cone");
                g.transform.position = cachedTransform.position;
                g.transform.forward = cachedTransform.up;
                Cone cone = g.AddComponent<Cone>();
                cone.Init(userConfiguredConeID, lifetime, false);
            }
            else 
            {
                // With neither ID configured, a cone with ID 0 and a 3-second lifetime is spawned,
                // and its last Init argument is true.
                g = new GameObject("None");
                g.transform.position = cachedTransform.position;
                g.transform.forward = cachedTransform.up;
                Cone cone = g.AddComponent<Cone>();
                cone.Init(0, 3f, true);
            }
            
            // Every spawned object, including the fallback one, is added to levelInstances.
            SingletonComponent<LevelSpecificInstances>.instance.levelInstances.Add(g);
        }
    }
}
