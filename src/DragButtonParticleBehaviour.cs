/*
 * Ties a particle system to a LineDrawer line: unless playAtStart is set, Start pauses the
 * particles and zeroes the line width. Play restarts both and restores the width read at Start,
 * and Reset undoes them after one particle start lifetime.
 */
using UnityEngine;

public class DragButtonParticleBehaviour : MonoBehaviour
{
    public bool playAtStart;
    protected ParticleSystem ps;
    public LineDrawer ld;
    protected Color originalColor;
    protected float originalLineSize;
    // Start is called before the first frame update
    void Start()
    {
        originalColor = ld.initialColor;
        originalLineSize = ld.lineSize;
        ps = gameObject.GetComponent<ParticleSystem>();
        if (!playAtStart)
        {            
            ps.Pause();
            ld.lineSize = 0;
        }
    }

    public void Play()
    {
        ps.Play();
        ld.lineSize = originalLineSize;
        Invoke("Reset", ps.startLifetime);
    }

    protected void Reset()
    {
        ps.Stop();
        ld.lineSize = 0;
    }
}
