/*
 * A grid tile that, the first time the player crosses its center, spawns a splitter object aimed
 * at a target and hands it that target and a speed.
 */
using UnityEngine;

public class Splitter : CrossableDropon
{
    private bool hasActivated = false;

    public Activateable target;

    public float speed = 0.05f;

    private void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "Splitter.png");
    }

    // Start is called before the first frame update
    void Start()
    {
        // Base setup runs first; it sets the gridpoint that the overlay is applied to on the next
        // line.
        OnStart();

        gridpoint.SetOverlay(OverlayManager.Get().splitterOverlay);
    }

    protected override void OnGridpointCenterCrossed()
    {
        // hasActivated makes the spawn happen once per Splitter.
        if (!hasActivated)
        {
            GameObject instance = Instantiate(OverlayManager.Get().splitterPrefab);
            instance.transform.position = this.transform.position;

            Vector2 offsetFromTarget = target.transform.position - this.transform.position;
            // Rotates the spawn so that its local down points at the target; a target to the right
            // gives a signed angle of +90°.
            instance.transform.rotation = Quaternion.Euler(0.0f, 0.0f, Vector2.SignedAngle(Vector2.down, offsetFromTarget));

            SplitterSpawn splitter = instance.GetComponent<SplitterSpawn>();
            splitter.target = target;
            splitter.speed = speed;

            hasActivated = true;
        }
    }
}
