/*
 * Inspector links to one top bar's widgets; TopMenuBarView keeps either the phone or the tablet
 * instance and copies these links into its own properties.
 */
using UnityEngine;
using UnityEngine.UI;

public class TopBarUIComponents : MonoBehaviour
{
    public RectTransform blackBar;
    public Button settingsButton;
    public Button pauseButton;
    public Button infoButton;
    public ScoreLabel scoreTextLabel;
    public Text scoreText;
    public ScoreLabel totalScoreTextLabel;
    public Text totalScoreText;
    public Button visualizerInWorldButton;
    public Button visualizerInGameButton;
    public Button MainMenuController;
    public Text wordCategoryTextGame;
    public Text wordCategoryTextWorld;
}
