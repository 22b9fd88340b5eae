using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// A generic button with a label.
    /// </summary>
    public class TextGenericButton : GenericButton
    {
        [SerializeField]
        private StyledText label = null;

        public string Text
        {
            get => label.Text;
            set => label.Text = value;
        }
    }
}
