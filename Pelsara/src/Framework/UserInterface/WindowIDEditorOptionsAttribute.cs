/*
 * Field-only, single-use attribute holding one editor flag, CanShowAsReference, which defaults to
 * true and is read and written through a property.
 */
using System;

namespace Pelsara.Framework.UserInterface
{
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public class WindowIDEditorOptionsAttribute : Attribute
    {
        private bool canShowAsReference = true;

        public bool CanShowAsReference
        {
            get { return canShowAsReference; }
            set { canShowAsReference = value; }
        }
    }
}
