using UnityEngine;

/// <summary>
/// A pedestrian on a street shoulder: walks to and fro along its pavement until it is knocked
/// down.
/// </summary>
public class City2017NPC : MonoBehaviour
{
    [SerializeField]
    private float walkLength;
    [SerializeField]
    private float speed = 1.2f;
    [SerializeField]
    private bool isDead;

    /// <summary>
    /// 1 walking forward, -1 walking back.
    /// </summary>
    private float direction;

    /// <summary>
    /// The walk runs along the parent's local z from 0 to length. Side 1 (right) starts at 0 going
    /// forward, side -1 (left) at the far end coming back, so the two meet on the way.
    /// </summary>
    public void SetSettings(float length, float side)
    {
        walkLength = length;
        direction = side;
        transform.localPosition = new Vector3(0f, 0f, side > 0f ? 0f : length);
        transform.localEulerAngles = new Vector3(0f, side > 0f ? 0f : 180f, 0f);
    }

    void Start()
    {
        GetComponent<Animator>().Play("walk");
    }

    void Update()
    {
        if (isDead)
        {
            return;
        }
        float z = transform.localPosition.z + direction * speed * Time.deltaTime;
        // At either end the pedestrian turns round.
        if (z >= walkLength || z <= 0f)
        {
            z = Mathf.Clamp(z, 0f, walkLength);
            direction = -direction;
            transform.localEulerAngles = new Vector3(0f, direction > 0f ? 0f : 180f, 0f);
        }
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, z);
    }

    /// <summary>
    /// Knocked down: it stops walking for good.
    /// </summary>
    public void Death()
    {
        Debug.Log("City2017NPC Death: " + gameObject.name);
        isDead = true;
    }
}
