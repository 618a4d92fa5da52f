using UnityEngine;

public class TriggerExit : MonoBehaviour
{
    /// <summary>
    /// The player has reached the way out of the maze.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _col)
    {
        ChloeSpaceManager player = _col.GetComponent<ChloeSpaceManager>();
        if (player)
        {
            player.onExitReached();
        }
    }
}
