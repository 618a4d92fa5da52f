using UnityEngine;

public class TriggerBubble : MonoBehaviour
{
    /// <summary>
    /// The player takes the bubble's oxygen, and the bubble hides.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _col)
    {
        ChloeSpaceManager component = _col.GetComponent<ChloeSpaceManager>();
        if ((bool)component)
        {
            component.onBubbleTouched();
            base.gameObject.SetActive(value: false);
        }
    }
}
