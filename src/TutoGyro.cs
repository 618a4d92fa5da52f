/*
 * Loops a tilt tutorial. A moving object steps by the m_phases amounts, alternating horizontal and
 * vertical moves, while a tablet model leans toward each step's direction. OnEnable restarts the
 * sequence from the position captured in Awake.
 */
using UnityEngine;

public class TutoGyro : MonoBehaviour 
{
	
	[SerializeField]
	private Transform m_tablet;
	
	[SerializeField]
	private Transform m_movingObject;
	
	[SerializeField]
	private float m_angleBase = 10.0f;
	
	[SerializeField]
	private float m_distanceBase = 0.1f;
	
	/// <summary>
	/// With an odd count the axes shift each cycle: +2 in x, -3 in y, +1 in x, then +2 in y, and so
	/// on.
	/// </summary>
	[SerializeField]
	private int[] m_phases = new int[]{2, -3, 1};
	
	private int m_phaseIndex;
	
	private bool m_horizontalPart;
	
	private Quaternion m_lastRotation;
	private Vector3 m_lastPosition;
	
	private Vector3 m_startPos;

	
	void Awake()
	{
		m_startPos = m_movingObject.localPosition;
	}
	
	// Use this for initialization
	void OnEnable () 
	{
		m_lastRotation = Quaternion.identity;
		m_lastPosition = m_startPos;
		m_phaseIndex = 0;
		m_horizontalPart = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
		Vector3 pos = m_lastPosition;
		
		if(m_horizontalPart)
		{
			// The target is always one step from the last reached point, not from the current
			// position.
			pos += new Vector3(m_phases[m_phaseIndex], 0, 0);
		}
		else
		{
			pos += new Vector3(0, m_phases[m_phaseIndex], 0);
		}
		
		// The object goes toward pos while the tablet leans the step's way from its last rotation.
		m_movingObject.localPosition = Vector3.MoveTowards(m_movingObject.localPosition, pos, m_distanceBase);
		float angle = m_angleBase * Mathf.Sign(m_phases[m_phaseIndex]);
		m_tablet.localRotation = m_lastRotation * (m_horizontalPart ? Quaternion.Euler(0, 0, -angle) : Quaternion.Euler(angle, 0, 0));
		
		// MoveTowards lands exactly on the target, so exact equality ends each step.
		if(m_movingObject.localPosition == pos)
		{
			m_lastPosition = pos;
			m_horizontalPart = !m_horizontalPart;
			m_phaseIndex = (m_phaseIndex + 1) % m_phases.Length;
		}
	}
}
