using System.Collections.Generic;
using System.Text;

/// <summary>
/// Breaks texts into lines for the UI. No glyph shaping is done here.
/// </summary>
public class TextManager
{
    static TextManager instance;

    public static TextManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new TextManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Lines of at most lineLength characters, broken at spaces and joined with "\n". A longer
    /// word stays whole on its own line; line breaks already in the text are kept.
    /// </summary>
    public string GetPersianTextWithEnter(string text, int lineLength)
    {
        if (text == null)
        {
            return string.Empty;
        }

        var lines = new List<string>();
        foreach (var paragraph in text.Split('\n'))
        {
            var line = new StringBuilder();
            foreach (var word in paragraph.Split(' '))
            {
                if (word.Length == 0)
                {
                    continue;
                }
                if (line.Length > 0 && line.Length + 1 + word.Length > lineLength)
                {
                    lines.Add(line.ToString());
                    line.Length = 0;
                }
                if (line.Length > 0)
                {
                    line.Append(' ');
                }
                line.Append(word);
            }
            lines.Add(line.ToString());
        }
        return string.Join("\n", lines);
    }
}
