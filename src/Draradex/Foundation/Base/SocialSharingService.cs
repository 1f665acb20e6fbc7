/*
 * Shares a message with an image, given by file path.
 */
namespace Draradex.Foundation.Base
{
    public interface SocialSharingService
    {
        void Share(string message, string imagePath);
    }
}
