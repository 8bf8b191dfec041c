// Host: the quay behind the home point, where the land ends at the water. The car kit here is
// kinematic and has no gravity, so past the quay's edge (its local +z) this lets the car fall, as
// Unity's physics would, until the car is put back on land.
using UnityEngine;

public class Quay : MonoBehaviour
{
    [SerializeField]
    GameObject car;
    float fallSpeed;

    void FixedUpdate()
    {
        if (transform.InverseTransformPoint(car.transform.position).z > 0f)
        {
            fallSpeed += 9.81f * Time.deltaTime;
            car.transform.position += new Vector3(0f, -fallSpeed * Time.deltaTime, 0f);
        }
        else
        {
            fallSpeed = 0f;
        }
    }
}
