/*
 * Message holder that finds its texts and buttons by scanning the prefab hierarchy and hides or
 * destroys itself on any button click. Codes index the texts first, then the button labels.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class UIMSimple : UIMHolder
{

    public List<UIMButton> buttons = new List<UIMButton>();
    public List<Text> texts = new List<Text>();

    protected override void Initialize()
    {
        // Scans only when a list is empty, so filled Inspector lists are kept; a scan appends to
        // both lists.
        if (buttons.Count == 0 || texts.Count == 0)
            ScanObject(gameObject);
    }

    public override void SetText(string text, int code)
    {
        // With 2 texts and 2 buttons, codes 0 and 1 set the texts, codes 2 and 3 set the labels of
        // buttons 0 and 1, and larger codes are ignored.
        if (code < texts.Count)
            texts[code].text = text;
        else if (code < texts.Count + buttons.Count)
            buttons[code - texts.Count].SetText(text);
    }

    public override void SetButton(UnityAction function, string text, int code)
    {
        if (code < buttons.Count)
        {
            buttons[code].SetText(text);
            buttons[code].SetFunction(function);
        }
    }

    public override void ButtonClicked(UIMButton callerButton)
    {
        if (!reusable)
            Destroy(gameObject);
        else
            gameObject.SetActive(false);
    }

    public void ScanObject(GameObject target)
    {
        ScanObject(target, null);
    }

    public void ScanObject(GameObject target, UIMButton parentButton)
    {
        Button b = target.GetComponent<Button>();
        Text t = target.GetComponent<Text>();

        UIMButton saveLastButton = null;

        if (b != null)
        {
            saveLastButton = new UIMButton(b, this);
            buttons.Add(saveLastButton);
            b.onClick.AddListener(saveLastButton.Run);
        }
        if (t != null)
        {
            // A Text on a direct child of a Button becomes that button's label if it has none yet;
            // otherwise it joins texts in scan order.
            if (parentButton != null)
                if (parentButton.buttonText == null)
                {
                    parentButton.buttonText = t;
                }
                else
                    texts.Add(t);
            else
                texts.Add(t);

        }

        // Enumerating the target's own Transform visits its direct children; each call passes down
        // the Button found here, or null, so only a button's direct children can supply its label.
        foreach (Transform child in target.GetComponentInChildren<Transform>())
            if (child.gameObject != target)
                ScanObject(child.gameObject, saveLastButton);
    }
}
