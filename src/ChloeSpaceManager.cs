/*
 * Tracks the player's oxygen, collected stars and travelled distance during a maze run, and
 * reports changes through callbacks that the game manager assigns. Oxygen drains and distance
 * updates each frame, but only while the collider is enabled. pause, unpause and onExitReached
 * switch the collider, and ChloeSpaceMove stops or restores movement alongside it. Trigger
 * handlers such as onWallHit, onBubbleTouched and onStarTouched change the counters and refresh
 * the view.
 */
using UnityEngine;

public class ChloeSpaceManager : MonoBehaviour
{
	
	
	/// <summary>
	/// Filled in Awake from the same GameObject, and read from outside to reach the accelerometer.
	/// </summary>
	public ChloeSpaceMove m_move;
	
	[SerializeField]
	private float m_travelRatio = 0.0097f; // 1 metre pour x pixels
	
	[SerializeField]
	private float m_oxygenLossPerSecond = 1; // 1 secondes par seconde => 100 sec
	
	[SerializeField]
	private float m_oxygenGain = 66; // 66s par bulles
	
	/// <summary>
	/// Held between 0 and 100 by gains; hits can push it below 0, and the next Update then ends the
	/// game.
	/// </summary>
	private float m_oxygenLevel;
	public float OxygenLevel{ get{return m_oxygenLevel; } }
	
	private int m_starCounter;
	public int StarCounter{ get{return m_starCounter; } }
	
	/// <summary>
	/// Distance banked and rounded at each maze exit.
	/// </summary>
	private int m_travelDistance;
	/// <summary>
	/// Returns the running total m_tempDistance rather than the banked int. Update refreshes it
	/// during play, and onExitReached zeroes it after banking.
	/// </summary>
	public float TravelDistance{ get {return m_tempDistance;} }
	
	/// <summary>
	/// Local x at init. Distance is measured from it, and the maze slide returns the player to the
	/// start position, so it stays valid across mazes.
	/// </summary>
	private float m_startX;
	
	private float m_tempDistance;
	
	private bool m_paused;
	
	
	
	
	public delegate void simpleCallback();
	public simpleCallback onLoose;
	public simpleCallback onExit;
	
	public simpleCallback onRefreshView;
	

	[SerializeField]
	private Animator m_animator;
	
	[SerializeField]
	private SoundLaunch m_soundHurt;
	
	[SerializeField]
	private SoundLaunch m_soundBubble;
	
	[SerializeField]
	private SoundLaunch m_soundStar;

	[SerializeField]
	private SoundLaunch m_soundEnd;
	
	void Awake()
	{
		m_move = GetComponent<ChloeSpaceMove>();
	}
	
	/// <summary>
	/// disableMove zeroes the velocity and saved velocity before the start x is read, so a new run
	/// does not inherit the last run's motion.
	/// </summary>
	public void init()
	{
		// A lost game disabled this component; a new session needs Update again.
		enabled = true;
		m_paused = false;
		m_move.disableMove();
		
		m_oxygenLevel = 100;
		m_starCounter = 0;
		
		m_startX = m_move.transform.localPosition.x;
		m_travelDistance = 0;
		m_tempDistance = 0f;
		
		if(onRefreshView != null)
		{
			onRefreshView();
		}
	}
	
	public void togglePause()
	{
		m_paused = !m_paused;
		if(m_paused)
			pause();
		else
			unpause();
	}
	
	public void pause()
	{
		collider2D.enabled = false;
		m_move.pauseMove();
	}
	
	public void unpause()
	{
		collider2D.enabled = true;
		m_move.enableMove();
	}
	
	void Update()
	{
		// The collider doubles as the "in play" flag, so pauses and maze slides neither drain
		// oxygen nor change distance.
		if(collider2D.enabled)
		{
			// Example: banked 20, moved 500 units right of m_startX, giving 20 + 500 * 0.0097 =
			// 24.85.
			m_tempDistance = m_travelDistance + (m_move.transform.localPosition.x - m_startX) * m_travelRatio;
			
			m_oxygenLevel -= Time.deltaTime * m_oxygenLossPerSecond;
			
			onRefreshView();
			
			if(m_oxygenLevel < 0)
			{
				m_soundEnd.playAsFx();
				// Disabling the component stops Update, so onLoose fires only once per run until
				// init re-enables it.
				enabled = false;
				
				onLoose();
			}
		}
	}
	
	public void onWallHit()
	{
		m_animator.SetTrigger("OnHurt");
		
		m_soundHurt.playAsFx();
		
		// No floor here; the loss is caught by the oxygen check in the next Update.
		m_oxygenLevel -= 10;
	}
	
	/// <summary>
	/// Freezes the player and banks the distance, for example 24.85 rounds to 25. It also grants 10
	/// oxygen capped at 100, then hands control to onExit.
	/// </summary>
	public void onExitReached()
	{
		m_move.disableMove();
		collider2D.enabled = false;
		m_travelDistance = Mathf.RoundToInt(m_tempDistance);
		m_tempDistance = 0;
		
		m_oxygenLevel += 10;
		
		if(m_oxygenLevel > 100)
		{
			m_oxygenLevel = 100;
		}
		
		if(onExit != null)
		{
			onExit();
		}
	}
	
	/// <summary>
	/// Called once the maze slide ends, giving back the collider and the velocity saved by any
	/// pause.
	/// </summary>
	public void onMazeSwitched()
	{
		unpause();
	}
	
	public void onBubbleTouched()
	{
		m_soundBubble.playAsFx();
		// Capped at 100, so 50 + 66 gives 100, not 116.
		m_oxygenLevel += m_oxygenGain;
		if(m_oxygenLevel > 100)
		{
			m_oxygenLevel = 100;
		}
		if(onRefreshView != null)
		{
			onRefreshView();
		}
	}
	
	public void onStarTouched()
	{
		m_soundStar.playAsFx();
		m_starCounter ++;
		if(onRefreshView != null)
		{
			onRefreshView();
		}
	}
}
