using System;
namespace Pelsara.Framework.TweakPanel {
	public class TweakableAction {
		public readonly string Name;
		public readonly DoAfterAction DoAfterAction;
		private readonly Action action;

		public TweakableAction(string name, Action action, DoAfterAction doAfterAction) {
			Name = name;
			this.action = action;
			DoAfterAction = doAfterAction;
		}

		/// <summary>
		/// Runs the action and returns what the panel does next.
		/// </summary>
		public DoAfterAction Run() {
			action();
			return DoAfterAction;
		}
	}
}
