using UnityEngine;

public class TriggerWall : MonoBehaviour
{
    /// <summary>
    /// The player bumps into the wall.
    /// </summary>
    private void OnCollisionEnter2D(Collision2D _col)
    {
        ChloeSpaceManager player = _col.gameObject.GetComponent<ChloeSpaceManager>();
        if (player)
        {
            player.onWallHit();
        }
    }
}
