/*
 * A serializable list of object and method-name pairs; each SendMessage overload calls Unity's
 * SendMessage on every listed object, using either the stored method name or the one passed in.
 */
using UnityEngine;

[System.Serializable]
public class Sender
{ 
	public RECIEVE[] recieves;
	
	[System.Serializable]
	public class RECIEVE
	{
		public GameObject obj;
		public string method;
	}
	
	public void SendMessage()
	{
		foreach(RECIEVE rcv in recieves)
		{
			rcv.obj.SendMessage(rcv.method);
		}
	}
	
	public void SendMessage(string method)
	{
		foreach(RECIEVE rcv in recieves)
		{
			rcv.obj.SendMessage(method);
		}
	}
	
	public void SendMessage(string method, object arg)
	{
		foreach(RECIEVE rcv in recieves)
		{
			rcv.obj.SendMessage(method, arg);
		}
	}
}
