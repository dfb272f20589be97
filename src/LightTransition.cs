/*
 * Sets the intensity of every Light under target each frame from the current operation and factor.
 * The value is computed from the intensity the light had at Start, or from factor alone for SetTo
 * and OneMinus. Results never accumulate: an original of 2 with Add and factor 1 stays at 3 on
 * every frame. Public setters such as Add or SetTo change factor and operation together, and the
 * next Update shows the result.
 */
using UnityEngine;

public class LightTransition : MonoBehaviour
{
    public GameObject target;
    public float factor = 1;
    public Operation operation = Operation.Add;
    protected Light[] lights;
    protected float[] newValues;
    protected float[] oldValues;
    protected float[] originalValues;

    public enum Operation { SetTo, Multiply, Add, Subtract, Divide,OneMinus }

    private void Start()
    {
        BaseSetup();
    }

    private void Update()
    {
        CheckValues();
    }

    protected void BaseSetup()
    {
        // GetComponentsInChildren also returns lights on target itself. The arrays are sized to
        // match, so one index addresses the same light in each of them.
        lights = target.GetComponentsInChildren<Light>();
        originalValues = new float[lights.Length];
        oldValues = new float[lights.Length];
        newValues = new float[lights.Length];
        if (lights.Length > 0)
        {
            for (int i = 0; i < lights.Length; i++)
            {

                originalValues[i] = lights[i].intensity;
                oldValues[i] = originalValues[i];
                newValues[i] = originalValues[i];
            }
        }
    }

    protected void CheckValues()
    {
        for (int i = 0; i < lights.Length; i++)
        {
            ChangeValues(newValues[i], originalValues[i], lights[i]);
            oldValues[i] = lights[i].intensity;
        }

    }

    protected void ChangeValues(float nv, float ov, Light l)
    {

        // SetTo uses factor directly and OneMinus uses 1 minus factor, and both ignore the
        // original intensity.
        switch (operation)
        {
            case Operation.Multiply:
                nv = ov * factor;
                Calculate(nv, ov, l);
                break;
            case Operation.Add:
                nv = ov + factor;
                Calculate(nv, ov, l);
                break;
            case Operation.Subtract:

                nv = ov - factor;
                Calculate(nv, ov, l);
                break;
            case Operation.Divide:

                nv = ov / factor;
                Calculate(nv, ov, l);
                break;
            case Operation.SetTo:
                nv = factor;
                Calculate(nv, ov, l);
                break;
            case Operation.OneMinus:

                nv = 1 - factor;
                Calculate(nv, ov, l);
                if (l.intensity == nv)
                {
                    ov = nv;
                }
                break;
        }
    }

    protected void Calculate(float nv, float ov, Light l)
    {
        // Lerp with t 1 returns nv exactly, so the intensity is set in a single step.
        l.intensity = Mathf.Lerp(ov, nv, 1);
    }

    /// <summary>
    /// Multiply(0.5) on a light that started at 2 gives 1 from the next frame on.
    /// </summary>
    public void Multiply(float v)
    {
        factor = v;
        operation = Operation.Multiply;
    }

    public void Add(float v)
    {
        factor = v;
        operation = Operation.Add;
    }

    public void Subtract(float v)
    {
        factor = v;
        operation = Operation.Subtract;
    }

    public void Divide(float v)
    {
        factor = v;
        operation = Operation.Divide;
    }

    public void SetTo(float v)
    {
        factor = v;
        operation = Operation.SetTo;
    }
    public void OneMinus(float v)
    {
        factor = v;
        operation = Operation.OneMinus;
    }
}
