/*
 * A junction of the grid with four entry flags. It finds neighbours one unit away through GameGrid
 * and passes crossing and leaving notices to its one attached dropon, if it has one. It creates an
 * overlay sprite from OverlayManager's prefab the first time one is set. Static helpers turn
 * directions into unit vectors and rotate them by adding quarter turns modulo four.
 */
using UnityEngine;

public class GridPoint : MonoBehaviour
{
    public bool northEntry;
    public bool eastEntry;
    public bool southEntry;
    public bool westEntry;

    public bool isStartPoint = false;
    public GridPointDirection StartingDirection;

    public bool isCrossable = true;

    private CrossableDropon dropon;
    private SpriteRenderer overlay;

    public bool HasEntryPoint(GridPointDirection direction)
    {
        switch (direction)
        {
            case GridPointDirection.North:
                return this.northEntry;
            case GridPointDirection.East:
                return this.eastEntry;
            case GridPointDirection.South:
                return this.southEntry;
            // Any value other than North, East or South reads as West.
            default:
                return this.westEntry;
        }
    }

    public bool CanCross()
    {
        return this.isCrossable;
    }

    public GridPoint GetNeighbor(GridPointDirection direction)
    {
        // Null when no point lies one unit over, such as east of (9,1).
        return GameGrid.Get().GetGridPointAt((Vector2)this.transform.position + Vector2FromGridDirection(direction));
    }

    public void AttachDropon(CrossableDropon dropon)
    {
        // A later dropon replaces the earlier one.
        this.dropon = dropon;
    }

    public void NotifyCenterCrossed()
    {
        if (this.dropon != null)
        {
            this.dropon.NotifyCenterCrossed();
        }
    }

    public void NotifyPlayerLeft()
    {
        if (this.dropon != null)
        {
            this.dropon.NotifyPlayerLeft();
        }
    }

    public void SetOverlay(Sprite sprite)
    {
        // The overlay is instantiated once, at the point's position; later calls only swap its
        // sprite.
        if (this.overlay == null)
        {
            GameObject instance = Instantiate(OverlayManager.Get().gridpointOverlayPrefab);
            instance.transform.position = this.transform.position;
            this.overlay = instance.GetComponent<SpriteRenderer>();
        }

        this.overlay.sprite = sprite;
    }

    public static Vector2 Vector2FromGridDirection(GridPointDirection direction)
    {
        switch (direction)
        {
            case GridPointDirection.North:
                return new Vector2(0.0f, 1.0f);
            case GridPointDirection.East:
                return new Vector2(1.0f, 0.0f);
            case GridPointDirection.South:
                return new Vector2(0.0f, -1.0f);
            default:
                // As in HasEntryPoint, every other value maps to West, here (-1, 0).
                return new Vector2(-1.0f, 0.0f);
        }
    }

    public static GridPointDirection DirectionOppositeOf(GridPointDirection direction)
    {
        return Rotate(direction, RotationAmount.Half);
    }

    public static GridPointDirection DirectionRightFrom(GridPointDirection direction)
    {
        return Rotate(direction, RotationAmount.Quarter);
    }

    public static GridPointDirection DirectionLeftFrom(GridPointDirection direction)
    {
        return Rotate(direction, RotationAmount.ThreeQuarter);
    }

    // The directions run clockwise from North, so each quarter turn clockwise adds one
    private static GridPointDirection Rotate(GridPointDirection direction, RotationAmount amount)
    {
        return (GridPointDirection)(((int)direction + (int)amount) % 4);
    }
}
