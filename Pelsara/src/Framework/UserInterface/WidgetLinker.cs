/*
 * Connects the window listeners on its GameObject to the window with the configured ID. Awake
 * collects the listeners and waits for the window service to be ready. The window is then looked
 * up and each listener registered with it. If no window is found, nothing is registered and
 * OnDestroy skips unregistering.
 */
using Pelsara.Framework.Core.ServiceLocator;
using UnityEngine;

namespace Pelsara.Framework.UserInterface
{
	[RequireComponent(typeof(IWindowEventListener))]
	public class WidgetLinker : MonoBehaviour
	{
		[SerializeField]
		private WindowID windowId;

		private readonly ServiceReference<IWindowService> windowService = new ServiceReference<IWindowService>();

		private IWindowEventListener[] eventListeners;
		private Window window;

		private void Awake()
		{
			eventListeners = GetComponents<IWindowEventListener>();
			windowService.WaitForInstance(Initialize, ServiceInstanceState.Ready);
		}

		private void Initialize(IWindowService instance)
		{
			window = instance.GetWindow(windowId);
            
			if (window != null)
			{
				RegisterListeners();
			}
		}
        
		private void OnDestroy()
		{
			if (window != null)
			{
				UnregisterListeners();
			}
		}

		private void RegisterListeners()
		{
			for (int i = 0; i < eventListeners.Length; i++)
			{
				eventListeners[i].RegisterEvents(window);
			}
		}
		
		private void UnregisterListeners()
		{
			for (int i = 0; i < eventListeners.Length; i++)
			{
				eventListeners[i].UnregisterEvents();
			}
		}
	}
}
