/*
 * Switches the main overlay among the logo, lose, success and zen-mode panels and fills in their
 * result texts. ShowPanel activates exactly one of the four, then asks PanelsManager to close the
 * gameplay panel and show the main one. As a result, each lose, win or logo call ends with the
 * overlay in front of gameplay. Start shows the logo. The result methods write their text first
 * and then call ShowPanel. Awake keeps the first instance in the static Initiates.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Core;

public class InfoPanelController : MonoBehaviour
{
    #region Fields

    public static InfoPanelController Initiates;

    /// <summary>
    /// MainPanelMovingParams - panel for zen mode, logo, lose panel, success panel
    /// GamePanelMovingParams - gameplay panel;  
    /// </summary>
    public PanelMovingParams MainPanelMovingParams;
    public PanelMovingParams GamePanelMovingParams;

    public GameObject LogoPanel;
    public GameObject LosePanel;
    public GameObject SuccessPanel;
    public GameObject ZenModePanel;

    public Text TextViewLoseLevel1;
    public Text TextViewLoseLevel2;

    public Text TextViewNextLevel1;
    public Text TextViewNextLevel2;

    public Text TextViewZenScore;
    #endregion /Fields

    #region Life Cycle

    public void Awake()
    {
        if (Initiates == null)
            Initiates = this;

        else if (Initiates != this)
            Destroy(this);
    }

    private void Start()
    {
        ShowPanel(Panels.Logo);
    }

    #endregion /Life Cycle

    #region Public Methods

    public enum Panels
    {
        Losing,
        Success,
        ZenMode,
        Logo
    }

    public void ShowPanel(Panels panels)
    {
        // A value outside the four cases leaves every panel's state unchanged but still swaps the
        // main and gameplay panels below.
        switch (panels)
        {
            case Panels.Losing:
                LogoPanel.SetActive(false);
                LosePanel.SetActive(true);
                SuccessPanel.SetActive(false);
                ZenModePanel.SetActive(false);
                break;

            case Panels.Success:
                LogoPanel.SetActive(false);
                LosePanel.SetActive(false);
                SuccessPanel.SetActive(true);
                ZenModePanel.SetActive(false);
                break;

            case Panels.ZenMode:
                LogoPanel.SetActive(false);
                LosePanel.SetActive(false);
                SuccessPanel.SetActive(false);
                ZenModePanel.SetActive(true);
                break;

            case Panels.Logo:
                LogoPanel.SetActive(true);
                LosePanel.SetActive(false);
                SuccessPanel.SetActive(false);
                ZenModePanel.SetActive(false);
                break;
        }

        // PanelsManager.Initiates must be assigned before this runs. The call from Start relies on
        // Unity running Awake on scene objects before any Start.
        PanelsManager.Initiates.Close(GamePanelMovingParams.gameObject);
        PanelsManager.Initiates.Show(MainPanelMovingParams.gameObject);
    }

    public void ShowLogoPanel()
    {
        ShowPanel(Panels.Logo);
    }

    public void LoseInZenMode(int score)
    {
        // Negative scores show as 0; for example, -5 displays "0".
        if(score < 0)
            score = 0;
        // Concatenating with an empty string turns the int into its text.
        TextViewZenScore.text = string.Empty + score;
        ShowPanel(Panels.ZenMode);
    }

    public void LoseInSimpleMode(int loseingLevel)
    {
        // Only the second lose label is written here; the first keeps whatever it already shows.
        TextViewLoseLevel2.text = "Tap here to skip the level";
        ShowPanel(Panels.Losing);
    }

    public void WinInSimpleMode(int winningLevel)
    {
        TextViewNextLevel2.text = "Tap here to skip the level";
        ShowPanel(Panels.Success);
    }

    #endregion /Public Methods
}
