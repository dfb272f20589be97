/*
 * Base for message prefabs driven by UIMessager: subclasses map integer codes to texts and buttons
 * and decide what a click does. Each UIMButton wraps a prefab Button, runs its assigned action and
 * then reports the click to its holder. Awake runs the subclass's Initialize once through Init.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public abstract class UIMHolder : MonoBehaviour
{

    public enum UIMActions
    {
        hide,
        show,
        destroy,
        enableButton,
        disableButton,
        none
    }
    [Serializable]
    public class UIMButton
    {
        public Text buttonText;

        public Button buttonHolder;
        UIMHolder holder;
        private UnityAction targetFunction;

        public UIMButton(Button button, UIMHolder holder)
        {
            buttonHolder = button;
            this.holder = holder;
        }

        public void Run()
        {
            // The assigned action runs before the holder handles the click, so it still runs even
            // when the holder then destroys or hides the message.
            if (targetFunction != null)
                targetFunction();
            holder.ButtonClicked(this);
        }

        public void SetText(string text)
        {
            if (buttonText != null)
                buttonText.text = text;
        }
        public void SetFunction(UnityAction targetFunction)
        {
            this.targetFunction = targetFunction;
        }
    }
    private bool initilized;

    public bool reusable;

    /**
     * Sets the text at indice.
     * */
    public abstract void SetText(string text, int code);
    public abstract void SetButton(UnityAction function, string text, int code);

    public abstract void ButtonClicked(UIMButton callerButton);

    void Awake()
    {
        if (!initilized) Init();
    }
    protected virtual void Init()
    {
        Initialize();
        initilized = true;
    }

    /**
     * Get references to elements in the prefab
     * */
    protected abstract void Initialize();

}
