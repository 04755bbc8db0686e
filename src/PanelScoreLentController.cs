/*
 * Shows a strip of Text labels around a current score, with values rising by one per label index
 * and the middle label holding the score. Start fills it for 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelScoreLentController : MonoBehaviour
{
    #region Fields

    public static PanelScoreLentController Initiates;

    public List<Text> ScoreTexts;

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
        Init();
    }

    #endregion /Life Cycle

    #region Methods

    public void Init()
    {
        this.UpdateScore(0);
	}

	public void UpdateScore(int currentScore)
    {
        // Label 0 gets the score minus half the list size, and each next label one more. With 5
        // labels and score 0, they read blank, blank, 0, 1, 2, since negatives show empty.
        int viewCurrentScore = currentScore - ScoreTexts.Count / 2;
        for (int i = 0; i < ScoreTexts.Count; i++)
        {
            var scoreValue = viewCurrentScore + i;

            if (scoreValue < 0)
                ScoreTexts[i].text = string.Empty;

            else
                ScoreTexts[i].text = string.Empty + scoreValue;
        }
    }

    #endregion /Methods

    // Update is called once per frame
    void Update () 
	{
	
	}
}
