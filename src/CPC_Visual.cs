/*
 * Holds serializable colors for paths, inactive paths, frustums and handles.
 */
using UnityEngine;

[System.Serializable]
public class CPC_Visual {

	public Color pathColor = Color.green;
	public Color inactivePathColor = Color.gray;
	public Color frustrumColor = Color.white;
	public Color handleColor = Color.yellow;

}
