/*
 * Empty TextMeshProUGUI subclass that StyledText adds when its GameObject has none.
 */
using Pelsara.Framework.Attributes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
#pragma warning disable 0108

namespace Pelsara.MTF.UI.Generic
{
    public class TextMeshProUGUIReadOnly : TextMeshProUGUI
    {
        
    }
}
