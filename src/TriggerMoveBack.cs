/*
 * While the player is inside this trigger it is pushed by m_moveForce per second, and entering the
 * trigger gives a soft shake and a sound.
 */
using UnityEngine;

public class TriggerMoveBack : MonoBehaviour
{
    [SerializeField]
    private Vector3 m_moveForce;

    [SerializeField]
    private SoundLaunch m_shockSound;

    private void OnTriggerStay2D(Collider2D _col)
    {
        OlyRunManager player = _col.GetComponent<OlyRunManager>();
        if (player)
        {
            // Translate uses the player's local space by default and moves the transform directly
            // rather than through its Rigidbody2D.
            player.transform.Translate(m_moveForce * Time.deltaTime);
        }
    }

    private void OnTriggerEnter2D(Collider2D _col)
    {
        OlyRunManager player = _col.GetComponent<OlyRunManager>();
        if (player != null)
        {
            player.ShakeSoft();
            m_shockSound.playAsFx();
        }
    }
}
