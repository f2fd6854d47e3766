/*
 * Drives an orthographic map camera that flies to city markers, found in the scene by object name,
 * and zooms in on them while showing a message's text and voice-over. Init takes either one
 * Message or a list. Continue steps through the queued list, restoring the previous marker before
 * the next, and calls the callback once the queue is empty. The movement and zoom coroutines both
 * read and advance the shared currentAnimationTime against totalAnimationTime, so ResetAnimTime or
 * ResetAll has to run before each new leg. The tour routines chain legs by moving startingPos to
 * each reached city and restore it when done.
 */
using Fabric;
using SpyTrackdown.Models;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MapManager : SpyTrackdown.View.SubView
{
    public TextMeshProUGUI text;
    public Camera cam;
    public string debugTargetLocation;
    public float startingCameraSize;
    public float endCameraSize;
    public Vector3 startingPos;
    public float totalAnimationTime;

    /// <summary>
    /// Shared clock for the move and zoom coroutines; each coroutine adds the frame time after
    /// drawing and loops until the clock passes the duration.
    /// </summary>
    protected float currentAnimationTime;

    public Sprite redMarker;
    public Sprite normalMarker;

    protected Queue<Message> messages;
    protected PlayerHeader header;

    /// <summary>
    /// Name of the city last animated to, so Continue can turn its marker back to normal.
    /// </summary>
    string lastLocation;

    /// <summary>
    /// Each name is looked up with GameObject.Find, so it has to match a scene object's name; the
    /// random tour picks from this list and the global tour visits it in order.
    /// </summary>
    protected List<string> countries = new List<string>(new string[]{
        "Mogadishu",
        "Harare",
        "Cape Town",
        "Lagos",
        "Dakar",
        "Casablanca",
        "Algiers",
        "Tripoli",
        "Cairo",
        "Khartoum",
        "Tokyo",
        "Shanghai",
        "Hong Kong",
        "Jakarta",
        "Mumbai",
        "Karachi",
        "Tehran",
        "Beijing",
        "Seoul",
        "Brisbane",
        "Sydney",
        "Melbourne",
        "Perth",
        "Moscow",
        "Istanbul",
        "Prague",
        "Vienna",
        "Rome",
        "Madrid",
        "Paris",
        "London",
        "Berlin",
        "Stockholm",
        "New York",
        "Washington D.C.",
        "Havana",
        "Panama City",
        "San Salvador",
        "Mexico City",
        "Los Angeles",
        "Seattle",
        "Chicago",
        "Toronto",
        "Rio de Janeiro",
        "Sao Paulo",
        "Buenos Aires",
        "Santiago",
        "Lima",
        "Quito",
        "Bogota",
        "Caracas",
        "La Paz"});

    protected override void Init()
    {
        header = FindObjectOfType<PlayerHeader>();
        messages = new Queue<Message>();
        // Any other arg type, including null, is rejected.
        if (arg is Message)
        {
            RunSingle((Message)arg);
        }
        else if (arg is List<Message>)
        {
            RunList((List<Message>)arg);
        }
        else
        {
            throw new UnityException("Arg for this subview should be either a List<Message> or a Message");
        }
    }

    protected void RunSingle(Message message)
    {
        // additionalArguments carries the target city's object name.
        header.SetToPlayer(message.player);
        AnimateTo((string)message.additionalArguments);
        text.text = message.message();
        JukeBox.instance.StopThenPlay(message.voiceOver);
    }

    protected void RunList(List<Message> messages)
    {
        // Only the first message runs now; the rest wait in the queue for Continue.
        this.messages = new Queue<Message>(messages);
        RunSingle(this.messages.Dequeue());
    }

    public void Continue()
    {
        if (messages.Count > 0)
        {
            // Continue needs a prior RunSingle, since lastLocation names the marker to restore.
            GameObject.Find(lastLocation).GetComponentInChildren<Image>().sprite = normalMarker;
            RunSingle(messages.Dequeue());
        }
        else if (callback != null)
        {
            callback(null);
        }
    }

    private void Start()
    {
    }

    public void AnimateTo(string name)
    {
        this.lastLocation = name;
        // The previous message's move and zoom stop before this one's start on the shared clock.
        StopAllCoroutines();
        ResetAll();
        GameObject.Find(name).GetComponentInChildren<Image>().sprite = redMarker;
        // The move starts from startingPos, not from the camera's current spot, so each message's
        // flight begins from the same point.
        StartCoroutine(MoveTo(startingPos, GameObject.Find(name).transform.position));
        StartCoroutine(Zoom(endCameraSize));
    }

    /// <summary>
    /// Jumps the camera straight over the city and only animates the zoom.
    /// </summary>
    public void ZoomTo(string name)
    {
        ResetAll();
        MoveCameraTo(GameObject.Find(name).transform.position);
        StartCoroutine(Zoom(endCameraSize));
    }

    /// <summary>
    /// Returns the Coroutine so a caller can yield on it and wait for the whole leg.
    /// </summary>
    public Coroutine ZoomAndMoveTo(string name)
    {
        ResetAnimTime();
        return StartCoroutine(ZoomAndMoveToRoutine(name));
    }

    protected IEnumerator ZoomAndMoveToRoutine(string name)
    {
        //if target doesnt exist just exit
        if (GameObject.Find(name) == null)
        { yield break; }
        StartCoroutine(MoveTo(startingPos, GameObject.Find(name).transform.position));
        StartCoroutine(Zoom(endCameraSize));

        // Waits out the shared clock that the move and zoom advance; a missing target ends at once
        // without moving.
        while (currentAnimationTime <= totalAnimationTime)
        {
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Flies through each listed city in turn, with each leg starting where the last ended, and
    /// marks only the final city red; a missing name logs a warning and stops the tour early.
    /// </summary>
    protected IEnumerator SearchTour(List<string> list)
    {
        Vector3 oldStart = startingPos;
        var current = string.Empty;
        for (var i = 0; i < list.Count; i++)
        {
            current = list[i];
            if (GameObject.Find(current) == null)
            { Debug.LogWarning("Target city was not found, ending tour: " + current); yield break; }
            yield return ZoomAndMoveTo(current);
            startingPos = GameObject.Find(current).transform.position;
            // Clears the clock so the next leg animates from t = 0.
            ResetAnimTime();
            if (i == list.Count - 1)
            {
                GameObject.Find(current).GetComponentInChildren<Image>().sprite = redMarker;
            }
        }
        startingPos = oldStart;
        yield return null;
    }

    /// <summary>
    /// Returns amount random picks, duplicates allowed, followed by tail, so the list holds amount
    /// + 1 names; for example, amount 3 gives three random cities and then the target.
    /// </summary>
    protected List<string> GenerateAnimationList(string tail, int amount)
    {
        var list = new List<string>();
        for (int i = 0; i < amount; i++)
        {
            list.Add(countries[UnityEngine.Random.Range(0, countries.Count)]);
        }
        list.Add(tail);
        return list;
    }

    /// <summary>
    /// Visits every city in list order, zooming in on each and back out to startingCameraSize
    /// before the next, and stops at the first name not found in the scene.
    /// </summary>
    protected IEnumerator GlobalTour()
    {
        Vector3 oldStart = startingPos;
        var current = string.Empty;
        for (var i = 0; i < countries.Count; i++)
        {
            if (GameObject.Find(countries[i]) == null)
            {
                yield break;
            }
            current = countries[i];
            yield return ZoomAndMoveTo(current);
            startingPos = GameObject.Find(current).transform.position;
            ResetAnimTime();
            // Yielding the enumerator runs the zoom-out inline, timed against totalAnimationTime
            // from the clock that was just reset.
            yield return Zoom(startingCameraSize);
        }
        startingPos = oldStart;
        yield return null;
    }

    protected IEnumerator MoveTo(Vector3 start, Vector3 end)
    {
        // Quadratic Bezier whose control point sits at start.y - 0.85 * end.y, which bends the
        // flight path; the camera stays at z = -10.
        var control = new Vector3(start.x, start.y - (end.y * .85f), -10);
        float t = 0;
        while (t < 1)
        {
            // Raw progress is clock over duration before easing; the smootherstep below maps 0.25
            // to about 0.10 and 0.5 to 0.5, and the loop ends once the eased value reaches 1.
            t = currentAnimationTime / totalAnimationTime;

            // its Ken Perlins ease me function
            t = t * t * t * (t * (6f * t - 15f) + 10);
            // Lerping between the two lerps evaluates the curve at the eased t.
            var temp = Vector3.Lerp(Vector3.Lerp(start, control, t), Vector3.Lerp(control, end, t), t);
            cam.transform.position = new Vector3(temp.x, temp.y, -10);
            yield return null;
            // Time advances after the yield, so the first frame draws the start position.
            currentAnimationTime += Time.deltaTime;
        }

        yield return null;
    }

    protected void MoveCameraTo(Vector3 position)
    {
        cam.transform.position = new Vector3(position.x, position.y, -10);
    }

    protected IEnumerator Zoom(float cameraSize)
    {
        // Lerps from the size at call time, so calling it mid-zoom continues from wherever the
        // camera is.
        var currentSize = cam.orthographicSize;
        float t = 0;
        while (t < 1)
        {
            t = currentAnimationTime / totalAnimationTime;

            // Its just a ease function
            t = t * t * t * (t * (6f * t - 15f) + 10);
            cam.orthographicSize = Mathf.Lerp(currentSize, cameraSize, t);
            yield return null;
            currentAnimationTime += Time.deltaTime;
        }
        yield return null;
    }

    /// <summary>
    /// Same ease with its own duration, though it still reads and advances the shared clock.
    /// </summary>
    protected IEnumerator Zoom(float cameraSize, float totalAnimTime)
    {
        var currentSize = cam.orthographicSize;
        float t = 0;
        while (t < 1)
        {
            t = currentAnimationTime / totalAnimTime;

            t = t * t * t * (t * (6f * t - 15f) + 10);
            cam.orthographicSize = Mathf.Lerp(currentSize, cameraSize, t);
            yield return null;
            currentAnimationTime += Time.deltaTime;
        }

        yield return null;
    }

    protected void ResetAnimTime()
    {
        currentAnimationTime = 0;
    }

    /// <summary>
    /// Snaps the camera to startingCameraSize before a new leg, so the zoom-in always starts from
    /// the full-map size.
    /// </summary>
    protected void ResetAll()
    {
        cam.orthographicSize = startingCameraSize;
        ResetAnimTime();
    }
}
