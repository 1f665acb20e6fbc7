// Stand-in for the SeganX framework's GameManager: a stack of states and a stack of popups opened from prefabs.
using System.Collections.Generic;
using UnityEngine;

namespace SeganX
{
    public class GameManager : Base
    {
        private List<GameState> states = new List<GameState>();
        private List<GameState> popups = new List<GameState>();

        /// <summary>
        /// Top of the state stack; popups are not counted.
        /// </summary>
        public GameState CurrentState
        {
            get { return Top(states); }
        }

        /// <summary>
        /// Top of the popup stack, null when no popup is open.
        /// </summary>
        public GameState CurrentPopup
        {
            get { return Top(popups); }
        }

        /// <summary>
        /// Opens Prefabs/&lt;T&gt; as the new state and closes the previous one; popups stay.
        /// </summary>
        public T OpenState<T>() where T : GameState
        {
            var previous = CurrentState;
            if (previous != null)
            {
                CloseState(previous);
            }

            var state = Open<T>();
            if (state != null)
            {
                states.Add(state);
            }
            return state;
        }

        /// <summary>
        /// Opens Prefabs/&lt;T&gt; on top of the popup stack; the states stay as they are.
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
        /// Removes the state or popup from its stack and destroys its object.
        /// </summary>
        public void CloseState(GameState state)
        {
            if (ReferenceEquals(state, null))
            {
                return;
            }

            states.Remove(state);
            popups.Remove(state);
            if (state != null)
            {
                Destroy(state.gameObject);
            }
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

        private static GameState Top(List<GameState> stack)
        {
            // States destroyed from outside the manager are dropped.
            stack.RemoveAll(s => s == null);
            return stack.Count > 0 ? stack[stack.Count - 1] : null;
        }
    }
}
