/*
 * Slows the whole game by setting the global time scale when notified.
 */
using UnityEngine;

public class CrashTheGame : MonoBehaviour
{
    public float crashTimeScale = 0.05f;

    public void NotifyActivate()
    {
        Time.timeScale = this.crashTimeScale;
    }
}
