/*
 * Holds sprite and prefab references that other components read through the singleton's Get(), as
 * Splitter does for its overlay and spawn prefab. It also watches for a held key combination that
 * shows a panel, slows the game and then closes the application. It registers itself as the
 * singleton in OnEnable, so lookups made before it is enabled return null.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class OverlayManager : Singleton<OverlayManager>
{
    public Sprite batteryOverlay;

    public Sprite doorClosedOverlay;
    public Sprite doorOpenOverlay;

    public Sprite resistorHorizontalOverlay;
    public Sprite resistorVerticalOverlay;

    public Sprite grounderOverlay;

    public Sprite powerSupplyOverlay;

    public Sprite chipPinHorizontalOverlay;
    public Sprite chipPinVerticalOverlay;

    public Sprite diodeOverlay;

    public Sprite splitterOverlay;
    public GameObject splitterPrefab;

    public GameObject gridpointOverlayPrefab;

    public GameObject crashTheGamePanelPrefab;
    public float applicationCloseWaitTime = 3.5f;

    /// <summary>
    /// The check runs every frame while all five keys are held, so each such frame starts another
    /// WaitThenQuit coroutine.
    /// </summary>
    private void Update()
    {
        // 'c' + 'r' + 'a' + 's' + 'h'
        if((Input.GetKey(KeyCode.C) && 
            Input.GetKey(KeyCode.R) && 
            Input.GetKey(KeyCode.A) && 
            Input.GetKey(KeyCode.S) && 
            Input.GetKey(KeyCode.H)))
        {
            CrashTheGame ctg = FindObjectOfType<CrashTheGame>();
            if(ctg != null)
            {
                // An existing CrashTheGame panel is notified again rather than a second one being
                // created.
                ctg.NotifyActivate();
            }
            else
            {
                Instantiate(crashTheGamePanelPrefab);
                // Slowing time to 5% does not delay the quit, because the wait below counts real
                // seconds.
                Time.timeScale = 0.05f;
            }

            StartCoroutine("WaitThenQuit");
        }
    }

    IEnumerator WaitThenQuit()
    {
        // WaitForSecondsRealtime ignores Time.timeScale, so with the default 3.5 the quit comes
        // 3.5 real seconds later.
        yield return new WaitForSecondsRealtime(applicationCloseWaitTime);

        Application.Quit();
    }

    private void OnEnable()
    {
        RegisterSingletonInstance(this);
    }
}
