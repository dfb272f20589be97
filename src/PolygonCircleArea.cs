/*
 * Activates only the levels entry at index lvl and hides every other one. It calls Play on this
 * object's AnimatorControl when that index exists; an out-of-range lvl hides them all.
 */
using UnityEngine;
using Lean.Transition;

public class PolygonCircleArea : MonoBehaviour
{
    public GameObject[] levels;

    public void ShowLevelOfDetail(int lvl)
    {
        for (int i = 0; i < levels.Length; i++)
        {
            if (i == lvl)
            {
                levels[i].SetActive(true);

                gameObject.GetComponent<AnimatorControl>().Play();
            }
            else
            {
                levels[i].SetActive(false);
            }
        }
    }
}
