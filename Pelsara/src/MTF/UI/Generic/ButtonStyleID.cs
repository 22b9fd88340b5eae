using Pelsara.Framework.Enums;
using UnityEngine;

namespace Pelsara.MTF.UI.Generic
{
    /// <summary>
    /// A look a generic button can take: the sprite drawn behind its content.
    /// </summary>
    public class ButtonStyleID : EnumItem
    {
        [SerializeField]
        private Sprite sprite = null;

        public Sprite Sprite => sprite;
    }
}
