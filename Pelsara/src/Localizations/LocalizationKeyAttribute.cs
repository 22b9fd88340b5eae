/*
 * Empty Unity PropertyAttribute that tags serialized fields and declares no members.
 */
using UnityEngine;

namespace Pelsara.Localizations
{
    public class LocalizationKeyAttribute : PropertyAttribute
    {}
}
