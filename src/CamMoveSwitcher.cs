/*
 * Holds the scene's named cameras and flies one shared moving camera between their poses. A move
 * copies the origin camera's pose onto the moving camera and switches the origin off. The moving
 * camera then eases toward the target's position and rotation along animCurve over a set time.
 * LastCam remembers the last target by name, so MoveToCam can chain moves without naming an
 * origin. PlacementArea and Cam are serializable data holders.
 */
using UnityEngine;
using System.Collections;
[System.Serializable]
public class PlacementArea
{ 
    public BoxCollider placementModeArea; //area where the user can place effects!
    public Vector3 placementAreaMin; //area where the user can place effects!
    public Vector3 placementAreaMax; //area where the user can place effects!
    public Vector3 placementFocusPos = Vector3.zero;
    public float distance = 10;

    public float focusX;
    public float focusY;
    public float focusZ;

    public GameObject[] disabledObject;
    public GameObject[] enabledObject;

    public System.Collections.Generic.List<Set_EffectType> allowedEffectType = new System.Collections.Generic.List<Set_EffectType>();

    public bool focusXMin = true;
    public bool focusYMin = true;
    public bool focusZMin = true;
}



public class CamMoveSwitcher : SingletonComponent<CamMoveSwitcher>
{
    public Cam[] cams;

    public Camera movingCamera;
    public Transform movingCameraTransform;

    /// <summary>
    /// Poses the current move eases from and to; MoveCamTo sets them and the coroutine reads them
    /// every frame.
    /// </summary>
    private Vector3 startPos;
    private Quaternion startRot;

    public Vector3 endPos;
    public Quaternion endRot;

    public AnimationCurve animCurve;

    private float currMoveTime;
    public float moveTime = 1;
    /// <summary>
    /// Duration of the current move: either moveTime or the time passed to MoveCamTo.
    /// </summary>
    private float overrideTime = 1;
    /// <summary>
    /// True while MoveCam runs, so a new target retargets that coroutine instead of starting a
    /// second one.
    /// </summary>
    private bool moving=false;

    /// <summary>
    /// Origin used by MoveToCam; it stays empty until Start, ResetCams or a move sets it.
    /// </summary>
    private string LastCam = string.Empty;
  
    public void Start()
    {
       
        GetCurrentCam();
    }

    public void ResetCams()
    {
        movingCamera.gameObject.SetActive(false);
        cams[0].camObject.gameObject.SetActive(true);
        LastCam = cams[0].name;
    }

    /// <summary>
    /// Takes the first camera in array order whose object is active; if none is active, LastCam
    /// keeps its value.
    /// </summary>
    void GetCurrentCam()
    {
        for(int i=0;i<cams.Length;i++)
        {
            if(cams[i].camObject.gameObject.activeSelf)
            {
                LastCam = cams[i].name;
                return;
            }

        }
    }

    /// <summary>
    /// A time of -1 means the default moveTime, and 0 jumps straight to the target.
    /// </summary>
    public void MoveToCam(string _nameTo, float _time=-1)
    {
        MoveFromToCam(LastCam, _nameTo, _time);
    }

    public void MoveFromToCam(string _nameFrom, string _nameTo,float _time = -1)
    {
        Deb.Log("move from " + _nameFrom + " to cam " + _nameTo);

        if (_nameFrom == _nameTo)
        {
            return;
        }

        Cam from=null;
        Cam to=null;

        // Both names must be present in cams, because the pose reads below use from and to without
        // a null check. With duplicate names the last match wins, since the loop doesn't stop
        // early.
        for (int i = 0; i < cams.Length; i++)
        {
            if(cams[i].name == _nameFrom)
            {
                from = cams[i];
            }

            if (cams[i].name == _nameTo)
            {
                to = cams[i];
            }
        }

        // Set before the move starts, so a MoveToCam call made during this move already takes the
        // new target as its origin.
        LastCam = _nameTo;

        movingCameraTransform.position = from.transform.position;
        movingCameraTransform.rotation = from.transform.rotation;

        // The target camera is not switched on; the moving camera stays active and shows the view
        // from the target's pose.
        movingCamera.gameObject.SetActive(true);
        from.camObject.gameObject.SetActive(false);

        MoveCamTo(to.transform.position, to.transform.rotation, _time);

    }

    public void MoveCamTo(Vector3 _pos, Quaternion _rot,float _time = -1)
    {
        if (_time == -1)
        {
            overrideTime = moveTime;
        }
        else
        {
            overrideTime = _time;
        }

        // Starting from the moving camera's present pose lets a call made mid-move carry on from
        // where the camera is, instead of jumping back.
        startPos = movingCameraTransform.position;
        startRot = movingCameraTransform.rotation;

        endPos = _pos;
        endRot = _rot;

        currMoveTime = 0;

        // A time of 0 stops any running move and snaps to the target in the same frame.
        if(overrideTime==0)
        {
            currMoveTime = 100;
            StopAllCoroutines();
            moving = false;
            movingCameraTransform.position = endPos;
            movingCameraTransform.rotation = endRot;
                return;
        }



        // A running coroutine picks up the new start, end and reset time on its next frame, so
        // only one coroutine is started.
        if (!moving)
        {
            StartCoroutine(MoveCam());
        }
    }

    IEnumerator MoveCam()
    {
        moving = true;
        // The loop ends on overrideTime, the time the curve is sampled with, so a custom time
        // stretches or shortens the whole move.
        while (currMoveTime < overrideTime)
        {
            movingCameraTransform.position = Vector3.Lerp(startPos, endPos,animCurve.Evaluate(currMoveTime/overrideTime));
            movingCameraTransform.rotation = Quaternion.Lerp(startRot, endRot, animCurve.Evaluate(currMoveTime / overrideTime));
            // Advances by the frame's time, so the move takes as long at any frame rate.
            currMoveTime += Time.deltaTime;
            yield return null;
        }
        // The loop exits before the curve reaches its end, so the exact target pose is set once
        // more here.
        movingCameraTransform.position = endPos;
        movingCameraTransform.rotation = endRot;

        moving = false;

    }

    /// <summary>
    /// Linear search that returns the first camera with this name, or logs and returns null when
    /// none matches.
    /// </summary>
    public Cam GetCameByName(string _name)
    {
        for(int i=0;i<cams.Length;i++)
        {
            if(cams[i].name == _name)
            {
                return cams[i];
            }
        }

        Debug.Log("cant find camera with name " + _name);
        return null;

    }

    /// <summary>
    /// Same search as by name, but matches cameraID.
    /// </summary>
    public Cam GetCameByID(int _id)
    {
        for (int i = 0; i < cams.Length; i++)
        {
            if (cams[i].cameraID == _id)
            {
                return cams[i];
            }
        }

        Debug.Log("cant find camera with name " + _id);
        return null;

    }
  
}

[System.Serializable]
public class Cam
{
    public string name;
    public int cameraID;
    public Camera camObject;
    public Texture camViewPreview;
    public bool selectableInSequencer=true;


    private Transform _transform;

    /// <summary>
    /// Cached from camObject on the first read; the object is logged only on that read.
    /// </summary>
    public Transform transform
    {
        get
        {
            if (_transform == null)
            {

                Deb.Log(camObject);
                _transform = camObject.transform;
            }

            return _transform;
        }
    }
}
