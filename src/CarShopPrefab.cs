/*
 * Serializable shop data for one car: name, price, speed, fuel and condition, editable in the
 * inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class CarShopPrefab
{
	[SerializeField]
	public string name;

	[SerializeField]
	public float price;

	[SerializeField]
	public float speed;

	[SerializeField]
	public float fuel;

	[SerializeField]
	public float condition;
}
