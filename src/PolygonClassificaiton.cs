using UnityEngine;

/// <summary>
/// Shows one of its example polygons: the convex one, the non-convex one or the star.
/// </summary>
public class PolygonClassificaiton : MonoBehaviour
{
    public GameObject convex;
    public GameObject nonConvex;
    public GameObject star;

    public void ShowConvex()
    {
        Show(convex);
    }

    public void ShowNonConvex()
    {
        Show(nonConvex);
    }

    public void ShowStar()
    {
        Show(star);
    }

    private void Show(GameObject shown)
    {
        foreach (GameObject example in new GameObject[] { convex, nonConvex, star })
        {
            if (example != null)
            {
                example.SetActive(example == shown);
            }
        }
    }
}
