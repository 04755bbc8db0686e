using UnityEngine;

namespace Assets.Scripts.Core
{
    /// <summary>
    /// Marks a panel that PanelsManager shows and closes: InfoPanelController names the main panel
    /// and the game panel by it.
    /// </summary>
    public class PanelMovingParams : MonoBehaviour
    {
    }
}
