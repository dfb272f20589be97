/*
 * Pulse tip that replays particle effects each time InteractivityManager pulses its tips; it has
 * nothing to hide, and disabling it clears any particles left on screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class PulseInteractiveParticleTip : MonoBehaviour, IInteractiveTip
{
    public List<GameObject> myTips;

    void Awake()
    {
        InteractivityManager.Register(this);
    }

    public void Show()
    {
        foreach(GameObject go in myTips)
            if(go!=null && go.GetComponent<ParticleSystem>())
            {
                // Deactivating and then reactivating with playOnAwake set makes each particle
                // system start over on every Show.
                go.SetActive(false);
                go.GetComponent<ParticleSystem>().playOnAwake = true;
                go.SetActive(true);
            }
    }
    public void Hide()
    {

    }

    public InteractivityManager.TipType GetTipType()
    {
        return InteractivityManager.TipType.PULSE;
    }

    public bool IsShowable()
    {
        return gameObject.activeInHierarchy;
    }
    private void OnDisable()
    {
        if(myTips!=null)
        foreach(GameObject go in myTips)
            if(go!=null && go.GetComponent<ParticleSystem>())
            {
                go.GetComponent<ParticleSystem>().Clear();
            }
    }
}
