// Replaces TextMeshPro: text components as data; nothing is drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    /// <summary>
    /// Fewer flags than TextMeshPro's, which also has superscript, subscript and highlight.
    /// </summary>
    [Flags]
    public enum FontStyles { Normal = 0, Bold = 1, Italic = 2, Underline = 4, LowerCase = 8, UpperCase = 16, SmallCaps = 32, Strikethrough = 64 }

    public class TMP_Text : Graphic
    {
        public string text { get; set; } = "";
        public FontStyles fontStyle { get; set; }
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
    }

    public class TextMeshProUGUI : TMP_Text { }
    public class TextMeshPro : TMP_Text { }
}
