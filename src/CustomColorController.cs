/*
 * Picks one colour theme from an inspector-edited list and applies it to the scene's spheres, fog,
 * fog sprites and background. On Start, the entry at IDColorList is copied into the public colour
 * fields, then Customization pushes those fields onto renderers and RenderSettings. If the index
 * is out of range, the copy is skipped and Customization uses the colour fields as they already
 * stand. Awake keeps one static instance in Initiates.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomColorController : MonoBehaviour
{
    #region Fields

    /// <summary>
    /// Holds the first instance to run Awake; any later instance removes itself.
    /// </summary>
    public static CustomColorController Initiates;

    public GameObject SphereMain;           // sphere

    public GameObject SphereBack;
    public GameObject SphereConnector;      // connector for animate

    public GameObject CapsuleConnector;

    public GameObject Background;           // wallpaper
    public List<GameObject> FogBackgrounds;  // sphere's wallpaper       

    public Color SphereMainColor;
    public Color SphereConnectorColor;
    public Color CapsuleConnectorColor;

    public Color FogColor;                  // color wallpaper spheres
    public Color BackgroundColor;           // color background
    public Color ParticleColor;             // color connector

    /// <summary>
    /// One theme entry, serializable so the list can be edited in the inspector; the field
    /// initializers give its starting colours.
    /// </summary>
    [System.Serializable]
    public class CustomColor
    {
        public Color SphereMain = Color.blue;               // color for main sphere
        public Color SphereConnector = Color.red;           // color for connector sphere
        public Color CapsuleConnector = Color.gray;         // color for conductor join spheres
        public Color FogColor = Color.gray;                 // color wallpaper spheres
        public Color BackgroundColor = Color.gray;          // color background
        public Color ParticleColor = Color.white;           // color connector when coliding with scene objects
    }

    // List Of Colors
    public List<CustomColor> CustomColors;

    // Using Color List
    public int IDColorList;

    #endregion /Fields

    #region Lifeflow Control

    public void Awake()
    {
        // Destroy(this) removes only this component, so its GameObject stays in the scene.
        if (Initiates == null)
            Initiates = this;

        else if (Initiates != this)
            Destroy(this);
    }

    // Use this for initialization
    void Start()
    {
        LoadingListOfCustomColors();
        Customization();
    }

    #endregion /LIfeflow Control

    private void LoadingListOfCustomColors()
    {
        // An empty list always fails this check; for example, with 3 entries, IDColorList 3 is out
        // of range and no colours are copied.
        if (IDColorList < 0 || IDColorList >= CustomColors.Count)
        {
            Debug.LogError("Incorrect IDColorList.");
            return;
        }

        CustomColor currentCustomColor = CustomColors[IDColorList];

        SphereMainColor = currentCustomColor.SphereMain;
        SphereConnectorColor = currentCustomColor.SphereConnector;
        CapsuleConnectorColor = currentCustomColor.CapsuleConnector;

        FogColor = currentCustomColor.FogColor;
        BackgroundColor = currentCustomColor.BackgroundColor;
        ParticleColor = currentCustomColor.ParticleColor;
    }

	public void Customization()
    {
        // SphereBack takes the connector colour, not a colour of its own. Reading .material gives
        // each renderer its own material copy, so the shared material asset keeps its colour.
        SphereBack.GetComponent<Renderer>().material.color = SphereConnectorColor;
        SphereMain.GetComponent<Renderer>().material.color = SphereMainColor;

        RenderSettings.fogColor = FogColor;
        foreach (GameObject o in FogBackgrounds)
        {
            // Only the alpha is read, and each sprite keeps it while taking the fog's RGB, so
            // per-sprite transparency survives a theme change.
            var oldColor = o.GetComponent<SpriteRenderer>().color.a;
            o.GetComponent<SpriteRenderer>().color = new Color(FogColor.r, FogColor.g, FogColor.b, oldColor);
        }

        Background.GetComponent<SpriteRenderer>().color = BackgroundColor;
    }

    // Update is called once per frame
    void Update()
    {
    }
}
