// Stand-in for TextMesh Pro (TMPro): the text widget and its font asset (Unity cannot run here).
using UnityEngine;
using UnityEngine.EventSystems;

namespace TMPro
{
    public class TextMeshProUGUI : UIBehaviour
    {
        public string text = string.Empty;
        public TMP_FontAsset font;
    }

    public class TMP_FontAsset : Object
    {
    }
}
