/*
 * Stand-in for the ZenvirixCMS ad and content service: it shows no ad and only records each action
 * that the game asks for.
 */
using System.Collections.Generic;

public class ZenvirixCMS {
	public static readonly ZenvirixCMS Instance = new ZenvirixCMS();
	public readonly List<string> actions = new List<string>();
	public void StartCMSAction(string action) => actions.Add(action);
}
