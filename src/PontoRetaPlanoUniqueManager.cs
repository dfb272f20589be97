/*
 * Lesson manager that records the selected step, starting on "pontos", and locks camera rotation
 * only while the step is "angulos" or "tales".
 */
using UnityEngine;
using UnityEngine.UI;

public class PontoRetaPlanoUniqueManager : UniqueLessonManager {


    private string step = "pontos";

    protected override void Initialize()
    {
        SetupStep("pontos");
    }

    public override void StepWasSelected(string stepID)
    {
        this.step = stepID;
        SetupStep(stepID);
    }

    public override void ExecuteUniqueAction(string name)
    {
    }

    public override bool LockRotationForCamera()
    {
        if (step == "angulos" || step == "tales")
            return true;

        return false;
    }
}
