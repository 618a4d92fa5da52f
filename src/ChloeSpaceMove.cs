/*
 * Moves a Rigidbody2D with forces from the arrow keys and from a ControllerAccelerometer on the
 * same object, but only while movement is allowed. Pausing stores the current velocity and zeroes
 * it; enabling restores the stored value. Disabling clears both, so the next enable starts from
 * rest.
 */
using UnityEngine;


[RequireComponent(typeof(Rigidbody2D))]
public class ChloeSpaceMove : MonoBehaviour
{
	
	[SerializeField]
	private float m_moveForce = 1f;
	
	Rigidbody2D m_rigidbody;
	
	
	
	/// <summary>
	/// Gates both input paths in Update.
	/// </summary>
	private bool m_canMove;
	private Vector2 m_savedVelocity;
	
	/// <summary>
	/// Restores whatever pauseMove stored, or zero after disableMove.
	/// </summary>
	public void enableMove()
	{
		m_canMove = true;
		m_rigidbody.velocity = m_savedVelocity;
	}
	
	public void disableMove()
	{
		m_canMove = false;
		m_rigidbody.velocity = Vector2.zero;
		m_savedVelocity = Vector2.zero;
	}
	
	public void pauseMove()
	{
		Debug.Log("paused move");
		m_canMove = false;
		m_savedVelocity = m_rigidbody.velocity;
		m_rigidbody.velocity = Vector2.zero;
	}
	
	public ControllerAccelerometer m_accelerometer;
	
	void Awake()
	{
		m_canMove = true;
		m_rigidbody = GetComponent<Rigidbody2D>();
		m_savedVelocity = Vector2.zero;//sauvegarde la vitesse en pause
		m_accelerometer = GetComponent<ControllerAccelerometer>();
	}
	
	void Update()
	{
		
		if(m_canMove)
		{
			keyboardMove();
			acceleroMove();
		}
	}
	
	
	void keyboardMove()
	{
		if(Input.GetKey(KeyCode.RightArrow))
		{
			// Force is scaled by frame time, so holding a key pushes at the same rate regardless
			// of frame rate.
			m_rigidbody.AddForce(new Vector2(m_moveForce * Time.deltaTime, 0f));
		}
		if(Input.GetKey(KeyCode.LeftArrow))
		{
			m_rigidbody.AddForce(new Vector2(-m_moveForce * Time.deltaTime, 0f));
		}
		if(Input.GetKey(KeyCode.UpArrow))
		{
			m_rigidbody.AddForce(new Vector2(0f, m_moveForce * Time.deltaTime));
		}
		if(Input.GetKey(KeyCode.DownArrow))
		{
			m_rigidbody.AddForce(new Vector2(0f, -m_moveForce * Time.deltaTime));
		}
		
	}
	
	void acceleroMove()
	{
		Vector3 vec = m_accelerometer.outputAngle;
		
		// Tilt about the device's y axis pushes along screen x, and tilt about x pushes along
		// negative screen y.
		Vector2 dir = new Vector2(vec.y, -vec.x);
		
		// Shares m_moveForce with the keys, scaled down by a fixed factor.
		m_rigidbody.AddForce(dir * m_moveForce * Time.deltaTime * 0.03f);
	}
}
