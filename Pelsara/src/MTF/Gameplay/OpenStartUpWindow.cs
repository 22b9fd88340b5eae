/*
 * Uses WaitForDependencies on Start to call OpenWindow once the window service dependency declared
 * on the class is ready; OpenWindow's body is empty.
 */
using FullSerializer;
using Pelsara.Framework.UserInterface;
using Pelsara.MTF.Environments;
using Pelsara.MTF.General;
using Pelsara.MTF.Audio;
using Pelsara.MTF.GameStateMachines;
using UnityEngine;

namespace Pelsara.MTF.Gameplay
{
    [DependsOn(typeof(IWindowService))]
    public class OpenStartUpWindow : MonoBehaviour
    {
        private void Start()
        {
            this.WaitForDependencies(OpenWindow);
        }

        private static void OpenWindow()
        {
        }
    }
}
