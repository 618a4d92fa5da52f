using UnityEngine;

public class TriggerBubble : MonoBehaviour
{
    /// <summary>
    /// The player takes the bubble's oxygen, and the bubble hides.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _col)
    {
        ChloeSpaceManager player = _col.GetComponent<ChloeSpaceManager>();
        if ((bool)player)
        {
            player.onBubbleTouched();
            base.gameObject.SetActive(value: false);
        }
    }
}
