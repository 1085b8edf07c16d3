/*
 * Switches between four settings tabs, each a button paired with a panel. Only one panel is active
 * at a time, and its button is tinted gray. Awake caches the default button color, opens the Game
 * tab and connects each button to ChangePanel. ChangePanel first undoes the previous tab, turning
 * its panel off and restoring its color, and then applies the new one.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour
{
    public enum SettingsPanel { Game, Controll, Graphics, Sound }
    private SettingsPanel currentPanel = SettingsPanel.Game;

    [Header("Buttons:")]
    [SerializeField]
    private Button gameButton;
    [SerializeField]
    private GameObject gamePanel;
    [SerializeField]
    private Button controllButton;
    [SerializeField]
    private GameObject controllPanel;
    [SerializeField]
    private Button graphicsButton;
    [SerializeField]
    private GameObject graphicsPanel;
    [SerializeField]
    private Button soundButton;
    [SerializeField]
    private GameObject soundPanel;

    /// <summary>
    /// Tab that is shown now, with its button; both are null until the first ChangePanel call.
    /// </summary>
    private GameObject activedPanel;
    private Button activedButton;
    /// <summary>
    /// Normal color of the Game button, used as the restored color for every tab button.
    /// </summary>
    private Color normalColor;
    private Color highlightedColor;

    private void Awake()
    {
        // Read before the first ChangePanel tints the Game button gray, so the cached value is the
        // untinted color.
        normalColor = gameButton.colors.normalColor;
        highlightedColor = gameButton.colors.highlightedColor;
        // Opens the default tab before any listener exists; because activedPanel is still null,
        // the cleanup steps are skipped.
        ChangePanel(SettingsPanel.Game);

        gameButton.onClick.AddListener(() => { ChangePanel(SettingsPanel.Game); });
        graphicsButton.onClick.AddListener(() => { ChangePanel(SettingsPanel.Graphics); });
        controllButton.onClick.AddListener(() => { ChangePanel(SettingsPanel.Controll); });
        soundButton.onClick.AddListener(() => { ChangePanel(SettingsPanel.Sound); });
    }

    public void ChangePanel(SettingsPanel panel)
    {
        // Turns off the previous panel first, so if the same tab is chosen again it is simply
        // turned back on below.
        if (activedPanel != null)
        {
            activedPanel.SetActive(false);
        }

        if (activedButton != null)
        {
            // ColorBlock is a struct, so it is copied, changed and assigned back; changing
            // activedButton.colors in place would have no effect.
            ColorBlock block = activedButton.colors;
            block.normalColor = normalColor;
            block.highlightedColor = highlightedColor;
            activedButton.colors = block;
        }

        switch (panel)
        {
            case SettingsPanel.Game:
                activedPanel = gamePanel;
                activedButton = gameButton;
                break;
            case SettingsPanel.Controll:
                activedPanel = controllPanel;
                activedButton = controllButton;
                break;
            case SettingsPanel.Graphics:
                activedPanel = graphicsPanel;
                activedButton = graphicsButton;
                break;
            case SettingsPanel.Sound:
                activedPanel = soundPanel;
                activedButton = soundButton;
                break;
            // Reached only by a value outside the enum; it falls back to the Game tab.
            default:
                activedPanel = gamePanel;
                activedButton = gameButton;
                break;
        }

        // The selected button stays gray in both its normal and highlighted states, so hovering
        // does not hide the selection.
        ColorBlock colors = activedButton.colors;
        colors.normalColor = Color.gray;
        colors.highlightedColor = Color.gray;
        activedButton.colors = colors;

        // Turned on last, after the previous panel has already been hidden.
        activedPanel.SetActive(true);
    }

    public void OffButtons()
    {
    }
}
