/*
 * Switches on each GameObject in the serialized list once, when the component starts.
 */
using UnityEngine;

public class City2017AutoActive : MonoBehaviour
{
    [SerializeField]
    private GameObject[] gameObjects;

    private void Start()
    {
        foreach (GameObject item in gameObjects)
        {
            item.SetActive(true);
        }
    }

    private void Update()
    {

    }
}
