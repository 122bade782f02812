/*
 * Holds a flag that Activate sets and nothing here clears.
 */
using UnityEngine;

public class Activateable : MonoBehaviour
{
    public bool isActivated = false;

    public void Activate()
    {
        this.isActivated = true;
    }
}
