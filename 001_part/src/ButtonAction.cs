using UnityEngine;

/// <summary>
/// A deferred button press: a message, with an optional value, sent to a target object.
/// </summary>
public class ButtonAction
{
	public GameObject target;
	public string methodName;
	public object parameter;

	public void Init(GameObject target, string methodName, object parameter)
	{
		this.target = target;
		this.methodName = methodName;
		this.parameter = parameter;
	}

	public void Execute()
	{
		if (target == null) {
			return;
		}
		if (parameter != null) {
			target.SendMessage(methodName, parameter);
		} else {
			target.SendMessage(methodName);
		}
	}
}
