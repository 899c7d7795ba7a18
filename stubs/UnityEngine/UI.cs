// Stand-in for Unity's UI (UnityEngine.UI) and the event system's tap delivery
// (UnityEngine.EventSystems). Only what src/ and the example call.
using System;
using System.Globalization;
using System.Linq;

namespace UnityEngine.UI
{
	public abstract class Graphic : Behaviour
	{
		public bool raycastTarget = true;
	}

	public class Text : Graphic
	{
		public string text = "";
	}

	public class InputField : Behaviour
	{
	}

	public class Toggle : Behaviour
	{
		public bool isOn;
	}

	public class Button : Behaviour
	{
	}
}

namespace UnityEngine.EventSystems
{
	/// <summary>Delivers the host's taps to the handlers of an object on screen.</summary>
	public static class Tap
	{
		/// <summary>
		/// Calls the handler as a button would; false when the tap does not reach it, as for an
		/// object whose Graphic is not a raycast target.
		/// </summary>
		public static bool Send(string objectName, string handler, string argument)
		{
			var target = Object.FindObjectsOfType<GameObject>().FirstOrDefault(g => g.name == objectName);
			var graphic = target?.GetComponent<UI.Graphic>();
			if (target == null || (graphic != null && !graphic.raycastTarget))
			{
				Debug.Log("The tap does not reach " + objectName);
				return false;
			}
			int arity = argument == null ? 0 : 1;
			foreach (var component in target.components)
			{
				var method = component.GetType().GetMethods().FirstOrDefault(m => m.Name == handler && m.GetParameters().Length == arity
					&& (arity == 0 || typeof(IConvertible).IsAssignableFrom(m.GetParameters()[0].ParameterType)));
				if (method != null)
				{
					object result = method.Invoke(component, arity == 0 ? null : new[] { Convert.ChangeType(argument, method.GetParameters()[0].ParameterType, CultureInfo.InvariantCulture) });
					if (method.ReturnType != typeof(void))
						Debug.Log(handler + ": " + result);
					return true;
				}
			}
			Debug.Log(objectName + " has no handler " + handler);
			return false;
		}
	}
}
