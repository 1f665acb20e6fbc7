/*
 * Changes save data according to the version number it is given.
 */
namespace Draradex.Foundation
{
    public interface SaveDataTransformer
    {
        void Transform(int saveDataVersion);
    }
}
