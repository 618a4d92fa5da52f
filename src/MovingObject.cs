/*
 * Moves a pooled block at a set velocity while the component is enabled, and hands it back to its
 * ObjectSpawner's free list when asked, placing it at one of its start points chosen at random.
 */
using UnityEngine;

public class MovingObject : MonoBehaviour
{
    private Transform m_transform;

    [SerializeField]
    private Vector3 m_movePower = new Vector3(-1f, 0f, 0f);

    public bool m_isBackground;

    [SerializeField]
    private Transform[] m_startPositions;

    private ObjectSpawner m_spawner;

    private bool m_isPaused;

    public float offset;

    public ObjectSpawner Spawner
    {
        set
        {
            m_spawner = value;
        }
    }

    private void Awake()
    {
        m_transform = transform;
        // The object starts disabled, so it only moves once Move enables it.
        Stop();
    }

    private void OnDisable()
    {
        // Each time the component is disabled, the block goes back to a start point picked at
        // random, so m_startPositions must not be empty.
        m_transform.position = m_startPositions[Random.Range(0, m_startPositions.Length)].position;
    }

    public void Move(Vector3 _power)
    {
        m_movePower = _power;
        enabled = true;
    }

    public void Pause()
    {
        m_isPaused = !m_isPaused;
    }

    public void PauseTrue()
    {
        m_isPaused = true;
    }

    public void PauseFalse()
    {
        m_isPaused = false;
    }

    public void Stop()
    {
        enabled = false;
        m_isPaused = false;
    }

    public void AddToSpawner()
    {
        if (m_spawner != null)
        {
            // ObjectSpawner.Reset loops until m_movingBlocks is empty, so it relies on this
            // removal.
            m_spawner.m_freeBlocks.Add(this);
            m_spawner.m_movingBlocks.Remove(this);
        }
        m_transform.position = m_startPositions[Random.Range(0, m_startPositions.Length)].position;
    }

    private void Update()
    {
        if (!m_isPaused)
        {
            // m_movePower is scaled by frame time, so it is measured in units per second.
            m_transform.Translate(m_movePower * Time.deltaTime);
        }
    }
}
