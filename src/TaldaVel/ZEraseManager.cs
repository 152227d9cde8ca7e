using UnityEngine;

namespace TaldaVel
{
    /// <summary>
    /// Holds the active map controller so other code can reach it. ZEraseLogic sets it on game
    /// start and clears it on game end. It also instantiates the board prefab.
    /// </summary>
    public class ZEraseManager : Singleton<ZEraseManager>
    {
        private ZEraseMapController _eraseController;

        public ZEraseMapController eraseController
        {
            get
            {
                return _eraseController;
            }

            set
            {
                _eraseController = value;
            }
        }

        public Camera match3Camera
        {
            get
            {
                // The board uses the UI camera rather than a separate camera.
                return Singleton<ZUICamera>.Instance.UICamera;
            }
        }

        /// <summary>
        /// Returns null if the prefab fails to load. Otherwise it adds a new T to a fresh instance
        /// of the prefab.
        /// </summary>
        public T LoadMapBoard<T>() where T : MonoBehaviour
        {
            GameObject prefab = Resources.Load<GameObject>("Dialogs/Game_Map_Board");
            if(prefab == null)
            {
                Debug.LogError("Load map Game_Map_Board failed!");
                return null;
            }
            GameObject boardObj = GameObject.Instantiate(prefab);
            return boardObj.AddComponent<T>();
        }
    }
}
