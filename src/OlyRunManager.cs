/*
 * init stops the OlyRunMove, restores its base speed and zeroes the elapsed counter. pause and
 * unpause switch the collider and the movement together, and Update treats the collider's enabled
 * state as the running flag. A physical collision plays the block animation, a hard shake and a
 * hurt sound, and leaving the collision schedules the unblock animation. onLoose and onRefreshView
 * are assigned from outside and may be null.
 */
using UnityEngine;

/// <summary>
/// Player component that counts distance while its collider is on, and gives hit feedback.
/// </summary>
public class OlyRunManager : MonoBehaviour
{
    public delegate void simpleCallback();

    /// <summary>
    /// These are x offsets used as the shake tween's target; the hard shake goes three times as far
    /// as the soft one.
    /// </summary>
    private const int m_xShakeHard = 15;

    private const int m_xShakeSoft = 5;

    public simpleCallback onLoose;

    public simpleCallback onRefreshView;

    [SerializeField]
    private Animator m_animator;

    [SerializeField]
    private SoundLaunch m_soundHurt;

    [SerializeField]
    private SoundLaunch m_soundEnd;

    [SerializeField]
    private TweenPosition m_shakeTween;

    private OlyRunMove m_move;

    private float m_oxygenLevel;

    private int m_starCounter;

    private int m_travelDistance;

    private float m_startX;

    /// <summary>
    /// This counts seconds rather than units: Update adds frame time to it only while the collider
    /// is enabled.
    /// </summary>
    private float m_tempDistance;

    private bool m_paused;

    public float TravelDistance
    {
        get
        {
            return m_tempDistance;
        }
    }

    private void Awake()
    {
        m_move = GetComponent<OlyRunMove>();
    }

    public void init()
    {
        m_paused = false;
        // After init the player stays still until unpause is called.
        m_move.disableMove();
        m_move.resetSpeed();
        m_startX = m_move.transform.localPosition.x;
        m_travelDistance = 0;
        m_tempDistance = 0f;
        if (onRefreshView != null)
        {
            onRefreshView();
        }
        // Calling AnimUnblock here clears any OnBlock trigger left over from the previous run.
        AnimUnblock();
    }

    public void togglePause()
    {
        // Pausing disables the collider, which also stops triggers and collisions.
        m_paused = !m_paused;
        if (m_paused)
        {
            pause();
        }
        else
        {
            unpause();
        }
    }

    public void pause()
    {
        GetComponent<Collider2D>().enabled = false;
        m_move.disableMove();
    }

    public void unpause()
    {
        GetComponent<Collider2D>().enabled = true;
        m_move.enableMove();
    }

    private void Update()
    {
        if (GetComponent<Collider2D>().enabled)
        {
            // For example, 42.4 seconds with the collider enabled gives 42.4, which the game
            // manager's label shows as "42".
            m_tempDistance += Time.deltaTime;
        }
    }

    public void ShakeSoft()
    {
        m_shakeTween.to = new Vector3(m_xShakeSoft, 0f, 0f);
        // Resetting first restarts the shake from its beginning, even if an earlier shake is still
        // playing.
        m_shakeTween.ResetToBeginning();
        m_shakeTween.PlayForward();
    }

    public void ShakeHard()
    {
        m_shakeTween.to = new Vector3(m_xShakeHard, 0f, 0f);
        m_shakeTween.ResetToBeginning();
        m_shakeTween.PlayForward();
    }

    private void OnCollisionEnter2D(Collision2D _col)
    {
        m_animator.SetTrigger("OnBlock");
        ShakeHard();
        m_soundHurt.playAsFx(1f);
        // Cancelling the pending unblock keeps the blocked animation when a new collision starts
        // within 0.1 seconds of the last exit.
        CancelInvoke("AnimUnblock");
    }

    private void OnCollisionExit2D(Collision2D _col)
    {
        Invoke("AnimUnblock", 0.1f);
    }

    private void OnCollisionStay2D(Collision2D _col)
    {
    }

    private void AnimUnblock()
    {
        // Clearing OnBlock first stops a queued block trigger from firing after the unblock.
        m_animator.ResetTrigger("OnBlock");
        m_animator.SetTrigger("OnUnblock");
    }
}
