// Stand-in for Unity's uGUI, UI Toolkit and assertion namespaces and for TextMeshPro, not the real
// ones: text is kept and nothing is drawn.
using UnityEngine;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text { get; set; } = "";
    }
}

namespace UnityEngine.UIElements
{
    /// <summary>
    /// The scripts only import this namespace; this marker makes it exist.
    /// </summary>
    internal static class NamespaceMarker { }
}

namespace UnityEngine.Assertions
{
    /// <summary>
    /// The scripts only import this namespace; this marker makes it exist.
    /// </summary>
    internal static class NamespaceMarker { }
}

namespace TMPro
{
    public class TMP_InputField : Behaviour
    {
        public string text { get; set; } = "";
        public bool isFocused { get; private set; }
        public UnityEvent<string> onEndEdit { get; } = new UnityEvent<string>();

        public void ActivateInputField() { isFocused = true; }
    }
}
