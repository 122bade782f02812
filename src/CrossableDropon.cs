/*
 * Base for objects dropped on a grid point: on start it finds the point under it and attaches
 * itself. The point then forwards center crossings, which reach the subclass only while activation
 * is allowed.
 */
using UnityEngine;

public abstract class CrossableDropon : MonoBehaviour
{
    protected GridPoint gridpoint;

    private bool canActivate = true;

    // Called from Start: attaches the dropon to the grid point under it
    protected void OnStart()
    {
        this.gridpoint = GameGrid.Get().GetGridPointAt(this.transform.position);
        this.gridpoint.AttachDropon(this);
    }

    public void SetCanActivate(bool canActivate)
    {
        this.canActivate = canActivate;
    }

    public void NotifyCenterCrossed()
    {
        if (this.canActivate)
        {
            OnGridpointCenterCrossed();
        }
    }

    public virtual void NotifyPlayerLeft()
    {
    }

    protected abstract void OnGridpointCenterCrossed();
}
