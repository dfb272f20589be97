/*
 * Mirrors this object's position across the X axis onto toMirror by negating x, so a local x of 2
 * places toMirror at -2. Local mode can keep toMirror's own height. The update runs every frame
 * when autoUpdate is on, or on WasDragged messages, and each update also runs the inherited
 * indicator logic.
 */
using UnityEngine;

public class MirroringBehaviour : LabObjectBehavior {

    public GameObject toMirror;
    public bool isLocal = true;
    public bool autoUpdate = true;
    protected Transform self;
    
    public bool keepHeight;

    private void Start()
    {
        self = transform;
    }

    private void Update()
    {
        if (autoUpdate)
        {
            UpdateMirror();
        }
    }



    public void UpdateMirror()
    {
        if (isLocal)
        {
            if (!keepHeight)
            {
                toMirror.transform.localPosition = new Vector3(self.localPosition.x * -1, self.localPosition.y, self.localPosition.z);
            }else
            {
                toMirror.transform.localPosition = new Vector3(self.localPosition.x * -1, toMirror.transform.localPosition.y, self.localPosition.z);
            }
        }
        else
        {
            toMirror.transform.position = new Vector3(self.position.x * -1, self.position.y, self.position.z);
        }

        IndicatorTips();

    }

    public void WasDragged(Vector2 delta)
    {
        UpdateMirror();
    }
}
