/*
 * Moves a GameObject hierarchy onto one layer and remembers each object's previous layer so that
 * Restore can put it back. A single shared instance is used, so the layer passed to the first
 * ChangeLayers call also holds for later calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class Exp_LayerChanger {
    private int targetLayer;
    private static Exp_LayerChanger instance;
    private Dictionary<GameObject, int> objects = new Dictionary<GameObject, int>();
    public readonly string exception = "_NOLC";
    
    private Exp_LayerChanger(int layer) {
        targetLayer = layer;
    }
    
    
    public static Exp_LayerChanger ChangeLayers(GameObject go, int targetLayer) {
        if (instance == null) {
            instance = new Exp_LayerChanger(targetLayer);
        }
        instance.AddAll(go);
        return instance;
    }
    
    private void AddAll(GameObject go) {
        if (!AddItem(go)) { return; }
        // GetComponentsInChildren returns go itself and its descendants, so AddItem's duplicate
        // check keeps the recursion from processing an object twice.
        Transform[] children = go.GetComponentsInChildren<Transform>();
        go.layer = targetLayer;
        foreach (Transform child in children) {
            if (!child.name.EndsWith(exception)) {
                AddAll(child.gameObject);
            }
        }
    } 
    
    private bool AddItem(GameObject go) {
        if (objects.ContainsKey(go)) { return false; }
        objects.Add(go, go.layer);
        return true;
    }
    
    /// <summary>
    /// Clearing lets the next pickup record fresh layers.
    /// </summary>
    public void Restore() {
        foreach (GameObject go in objects.Keys) {
            go.layer = objects[go];
        }
        objects.Clear();
    }
}
