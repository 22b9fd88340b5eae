using System;
namespace Pelsara.Framework.TweakPanel {
	public interface ITweakPanelService
	{
		/// <summary>
		/// Registers a TweakableObject
		/// </summary>
		/// <param name="instance"></param>
		void RegisterTweakableObject(object instance);

		/// <summary>
		/// Unregisters a TweakableObject
		/// </summary>
		/// <param name="instance"></param>
		void UnregisterTweakableObject(object instance);

		/// <summary>
		/// Unless doAfterAction is passed, the panel refreshes after the action runs.
		/// </summary>
		void AddTweakAction(object target, Action action, string name, DoAfterAction doAfterAction = DoAfterAction.Refresh);

		bool IsOpen();
	}
}
