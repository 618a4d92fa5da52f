using UnityEngine;

public class TriggerStar : MonoBehaviour
{
    /// <summary>
    /// The player collects the star, which then hides.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D _col)
    {
        ChloeSpaceManager component = _col.GetComponent<ChloeSpaceManager>();
        if ((bool)component)
        {
            component.onStarTouched();
            base.gameObject.SetActive(value: false);
        }
    }
}
