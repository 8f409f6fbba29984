// Stands in for PlayMaker's PlayMakerFSM (the storyboard state machine). Its graph lives in the scene and
// is not here: SendEvent only records the event for the host to read, and the host sets ActiveStateName.
using System.Collections.Generic;
using UnityEngine;

public class PlayMakerFSM : MonoBehaviour
{
	public string FsmName { get; set; }
	public string ActiveStateName { get; set; } = "";

	// Every event sent, in order.
	public List<string> sentEvents = new List<string>();

	public void SendEvent(string eventName)
	{
		sentEvents.Add(eventName);
	}
}
