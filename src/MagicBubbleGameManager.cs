/*
 * Runs the bubble maze game. It keeps a visible current maze at x 0 and a hidden next maze at x
 * 1024, and it wires the player's refresh, exit and loss callbacks. When the player reaches an
 * exit, both mazes and the player slide left until the next maze sits at 0; then a new hidden maze
 * is built. A session starts with optional help, then a countdown that unpauses the player. A loss
 * destroys the mazes, fades, and shows the scores against bests saved with ES2.
 */
using UnityEngine;

public class MagicBubbleGameManager : MonoBehaviour
{
	private const float fadeDelay = 0.5f;
	public const int answerCount = 4;
	
	[SerializeField]
	private ChloeSpaceManager m_player;
	
	[SerializeField]
	private Transform m_playerStartPosition;
	
	[SerializeField]
	private UISprite m_airFilledSprite;
	
	[SerializeField]
	private UILabel m_starCounterLabel;
	
	[SerializeField]
	private UILabel m_distanceLabel;
	
	[SerializeField]
	private Transform[] m_mazes;
	
	[SerializeField]
	private float m_moveMazeSpeed = 1.0f;
	
	private Transform m_currentMaze;
	
	private Transform m_nextMaze;
	
	private int m_lastMazeIndex;
	
	[SerializeField]
	private Transform m_ingameContainer;
	
	private bool m_moveMazePhase;
	
	private float m_moveMazeTimer;
	
	private float m_moveMazeX;
	
	private float m_movePlayerX;

	
	[SerializeField]
	private TweenColor questionFadeTweener;
	
	[SerializeField]
	private SoundLaunch soundGood;
	
	[SerializeField]
	private SoundLaunch soundBad;

	private bool displayHelp;
	[SerializeField]
	private GameObject helpObject;
	[SerializeField]
	private GameObject outOfTimeCollider;

	private int countdownIndex;
	
	private bool isPaused;
	private bool gameRunning;
	private bool runningBeforePause;
	
	[SerializeField]
	private int startCoundown;
	[SerializeField]
	private UILabel countdownLabel;
	[SerializeField]
	private SoundLaunch countDownSound;
	

	
	//ending game result
	[SerializeField]
	private GameObject finishGameObject;
	
	[SerializeField]
	private GameObject newBestScoreObject;
	
	private int distance;
	private int star;
	private int starTotal;
	
	[SerializeField]
	private UILabel counterDistLabel;
	[SerializeField]
	private UILabel counterStarLabel;
	[SerializeField]
	private UILabel counterStarTotalLabel;
	
	[SerializeField]
	private UILabel previousBestDistLabel;
	[SerializeField]
	private UILabel previousBestStarLabel;
	[SerializeField]
	private UILabel previousBestStarTotalLabel;
	
	
	[SerializeField]
	private StarHandler starHandler;
	
	private int scoreDone;
	
	/// <summary>
	/// Locks autorotation to the landscape side active on enable; OnDisable allows both sides
	/// again.
	/// </summary>
	void OnEnable()
	{
		Debug.Log(Screen.orientation);
		if(Screen.orientation == ScreenOrientation.LandscapeLeft)
		{
			Screen.autorotateToLandscapeRight = false;
		}
		else
		{
			Screen.autorotateToLandscapeLeft = false;
		}	
	}
	
	void OnDisable()
	{
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToLandscapeLeft = true;
	}
	
	
	
	void Start()
	{
		displayHelp = true;
		Debug.Log("display help = true");
		init();
	}
	
	/// <summary>
	/// The first call (help pending) starts at once; later calls wait 1 s. Invoke uses the method
	/// name, so renaming startGameSession breaks it.
	/// </summary>
	public void init()
	{
		isPaused = false;
		Debug.Log("is paused = false");
		
		questionFadeTweener.duration = 1.0f;
		
		m_player.onRefreshView = refreshView;
		m_player.onExit = exitMaze;
		m_player.onLoose = looseGame;
		outOfTimeCollider.SetActive(true);
		
		if(displayHelp)
		{
			startGameSession();
		}
		else 
		{
			Invoke("startGameSession", 1.0f);
		}
	}
	
