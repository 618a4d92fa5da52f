/*
 * Keeps a pool of MovingObject blocks and launches a random free one each time a timer runs out.
 * Launched blocks move from m_freeBlocks to m_movingBlocks, and MovingObject.AddToSpawner moves
 * them back. Both block speed and launch interval scale with an acceleration that grows with play
 * time. The spawner disables itself in Start and only runs after Init. Disabling or enabling it
 * pauses or resumes every moving block.
 */
using System.Collections.Generic;
using UnityEngine;

public class ObjectSpawner : MonoBehaviour
{
    public List<MovingObject> m_freeBlocks;

    [HideInInspector]
    public List<MovingObject> m_movingBlocks;

    [SerializeField]
    private float m_newBlockDelay = 1.5f;

    [SerializeField]
    private float m_randomOffset = 0.5f;

    [SerializeField]
    private float m_moveSpeed = 1f;

    [SerializeField]
    private float m_accelerationOverTime = 0.01f;

    private float m_newBlockTimer;

    private float m_acceleration;

    private void Start()
    {
        enabled = false;
        for (int i = 0; i < m_freeBlocks.Count; i++)
        {
            // This back-reference is what lets a block return itself to this pool later.
            m_freeBlocks[i].Spawner = this;
        }
        m_movingBlocks = new List<MovingObject>();
    }

    public void Init()
    {
        m_newBlockTimer = m_newBlockDelay;
        m_acceleration = 1f;
        enabled = true;
    }

    public void Reset()
    {
        // Each pass stops the block at index 0, and AddToSpawner removes that block from
        // m_movingBlocks, which is what shrinks the list.
        while (m_movingBlocks.Count > 0)
        {
            m_movingBlocks[0].Stop();
            m_movingBlocks[0].AddToSpawner();
        }
    }

    private void OnDisable()
    {
        // This guards against the list not being assigned yet when the enabled state changes.
        if (m_movingBlocks != null)
        {
            for (int i = 0; i < m_movingBlocks.Count; i++)
            {
                m_movingBlocks[i].PauseTrue();
            }
        }
    }

    private void OnEnable()
    {
        if (m_movingBlocks != null)
        {
            for (int i = 0; i < m_movingBlocks.Count; i++)
            {
                m_movingBlocks[i].PauseFalse();
            }
        }
    }

    private void Update()
    {
        // Multiplying by 1 + rate * dt / acceleration adds rate * dt, so the acceleration grows
        // linearly. With 0.01 per second, it goes from 1 to 2 in 100 seconds.
        m_acceleration *= 1f + m_accelerationOverTime * Time.deltaTime / m_acceleration;
        if (m_newBlockTimer < 0f)
        {
            float blockOffset = 0f;
            if (m_freeBlocks.Count > 0)
            {
                int index = Random.Range(0, m_freeBlocks.Count);
                blockOffset = m_freeBlocks[index].offset;
                // The speed is fixed when the block is launched, so blocks launched later move
                // faster than earlier ones.
                m_freeBlocks[index].Move(new Vector3(-m_moveSpeed * m_acceleration, 0f, 0f));
                m_movingBlocks.Add(m_freeBlocks[index]);
                m_freeBlocks.RemoveAt(index);
            }
            // The timer is rearmed even when no block was free, so the next try comes after
            // another full interval.
            m_newBlockTimer = m_newBlockDelay + blockOffset;
            if (m_randomOffset > 0f)
            {
                m_newBlockTimer += Random.Range(-m_randomOffset, m_randomOffset);
            }
            // With a delay of 1.5, a block offset of 0, a random range of ±0.5 and an acceleration
            // of 2, the next launch comes in 0.5 to 1.0 seconds.
            m_newBlockTimer /= m_acceleration;
        }
        else
        {
            m_newBlockTimer -= Time.deltaTime;
        }
    }
}
