/*
 * Shows a strip of Text labels around a current count, with values falling by one per label index
 * and the middle label holding the count. Start fills it for 0.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class PanelCountLentController : MonoBehaviour
{
    #region Fields

    public static PanelCountLentController Initiates;

    public List<Text> CountTexts;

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
        this.UpdateCount(0);
    }

    public void UpdateCount(int currentCount)
    {
        // Label 0 gets the count plus half the list size, and each next label one less. With 5
        // labels and count 2, they read 4, 3, 2, 1, 0. Values below 0 show blank.
        int viewCurrentCount = currentCount + CountTexts.Count / 2;
        for (int i = 0; i < CountTexts.Count; i++)
        {
            var countValue = viewCurrentCount - i;

            if (countValue < 0)
                CountTexts[i].text = string.Empty;

            else
                CountTexts[i].text = string.Empty + countValue;
        }
    }

    #endregion /Methods

    // Update is called once per frame
    void Update()
    {

    }
}
