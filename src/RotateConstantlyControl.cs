using UnityEngine;

/// <summary>
/// Before each rotation step, sets degreesPerSecond from the first matching-by-order entry in
/// intervals whose angle range contains the current angle. When no interval matches, it restores
/// the speed the component had at Start.
/// </summary>
public class RotateConstantlyControl : RotateConstantly
{
    [System.Serializable]
    public class AngleInterval
    {
        public float minAngle;
        public float maxAngle;
        public float speed;
    }

    public System.Collections.Generic.List<AngleInterval> intervals = new System.Collections.Generic.List<AngleInterval>();

    float startSpeed;

    private void Start()
    {
        startSpeed = degreesPerSecond;
    }

    private new void Update()
    {
        bool found = false;
        foreach (AngleInterval i in intervals)
        {
            // Every matching interval is applied in turn, so when ranges overlap the last one in
            // the list decides the speed.
            if (currAngle <= i.maxAngle && currAngle >= i.minAngle)
            {
                degreesPerSecond = i.speed;
                found = true;
            }
        }
        if (!found)
        {
            degreesPerSecond = startSpeed;
        }

        base.Update();
    }
}
