/*
 * Runs one round of the runner mini-game. init wires the player's callbacks and starts a session.
 * startGameSession resets the player, the spawners and the score, then either shows help or starts
 * a countdown, which releases the player and bubbles and, ten seconds later, the spawners. The
 * player's onLoose leads through looseGame and prepareEnd to endScore, which compares the rounded
 * TravelDistance with a best stored through ES2 and animates the result and stars. gameRunning,
 * isPaused and displayHelp together decide what stopTime, pauseTime and pauseGame do, and spawners
 * are paused by toggling their enabled flag.
 */
using UnityEngine;

public class PloufRunGameManager : MonoBehaviour
{
    private const float fadeDelay = 0.5f;

    public const int answerCount = 4;

    [SerializeField]
    private OlyRunManager m_player;

    [SerializeField]
    private Transform m_playerStartPosition;

    [SerializeField]
    private UILabel m_distanceLabel;

    [SerializeField]
    private Transform m_ingameContainer;

    [SerializeField]
    private OlyBubble[] m_bubbles;

    [SerializeField]
    private ObjectSpawner[] m_spawners;

    [SerializeField]
    private TweenColor fadeTweener;

    private bool displayHelp;

    [SerializeField]
    private GameObject helpObject;

    [SerializeField]
    private GameObject outOfTimeCollider;

    private int countdownIndex;

    private bool isPaused;

    private bool gameRunning;

    [SerializeField]
    private int startCoundown;

    [SerializeField]
    private UILabel countdownLabel;

    [SerializeField]
    private SoundLaunch countDownSound;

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

    public GameObject pauseButton;

    public bool DoNotTouch
    {
        get
        {
            // This is true while paused, and also whenever the game is neither running nor showing
            // help. During the countdown, for example, both flags are false, so it returns true.
            return (!gameRunning && !displayHelp) || isPaused;
        }
    }

    private void OnEnable()
    {
        Debug.Log(Screen.orientation);
        // This keeps the screen on its current landscape side by turning off autorotation to the
        // opposite side; OnDisable turns both back on.
        if (Screen.orientation == ScreenOrientation.LandscapeLeft)
        {
            Screen.autorotateToLandscapeRight = false;
        }
        else
        {
            Screen.autorotateToLandscapeLeft = false;
        }
    }

    private void OnDisable()
    {
        Screen.autorotateToLandscapeRight = true;
        Screen.autorotateToLandscapeLeft = true;
    }

    private void Start()
    {
        displayHelp = false;
        Debug.Log("display help = " + displayHelp);
        init();
    }

    public void init()
    {
        isPaused = false;
        Debug.Log("is paused = false");
        // Assigning rather than adding replaces any earlier handler, so calling init again does
        // not stack calls.
        m_player.onRefreshView = refreshView;
        m_player.onLoose = looseGame;
        m_player.pause();
        for (int i = 0; i < m_bubbles.Length; i++)
        {
            // Disabling each OlyBubble component runs its OnDisable, which stops its mover until
            // the countdown enables it again.
            m_bubbles[i].enabled = false;
        }
        outOfTimeCollider.SetActive(true);
        if (displayHelp)
        {
            startGameSession();
        }
        else
        {
            Invoke("startGameSession", 1f);
        }
    }

    private void refreshView()
    {
        m_distanceLabel.text = m_player.TravelDistance.ToString("0");
    }

    private void looseGame()
    {
        stopTime();
        m_player.pause();
        SceneTransitionManager.instance.showFadeOnly();
        // The 1.5 second delay lets the fade play before the result panel appears.
        Invoke("prepareEnd", 1.5f);
    }

    private void prepareEnd()
    {
        finishGameObject.SetActive(true);
        stopTime();
        endScore();
    }

    private void startGameSession()
    {
        pauseButton.SetActive(false);
        m_player.transform.position = m_playerStartPosition.position;
        m_player.init();
        // pause also disables the collider, so the elapsed counter stays at 0 until the countdown
        // unpauses the player.
        m_player.pause();
        for (int i = 0; i < m_spawners.Length; i++)
        {
            m_spawners[i].Reset();
        }
        outOfTimeCollider.SetActive(true);
        finishGameObject.SetActive(false);
        gameRunning = false;
        Debug.Log("timer running = false");
        distance = 0;
        star = 0;
        countdownIndex = startCoundown;
        if (displayHelp)
        {
            Invoke("launchHelp", 2f);
            return;
        }
        displayHelp = false;
        Debug.Log("display help = false");
        // Cancelling first keeps a single countdown chain; two chains would each decrement
        // countdownIndex and skip numbers.
        CancelInvoke("countdown");
        Invoke("countdown", 3f);
        // The sound is scheduled on its own component with the same delay, so it starts with the
        // first tick.
        countDownSound.Invoke("playAsFx", 3f);
    }

