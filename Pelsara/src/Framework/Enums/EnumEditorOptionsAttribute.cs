/*
 * Declares editor options for a field that draws an enum: a draw style, and whether the add, goto
 * and find-references buttons appear. A field can carry at most one such attribute. All three
 * buttons default to shown. The parameterless constructor leaves DrawType at EnumDrawType's
 * default value, which can still be set as a named argument.
 */
namespace Pelsara.Framework.Enums
{
    using System;

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
    public class EnumEditorOptionsAttribute : Attribute
    {
        private EnumDrawType drawType;
        private bool showAddButton = true;
        private bool showGotoButton = true;
        private bool showFindReferencesButton = true;

        public EnumEditorOptionsAttribute(EnumDrawType drawType)
        {
            this.drawType = drawType;
        }

        public EnumEditorOptionsAttribute()
        {
        }

        public EnumDrawType DrawType
        {
            get
            {
                return drawType;
            }

            set
            {
                drawType = value;
            }
        }

        public bool ShowAddButton
        {
            get
            {
                return showAddButton;
            }

            set
            {
                showAddButton = value;
            }
        }

        public bool ShowGotoButton
        {
            get
            {
                return showGotoButton;
            }

            set
            {
                showGotoButton = value;
            }
        }

        public bool ShowFindReferencesButton
        {
            get
            {
                return showFindReferencesButton;
            }

            set
            {
                showFindReferencesButton = value;
            }
        }
    }
}
