using System;

/// <summary>
/// Runs work off the main thread.
/// </summary>
public static class Tasks
{
	public static void InvokeASync(Action action)
	{
		System.Threading.Tasks.Task.Run(action);
	}
}
