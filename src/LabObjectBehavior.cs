/*
 * Base for selectable lab objects that shows particle indicator objects while selected. Subclasses
 * call IndicatorTips. When showTips is on, it runs IndicatorsState. While the object is selected,
 * that turns the indicators on once if showIndicators is set and calls the virtual
 * ManageIndicators. When the object is not selected, it turns all indicators off. TimeCounter
 * counts down toward zero through RunCounter.
 */
using UnityEngine;

public class LabObjectBehavior : MonoBehaviour
{
    protected bool isSelected;
    public bool showTips = true;
    protected bool showIndicators;
    private bool indicatorsShowing;

    public GameObject[] particleIndicators;

    protected float TimeCounter;

    public void Select()
    {
        isSelected = true;

    }

    public void Desselect()
    {
        isSelected = false;
    }

    protected void TurnOnIndicators()
    {
        foreach (GameObject g in particleIndicators)
        {
           g.SetActive(true);
            
        }

        indicatorsShowing = true;
    }

    protected void TurnOffIndicators()
    {
        foreach (GameObject g in particleIndicators)
        {
            g.SetActive(false);
            
        }
        
        indicatorsShowing = false;
    }



  

    /// <summary>
    /// Counts down by frame time; a value that drops below zero is clamped to 0 on the next call.
    /// </summary>
    protected void RunCounter()
    {
        if (TimeCounter < 0)
        {
            TimeCounter = 0;
        }
        else if (TimeCounter > 0)
        {
            TimeCounter -= Time.deltaTime;
        }
    }

    protected virtual void ManageIndicators()
    {

        RunCounter();
       
    }

    private void IndicatorsState()
    {
        if (particleIndicators.Length > 0)
        {

            if (isSelected)
            {
                // indicatorsShowing keeps the indicators from being reactivated on every call
                // while selected.
                if (showIndicators && !indicatorsShowing)
                {
                    TurnOnIndicators();
                }

                ManageIndicators();


            }
            else
            {
                TurnOffIndicators();
            }
        }
    }

    protected void IndicatorTips()
    {
        if (showTips)
        {
            IndicatorsState();
        }
    }
}
