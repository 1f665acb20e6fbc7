// Stand-in for the Unity engine's asset types: TextAsset, Font, Sprite, Texture2D, Animator (Unity cannot run here).
using System;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly string content;

        public TextAsset(string text)
        {
            content = text;
        }

        public string text
        {
            get { return content; }
        }
    }

    public class Font : Object
    {
    }

    public class Sprite : Object
    {
    }

    public class Animator : Behaviour
    {
    }

    public class Texture2D : Object
    {
        // A valid 1x1 PNG, its pixel transparent black (there is no real art here).
        public byte[] EncodeToPNG()
        {
            return Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");
        }
    }
}
