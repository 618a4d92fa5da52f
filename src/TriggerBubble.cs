using UnityEngine;

public class TriggerBubble : MonoBehaviour
{
    /// <summary>
    /// The player takes the bubble's oxygen, and the bubble hides.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _col)
    {
        ChloeSpaceManager player = _col.GetComponent<ChloeSpaceManager>();
        if (player)
        {
            player.onBubbleTouched();
            gameObject.SetActive(false);
        }
    }
}
