/*
 * Runs one round of a turn-based ball shooter: rows of obstacles with hit counts rise by one step
 * each turn, and the player aims by holding and releasing a touch to launch a volley of balls, one
 * at a time, from a fixed spot. Start resets every flag and calls StartGame, whose two Step calls
 * lay out the opening rows and the first ball. Each frame, Update handles aiming and the volley
 * while alive, or the death and second-chance timers while dying; it then removes finished
 * obstacles, refreshes the UI, and calls Step once the players list is empty. Step shifts
 * everything up, lets StepObjects detect death, then spawns a new row and the next waiting ball.
 * The obstacles and players lists and the boolean flags are the state these methods share, and
 * Time.timeScale serves as both the pause and the speed-up switch.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Controls the whole game
/// </summary>
public class GameController : MonoBehaviour
{
    // atributes
    public static readonly float OBJECTS_VERTICAL_RANGE = 2.3f;
    /// <summary>
    /// The y at which every new row settles; non-start rows are created one OBJECTS_STEP lower and
    /// slide up to it.
    /// </summary>
    public static readonly float NEW_OBJECTS_POSITION = -2.9f;
    /// <summary>
    /// Distance every obstacle and eatable rises per Step, and the offset a new row starts below
    /// NEW_OBJECTS_POSITION.
    /// </summary>
    public static readonly float OBJECTS_STEP = 1.15f;
    /// <summary>
    /// Height of the launch spot where the waiting ball sits before it is shot.
    /// </summary>
    public static readonly float PLAYER_POSITION_Y = 3.99f;

    /// <summary>
    /// Seconds between launches of consecutive balls in one volley.
    /// </summary>
    private static readonly float TIME_BETWEEN_SHOTS = 0.5f;
    /// <summary>
    /// An obstacle whose next position reaches this y ends the game; a row settled at -2.9 reaches
    /// 2.85 after five steps and 4.0 after six, so the sixth step triggers death.
    /// </summary>
    private static readonly float DEATH_POSITION = 3.6f;
    /// <summary>
    /// Seconds from death to loading the Death scene when no second chance is offered.
    /// </summary>
    private static readonly float DEATH_TIME = 2.0f;
    /// <summary>
    /// Length of the second-chance countdown, which drains secondChanceImage's fill from 1 to 0.
    /// </summary>
    private static readonly float SECOND_CHANCE_TIME = 3.5f;
    private static readonly float SPEED_UP_TIME = 8.0f;

    /// <summary>
    /// Ball obstacle prefab; its renderer width also sets the minimum spacing between objects in a
    /// new row.
    /// </summary>
    public GameObject ball;
    public GameObject square;
    /// <summary>
    /// Ball prefab used for every launched ball, including those spawned by eatables.
    /// </summary>
    public GameObject player;
    public GameObject eatable;
    public GameObject tutorialFinger;
    /// <summary>
    /// Aiming arrow, hidden from release until Step spawns the next waiting ball.
    /// </summary>
    public Renderer arrow;
    public Text scoreText;
    public Text playerMultiplierText;
    public Text bestScoreText;
    public Text speedText;
    public Text screenClearText;
    public Text tutorialText;
    public Text pausedText;
    public Button speedButton;
    public Button secondChanceButton;
    public Image secondChanceImage;
    public Text secondChanceText;

    /// <summary>
    /// Launch spot at x 0; every waiting ball is created here with physics disabled.
    /// </summary>
    private Vector3 newPlayerPosition = new Vector3(0.0f, PLAYER_POSITION_Y, 0.0f);

    private Animation screenClearAnimation;

    public Canvas pausedCanvas;
    public Renderer pausedFade;

    /// <summary>
    /// Holds both Obstacle and Eatable objects; each loop tells them apart by checking for an
    /// Obstacle component.
    /// </summary>
    public ArrayList obstacles;
    /// <summary>
    /// Every ball in the scene, including the one waiting to be shot; once it is empty, the turn is
    /// over.
    /// </summary>
    public ArrayList players;

    /// <summary>
    /// Reset to 0 by StartGame and compared with the stored best score each time an obstacle is
    /// destroyed.
    /// </summary>
    public static int score;
    /// <summary>
    /// Balls per volley; starts at 1 and grows by one for each eatable collected, for the rest of
    /// the round.
    /// </summary>
    private int playersCount;
    /// <summary>
    /// Balls created this turn, counting the waiting ball; Step zeroes it, and launching stops when
    /// it reaches playersCount.
    /// </summary>
    private int createdPlayers;

    /// <summary>
    /// True while a touch is held and can be released to shoot.
    /// </summary>
    private bool aiming;
    /// <summary>
    /// False from the moment of release until Step readies the next ball, so one turn allows only
    /// one aim.
    /// </summary>
    private bool canAim;
    private GameObject currentPlayer;

    /// <summary>
    /// Count of Step calls; it arms an eatable every sixth step and sets obstacle hit counts to
    /// steps / 5 + 1.
    /// </summary>
    public int steps;

    private bool paused;
    private bool canResume;

    /// <summary>
    /// Armed on every sixth step and cleared when an eatable spawns, so each arming yields at most
    /// one eatable.
    /// </summary>
    private bool canCreateEatable;

    /// <summary>
    /// True while the rest of the volley is still being launched from UpdatePlayers.
    /// </summary>
    private bool creatingPlayers;
    private float timeSinceLastShot;

    /// <summary>
    /// Set by StepObjects when a row crosses DEATH_POSITION; while set, aiming, ball updates and
    /// Step are all skipped.
    /// </summary>
    private bool dying;
    private bool awaitingSecondChance;
    /// <summary>
    /// Set when a second chance is offered, so it is offered at most once per round.
    /// </summary>
    private bool hadSecondChance;
    /// <summary>
    /// True while the rewarded video is showing; the death countdown is frozen meanwhile.
    /// </summary>
    private bool secondChancePlaying;
    private float timeSinceDeath;

    /// <summary>
    /// Seconds of the current volley; it drives when the speed-up button appears.
    /// </summary>
    private float timeSinceShooting;

    /// <summary>
    /// While set, UpdateAiming ignores input until shootingLockCounter reaches one second; the
    /// counter uses Time.deltaTime, which is 0 while paused, so the lock outlasts a pause.
    /// </summary>
    private bool shootingLocked;
    private float shootingLockCounter;

    public InputController inputController;
    public Arrow arrowScript;

    // methods

    // Use this for initialization
    void Start()
    {
        // create array for foes
        obstacles = new ArrayList();
        // create array for players
        players = new ArrayList();

        // set variables
        aiming = false;
        paused = false;
        canAim = true;
        canResume = false;
        creatingPlayers = false;
        dying = false;
        awaitingSecondChance = false;
        shootingLocked = false;
        hadSecondChance = false;
        secondChancePlaying = false;

        // variables
        pausedCanvas.enabled = false;
        pausedFade.enabled = false;
        // The round begins with the speed-up and second-chance UI hidden and the tutorial shown;
        // the tutorial hides on the first aim.
        ToggleSpeedUpUI(false);
        ToggleTutorialUI(true);
        ToggleSecondChanceUI(false);
        // StartGame's two Step calls raise steps to 2 before the first aim.
        steps = 0;
        playersCount = 1;
        timeSinceLastShot = 0.0f;
        createdPlayers = 0;
        timeSinceDeath = 0.0f;

        // animations
        screenClearAnimation = screenClearText.GetComponent<Animation>();

        // game logic init
        StartGame();
    }

    // Update is called once per frame
    void Update()
    {
        // While dying, no input is read and balls are neither launched nor removed.
        if (!dying)
        {
            // update aiming and players
            UpdateAiming();
            UpdatePlayers();
        }
        else
        {
            if (secondChancePlaying)
            {
                // Polled every frame instead of advancing the timer, so the countdown stays frozen
                // for the whole video.
                if (AdsController.IsRewardedVideoAdFinished())
                {
                    secondChancePlaying = false;
                    OnRewardedVideoFinished();
                }
            }
            else
            {
                // Counts only while no video is showing.
                timeSinceDeath += Time.deltaTime;

                if (awaitingSecondChance)
                {
                    // For example, 1.75 s after death the fill is 1 - 1.75 / 3.5 = 0.5; the clamp
                    // keeps it at 0 after the window.
                    float fillAmount = 1.0f - (timeSinceDeath / SECOND_CHANCE_TIME);
                    if (fillAmount < 0.0f)
                        fillAmount = 0.0f;
                    secondChanceImage.fillAmount = fillAmount;

                    if (timeSinceDeath >= SECOND_CHANCE_TIME)
                        SceneManager.LoadScene("Death");
                }
                else if (timeSinceDeath >= DEATH_TIME)
                    SceneManager.LoadScene("Death");
            }
        }

        // update objects in scene
        UpdateObstacles();

        // update displayed data
        UpdateUI();

        // Runs after every ball has fallen off screen; Step itself returns at once while dying.
        if (players.Count == 0)
            Step(false);
    }

    // update ui
    void UpdateUI()
    {
        // The speed-up button shows only after balls have been in flight for SPEED_UP_TIME (8 s)
        // with no aiming and no death; the timer is advanced only while it stays hidden, and
        // pressing the button starts it again.
        if (!speedText.enabled && !aiming && !canAim && !dying && timeSinceShooting >= SPEED_UP_TIME)
            ToggleSpeedUpUI(true);
        else if (!speedText.enabled)
            timeSinceShooting += Time.deltaTime;

        // The screen-clear text hides itself once its animation stops playing.
        if (screenClearText.enabled && !screenClearAnimation.isPlaying) 
        {
            screenClearText.enabled = false;
        }

        // A timeScale of 0 means paused; IsTouched is true only in the frame a touch is released,
        // so the first release after pausing only arms canResume and the second resumes.
        if (Time.timeScale == 0.0f && canResume && inputController.IsTouched()) // resume
        {
            paused = false;
            Time.timeScale = 1.0f;

            pausedCanvas.enabled = false;
            pausedFade.enabled = false;
        }
        else if (Time.timeScale == 0.0f && !canResume && inputController.IsTouched())
            canResume = true;

        scoreText.text = "" + score;
        bestScoreText.text = "Best: " + GamePersistence.gameData.bestScore;
        playerMultiplierText.text = playersCount + "x";
    }

    // aim logic
    void UpdateAiming()
    {
        // Increments shootingLockCounter and returns early until the one-second lock has passed.
        if (shootingLocked)
        {
            shootingLockCounter += Time.deltaTime;
            if (shootingLockCounter >= 1.0f)
                shootingLocked = false;
            else
                return;
        }

        // Aiming starts only while canAim is set, so a touch during a volley does nothing.
        if (inputController.IsTouching() && canAim && !paused) // start aiming
        {
            aiming = true;
            // tutorial
            ToggleTutorialUI(false);
        }
        else if (!inputController.IsTouching() && aiming && !paused) // shoot
        {
            aiming = false;
            canAim = false;
            arrow.enabled = false;

            // currentPlayer is the waiting ball, made by Step or by the previous launch.
            var playerScript = currentPlayer.GetComponent<Player>();

            // shoot
            playerScript.Shoot(arrowScript.GetAngle());

            // The next ball is made frozen at the launch spot, and UpdatePlayers shoots it after
            // TIME_BETWEEN_SHOTS; with playersCount 3, release shoots ball 1 and makes ball 2, 0.5
            // s later ball 2 is shot and ball 3 made, and 0.5 s after that ball 3 is shot and
            // creatingPlayers clears.
            if (createdPlayers < playersCount) // create new player
            {
                var newPlayer = Instantiate(player, newPlayerPosition, Quaternion.identity);
                players.Add(newPlayer);
                // set props
                creatingPlayers = true;
                newPlayer.GetComponent<Player>().DisableForShooting(true);
                currentPlayer = newPlayer;
                timeSinceLastShot = 0.0f;
                // process props
                ++createdPlayers;
            }
            else
            {
                creatingPlayers = false;
            }

            // Restarts the speed-up countdown with each volley.
            timeSinceShooting = 0.0f;
        }
    }

    // common obstacle logic
    void UpdateObstacles()
    {
        // After each Remove, --i keeps the index on the item that slid into the removed slot.
        for(int i = 0; i < obstacles.Count; ++i) // check if its hit, or lost
        {
            var currentObject = obstacles[i] as GameObject;

            // obstacle or eatable
            if(currentObject.GetComponent<Obstacle>() != null) // obstacle
            {
                // True only once the hit count is spent and the removal animation has finished.
                if (currentObject.GetComponent<Obstacle>().ShouldDestroy()) // destroy
                {
                    // remove object
                    Destroy(currentObject);
                    obstacles.Remove(currentObject);
                    // Each destroyed obstacle adds 1 to score; if the list is then empty, score
                    // doubles, so 9 becomes 10 and then 20, but an eatable still in the list
                    // blocks the bonus. The best score changes only in memory here and is written
                    // by GamePersistence.Save when Step detects death.
                    --i;

                    // add to score
                    ++score;

                    // clear screen effect
                    if(obstacles.Count == 0)
                    {
                        // score
                        score *= 2;

                        // animation
                        screenClearText.enabled = true;
                        screenClearAnimation.Play(PlayMode.StopAll);
                    }

                    // update if best score
                    if(score > GamePersistence.gameData.bestScore)
                        GamePersistence.gameData.bestScore = score;
                }
            }
            else // eatable
            {
                // The new ball starts where the touching ball is and is pushed away from the
                // eatable, because BOUNCE_FORCE is negative and the angle points from the ball to
                // the eatable.
                if (currentObject.GetComponent<Eatable>().ShouldDestroy()) // destroy
                {
                    var touchingPlayer = currentObject.GetComponent<Eatable>().GetTouchingPlayer();
                    Vector2 newBallPosition = touchingPlayer.transform.position;
                    Vector3 eatablePosition = currentObject.transform.position;

                    var newPlayer = Instantiate(player, newBallPosition, Quaternion.identity);

                    float angle = GameMath.GetAngleBetweenVectors(newBallPosition, eatablePosition) * Mathf.Deg2Rad;
                    newPlayer.GetComponent<Rigidbody2D>().AddForce(new Vector2(Player.BOUNCE_FORCE * Mathf.Cos(angle), Player.BOUNCE_FORCE * Mathf.Sin(angle)));

                    players.Add(newPlayer);

                    // Both counters rise together, so this turn's remaining launches stay the
                    // same, and every later volley has one more ball.
                    ++playersCount;
                    ++createdPlayers;

                    // remove object
                    Destroy(currentObject);
                    obstacles.Remove(currentObject);
                    --i;
                }
            }
        }
    }

    void UpdatePlayers() // check if its hit, or lost
    {
        // Balls below y -5 have left the playfield and are destroyed; --i keeps the loop index
        // valid after Remove.
        for(int i = 0; i < players.Count; ++i)
        {
            var currentObject = players[i] as GameObject;

            if (currentObject.transform.position.y < -5.0f) // destroy
            {
                // remove object
                Destroy(currentObject);
                players.Remove(currentObject);
                --i;
            }
        }

        // shooting sequence
        if (creatingPlayers)
        {
            timeSinceLastShot += Time.deltaTime;

            if(timeSinceLastShot >= TIME_BETWEEN_SHOTS)
            {
                // shoot
                currentPlayer.GetComponent<Player>().Shoot(arrowScript.GetAngle());

                // Same chaining as in UpdateAiming: each launch makes the next frozen ball until
                // createdPlayers reaches playersCount.
                if (createdPlayers < playersCount) // create new player
                {
                    var newPlayer = Instantiate(player, newPlayerPosition, Quaternion.identity);
                    players.Add(newPlayer);
                    // set props
                    newPlayer.GetComponent<Player>().DisableForShooting(true);
                    timeSinceLastShot = 0.0f;
                    ++createdPlayers;
                    currentPlayer = newPlayer;
                }
                else
                {
                    creatingPlayers = false;
                }
            }
        }
    }

    // init game
    void StartGame()
    {
        score = 0;
        dying = false;
        screenClearText.enabled = false;

        // Only the in-memory counter changes here; it is saved along with the rest of the data
        // when Step detects death.
        GamePersistence.gameData.gamesPlayed++;

        // Step(true) places a row directly at -2.9 with no ball, then Step(false) raises it to
        // -1.75, slides a second row in from -4.05 to -2.9 and spawns the first waiting ball.
        Step(true);
        Step(false);
    }

    void Reset()
    {
        score = 0;
        ToggleSpeedUpUI(false);
        obstacles.Clear();
    }

    /// <summary>
    /// Advances one turn: with start set, the row appears in place and no ball is made; otherwise
    /// the row slides in and a new waiting ball is spawned.
    /// </summary>
    void Step(bool start)
    {
        if (dying)
            return;

        createdPlayers = 0;

        ++steps;

        // Arms an eatable on steps 6, 12, 18 and so on; an unused arming carries over to later
        // steps.
        if (steps % 6 == 0 && !canCreateEatable)
            canCreateEatable = true;

        // step all objects
        StepObjects();

        // StepObjects may have set dying when a row reached DEATH_POSITION, so no new row or ball
        // is made, the speed-up ends with the turn so the death timers run at normal speed, and
        // the game's data is saved.
        if (dying)
        {
            ToggleSpeedUpUI(false);
            if (Time.timeScale > 1.0f)
                Time.timeScale = 1.0f;
            GamePersistence.Save();
            return;
        }

        // create n random foes
        int n = Utility.RandomInt(1, 20);
        if (n < 8)
            n = 4;
        else if (n < 19)
            n = 3;
        else        
            n -= 18;

        // get space requested for foes
        Vector3[] newPositions = new Vector3[n];

        Vector3 newObstaclePosition = new Vector3(0.0f, 0.0f);
        // Spacing is based on the ball's x size times 1.25, as checked in IsValidObjectPosition.
        Vector3 space = ball.GetComponent<Renderer>().bounds.size;

        for (int i = 0; i < n; ++i)
        {
            // Slot i takes the candidate from the previous pass, so when candidate i is tested the
            // array holds every earlier candidate; slot 0 and the unfilled slots remain at the
            // origin.
            newPositions[i] = newObstaclePosition;

            int tries = 0;
            // The first candidate is accepted without a check; the others are redrawn up to 20
            // times until they clear every stored position.
            do {
                // x
                float x = Utility.RandomFloat(-OBJECTS_VERTICAL_RANGE, OBJECTS_VERTICAL_RANGE);

                // y (fixed)
                float y = NEW_OBJECTS_POSITION;

                newObstaclePosition = new Vector3(x, y);

                ++tries;
            } while (tries < 20 && i != 0 && !IsValidObjectPosition(newPositions, newObstaclePosition, space));

            // create if put valid position
            if(tries < 20 || IsValidObjectPosition(newPositions, newObstaclePosition, space))
            {
                // instantiate
                GameObject newObject;

                // Random.Range over ints excludes the top, so 9 or 10 out of 0 to 10 gives a
                // 2-in-11 chance per object while armed.
                if (canCreateEatable && Random.Range(0,11) > 8)
                {
                    canCreateEatable = false;

                    // create eatable
                    newObject = Instantiate(
                        eatable,
                        new Vector3(newObstaclePosition.x, newObstaclePosition.y - OBJECTS_STEP, newObstaclePosition.z),
                        Quaternion.identity
                        );

                    // An eatable always starts one step low and slides up, even on a start step.
                    newObject.GetComponent<Eatable>().MoveTo(newObstaclePosition);
                }
                else
                {
                    // create obstacle
                    int type = Random.Range(0, 11) <= 8 ? 0 : 1;

                    newObject = Instantiate(
                        type == 0 ? ball : square,
                        new Vector3(newObstaclePosition.x, start ? newObstaclePosition.y : newObstaclePosition.y - OBJECTS_STEP, newObstaclePosition.z),
                        Quaternion.identity
                        );

                    // setup
                    newObject.GetComponent<Obstacle>().Setup(steps / 5 + 1, type);

                    if (!start)
                    {
                        // move down under scene
                        newObject.GetComponent<Obstacle>().MoveTo(
                            newObstaclePosition
                            );
                    }
                }

                // add to array
                obstacles.Add(newObject);
            }
        }

        // Readies the next turn: a frozen ball at the launch spot, the arrow shown, aiming
        // re-enabled, and any speed-up ended.
        if (!start)
        {
            // spawn player
            var newPlayer = Instantiate(player, newPlayerPosition, Quaternion.identity);
            players.Add(newPlayer);
            currentPlayer = newPlayer;

            // set logic and props
            currentPlayer.GetComponent<Player>().DisableForShooting(true);
            creatingPlayers = false;
            canAim = true;
            arrow.enabled = true;
            ++createdPlayers;
            ToggleSpeedUpUI(false);
            if (Time.timeScale > 1.0f)
                Time.timeScale = 1.0f;
        }
    }

    /// <summary>
    /// Rejects a position closer than 1.25 times size.x to any stored one; with a width of 0.5 the
    /// limit is 0.625, and only x and y are compared.
    /// </summary>
    bool IsValidObjectPosition(Vector3[] positions, Vector3 position, Vector3 size)
    {
        foreach(Vector3 temp in positions)
            if (GameMath.IsInRange(position, temp, size, 1.25f))
                return false;

        return true;
    }

    /// <summary>
    /// Death is judged from the current position plus one step, so it triggers as soon as a row is
    /// sent to or past DEATH_POSITION; every object is still moved even after dying is set.
    /// </summary>
    void StepObjects()
    {
        foreach (GameObject currentObject in obstacles)
        {
            Vector3 position = currentObject.transform.position;

            if(currentObject.GetComponent<Obstacle>() != null)
            {
                currentObject.GetComponent<Obstacle>().MoveTo(new Vector3(position.x, position.y + OBJECTS_STEP, position.z));

                if (position.y + OBJECTS_STEP >= DEATH_POSITION)
                {
                    // A second chance is offered only once per round, and only if a rewarded video
                    // is already loaded; otherwise the plain DEATH_TIME timer runs.
                    if (!hadSecondChance && AdsController.IsRewardedVideoAdLoaded())
                    {
                        ToggleSecondChanceUI(true);

                        awaitingSecondChance = true;
                        hadSecondChance = true;
                        secondChancePlaying = false;
                    }

                    dying = true;
                    timeSinceDeath = 0.0f;
                }
            }
            else
            {
                currentObject.GetComponent<Eatable>().MoveTo(new Vector3(position.x, position.y + OBJECTS_STEP, position.z));
            }
        }
    }

    // pause button
    public void OnPauseButton()
    {
        // Pausing is ignored while dying so it cannot interfere with the death timers.
        if (dying)
            return;

        // With timeScale at 0, Time.deltaTime is 0, so movement, launching and all timers stop.
        Time.timeScale = 0.0f;

        pausedCanvas.enabled = true;
        pausedFade.enabled = true;
        paused = true;
        aiming = false;
        canResume = false;
        // Also cancels an aim in progress and locks input for a second; canAim is kept, so the
        // same turn can still be aimed.
        SkipShooting();
    }

    public void OnSpeedButton()
    {
        // Ignored while paused; the 2.5x speed lasts until Step or death resets timeScale to 1.
        if (Time.timeScale == 0.0f)
            return;

        Time.timeScale = 2.5f;

        ToggleSpeedUpUI(false);
        timeSinceShooting = 0.0f;
    }

    public void OnSecondChanceButton()
    {
        // Update now polls for the end of the video, and the countdown freezes until it ends.
        secondChancePlaying = true;
        AdsController.ShowRewardedVideoAd();
    }

    /// <summary>
    /// Called from Update once AdsController reports the video finished; it clears the upper rows
    /// and resumes play.
    /// </summary>
    void OnRewardedVideoFinished()
    {
        // remove foes, destroy obj
        for (int i = 0; i < obstacles.Count; ++i) // check if its hit, or lost
        {
            var currentObject = obstacles[i] as GameObject;

            // obstacle or eatable
            if (currentObject.GetComponent<Obstacle>() != null) // obstacle
            {
                // Obstacles at y 0.5 or above are removed, and eatables are kept; a remaining
                // obstacle sits below 0.5 and after the next step is below 1.65, well short of
                // 3.6, so Step cannot immediately end the game again.
                if (currentObject.transform.position.y >= 0.5f) // destroy
                {
                    // remove object
                    Destroy(currentObject);
                    obstacles.Remove(currentObject);
                    --i;
                }
            }
        }

        // dying has to clear before Step(false), because Step returns early while it is set.
        dying = false;
        awaitingSecondChance = false;
        ToggleSecondChanceUI(false);

        Step(false);
        // Locks aiming for a second after play resumes.
        SkipShooting();
    }

    void ToggleSpeedUpUI(bool toggle)
    {
        speedButton.gameObject.SetActive(toggle);
        speedText.enabled = toggle;
    }

    void ToggleTutorialUI(bool toggle)
    {
        tutorialText.enabled = toggle;
        tutorialFinger.SetActive(toggle);
        if (toggle)
            tutorialFinger.GetComponent<Animation>().Play(PlayMode.StopAll);
        else
            tutorialFinger.GetComponent<Animation>().Stop();
    }

    /// <summary>
    /// Reuses the pause canvas and fade but hides the paused text, so the panel shows the
    /// second-chance widgets instead.
    /// </summary>
    void ToggleSecondChanceUI(bool toggle)
    {
        secondChanceImage.enabled = toggle;
        secondChanceText.enabled = toggle;
        pausedCanvas.enabled = toggle;
        pausedFade.enabled = toggle;
        secondChanceButton.enabled = toggle;
        pausedText.enabled = !toggle;
    }

    /// <summary>
    /// The lock is timed by UpdateAiming.
    /// </summary>
    void SkipShooting()
    {
        aiming = false;
        shootingLocked = true;
        shootingLockCounter = 0.0f;
    }

    // gets
    public bool IsCanAim() { return canAim; }
    public bool IsPaused() { return paused; }
}
