// Stand-in for the SeganX framework's GameState: a screen or popup the GameManager opens and closes.
namespace SeganX
{
    public class GameState : Base
    {
        /// <summary>
        /// Closes this state or popup.
        /// </summary>
        public virtual void Back()
        {
            gameManager.CloseState(this);
        }
    }
}