    private void launchHelp()
    {
        helpObject.SetActive(true);
    }

    public void helpIsDone()
    {
        pauseButton.SetActive(true);
        helpObject.SetActive(false);
        outOfTimeCollider.SetActive(true);
        displayHelp = false;
        Debug.Log("display help = false");
        CancelInvoke("countdown");
        Invoke("countdown", 1f);
        countDownSound.Invoke("playAsFx", 1f);
    }

    public void ActivePauseButton()
    {
        pauseButton.SetActive(true);
    }

    /// <summary>
    /// With startCoundown at 3, the label shows 3, 2 and 1 at 0.7 second intervals. The call that
    /// shows 1 brings the index to 0 and starts the game.
    /// </summary>
    private void countdown()
    {
        countdownLabel.text = countdownIndex.ToString();
        countdownIndex--;
        // SendMessage reaches the tween components on the label's object and restarts their
        // animation for each number.
        countdownLabel.SendMessage("ResetToBeginning");
        countdownLabel.SendMessage("PlayForward");
        if (countdownIndex > 0)
        {
            Invoke("countdown", 0.7f);
            return;
        }
        outOfTimeCollider.SetActive(false);
        for (int i = 0; i < m_bubbles.Length; i++)
        {
            m_bubbles[i].enabled = true;
        }
        gameRunning = true;
        Debug.Log("game running = true");
        for (int j = 0; j < m_spawners.Length; j++)
        {
            // Spawners begin launching blocks ten seconds after the countdown ends.
            m_spawners[j].Invoke("Init", 10f);
        }
        // gameRunning was just set to true, so this is blocked only while isPaused is set.
        if (!DoNotTouch)
        {
            m_player.unpause();
        }
        Invoke("ActivePauseButton", 10f);
    }

    public void stopTime()
    {
        // Every path that reaches the loop leaves gameRunning false, so the loop always disables
        // the spawners and pauses their blocks. The method returns early only when the game is not
        // running and help is showing.
        if (gameRunning)
        {
            gameRunning = false;
            Debug.Log("game running = false");
        }
        else if (displayHelp)
        {
            return;
        }
        for (int i = 0; i < m_spawners.Length; i++)
        {
            m_spawners[i].enabled = gameRunning;
        }
    }

    public void pauseTime()
    {
        // This flips gameRunning, and the spawners follow the new value unless help is showing.
        gameRunning = !gameRunning;
        if (displayHelp)
        {
            return;
        }
        for (int i = 0; i < m_spawners.Length; i++)
        {
            m_spawners[i].enabled = gameRunning;
        }
    }

    private void Update()
    {
        refreshView();
    }

    public void pauseGame()
    {
        pauseTime();
        m_player.togglePause();
        isPaused = !isPaused;
        Debug.Log("pause game " + isPaused);
    }

    private void endScore()
    {
        // A TravelDistance of 42.6 gives 43, for example.
        distance = Mathf.RoundToInt(m_player.TravelDistance);
        string distKey = "OlyRunBestDistance";
        int previousDist = 0;
        if (ES2.Exists(distKey))
        {
            previousDist = ES2.Load<int>(distKey);
        }
        previousBestDistLabel.text = previousDist.ToString("0");
        scoreDone = 0;
        // The label calls displayStars when its count finishes. Resetting scoreDone above makes
        // only the first such callback start the star animation.
        counterDistLabel.GetComponent<LabelIncrementDisplay>().startIncrement(distance, displayStars);
        if (distance > previousDist)
        {
            newBestScoreObject.SetActive(true);
            // The best is stored only when the new distance is strictly greater, so a tie keeps
            // the old record.
            ES2.Save(distance, distKey);
        }
        else
        {
            newBestScoreObject.SetActive(false);
        }
        starHandler.reset();
    }

    private void displayStars()
    {
        scoreDone++;
        if (scoreDone == 1)
        {
            // 31 to 100 gives one star, 101 to 250 gives two, and above 250 gives three; a
            // distance of 120 gives 2 stars.
            int nbStars = 0;
            if (distance > 30)
            {
                nbStars++;
                if (distance > 100)
                {
                    nbStars++;
                    if (distance > 250)
                    {
                        nbStars++;
                    }
                }
            }
            starHandler.startStarAnimation(nbStars);
        }
    }
}
