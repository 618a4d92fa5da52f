/*
 * Drives the player's Rigidbody2D in FixedUpdate. It moves vertically toward the height of the
 * current lane, which swipes choose, and horizontally back toward the start x with a pull that
 * weakens over time. Velocity is set directly on every step. While movement is disabled, velocity
 * is zeroed and swipes are ignored.
 */
using UnityEngine;

public class OlyRunMove : MonoBehaviour
{
    private const float m_deltaDist = 0.0001f;

    [SerializeField]
    private float m_xMove = 1f;

    [SerializeField]
    private float m_xSlowOverTime = 0.01f;

    [SerializeField]
    private float m_yMove = 1f;

    /// <summary>
    /// FixedUpdate scales these values by 768. Lane 0 is 460.8 units up, lane 2 is 460.8 down, and
    /// lane 1, the starting lane, is at 0.
    /// </summary>
    [SerializeField]
    private float[] m_laneHeights = new float[3] { 0.6f, 0f, -0.6f };

    [SerializeField]
    private Transform m_startPosition;

    [SerializeField]
    private SwipeDetection m_swipe;

    private Rigidbody2D m_rigidbody;

    private float m_xRealMove;

    private int m_indexLane;

    private bool m_isChangingLane;

    private bool m_canMove;

    private int IndexLane
    {
        get
        {
            return m_indexLane;
        }
        set
        {
            int lane = value;
            // The index is clamped, so swiping up in lane 0 stays in lane 0 and swiping down in
            // the last lane stays there.
            if (lane < 0)
            {
                lane = 0;
            }
            else if (lane >= m_laneHeights.Length)
            {
                lane = m_laneHeights.Length - 1;
            }
            m_indexLane = lane;
            m_isChangingLane = true;
        }
    }

    private void Awake()
    {
        m_canMove = true;
        m_isChangingLane = false;
        m_indexLane = 1;
        resetSpeed();
        m_rigidbody = GetComponent<Rigidbody2D>();
        // These subscriptions are undone in OnDestroy so a destroyed mover no longer receives
        // swipe events.
        m_swipe.m_onSwipeUp += OnSwipeUp;
        m_swipe.m_onSwipeDown += OnSwipeDown;
    }

    private void OnDestroy()
    {
        m_swipe.m_onSwipeUp -= OnSwipeUp;
        m_swipe.m_onSwipeDown -= OnSwipeDown;
    }

    private void FixedUpdate()
    {
        if (m_canMove)
        {
            // This decays the horizontal pull exponentially. With 0.01 and a 0.02 second step, it
            // shrinks by a factor of 0.9998 per step until resetSpeed restores it.
            m_xRealMove *= 1f - m_xSlowOverTime * Time.deltaTime;
            // Lerp gives a point a small fraction of the way toward the start x, and subtracting
            // the current x turns that into a velocity proportional to the remaining offset.
            // Mathf.Lerp clamps its t to 1.
            float x = Mathf.Lerp(transform.localPosition.x, m_startPosition.localPosition.x, m_xRealMove * 0.0001f * Time.deltaTime) - transform.localPosition.x;
            float laneGap = m_laneHeights[m_indexLane] * 768f - transform.localPosition.y;
            // Lerp from 0 gives laneGap * m_yMove * 0.01 * dt, so vertical speed is proportional to
            // the remaining distance to the lane.
            float y = Mathf.Lerp(0f, laneGap, m_yMove * 0.01f * Time.deltaTime);
            // m_isChangingLane is cleared once the player is within m_deltaDist of the target
            // height.
            if (Mathf.Abs(laneGap) < m_deltaDist)
            {
                m_isChangingLane = false;
            }
            m_rigidbody.velocity = new Vector2(x, y);
        }
        else
        {
            m_rigidbody.velocity = Vector2.zero;
        }
    }

    public void resetSpeed()
    {
        m_xRealMove = m_xMove;
    }

    public void enableMove()
    {
        m_canMove = true;
    }

    public void disableMove()
    {
        m_canMove = false;
    }

    private void OnSwipeUp()
    {
        if (m_canMove)
        {
            // The heights descend with the index, so moving up a lane means a lower index.
            IndexLane--;
        }
    }

    private void OnSwipeDown()
    {
        if (m_canMove)
        {
            IndexLane++;
        }
    }
}
