/*
 * Scrolls two UITexture UV rects sideways every frame, with the halo at half the background's
 * rate, and wraps x back down by 1 once it passes 1.
 */
using UnityEngine;

public class MovingBg : MonoBehaviour
{
    [SerializeField]
    private UITexture m_bgTexture;

    [SerializeField]
    private UITexture m_haloTexture;

    private void Update()
    {
        // At 0.2 UV units per second the background repeats every 5 seconds and the halo every 10.
        float scroll = Time.deltaTime * 0.2f;
        Rect uvRect = m_bgTexture.uvRect;
        uvRect.x += scroll;
        if (uvRect.x > 1f)
        {
            uvRect.x -= 1f;
        }
        m_bgTexture.uvRect = uvRect;
        uvRect = m_haloTexture.uvRect;
        uvRect.x += scroll * 0.5f;
        if (uvRect.x > 1f)
        {
            uvRect.x -= 1f;
        }
        m_haloTexture.uvRect = uvRect;
    }
}
