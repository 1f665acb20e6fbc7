/*
 * Receives each event EventManager.Propagate sends, with the object that sent it.
 */
namespace Draradex.Foundation.Base
{
    public interface EventListener
    {
        void OnEvent(GameEvent evt, object sender);
    }
}
