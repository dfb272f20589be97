using UnityEngine;

/// <summary>
/// OBS: Esse script existe apenas para teste, ele não faz parte da aula
/// </summary>
public class SwitchSceneTester : MonoBehaviour
{

    /// <summary>
    /// OBS: Esse uso de ZalreviaSceneManager funciona apenas dentro submúdulos de cada aula
    /// Deixo o uso aqui apenas como exemplo de como outros scripts converseiam com ele
    /// </summary>
    private void OnClick()
    {
        // Loads scene index 1. It only works inside the submodules of each lesson, as noted above.
        ZalreviaSceneManager.LoadMainScene();
    }
}
