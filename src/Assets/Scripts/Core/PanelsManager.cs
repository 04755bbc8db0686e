using Assets.Scripts.Core.Interfaces;
using UnityEngine;

namespace Assets.Scripts.Core
{
    /// <summary>
    /// Shows and closes panels; the last one shown has the focus.
    /// </summary>
    public class PanelsManager : MonoBehaviour, IPanelMovingManager
    {
        #region Fields

        public static PanelsManager Initiates;

        private GameObject _panelOnFocuse;

        #endregion /Fields

        #region Life Cycle

        public void Awake()
        {
            if (Initiates == null)
                Initiates = this;

            else if (Initiates != this)
                Destroy(this);
        }

        #endregion /Life Cycle

        #region Public Methods

        public void EscapeHandler()
        {
            if (_panelOnFocuse != null)
                Close(_panelOnFocuse);
        }

        public void Show(GameObject panel)
        {
            panel.SetActive(true);
            _panelOnFocuse = panel;
        }

        public void Close(GameObject panel)
        {
            panel.SetActive(false);
            if (panel == _panelOnFocuse)
                _panelOnFocuse = null;
        }

        public GameObject GetPanelOnFocuse()
        {
            return _panelOnFocuse;
        }

        #endregion /Public Methods
    }
}
