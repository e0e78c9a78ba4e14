/*
 * Plays an animated credits sequence. PlayCredits starts one StartUpCreditEntry coroutine per
 * entry, every deltaTimeBetweenEntrys seconds, at a random spot. Each entry grows a line up to its
 * spot, scales in its text, shrinks the line, waits textStayTime, then scales out and destroys the
 * text. Headline entries use headlinePos, replace the previous headline and stay on screen. A
 * bigText label also spawns a burst of circles. Stop clears the play flag so loops exit early, and
 * DeInit stops all coroutines and destroys every child of root.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GUI_Credits : MonoBehaviour
{

    public CreditsEntry[] creditsEntrys;

    public float deltaTimeBetweenEntrys = 1f;

    public int heightSpeed = 5;
    public float textStayTime = 3;
    public float minheight = 100;
    public float maxheight = 500;
    public float sideSpace = 200;

    public Vector2 headlinePos;

    public GameObject line;
    public GameObject circle;
    public GameObject text;
    public GameObject headLineText;
    public UILabel headButtomLine;

    public GameObject root;

    private bool play = false;
    /// <summary>
    /// Set by PlayCredits and cleared only by DeInit. A finished run therefore blocks Init from
    /// restarting until DeInit is called.
    /// </summary>
    public bool routineIsRunning = false;

    private GameObject lastHeadLine;

    private UIRoot uiRoot;
    private Camera uiCamera;
    public void Init()
    {
        play = true;
        // These are looked up before the coroutine starts, as its first spawn may read them at
        // once.
        uiRoot = NGUITools.FindInParents<UIRoot>(gameObject);
        uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
        if (!routineIsRunning)
        {
            StartCoroutine("PlayCredits");
        }

        Singleton<TrackingManager>.Instance.TrackEvent("Enter Credits", true);
    }
    public void DeInit()
    {
        routineIsRunning = false;
        StopAllCoroutines();

        StopCoroutine("PlayCredits");
        StopCoroutine("StartUpCreditEntry");
        StopCoroutine("SpawnCirles");

        foreach (Transform child in root.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void Stop()
    {
        play = false;
    }

    IEnumerator PlayCredits()
    {
        routineIsRunning = true;
        // Starting at 0.8 of the interval makes the first entry appear after roughly a fifth of
        // it, about 0.2 s for a 1 s interval.
        float time = deltaTimeBetweenEntrys*0.8f;
        int index = 0;

        while (index < creditsEntrys.Length && play)
        {
            time += Time.deltaTime;

            if (time >= deltaTimeBetweenEntrys)
            {
                time = 0;
                // x is random inside the screen width in UI units minus sideSpace on each side; y
                // is random between minheight and maxheight.
                StartCoroutine(StartUpCreditEntry(creditsEntrys[index], new Vector2(Random.Range(sideSpace, ScreenWidth() - sideSpace), Random.Range(minheight, maxheight))));
                index++;
            }

            yield return null;
        }
    }

    private float ScreenWidth()
    {
        return uiCamera.pixelRect.width * uiRoot.pixelSizeAdjustment;
    }

    IEnumerator StartUpCreditEntry(CreditsEntry ce, Vector2 pos)
    {
        if (ce.HeadLine && lastHeadLine != null)
        {
            // The previous headline shrinks by 0.1 per frame, about ten frames from full size,
            // before it is destroyed.
            while (lastHeadLine.transform.localScale.x > 0)
            {
                lastHeadLine.transform.localScale -= Vector3.one * 0.1f;
                yield return null;
            }   
            Destroy(lastHeadLine);       
        }

        if (ce.HeadLine)
        {
            pos = headlinePos;
        }

        var goLine = NGUITools.AddChild(root, line);
    
        Transform tLine = goLine.transform;
        tLine.localPosition = new Vector3(pos.x, 0, 0);
        UISprite sLine = goLine.GetComponent<UISprite>();
        sLine.height = 0;

        // The line grows by heightSpeed per frame, so a target of 300 at speed 5 takes 60 frames.
        // Stop cuts the growth short.
        while (sLine.height < pos.y && play)
        {
            sLine.height += heightSpeed;
            yield return null;
        }

        GameObject goText;
        if (ce.HeadLine)
        {
            goText = lastHeadLine = NGUITools.AddChild(root, headLineText);
        }
        else
        {
            goText = NGUITools.AddChild(root, text);
        }



        Transform tText = goText.transform;
        tText.localPosition = new Vector3(pos.x, pos.y, 0);
        tText.localScale = Vector3.zero;

        UILabel[] tlabels = goText.GetComponentsInChildren<UILabel>();
		for (int i = 0; i < tlabels.Length; i++) {
			// Labels are matched by object name. Only the bigText label spawns circles, spread
			// across its width.
			if (tlabels[i].name == "littleText") {
				tlabels[i].text = ce.littleEntry;
			} else if (tlabels[i].name == "bigText") {
				tlabels[i].text = ce.bigEntry;
				StartCoroutine (SpawnCirles (pos, tlabels[i].width));
			}
		}

        if (ce.HeadLine)
        {
            tText.localRotation = Quaternion.AngleAxis(25, Vector3.forward);
        }

        if (ce.HeadLine)
        {
            headButtomLine.text = ce.buttomLineEntry;
        }

        tLine.localPosition = new Vector3(pos.x, pos.y, 0);
        // The line moves to the text and is flipped on y, then shortens while the text scales up.
        tLine.localScale = new Vector3(1, -1, 1);

        // Runs until the text reaches full scale and the line is at 10 or less. The line is
        // destroyed once its height falls below 10.
        while ((tText.localScale.x < 1 || sLine.height > 10) && play)
        {
            if (tText.localScale.x < 1)
            {
                tText.localScale += Vector3.one * 0.1f;
            }

            if (goLine != null)
            {
                sLine.height -= heightSpeed;
                if (sLine.height < 10)
                {
                    Destroy(goLine);
                }
            }

            yield return null;
        }

        yield return new WaitForSeconds(textStayTime);


        // Headlines are not scaled out here. They stay until the next headline replaces them or
        // DeInit clears root.
        if (!ce.HeadLine)
        {
            while (tText.localScale.x > 0 && play)
            {
                tText.localScale -= Vector3.one * 0.1f;
                yield return null;
            }

            Destroy(goText);
        }
        Destroy(goLine);
    }

    private IEnumerator SpawnCirles(Vector2 pos, float spread)
    {
        // Integer Random.Range excludes its maximum, so 10 to 29 circles are made, each with a
        // target size of 10 to 39.
        int amount = Random.Range(10, 30);

        List<GameObject> circles = new List<GameObject>();
        List<UISprite> circleSprites = new List<UISprite>();
        List<int> circleSizes = new List<int>();

        for (int i = 0; i < amount; i++)
        {
            var go = NGUITools.AddChild(root, circle);
            go.transform.localPosition = new Vector3(pos.x + Random.Range(-spread, spread), pos.y + Random.Range(-50, 50), 0);
            circleSprites.Add(go.GetComponent<UISprite>());
            circleSizes.Add(Random.Range(10, 40));
            circles.Add(go);

        }

        bool allcirclesgrown = false;

        while (!allcirclesgrown && play)
        {
            allcirclesgrown = true;

            for (int i = 0; i < amount; i++)
            {
                if (circleSizes[i] > circleSprites[i].height)
                {
                    allcirclesgrown = false;
                    // Each circle grows one pixel per frame, keeping width and height equal, until
                    // its height reaches its target size.
                    circleSprites[i].height = ++circleSprites[i].width;
                }
            }
            yield return null;

        }

        // Waiting 0.9 of the stay time starts the circles shrinking just before the text does.
        yield return new WaitForSeconds(textStayTime * 0.9f);

        bool allcirclesShrinked = false;
        while (!allcirclesShrinked && play)
        {
            allcirclesShrinked = true;

            for (int i = 0; i < circles.Count; i++)
            {
				if(circles[i] != null)
				{
                    if (circleSprites[i].height > 10)
                    {
                        allcirclesShrinked = false;
                        circleSprites[i].height = --circleSprites[i].width;
					}
	                else
	                {
	                    // A circle at height 10 or less is destroyed and removed from all three
	                    // lists together so the indices stay aligned. The loop ends on a pass that
	                    // removes nothing.
	                    Destroy(circles[i]);
	                    circles.RemoveAt(i);
	                    circleSizes.RemoveAt(i);
	                    circleSprites.RemoveAt(i);
	                    allcirclesShrinked = false;
	                }
				}
            }
            yield return null;

        }

    }
}