	private void refreshView()
	{
		m_distanceLabel.text = m_player.TravelDistance.ToString("0");
		// Oxygen 0 to 100 maps onto fill 0 to 1; for example, 66 gives 0.66.
		m_airFilledSprite.fillAmount = m_player.OxygenLevel * 0.01f;
		m_starCounterLabel.text = m_player.StarCounter.ToString("0");
	}
	
	private void exitMaze()
	{
		m_moveMazePhase = true;
		
		m_moveMazeTimer = 0;
		
		// Captures the start points that moveMazeUpdate interpolates from.
		m_moveMazeX = m_nextMaze.localPosition.x;
		
		m_movePlayerX = m_player.transform.localPosition.x;
		
		m_nextMaze.renderer.enabled = true;
	}
	
	private void moveMazeUpdate()
	{
		if(m_moveMazePhase && !isPaused)
		{
			// The timer runs from 0 to 1 and is clamped, so a slide lasts 1 / m_moveMazeSpeed
			// seconds, which is 1 s at the default.
			m_moveMazeTimer += Time.deltaTime * m_moveMazeSpeed;
			
			if(m_moveMazeTimer > 1)
			{
				m_moveMazeTimer = 1;
				m_moveMazePhase = false;
			}
			
			float x = Mathf.Lerp(m_moveMazeX, 0, m_moveMazeTimer);
			float y = Mathf.Lerp(m_movePlayerX, m_playerStartPosition.localPosition.x, m_moveMazeTimer);
			
			Vector3 pos = m_player.transform.localPosition;
			pos.x = y;
			m_player.transform.localPosition = pos;
			
			pos = m_nextMaze.localPosition;
			pos.x = x;
			m_nextMaze.localPosition = pos;
		
			// The current maze stays one maze-offset left of the next; with the next maze starting
			// at 1024, the current one goes from 0 to -1024.
			pos.x -= m_moveMazeX;
			m_currentMaze.localPosition = pos;
			
			// On the final step the mazes swap, a new hidden maze is made, and the old one is
			// destroyed. Its star count is then added to the total used for scoring.
			if(!m_moveMazePhase)
			{
				Transform t = m_currentMaze;
				
				m_currentMaze = m_nextMaze;
				m_nextMaze = generateNextMaze();
				
				m_player.onMazeSwitched();
				
				t.gameObject.SetActive(false);
				Destroy(t.gameObject);
				
				starTotal += m_currentMaze.GetComponentsInChildren<TriggerStar>().Length;
			}
		}
	}
	
	private void looseGame()
	{
		// The guard means a second loss signal does nothing until a countdown sets gameRunning
		// again.
		if(gameRunning)
		{
			gameRunning = false;
			
			
			Transform t = m_currentMaze;
			
			t.gameObject.SetActive(false);
			Destroy(t.gameObject);
			
			t = m_nextMaze;
			
			t.gameObject.SetActive(false);
			Destroy(t.gameObject);
			
			
			m_currentMaze = null;
			m_nextMaze = null;
			
			SceneTransitionManager.instance.showFadeOnly();
			// The delay lets the fade cover the screen before the results appear.
			Invoke("prepareEnd", 1.5f);
		}
		
	}
	
	private void prepareEnd()
	{
		finishGameObject.SetActive(true);
		endScore();
	}
	
	private Transform generateNextMaze()
	{
		int index = 0;
		// Any index is accepted while m_lastMazeIndex is -1. After that, the draw repeats until it
		// differs from the previous one, which needs at least two mazes.
		do
		{
			index = UnityEngine.Random.Range(0, m_mazes.Length);
		}while(index == m_lastMazeIndex);
		
		m_lastMazeIndex = index;
		
		Transform t = Transform.Instantiate(m_mazes[index]) as Transform;
		
		t.parent = m_ingameContainer;
		t.localScale = Vector3.one;
		// Parked off to the right and hidden until exitMaze reveals it.
		t.localPosition = new Vector3(1024, 0.0f, 0.0f);
		t.renderer.enabled = false;
		
		return t;
	}
	
