/*
 * Shows one of five solidos entries at a time and translates between its index and a side count.
 * SetNumberOfSides maps 4, 6, 8, 12 or 20 to index 0 to 4 and activates only that entry.
 * GetNumberOfSides maps the first active entry back to its count. Start requires five entries and
 * begins with index 3, which reads back as 12.
 */
using UnityEngine;

public class PoliedroDePlatao : MonoBehaviour
{
    public GameObject[] solidos;

    // Start is called before the first frame update
    void Start()
    {
        // Any other length logs and returns, leaving each entry's active state as the scene set
        // it.
        if (solidos.Length != 5)
        {
            Debug.Log("Poliedro de platao nao foi settado corretamente!");
            return;
        }
        for (int i = 0; i < 5; i++)
        {
            if (i != 3)
            {
                solidos[i].SetActive(false);
            }
            else
            {
                solidos[i].SetActive(true);
            }
        }
    }

    public void SetNumberOfSides(int sides)
    {
        int i = -1;
        if (sides == 4)
        {
            i = 0;
        }
        else if(sides == 6)
        {
            i = 1;
        }
        else if (sides == 8)
        {
            i = 2;
        }
        else if (sides == 12)
        {
            i = 3;
        }
        else if (sides == 20)
        {
            i = 4;
        }
        // A count outside the five listed ones returns here, so the current entry stays active.
        if (i == -1)
        {
            return;
        }
        for (int j = 0; j < 5; j++)
        {
            if (j != i)
            {
                solidos[j].SetActive(false);
            }
            else
            {
                solidos[j].SetActive(true);
            }
        }
    }

    public int GetNumberOfSides()
    {
        for (int i = 0; i < 5; i++)
        {
            // activeInHierarchy also needs every parent to be active, so with this object's
            // hierarchy inactive the loop finds nothing and returns 0.
            if (solidos[i].activeInHierarchy)
            {
                if (i == 0)
                {
                    return 4;
                }
                else if (i == 1)
                {
                    return 6;
                }
                else if (i == 2)
                {
                    return 8;
                }
                else if (i == 3)
                {
                    return 12;
                }
                else if (i == 4)
                {
                    return 20;
                }
            }
        }
        return 0;
    }
}
