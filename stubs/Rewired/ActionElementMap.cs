// Stand-in for Rewired's ActionElementMap: one keyboard key bound to an action.
using UnityEngine;

namespace Rewired
{
	// Full for a button; an axis takes one key for its positive side and one for its negative side.
	public enum AxisRange
	{
		Full,
		Positive,
		Negative
	}

	public class ActionElementMap
	{
		public int actionId { get; private set; }
		public KeyCode keyCode { get; internal set; }
		public AxisRange axisRange { get; private set; }

		public int elementIdentifierId { get { return (int)keyCode; } }
		public string elementIdentifierName { get { return keyCode.ToString(); } }

		internal ActionElementMap(int actionId, KeyCode keyCode, AxisRange axisRange)
		{
			this.actionId = actionId;
			this.keyCode = keyCode;
			this.axisRange = axisRange;
		}
	}
}
