/*
 * Fades a renderer's material colour from fromColor to toColor after a wait, driven by a countdown
 * in Update, and sends ColorFadeEnd to this GameObject when the countdown ends. Play restarts the
 * countdown and also plays every linked ColorFade. Lock makes Play ignore calls until Unlock or
 * Reset.
 */
using UnityEngine;
using System.Collections.Generic;


public class ColorFade : MonoBehaviour {
    public Color fromColor;
    public Color toColor;
    public Renderer render;

    public bool autoPlay;
    public float timeout;
    public float waitTime;

    public bool inverted;
    public bool resetOnEnable = true;

    private float runningTime;
    private bool running;
    private bool locked;
    private bool initialized;

    public List<ColorFade> links = new List<ColorFade>();

    void Start(){
        if (render == null) {
            render = GetComponent<Renderer>();
        }
        if (autoPlay) Play();
        initialized = true;

    }
    void Update() {
        if (!running) return;

        // avança
        if (runningTime > 0) {
            TickDown();

        // acabou
        } else {
            running = false;
            SendMessage("ColorFadeEnd", SendMessageOptions.DontRequireReceiver);
        }

    }

    void OnEnable()
    {
        // initialized is set at the end of Start, so the first enable, which runs before Start,
        // skips the reset before render has been resolved.
        if (initialized && resetOnEnable){
            Reset();
        }
    }

    public void TickDown() {
        
        runningTime -= Time.deltaTime;
        // runningTime counts down from timeout; the colour holds for waitTime, then t climbs to 1.
        // With timeout 3 and waitTime 1, runningTime 1 gives t 0.5.
        float timeToFade = timeout - waitTime;
        if(runningTime > timeToFade) return;
        float t = (timeToFade - runningTime)/timeToFade; //entre zero e um
        render.material.color = Color.Lerp(fromColor, toColor, t);
    }

    public void Play() {
        if(locked) return;
        running = true;
        runningTime = timeout;
        render.material.color = fromColor;
        foreach(var link in links)
        {
            link.Play();
        }
    }
    public void Stop() {
        running = false;
    }

    public void Lock() {
        locked = true;
    }

    public void Unlock() {
        locked = false;
    }

    public void Reset() {
        running = false;
        locked = false;
        // inverted only decides which end colour Reset shows.
        if (!inverted){
            render.material.color = fromColor;
        }else{
            render.material.color = toColor;
        }
        if(autoPlay){
            Play();
        }
    }




}
