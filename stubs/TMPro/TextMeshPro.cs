// Stand-in for TextMesh Pro (namespace TMPro): TMP_Text, TextMeshProUGUI and TextMeshPro as UI graphics
// that keep their values (text, colour, size, alignment); nothing is drawn.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        TopLeft = 257, Top = 258, TopRight = 260, Left = 513, Center = 514, Right = 516,
        BottomLeft = 1025, Bottom = 1026, BottomRight = 1028, Midline = 4610, Justified = 520
    }

    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public class TMP_Text : MaskableGraphic
    {
        [SerializeField] string m_text = "";

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public float fontSize = 36f;
        /// <summary>
        /// Only stored here, and nothing changes fontSize within fontSizeMin and fontSizeMax,
        /// unlike TextMesh Pro, which fits the text inside that range when auto sizing is on.
        /// </summary>
        public bool enableAutoSizing;
        public float fontSizeMin = 18f, fontSizeMax = 72f;
        public TextAlignmentOptions alignment = TextAlignmentOptions.TopLeft;
        public FontStyles fontStyle = FontStyles.Normal;
        public bool richText = true;
        public bool enableWordWrapping = true;
        public float characterSpacing, lineSpacing;

        public float alpha
        {
            get { return color.a; }
            set { Color c = color; c.a = value; color = c; }
        }

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, float arg0) { text = Format(sourceText, arg0); }
        public void SetText(string sourceText, float arg0, float arg1) { text = Format(sourceText, arg0, arg1); }

        // TMP's "{0}" / "{0:2}" placeholders: the number after ':' is the count of decimals.
        static string Format(string s, params float[] args)
        {
            if (s == null) return "";
            for (int i = 0; i < args.Length; i++)
            {
                string key = "{" + i;
                int at;
                while ((at = s.IndexOf(key, System.StringComparison.Ordinal)) >= 0)
                {
                    int end = s.IndexOf('}', at);
                    if (end < 0) break;
                    string spec = s.Substring(at + key.Length, end - at - key.Length);
                    int decimals = 0;
                    if (spec.StartsWith(":")) int.TryParse(spec.Substring(1), out decimals);
                    s = s.Substring(0, at) + args[i].ToString("F" + decimals, System.Globalization.CultureInfo.InvariantCulture) + s.Substring(end + 1);
                }
            }
            return s;
        }

        public override string ToString() { return name + " (" + text + ")"; }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }
}
