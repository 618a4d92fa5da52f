using UnityEngine;

/// <summary>
/// Turns a press and release of mouse button 0 into a swipe up or down when the move is mostly
/// vertical and longer than m_minDistance pixels.
/// </summary>
public class SwipeDetection : MonoBehaviour
{
    public delegate void swipeCallback();

    public swipeCallback m_onSwipeUp;

    public swipeCallback m_onSwipeDown;

    [SerializeField]
    private float m_minDistance = 50f;

    private Vector3 m_pressPosition;

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            m_pressPosition = Input.mousePosition;
        }
        if (Input.GetMouseButtonUp(0))
        {
            Vector3 move = Input.mousePosition - m_pressPosition;
            if (Mathf.Abs(move.y) > m_minDistance && Mathf.Abs(move.y) > Mathf.Abs(move.x))
            {
                swipeCallback callback = (move.y > 0f) ? m_onSwipeUp : m_onSwipeDown;
                if (callback != null)
                {
                    callback();
                }
            }
        }
    }
}
