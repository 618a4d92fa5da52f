using UnityEngine;

public class TriggerStar : MonoBehaviour
{
    /// <summary>
    /// The player collects the star, which then hides.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _col)
    {
        ChloeSpaceManager player = _col.GetComponent<ChloeSpaceManager>();
        if (player)
        {
            player.onStarTouched();
            gameObject.SetActive(false);
        }
    }
}
