using UnityEngine;

/// <summary>
/// Drives every volume through a looping 0 to 1 percentage over timeItTakes seconds.
/// </summary>
public class PoliedroDeRevolucao : MonoBehaviour
{
    public OpenCloseVolume[] volumes;
    float percentage;
    float timeItTakes = 4; //seconds

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        percentage += Time.deltaTime / timeItTakes; //frame to percentage
        // Wraps back into [0, 1); e.g. 1.02 becomes 0.02, so the animation restarts instead of
        // overshooting.
        percentage -= Mathf.Floor(percentage);
        
        foreach (OpenCloseVolume o in volumes)
        {
            o.SetPercentage(percentage);

        }
        
    }
}
