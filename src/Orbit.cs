using UnityEngine;

public class Orbit : MonoBehaviour
{
    protected GameObject ToOrbit;

    public float orbitDistance = 6;

    public GameObject pointEffect;
    public Color effectColor;
    public float pointMultiplier = 1;

    protected GameObject orbiter;

    protected float counter = 0;

    //cria um objeto que vai ser desenhado pelo particle system 
    public GameObject PrepareOrbiter()
    {
        ToOrbit = this.gameObject;
       // The orbiter starts orbitDistance along world z from this object and is parented to it.
       GameObject created = new GameObject("Orbiter")
        {

            transform = { parent = transform,
                position = new Vector3(ToOrbit.transform.position.x, ToOrbit.transform.position.y, ToOrbit.transform.position.z + orbitDistance) },

        };

        return created;
    }

    // Start is called before the first frame update
    void Start()
    {
        orbiter = PrepareOrbiter();
        Invoke("StartOrbit", 1);
    }

    // Update is called once per frame
    void Update()
    {

    }

    //Gira o orbitador e deixa um rastro de particulas em x segundos
    public void OrbitAround()
    {
        // The rate is 324 degrees per second divided by pointMultiplier. Stopping after 1.1 ×
        // pointMultiplier seconds gives about 356 degrees, nearly one full lap.
        orbiter.transform.RotateAround(ToOrbit.transform.position, Vector3.up, 324 / pointMultiplier * Time.deltaTime);
        counter += Time.deltaTime;
        LeaveAPoint();
        if (counter >= 1.1f * (pointMultiplier))
        {
            CancelInvoke("OrbitAround");
            // Hides the orbiter from the hierarchy and keeps it from being saved.
            orbiter.hideFlags = HideFlags.HideAndDontSave;
        }
    }

    public void StartOrbit()
    {

        // Runs about 30 times per second, leaving one trace point per call.
        InvokeRepeating("OrbitAround", 0f, 0.033f);
    }

    //Deixa um ponto referente a posicao atual do orbitador
    public void LeaveAPoint()
    {
        GameObject temp = Instantiate(pointEffect, orbiter.transform.position, transform.rotation) as GameObject;

        // Prefabs without a ParticleSystem are still placed as trace points, just without colour
        // or lifetime changes.
        try
        {
            ParticleSystem ps = temp.GetComponent<ParticleSystem>();
            ps.startColor = effectColor;
            // The trace lifetime equals the orbit duration, so the earliest points fade as the lap
            // closes.
            ps.startLifetime = 1 * pointMultiplier * 1.1f;
        }
        catch { }

        temp.transform.parent = transform;
        temp.name = "tracePoint";
        temp.hideFlags = HideFlags.HideAndDontSave;
    }


}
