// Stand-in for the SeganX framework's GameManager: a state and a stack of popups opened from prefabs.
using System.Collections.Generic;
using UnityEngine;

namespace SeganX
{
    public class GameManager : Base
    {
        private GameState state;
        private List<GameState> popups = new List<GameState>();

        /// <summary>
        /// The open state; popups are not counted.
        /// </summary>
        public GameState CurrentState
        {
            get { return state; }
        }

        /// <summary>
        /// Top of the popup stack, null when no popup is open.
        /// </summary>
        public GameState CurrentPopup
        {
            get { return popups.Count > 0 ? popups[popups.Count - 1] : null; }
        }

        /// <summary>
        /// Opens Prefabs/&lt;T&gt; as the new state and closes the previous one; popups stay.
        /// </summary>
        public T OpenState<T>() where T : GameState
        {
            CloseState(state);
            var opened = Open<T>();
            state = opened;
            return opened;
        }

        /// <summary>
        /// Opens Prefabs/&lt;T&gt; on top of the popup stack; the state stays as it is.
        /// </summary>
        public T OpenPopup<T>() where T : GameState
        {
            var popup = Open<T>();
            if (popup != null)
            {
                popups.Add(popup);
            }
            return popup;
        }

        /// <summary>
        /// Removes the state or popup and destroys its object; one already closed is left alone.
        /// </summary>
        public void CloseState(GameState closed)
        {
            if (closed == null)
            {
                return;
            }

            if (closed == state)
            {
                state = null;
            }
            popups.Remove(closed);
            Destroy(closed.gameObject);
        }

        private T Open<T>() where T : GameState
        {
            var prefab = Resources.Load<T>("Prefabs/" + typeof(T).Name);
            if (prefab == null)
            {
                Debug.LogError("GameManager: no prefab Prefabs/" + typeof(T).Name);
                return null;
            }
            return Instantiate(prefab, transform, false);
        }
    }
}