	private void startGameSession()
	{
		Transform t = m_currentMaze;
		if(t != null)
		{
			t.gameObject.SetActive(false);
			Destroy(t.gameObject);
		}
		
		
		t = m_nextMaze;
		if(t != null)
		{
			t.gameObject.SetActive(false);
			Destroy(t.gameObject);
		}
		

		
		m_currentMaze = null;
		m_nextMaze = null;
		
		
		// Reset so the first maze of a session may be any prefab.
		m_lastMazeIndex = -1;
		
		m_currentMaze = generateNextMaze();
		m_currentMaze.localPosition = Vector3.zero;
		m_currentMaze.renderer.enabled = true;
			
		m_nextMaze = generateNextMaze();
			
		
		m_moveMazePhase = false;
		
		m_player.transform.position = m_playerStartPosition.position;
		m_player.init();
		// Starts frozen; the countdown unpauses the player.
		m_player.pause();
		
		outOfTimeCollider.SetActive(true);
		
		
		finishGameObject.SetActive(false);
		gameRunning = false;
		Debug.Log("timer running = false");
		
		distance = 0;
		counterDistLabel.text = distance.ToString("00");
		
		star = 0;
		counterStarLabel.text = star.ToString("00");
		
		countdownIndex = startCoundown;
		
		if(displayHelp)
		{
			Invoke("launchHelp", 2.0f);
		}
		else
		{
			displayHelp = false;
			Debug.Log("display help = false");
			CancelInvoke("countdown");
			Invoke("countdown", 3.0f);
			// The beep is scheduled with the same delay as the first countdown tick.
			countDownSound.Invoke("playAsFx",3.0f); 
		}
	}
	
	private void launchHelp()
	{
		helpObject.SetActive(true);
	}
	
	public void helpIsDone()
	{
		helpObject.SetActive(false);
		outOfTimeCollider.SetActive(true);
		displayHelp = false;
		Debug.Log("display help = false");
		
		CancelInvoke("countdown");
		Invoke("countdown", 1.0f);
		countDownSound.Invoke("playAsFx", 1.0f);
	}
	
	/// <summary>
	/// Shows the number before decrementing. With startCoundown 3 it shows 3, 2, 1 at 0.7 s
	/// intervals, then starts play on the tick that reaches 0.
	/// </summary>
	private void countdown()
	{
		countdownLabel.text = countdownIndex.ToString();
		countdownIndex--;
		countdownLabel.SendMessage("ResetToBeginning");
		countdownLabel.SendMessage("PlayForward");
		
		
		if(countdownIndex > 0)
		{
			Invoke("countdown", 700f/1000f);
		}
		else
		{
			outOfTimeCollider.SetActive(false);
			gameRunning = true;
			Debug.Log("game running = true");
			// The total restarts from the first maze's stars; each completed slide adds more.
			starTotal = m_currentMaze.GetComponentsInChildren<TriggerStar>().Length;
			
			
			
			m_player.m_move.m_accelerometer.calibrationStatus = CalibrationStatus.NeedCalibration;
			
			// If the game is paused when the countdown ends, the player stays frozen; resuming
			// through pauseGame handles it.
			if(!DoNotTouch)
				m_player.unpause();
		}
	}
	
	public bool DoNotTouch
	{
		get
		{
			// True when paused, or when neither play nor help is under way.
			return (!gameRunning && !displayHelp) || isPaused;
		}
	}
	
