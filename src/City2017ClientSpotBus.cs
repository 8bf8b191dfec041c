/*
 * Exposes the world positions of two inspector-assigned client targets, front and back, plus the
 * front Transform itself; positions are read live, so they follow the transforms.
 */
using UnityEngine;

public class City2017ClientSpotBus : MonoBehaviour
{
    [SerializeField]
    private Transform frontClientTargetTransform;

    [SerializeField]
    private Transform backClientTargetTransform;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public Vector3 GetFrontClientTargetPosition()
    {
        return frontClientTargetTransform.position;
    }

    public Vector3 GetBackClientTargetPosition()
    {
        return backClientTargetTransform.position;
    }

    public Transform GetFrontTransform()
    {
        return frontClientTargetTransform;
    }
}
