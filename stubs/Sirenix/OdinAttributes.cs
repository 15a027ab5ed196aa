// Stand-in for Sirenix Odin Inspector's attributes: editor-only markers, empty here.
using System;

namespace Sirenix.OdinInspector
{
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class LabelTextAttribute : Attribute
    {
        public LabelTextAttribute(string _text)
        {
            Text = _text;
        }

        public string Text { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class ListDrawerSettingsAttribute : Attribute
    {
        public string ListElementLabelName { get; set; }
        public bool Expanded { get; set; }
        public bool ShowPaging { get; set; }
        public int NumberOfItemsPerPage { get; set; }
        public bool ShowItemCount { get; set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class PropertyOrderAttribute : Attribute
    {
        public PropertyOrderAttribute(float _order)
        {
            Order = _order;
        }

        public float Order { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class RequiredAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.All)]
    public class TitleAttribute : Attribute
    {
        /// <summary>
        /// Odin's Title and TitleGroup constructors also take a subtitle, alignment and line
        /// options; this stub keeps only the title text.
        /// </summary>
        public TitleAttribute(string _title)
        {
            Title = _title;
        }

        public string Title { get; private set; }
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    public class TitleGroupAttribute : Attribute
    {
        public TitleGroupAttribute(string _title)
        {
            GroupID = _title;
        }

        public string GroupID { get; private set; }
    }
}
