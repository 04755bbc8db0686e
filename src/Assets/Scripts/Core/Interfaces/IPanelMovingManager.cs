/*
 * Contract for showing and closing UI panels, handling escape, and reporting the focused panel.
 */
using UnityEngine;

namespace Assets.Scripts.Core.Interfaces
{
    public interface IPanelMovingManager
    {
        void EscapeHandler();
        void Show(GameObject panel);
        void Close(GameObject panel);
        GameObject GetPanelOnFocuse();
    }
}
