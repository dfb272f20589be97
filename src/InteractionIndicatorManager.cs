/*
 * Keeps a list of indicator objects and sends Play to each of them. Objects that have no Play
 * method are passed over without error.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractionIndicatorManager : MonoBehaviour
{
   public  List<GameObject> indicators;

    public void AddItem(GameObject item)
    {
        indicators.Add(item);
    }

    public void Play()
    {
        if(indicators.Count > 0)
        {
            foreach(GameObject g in indicators)
            {
                g.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
