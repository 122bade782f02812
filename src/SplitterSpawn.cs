/*
 * A spark that moves a fixed distance toward its target each physics step. Once within that
 * distance, it activates the target and removes itself from the scene.
 */
using UnityEngine;

public class SplitterSpawn : MonoBehaviour
{
    public Activateable target;

    public float speed;

    void FixedUpdate()
    {
        Vector2 offsetFromTarget = this.target.transform.position - this.transform.position;

        if (offsetFromTarget.magnitude <= this.speed)
        {
            this.target.Activate();
            Destroy(this.gameObject);
        }
        else
        {
            this.transform.position = (Vector2)this.transform.position + offsetFromTarget.normalized * this.speed;
        }
    }
}
