/*
 * Runs the main menu scene: on start it restores global time, fills the nickname, coin and round
 * fields from saved preferences and refreshes the ad banner. Panel buttons call the Open methods,
 * which all go through ChangePanel, and a coroutine then swaps the visible panel with Hide/Show
 * animations. Only one swap runs at a time, through the allowChangePanel flag, and
 * currentActivedPanel always holds the panel that is on screen. LoadArena shows the loading
 * screen, waits, and then loads one numbered level scene at random.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

public class MainMenu : MonoBehaviour
{
    //Main panels:
    public enum MainMenuPanels
    {
        Main,
        Arena,
        Settings,
        Exit,
        Levels
    }
    public MainMenuPanels currentPanel;
    /// <summary>
    /// Panel that is on screen now; the next swap hides this object, so it must never be null after
    /// Start.
    /// </summary>
    private GameObject currentActivedPanel;

    [Header("Panels:")]
    [SerializeField]
    private GameObject mainPanel;
    [SerializeField]
    private GameObject arenaPanel;
    [SerializeField]
    private GameObject settingsPanel;
    [SerializeField]
    private GameObject exitPanel;
    [SerializeField]
    private GameObject levelsPanel;

    [SerializeField]
    private InputField inputField;
    [SerializeField]
    private Text coins;
    [SerializeField]
    private Text rounds;

    /// <summary>
    /// Cleared for the whole one-second swap, so clicks made during an animation are dropped rather
    /// than queued.
    /// </summary>
    private bool allowChangePanel = true;

    private void Start()
    {
        currentActivedPanel = mainPanel; //Init default panel on main menu
        // Time.timeScale is global and survives scene loads, so it is set back to 1 here; the
        // one-second WaitForSeconds in the swap coroutine depends on it.
        Time.timeScale = 1;

        //Load data:
        inputField.text = PlayerPrefs.GetString("Nickname");
        // GetInt returns 0 for a missing key, so a first run shows "0" coins and rounds.
        coins.text = PlayerPrefs.GetInt("Money") + string.Empty;
        rounds.text = PlayerPrefs.GetInt("Rounds") + string.Empty;

        AdmobHelper.instance.HideBanner(); //Hide banner (if it was active)
        AdmobHelper.instance.RequestBanner();
    }

    /// <summary>
    /// Entry point for every panel switch; it does nothing while a swap is running.
    /// </summary>
    public void ChangePanel(MainMenuPanels panel)
    {
        if (allowChangePanel)
        {
            StartCoroutine(IChangePanel(panel));
        }
    }

    //Change main panels with animaton effect
    IEnumerator IChangePanel(MainMenuPanels panel)
    {
        allowChangePanel = false;
        // The old panel's hide animation and the new panel's show animation start on the same
        // frame and play over each other.
        currentActivedPanel.GetComponent<Animator>().Play("Hide"); //Play hide animation of panel
        GameObject newPanel = GetPanel(panel); //Get panel with type "panel"
        newPanel.SetActive(true);
        newPanel.GetComponent<Animator>().Play("Show"); //Play shoing animation of panel
        // Scaled time, so this wait lasts one second only while timeScale is 1.
        yield return new WaitForSeconds(1);
        // The old panel is turned off only after both animations have had time to finish.
        currentActivedPanel.SetActive(false);
        currentActivedPanel = newPanel; //Set current panel!
        allowChangePanel = true;
    }

    GameObject GetPanel(MainMenuPanels panel) //Get panel by type
    {
        switch (panel)
        {
            case MainMenuPanels.Main:
                return mainPanel;
            case MainMenuPanels.Arena:
                return arenaPanel;
            case MainMenuPanels.Settings:
                return settingsPanel;
            case MainMenuPanels.Exit:
                return exitPanel;
            case MainMenuPanels.Levels:
                return levelsPanel;
        }
        // Fallback for any enum value without a case, such as a cast integer.
        return mainPanel;
    }

    public void OpenSettings() //Open settings panel
    {
        ChangePanel(MainMenuPanels.Settings);
    }
    public void OpenMainMenu() //Return to main menu
    {
        ChangePanel(MainMenuPanels.Main);
    }
    public void OpenExit() //Open exit menu
    {
        ChangePanel(MainMenuPanels.Exit);
    }
    public void ConfirmExit() //Quit from app
    {
        Application.Quit();
    }

    public void LoadArena() //Load a random level
    {
        StartCoroutine(ILoadArena());
    }
    /// <summary>
    /// Public so it can also be started from outside, but LoadArena is the usual way in.
    /// </summary>
    public IEnumerator ILoadArena()
    {
        AdmobHelper.instance.RequestBanner(); 
        Loading.instance.Show();
        // Leaves the loading screen up for 1.2 seconds before the scene change blocks the frame.
        yield return new WaitForSeconds(1.2f);
        // The int overload of Random.Range excludes its upper bound, so this picks "Level1"
        // through "Level9".
        SceneManager.LoadScene("Level" + Random.Range(1, 10)); //Load random level
    }
    public void SaveNickName(string nick) //Save player nickname (on start scene)
    {
        // Stores the input field's current text; the nick argument is not read.
        PlayerPrefs.SetString("Nickname", inputField.text);
    }
}
