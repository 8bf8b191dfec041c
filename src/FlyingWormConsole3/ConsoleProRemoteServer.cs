/*
 * Only logs on Awake that the remote console server is disabled; this component opens no sockets.
 */
using System;
using System.Net.Sockets;

using UnityEngine;




namespace FlyingWormConsole3
{
	public class ConsoleProRemoteServer : MonoBehaviour
	{
		public bool useNATPunch = false;
		public int port = 51000;
		
		public void Awake()
		{
			Debug.Log("Console Pro Remote Server is disabled in release mode, please use a Development build or define DEBUG to use it");
		}
	}	
}
