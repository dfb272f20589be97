/*
 * Serializable set of scene changes applied together: light intensities, renderer materials, and
 * main textures of materials. Config must run before ApplyState. It creates fresh lookup
 * dictionaries and fills them from the paired arrays, once for each section whose change flag is
 * on. ApplyState then writes each stored value to its target for every section marked configured.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LightStance {

    public string state = "Lights ON";

    [Header("Lights")]
    [Space(12)]
    public bool changeLights = false;
    /// <summary>
    /// Set once a section stores at least one entry. Config never clears these flags, so a later
    /// Config leaves a section applying from its new and possibly empty dictionary.
    /// </summary>
    private bool configuredLights;
    public Light[] targetLights;
    public float[] targetIntensity;
    public Dictionary<Light, float> lightReferences;

    [Header("Objects")]
    [Space(12)]
    public bool changeMaterials = false;
    private bool configuredObjects;
    public GameObject[] targetObjects;
    public Material[] targetMaterials;
    public Dictionary<GameObject, Material> objectReferences;


    [Header("Materials")]
    [Space(12)]
    public bool changeTexturesInMaterial = false;
    private bool configuredMaterials;
    public Material[] targetGeneralMaterials;
    public Texture[] targetTextures;
    public Dictionary<Material, Texture> materialReferences;

    /// <summary>
    /// Pairs targetLights with targetIntensity by index. When the lengths differ, every light gets
    /// targetIntensity[0], so three lights with two values all take the first value.
    /// </summary>
    public void ConfigLights()
    {
        if (changeLights)
        {
            if (targetIntensity.Length > 0 && targetLights.Length > 0)
            {
                if (targetIntensity.Length == targetLights.Length)
                {
                    for (int i = 0; i < targetLights.Length; i++)
                    {

                        // A light listed twice keeps the intensity of its last occurrence.
                        if (lightReferences.ContainsKey(targetLights[i]))
                        {
                            lightReferences[targetLights[i]] = targetIntensity[i];
                        }
                        else
                        {
                            lightReferences.Add(targetLights[i], targetIntensity[i]);
                        }
                        configuredLights = true;
                    }

                }
                else
                {
                    Debug.Log("The number of lights and values are diferent , using the first for all values instead");
                    for (int i = 0; i < targetLights.Length; i++)
                    {

                        if (lightReferences.ContainsKey(targetLights[i]))
                        {
                            lightReferences[targetLights[i]] = targetIntensity[0];
                        }
                        else
                        {
                            lightReferences.Add(targetLights[i], targetIntensity[0]);
                        }
                        configuredLights = true;
                    }

                }
            }
            else
            {
                // An empty array on either side skips the section and leaves configuredLights
                // unchanged.
                Debug.Log("your are missing Some component References");
            }
        }

    }

    /// <summary>
    /// Pairs targetObjects with targetMaterials by index, so every object index must also exist in
    /// targetMaterials.
    /// </summary>
    public void ConfigObjects()
    {
        if (changeMaterials)
        {
            if (targetMaterials.Length > 0 && targetObjects.Length > 0)
            {
                for (int i = 0; i < targetObjects.Length; i++)
                {

                    if (objectReferences.ContainsKey(targetObjects[i]))
                    {
                        objectReferences[targetObjects[i]] = targetMaterials[i];
                    }
                    else
                    {
                        objectReferences.Add(targetObjects[i], targetMaterials[i]);
                    }
                    configuredObjects = true;
                }


            }
            else
            {
                Debug.Log("your are missing Some component References");
            }
        }
    }

    /// <summary>
    /// Uses the same by-index pairing for materials and the textures to assign as their main
    /// texture.
    /// </summary>
    public void ConfigMaterials()
    {
        if (changeTexturesInMaterial)
        {
            if (targetTextures.Length > 0 && targetGeneralMaterials.Length > 0)
            {
                for (int i = 0; i < targetGeneralMaterials.Length; i++)
                {

                    if (materialReferences.ContainsKey(targetGeneralMaterials[i]))
                    {
                        materialReferences[targetGeneralMaterials[i]] = targetTextures[i];
                    }
                    else
                    {
                        materialReferences.Add(targetGeneralMaterials[i], targetTextures[i]);
                    }
                    configuredMaterials = true;
                }


            }
            else
            {
                Debug.Log("your are missing Some component References");
            }
        }
    }

    

    /// <summary>
    /// Replacing the dictionaries first drops the entries from earlier calls; the three sections
    /// then fill independently.
    /// </summary>
    public void Config()
    {
        lightReferences = new Dictionary<Light, float>();
        objectReferences = new Dictionary<GameObject, Material>();
        materialReferences = new Dictionary<Material, Texture>();

        ConfigLights();
        ConfigObjects();
        ConfigMaterials();
    }

    public void ApplyState()
    {
        if (configuredLights)
        {
            foreach (Light g in lightReferences.Keys)
            {
                float v;
                if (lightReferences.TryGetValue(g, out v))
                {
                    g.intensity = v;
                }
            }
        }

        if (configuredObjects)
        {
            foreach (GameObject g in objectReferences.Keys)
            {
                Material v;
                if (objectReferences.TryGetValue(g, out v))
                {
                    // Each target object needs a Renderer for its material to be set.
                    g.GetComponent<Renderer>().material = v;
                }
            }
        }

        if (configuredMaterials)
        {
            // Setting mainTexture changes the Material object itself, so every renderer sharing
            // that material shows the new texture.
            foreach (Material g in materialReferences.Keys)
            {
                Texture v;
                if (materialReferences.TryGetValue(g, out v))
                {
                    g.mainTexture = v;
                }
            }
        }


    }
}
