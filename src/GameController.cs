/*
 * Runs one timed round: Awake freezes every Player-tagged object, StartGame counts down startDelay
 * seconds and re-enables their movement and weapons, and Update ticks a 30-second clock while
 * counting survivors. The round ends on timeout or when at most one player has health left.
 * EndGame then bumps persistent counters, slows time and shows the end panel. Pause, Resume and
 * the scene loaders adjust Time.timeScale around that flow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;

public class GameController : MonoBehaviour
{
    public enum GameState
    {
        Ready,
        Starting,
        InGame,
        Paused,
        Ended
    }

    /// <summary>
    /// Update runs the clock and survivor checks only while this is InGame. EndGame sets Ended, so
    /// they stop.
    /// </summary>
    public GameState currentState;
    internal Timer timer;

    [Header("Game Settings:")]
    public int startDelay = 3;
    public GameCamera gameCamera;
    public GameObject pausePanel;

    public GameObject gameUI;
    public GameObject gameAndroidUI;
    public GameEndUI gameEndUI;
    public Stick androidJoystick;

    public static GameController instance;

    public Text gameTimer;

    public bool skipStart;
    public bool autoStart;

    [HideInInspector]
    public float gameTime = 0;

    internal List<GameObject> players = new List<GameObject>();
    internal string winName;

    public GameController()
    {
        instance = this;
    }

    void Awake()
    {
        if (AdmobHelper.instance != null)
        {
            AdmobHelper.instance.ShowBanner();
        }

        timer = GetComponent<Timer>();

        // StartGame can run before players is filled, because its coroutine reaches the enabling
        // loop only after the startDelay wait. timer is fetched first because the coroutine uses
        // it at once.
        if (autoStart)
        {
            StartGame();
        }

        players.AddRange(GameObject.FindGameObjectsWithTag("Player"));
        foreach (var pl in players)
        {
            pl.GetComponent<CharacterController>().enabled = false;
            pl.GetComponent<CharacterWeapons>().enabled = false;
        }

        if (gameUI != null)
        {
            gameUI.SetActive(false);
        }

        if (gameCamera == null)
        {
            gameCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<GameCamera>();
        }
    }

    public void StartGame()
    {
        Time.timeScale = 1f;
        StartCoroutine(IStartGame());
    }

    public void Pause()
    {
        Time.timeScale = 0.01f;
        pausePanel.SetActive(true);
    }

    public void Resume()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(false);
    }

    public void MainMenu()
    {
        StopAllCoroutines();
        StartCoroutine(IMainMenu());
    }

    IEnumerator IMainMenu()
    {
        Time.timeScale = 1f;
        pausePanel.SetActive(true);
        gameUI.SetActive(false);
        Loading.instance.Show();

        // This is a scaled wait, but timeScale was just reset to 1, so it lasts two seconds even
        // when called while paused.
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene("MainMenu"); 
    }

    IEnumerator IStartGame()
    {
        timer.Play(startDelay);
        yield return new WaitForSeconds(startDelay);
        Time.timeScale = 1f;
        gameUI.SetActive(true);

        foreach (var cur in players)
        {
            cur.GetComponent<CharacterController>().enabled = true;
            cur.GetComponent<CharacterWeapons>().enabled = true;
        }

        currentState = GameState.InGame;
    }

    public void Update()
    {
        if (currentState == GameState.InGame)
        {
            // Shows remaining time as minutes:seconds. For example, gameTime 12.4 gives 30 - 12.4
            // = 17.6, truncated to 17 and shown as 0:17.
            gameTimer.text = string.Format("{0}:{1:00}", (int)(30 - gameTime) / 60, (int)(30 - gameTime) % 60);
            gameTime += Time.deltaTime;

            if (gameTime >= 30)
            {
                // Picks the first non-AI player. If they are dead when time runs out, the last
                // survivor found on the previous frame wins; otherwise they win.
                var player = players.Find(x => !x.GetComponent<CharacterController>().isAI);
                if (player != null)
                {
                    var prms = player.GetComponent<CharacterParams>();
                    if (prms.isDeath)
                    {
                        winName = lastAlived.GetComponent<Nickname>().nickName;
                        EndGame();
                    }
                    else
                    {
                        winName = player.GetComponent<Nickname>().nickName;
                        EndGame();
                    }
                }
            }

            // Recounts players with positive health each frame and keeps the last one in list
            // order as lastAlived.
            alived = 0;
            for (int i = 0; i < players.Count; i++)
            {
                var prms = players[i].GetComponent<CharacterParams>();
                if (prms.health > 0)
                {
                    alived++;
                    lastAlived = prms.gameObject;
                }
            }

            // The Ended check stops this from firing again when the timeout branch above already
            // ended the round this frame.
            if (alived <= 1 && currentState != GameState.Ended)
            {
                currentState = GameState.Ended;
                EndGame();
                winName = lastAlived.GetComponent<Nickname>().nickName;
            }
        }
    }

    private int alived = 0;
    private GameObject lastAlived;

    public void EndGame()
    {
        currentState = GameState.Ended;
        StartCoroutine(IEndGame());
    }

    IEnumerator IEndGame()
    {
        PlayerPrefs.SetInt("Rounds", PlayerPrefs.GetInt("Rounds") + 1);

        // The AD counter cycles 0, 1, 2, 3. Starting from 0, the first three round ends request an
        // ad and increment it, and the fourth shows one and resets it to 0.
        int id = PlayerPrefs.GetInt("AD");
        if (id >= 3)
        {
            PlayerPrefs.SetInt("AD", 0);
            AdmobHelper.instance.ShowAD();
        }
        else
        {
            id += 1;
            PlayerPrefs.SetInt("AD", id);
            AdmobHelper.instance.RequestAD();
        }

        gameUI.SetActive(false);
        gameEndUI.gameObject.SetActive(true);

        // Time runs at 30% during the win display, so the wait uses real time to last a full three
        // seconds. Then the panel appears and speed returns to normal.
        Time.timeScale = 0.3f;
        WinText.instance.Show();

        yield return new WaitForSecondsRealtime(3);
        gameEndUI.ShowPanel();

        Time.timeScale = 1f;
    }

    public void RestartLevel()
    {
        AdmobHelper.instance.ShowAD();
        LoadLevel(SceneManager.GetActiveScene().name);
    }

    public void LoadLevel(string levelName)
    {
        StartCoroutine(ILoadLevel(levelName));
    }

    public IEnumerator ILoadLevel(string levelName)
    {
        Loading.instance.Show();
        yield return new WaitForSeconds(2);
        SceneManager.LoadScene(levelName);
        yield return null;
    }
}
