/*
 * Writes log messages with a trailing CPAPI command line that asks the console to filter or watch
 * the entry. Clear does nothing.
 */
using UnityEngine;

public static class ConsoleProDebug
{

    public static void Clear () {
	}
	public static void LogToFilter( string inLog, string inFilterName){
		Debug.Log(inLog + "\nCPAPI:{\"cmd\":\"Filter\" \"name\":\""+ inFilterName +"\"}");
	}
	public static void Watch( string inName, string inValue){
		Debug.Log(inName + " : " + inValue + "\nCPAPI:{\"cmd\":\"Watch\" \"name\":\"" + inName + "\"}");
	}
}
