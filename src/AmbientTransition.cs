/*
 * Plays enter and exit transitions on an Animator and tracks whether the enter transition has
 * settled. Shift+E calls Enter, which plays "Enter" and restarts a coroutine that sets inside
 * after animationBufferTime; Shift+R calls Exit, which cancels that coroutine and clears the flag.
 * CheckState maps the flag to a camera color influence of 1 or 0.
 */
using UnityEngine;
using System.Collections;


public class AmbientTransition : MonoBehaviour {
    public Animator transitionAnimation;
    public GameObject target;
    public SetCameraBackgroundColor cam;
    public float animationBufferTime = .2f;
    [HideInInspector]
    public bool inside = false;

	void Update () {
        if (Input.GetKey(KeyCode.LeftShift))
        {
            if (Input.GetKeyDown(KeyCode.E))
            {
                Debug.Log("Enter");
                Enter();
            }
                if (Input.GetKeyDown(KeyCode.R))
                {
                    Debug.Log("Exit");
                    Exit();
                }
        }
	}

    public void Enter()
    {
        StopAllCoroutines();
        StartCoroutine(RunBufferTime());
        transitionAnimation.Play("Enter");

        if (target != null && target.GetComponent<MCam>())
        {
            MCam.GetInstance().Select(target);
        }


        
    }

    public void Exit()
    {
        Debug.Log(inside);
        StopAllCoroutines();
        // An Exit sooner than animationBufferTime after Enter (0.2 s by default) finds inside
        // still false and plays "FadeOut" instead of "Exit".
        if (inside)
        {
            transitionAnimation.Play("Exit");
            
        }
        else
        {
            transitionAnimation.Play("FadeOut");
        }
        inside = false;
        Debug.Log(inside);
    }

    IEnumerator RunBufferTime()
    {
        yield return new WaitForSeconds(animationBufferTime);
        inside = true;
        Debug.Log(inside);
    }

    public void CheckState()
    {
        if (inside)
        {
            cam.colorInfluence = 1;
        }
        else
        {
            cam.colorInfluence = 0;
        }
    }
}
