using UnityEngine;
using System.Collections;

public class MCAControlMove : MonoBehaviour {
    public static MCAControlMove instance;
    public MCam mcam;
    public float minDist;
    public float maxDist;
    Transform centre;
    Vector3 lastCentre;
    Vector3 lastCamPos;

    float defaultWaitTime = 0.5f;
    float waitTime = -1f;
    
    void Awake()
    {
        instance = this;
    }

    void Start() 
    {
        if (mcam == null) 
        {
            mcam = MCam.GetInstance();
        }
        mcam.onSelect           += new UnityEngine.Events.UnityAction(this.Select);
        mcam.onUnselect         += new UnityEngine.Events.UnityAction(this.UnSelect);

        InterfaceInitializer.instance.AddZoomListener(SetZoom);
    }

    void Update() {
        if (mcam == null || centre == null) {
            return;
        }

        if (lastCamPos != mcam.transform.position || lastCentre != centre.position) {
            CheckZoom();
        }
    }


    public void Select() {
        if (mcam == null) {
            return;
        }
        if (mcam.targetObject == null) {
            return;
        }

        MCTControlDistance mctcd = mcam.targetObject.GetComponent<MCTControlDistance>();
        if (mctcd == null) {
            return;
        }

        minDist = mctcd.minDistanceR;
        maxDist = mctcd.maxDistanceR;

        if (mctcd.center != null) {
            centre = mctcd.center;
        }
        else {
            centre = mctcd.transform;
        }
    }
    
    public void UnSelect()
    {
        // Zeroing the range disables SetZoom until another target with a distance control is
        // selected.
        minDist = maxDist = 0f;
    }

    public void CheckZoom() {
        lastCamPos = mcam.transform.position;
        lastCentre = centre.position;

        float dist = (lastCentre - lastCamPos).magnitude;
        // This maps the distance into the 0..1 range, e.g. a min of 2, a max of 10 and a distance
        // of 4 give 0.25, and the slider shows 0.75. Equal min and max divide by zero.
        float zoom = (dist - minDist) / (maxDist - minDist);

        mcam.GetComponent<Camera>().orthographicSize = dist;
        InterfaceInitializer.instance.SetZoom(1 - zoom, false);
    }

    public void SetZoom(float prop)
    {
        // Slider values are inverted, so 1 means the closest distance.
        prop = 1 - prop;
        // An unset or cleared range, with both values 0 after UnSelect, makes the slider do
        // nothing.
        if (minDist >= maxDist) {
            return;
        }

        float m = Mathf.Lerp(minDist, maxDist, prop);
        Vector3 pos = (mcam.transform.position - centre.position).normalized * m;
        pos += centre.position;

        mcam.GetComponent<Camera>().orthographicSize = m;
        // Moves directly, not through behaviours, so their clamps do not fight the slider; the
        // interaction lock still applies.
        mcam.MoveTo(pos, false);
    }

    public void UpdateZoomRangeAsync() 
    {
        if (mcam == null) {
            return;
        }

        if (mcam.targetObject == null) {
            return;
        }

        MCTControlDistance mctcd = mcam.targetObject.GetComponent<MCTControlDistance>();
        if (mctcd == null) {
            return;
        }

        float distToCam = Vector3.Distance(mcam.gameObject.GetComponent<Transform>().position, centre.position);

        //DON'T UPDATE THE ZOOM SLIDER IF NO NEW MINMAX DISTANCE IS BEING SET INCASE
        //CAMERA IS ALREADY CLOSE TO THE MAX SCREEN BEFORE IT'S ZOOMED OUT
        //SOLVES ISSUE WHERE THE SCREEN RETURN BACK TO IT'S ORIGINAL STATE (WORK
        //WORK WELL ON UNSELECT, BUT IT DIDN'T WORK THIS TIME WITH MAX MIN
        //COROUTINE
        if (mctcd.minDistanceR < distToCam && distToCam < mctcd.maxDistanceR)
        {
            return;
        }

        //CREATE A WAIT TIME TIMER AND THE COROUTINE IS ACTIVE IF IS -1
        if (waitTime <= 0)
        {
            // Each call restarts the half-second wait; only one coroutine runs, because the timer
            // is reset instead of a second coroutine being started.
            waitTime = defaultWaitTime;
            StartCoroutine(UpdateZoomRangeCoroutine(mctcd));
        }
        else
        {   
            //IF DON'T FORGET TO SET THE TIMER TO WAIT AS UPDATECOROUTINE IS NOT ACTIVE
            //BEFORE RETURNING
            waitTime = defaultWaitTime;
        }
    }

    IEnumerator UpdateZoomRangeCoroutine(MCTControlDistance mctcd)
    {
        //OTHERWISE WAIT FOR CAMERA TO STAY STILL FOR A SET AMOUNT OF TIME
        while (waitTime >= 0)
        {
            waitTime -= Time.deltaTime;
            // Setting -1 ends the loop and marks that no coroutine is active.
            if (waitTime <= 0) waitTime = -1;
            yield return null;
        }

        minDist = mctcd.minDistanceR;
        maxDist = mctcd.maxDistanceR;

        ZoomSliderHandler.instance.Refresh();
    }

}
