// Stand-in for Sirenix Odin Inspector's attributes: editor-only decorations, plain attributes here.
using System;

namespace Sirenix.OdinInspector
{
    public class FoldoutGroupAttribute : Attribute
    {
        public string GroupName;
        public FoldoutGroupAttribute(string groupName) { GroupName = groupName; }
    }

    public class LabelTextAttribute : Attribute
    {
        public string Text;
        public LabelTextAttribute(string text) { Text = text; }
    }

    public class SuffixLabelAttribute : Attribute
    {
        public string Label;
        public bool Overlay;
        /// <summary>
        /// Overlay is set only by name here; Odin's constructor also takes it as a second argument.
        /// </summary>
        public SuffixLabelAttribute(string label) { Label = label; }
    }

    public class ShowInInspectorAttribute : Attribute
    {
    }
}
