/*
 * On Android devices whose model string contains a fixed substring, stops problemCamera from
 * rendering each frame. Instead it renders the camera manually every repeatTime seconds, while any
 * render panel is active and no blocker is. Each manual render waits a frame, switches the
 * background camera to depth-only clearing, renders once, and restores the saved flags at end of
 * frame. ShouldBlockCameraRect applies the same device test, limited to two app names.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class T110Hacker : MonoBehaviour
{

    public Camera problemCamera;
    public GameObject[] renderPanels;
    public GameObject[] blockers;
    public MCSGDefault mainCam;
    float repeatTime = 0.3f;

    private void Start()
    {
        if(ShouldUseBackgroundCameraHack())
        {
            problemCamera.enabled = false;
            // The first call comes after 0.2 seconds and then every 0.3 seconds. The device check
            // is repeated on each tick.
            InvokeRepeating("RenderCamera", 0.2f, repeatTime);
        }
    }

    private void RenderCamera()
    {
        if(ShouldUseBackgroundCameraHack())
        {
            foreach(GameObject g in renderPanels)
            {
                // One active panel is enough to render, and any active blocker cancels the whole
                // tick. At most one render coroutine starts per tick.
                if(g.activeInHierarchy)
                {

                    foreach(GameObject b in blockers)
                    {
                        if(b.activeInHierarchy)
                        {
                            return;
                        }
                    }

                    StartCoroutine(DoTheRender());
                    return;
                }
            }
        }
    }

    private IEnumerator DoTheRender()
    {
        yield return null;

        CameraClearFlags clear = mainCam.GetBackgroundCamera().clearFlags;
        mainCam.GetBackgroundCamera().clearFlags = CameraClearFlags.Depth;

        problemCamera.Render();
        // Camera.Render draws even while the camera is disabled, and keeping it disabled stops it
        // from also rendering on its own.
        problemCamera.enabled = false;

        yield return new WaitForEndOfFrame();

        mainCam.GetBackgroundCamera().clearFlags = clear;
    }

    public static bool ShouldUseBackgroundCameraHack()
    {
        if(Application.platform == RuntimePlatform.Android &&
            SystemInfo.deviceModel.Contains("T110"))
        {
            return true;
        }

        return false;
    }

    public static bool ShouldBlockCameraRect()
    {
        if(Application.platform == RuntimePlatform.Android &&
            SystemInfo.deviceModel.Contains("T110"))
        {
            if(GlobalSettings.rawAppName == "FisicaOptica" || GlobalSettings.rawAppName == "ModelosAtomicos")
            {
                return true;
            }
        }

        return false;
    }

}
