/*
 * Passes restartTimes to SetRestarts before the base MeshMorpher start logic runs.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshFilter))]
public class MeshMorpherMulti : MeshMorpher
{
    public List<float> restartTimes;
    
    void Start()
    {
        if(restartTimes != null)
            SetRestarts(restartTimes);
        base.Start();
    }
}
