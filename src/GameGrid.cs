/*
 * Registers the grid singleton, and in Awake snapshots every GridPoint then in the scene, so
 * points added later are never found. Lookups search that array linearly.
 */
using UnityEngine;

public class GameGrid : Singleton<GameGrid>
{
    private GridPoint[] gridPoints;

    void Awake()
    {
        RegisterSingletonInstance(this);

        this.gridPoints = FindObjectsOfType<GridPoint>();
    }

    public GridPoint GetGridPointAt(Vector2 position)
    {
        foreach (GridPoint gridPoint in this.gridPoints)
        {
            Vector2 offset = position - (Vector2)gridPoint.transform.position;

            // The first point whose unit square, centred on it, holds the position wins, so array
            // order decides on a shared edge.
            if (Mathf.Abs(offset.x) <= 0.5f && Mathf.Abs(offset.y) <= 0.5f)
            {
                return gridPoint;
            }
        }

        return null;
    }

    public GridPoint GetClosestStartPoint(Vector2 position)
    {
        GridPoint closestPoint = null;
        float closestDistance = float.MaxValue;

        foreach (GridPoint gridPoint in this.gridPoints)
        {
            float distance = (position - (Vector2)gridPoint.transform.position).magnitude;

            // Only start points count. Strict less-than keeps the first of equally distant ones,
            // and the result is null when there are none.
            if (gridPoint.isStartPoint && distance < closestDistance)
            {
                closestPoint = gridPoint;
                closestDistance = distance;
            }
        }

        return closestPoint;
    }
}
