/*
 * Sends blocks that leave this trigger zone back to their spawner, and reports a loss while the
 * player is inside the zone.
 */
using UnityEngine;

public class TriggerBlockEnd : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D _col)
    {
        MovingObject movingObject = _col.GetComponent<MovingObject>();
        if (!movingObject)
        {
            // Checking the parent catches blocks whose collider sits on a child object.
            movingObject = _col.GetComponentInParent<MovingObject>();
        }
        if (movingObject)
        {
            movingObject.Stop();
            movingObject.AddToSpawner();
        }
    }

    private void OnTriggerStay2D(Collider2D _col)
    {
        OlyRunManager player = _col.GetComponent<OlyRunManager>();
        // This fires on every physics step the player stays inside, as long as onLoose is set.
        if (player && player.onLoose != null)
        {
            player.onLoose();
        }
    }
}
