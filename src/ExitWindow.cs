/*
 * Quit-confirmation window: OK quits the application, while No runs the optional onWindowDestroy
 * callback and then destroys this window.
 */
using System;
using UnityEngine;

public class ExitWindow : MonoBehaviour
{
    [SerializeField]
    private GameObject windowObject;
    [SerializeField]
    private GameObject foreGround;

    public Action onWindowDestroy;

    public void OnOkButtonClicked()
    {
        Application.Quit();
    }

    public void OnNoButtonClicked()
    {
        if (onWindowDestroy != null) onWindowDestroy();
        Destroy(gameObject);
    }
}
