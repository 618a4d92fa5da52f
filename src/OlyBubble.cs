/*
 * When enabled, a collectible bubble goes back to its start position and starts moving. When the
 * player's collider enters it, the bubble graphic is hidden and a particle burst and a sound play.
 */
using UnityEngine;

public class OlyBubble : MonoBehaviour
{
    [SerializeField]
    private MovingObject m_moving;

    [SerializeField]
    private Vector3 m_startPos;

    [SerializeField]
    private GameObject m_bubbles;

    [SerializeField]
    private GameObject m_particles;

    [SerializeField]
    private SoundLaunch m_bubbleSound;

    private void OnEnable()
    {
        RunBubbles();
    }

    private void OnDisable()
    {
        transform.localPosition = m_startPos;
        m_moving.enabled = false;
    }

    public void RunBubbles()
    {
        transform.localPosition = m_startPos;
        m_moving.enabled = true;
        m_bubbles.SetActive(true);
        // This clears any burst left over from an earlier pop before the bubble is shown again.
        m_particles.particleSystem.Stop();
        m_particles.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        // Only colliders that carry an OlyRunManager pop the bubble.
        OlyRunManager player = _col.GetComponent<OlyRunManager>();
        if (player)
        {
            m_bubbles.SetActive(false);
            m_particles.SetActive(true);
            m_particles.particleSystem.Play();
            m_particles.particleSystem.enableEmission = true;
            m_bubbleSound.playAsFx();
        }
    }
}
