/*
 * Makes a tire object follow a traffic car each physics step. It copies the car's real and top
 * speed, picks a material by their ratio so faster driving shows later materials, and spins the
 * tire about its local forward axis in proportion to that ratio.
 */
using UnityEngine;

public class City2017FakeTire : MonoBehaviour {

    [SerializeField]
    private City2018TrafficCar car = default;

    [SerializeField]
    private Material[] materials;

    [SerializeField]
    private int materialCount;

    [SerializeField]
    private MeshRenderer renderer;

    public float maxSpeed = 1f;
    public float speed;
    public int test;
    // Use this for initialization
    void Start() {
        materialCount = materials.Length;
    }

    void FixedUpdate() {

        speed = car.realSpeed;
        maxSpeed = car.maxSpeed;
        // Example: with 4 materials, speed 5 of max 10 gives floor(4 * 0.5) = 2. At or above max
        // speed the index reaches 4 and is clamped to 3 below.
        int tireId = Mathf.FloorToInt(materialCount * speed / maxSpeed);

        if (tireId > materialCount - 1) {
            tireId = materialCount - 1;
        }

        SetTireType(tireId);
        transform.Rotate(Vector3.forward, 10 * speed / maxSpeed, Space.Self);
    }

    public void SetTireType(int idp) {
        renderer.material = materials[idp];
    }

    public void KillMe() {
        SetTireType(0);
        Destroy(this);
    }
}
