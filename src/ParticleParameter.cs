/*
 * Scales one chosen start property of a ParticleSystem by a distance value. SetOriginalValue
 * stores the property's current value and must come first. ChangeValue always computes from that
 * stored value and never from the live one, so repeated calls do not compound.
 */
using UnityEngine;

[System.Serializable]
public class ParticleParameter {

    public enum Parameter { Velocity, Lifetime, Emission, StartSize, StartRotation}
    public Parameter Atribute;
    [Range(0f,10f)]
    public float Influence = 5;
    protected float originalValue;

    public void SetOriginalValue(ParticleSystem pr)
    {
        switch (Atribute)
        {
            case Parameter.Velocity:
                originalValue = pr.startSpeed;
                break;
            case Parameter.Lifetime:
                originalValue = pr.startLifetime;
                break;
            case Parameter.Emission:
                originalValue = pr.emissionRate;
                break;
            case Parameter.StartSize:
                originalValue = pr.startSize;
                break;
            case Parameter.StartRotation:
                originalValue = pr.startRotation;
                break;


        }
    }

    public void ChangeValue(ParticleSystem pr, float dist) {
        // The factor is dist times Influence. An original start speed of 2, with dist 0.5 and
        // Influence 5, gives dv 2.5 and a speed of 5; dist 0 gives 0.
        float dv = dist * Influence;
        switch (Atribute)
        {

            case Parameter.Velocity:
                pr.startSpeed = originalValue * dv;
                break;
            case Parameter.Lifetime:
                pr.startLifetime = originalValue * dv;
                break;
            case Parameter.Emission:
                pr.emissionRate = originalValue * dv;
                break;
            case Parameter.StartSize:
                pr.startSize = originalValue * dv;
                break;
            case Parameter.StartRotation:
                pr.startRotation = originalValue * dv;
                break;
        }
    }
}