	/// <summary>
	/// Its only effect is clearing gameRunning; otherwise nothing changes.
	/// </summary>
	public void stopTime()
	{
		if(gameRunning)
		{
			gameRunning = false;
			Debug.Log("game running = false");
		}
		else
		{
			if(displayHelp)
			{
				return;
			}
		}
	}
	
	public void pauseGame()
	{	
		// Resuming gives back the running state that pausing stopped, or the one a countdown set
		// during the pause.
		if(!isPaused)
		{
			runningBeforePause = gameRunning;
			stopTime();
		}
		else if(runningBeforePause)
		{
			gameRunning = true;
		}
		
		// The player keeps its own pause flag. isPaused is flipped only afterwards, so the check
		// below still sees the state from before this call.
		m_player.togglePause();
		// Out of play (help, countdown, maze slide, end) the player stays stopped on resume.
		if(isPaused && (!gameRunning || m_moveMazePhase))
		{
			m_player.pause();
		}
		
		isPaused = !isPaused;
		Debug.Log("pause game "+isPaused);

	}
	
	void Update()
	{
		moveMazeUpdate();
	}
	
	
	void endScore()
	{
		distance = Mathf.RoundToInt(m_player.TravelDistance);
		star = m_player.StarCounter;
		
		string distKey = "MagicBubbleBestDistance";
		string starKey = "MagicBubbleBestStar";
		string starTotalKey = "MagicBubbleBestStarTotal";
		
		// Missing keys count as 0, so a first game beats any earlier best with distance above 0.
		int previousDist = 0, previousStar = 0, previousStarTotal = 0;
		
		if(ES2.Exists(distKey))
		{
			previousDist = ES2.Load<int>(distKey);
		}
		if(ES2.Exists(starKey))
		{
			previousStar = ES2.Load<int>(starKey);
		}
		if(ES2.Exists(starTotalKey))
		{
			previousStarTotal = ES2.Load<int>(starTotalKey);
		}
		
		previousBestDistLabel.text = previousDist.ToString("0");
		previousBestStarLabel.text = previousStar.ToString("0");
		previousBestStarTotalLabel.text = previousStarTotal.ToString("0");
		
		
		
		scoreDone = 0;
		
		// Both counters call displayStars when their animation finishes; scoreDone waits for both.
		counterDistLabel.GetComponent<LabelIncrementDisplay>().startIncrement(distance, displayStars);
		counterStarLabel.GetComponent<LabelIncrementDisplay>().startIncrement(star, displayStars);
		counterStarTotalLabel.text = starTotal.ToString("0");
		
		
		// A tie on distance is broken by star ratio, with 0.1 added so an empty total never
		// divides by zero. For example, 3/5.1 ≈ 0.59 beats 2/4.1 ≈ 0.49.
		if(distance > previousDist || 
			(distance == previousDist && ((float)star/(starTotal+0.1f) > ((float)previousStar / (previousStarTotal+0.1f)))))
		{
			newBestScoreObject.SetActive(true);
			
			ES2.Save(distance, distKey);
			ES2.Save(star, starKey);
			ES2.Save(starTotal, starTotalKey);
		}
		else
		{
			newBestScoreObject.SetActive(false);
		}
		
		starHandler.reset();
	}
	
	private void displayStars()
	{
		scoreDone ++;
		
		// Proceeds only on the second callback, once both counters have finished.
		if(scoreDone == 2)
		{
		
			float starRatio = 0;
			if(starTotal > 0)
			{
				starRatio = (float)star/starTotal;
			}
			
			int starCount = 0;
			
			// The tiers nest. For example, distance 120 with 7 of 10 stars (ratio 0.7) passes the
			// first two and fails distance 250, giving 2.
			if(distance > 30 && starRatio > 0.49f)
			{
				starCount++;
				
				if(distance > 100 && starRatio > 0.59f)
				{
					starCount++;
					
					if(distance > 250 && starRatio > 0.79f)
					{
						starCount++;
					}
				}
			}
			starHandler.startStarAnimation(starCount);
		}
		
	}
}
