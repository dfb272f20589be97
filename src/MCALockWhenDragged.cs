/*
 * Keeps an MCALockCamera on this object, reusing or adding one. It is enabled from a click or drag
 * start until the drag ends or the mouse is released, locking camera interaction meanwhile.
 */
using UnityEngine;

public class MCALockWhenDragged : MonoBehaviour {
    MCALockCamera locker;

    void Awake() {
        if (!GetComponent<MCALockCamera>()) {
            locker = gameObject.AddComponent<MCALockCamera>();
        }
        else {
            locker = GetComponent<MCALockCamera>();
        }
        if (GetComponent<DragByCollider>()) {
            GetComponent<DragByCollider>().messageTargets.Add(gameObject);
        }
        // Starts disabled even when a reused MCALockCamera was enabled.
        locker.enabled = false;
    }

    public void WasClicked(Vector2 lastPost) {
        locker.enabled = true;
    }
    public void DragEnd(Vector2 lastPost) {
        locker.enabled = false;
    }
    public void MouseUp(Vector2 lastPost) {
        locker.enabled = false;
    }
    
    public void OnDragStart()
    {
        locker.enabled = true;
    }

    public void OnDragEnd()
    {
        locker.enabled = false;
    }
}
