// Stand-in for the car-physics kit: VehicleControl is a plain kinematic car driven by the host
// through accel/steer/brake; plus the kit's camera, steering-wheel HUD, hands and shake helpers.
using System;
using UnityEngine;

public class VehicleControl : MonoBehaviour
{
    [Serializable]
    public class CarSetting
    {
        public float carPower = 120f;              // full throttle gains carPower * 0.15 km/h each second
        public float LimitForwardSpeed = 220f;     // current top speed (km/h); follows the target
        public float LimitTargetForwardSpeed = 220f;
    }

    const float ReverseLimit = 25f, DragRate = 6f, BrakeRate = 40f, LimitRate = 20f, GearBand = 30f;

    public CarSetting carSetting = new CarSetting();
    public float accel;   // host input -1..1 (negative: brake, then reverse)
    public float steer;   // host input -1..1
    public bool brake;    // host input
    public float speed;   // km/h, unsigned
    public float rpm;     // negative while reversing
    public int currentGear = 1; // 0 is reverse

    float kmh; // signed speed along the car's forward axis

    public float GetSpeed() => Math.Abs(kmh);
    public float GetSteerValue() => steer;
    public void ResetRPM() { rpm = 0f; }
    // Called when the car is put back on the road: it stops.
    public void ColisionDetection() { kmh = 0f; speed = 0f; rpm = 0f; }

    static float Toward(float v, float target, float step) => v < target ? Math.Min(target, v + step) : Math.Max(target, v - step);

    void FixedUpdate()
    {
        float dt = Time.fixedDeltaTime;
        var fwd = transform.forward;
        var rb = GetComponent<Rigidbody>();
        if (rb != null && rb.isKinematic) { rb.velocity = Vector3.zero; kmh = speed = 0f; return; } // frozen: physics does not move it
        if (rb != null) { var v = rb.velocity; kmh = (v.x * fwd.x + v.y * fwd.y + v.z * fwd.z) * 3.6f; }

        var s = carSetting;
        s.LimitForwardSpeed = Toward(s.LimitForwardSpeed, s.LimitTargetForwardSpeed, LimitRate * dt);
        float a = Math.Clamp(accel, -1f, 1f);
        if (brake) kmh = Toward(kmh, 0f, BrakeRate * dt);
        else if (a != 0f && kmh != 0f && Math.Sign(a) != Math.Sign(kmh)) kmh = Toward(kmh, 0f, BrakeRate * Math.Abs(a) * dt);
        else if (a > 0f) kmh = Toward(kmh, s.LimitForwardSpeed, s.carPower * 0.15f * a * dt);
        else if (a < 0f) kmh = Toward(kmh, -ReverseLimit, s.carPower * 0.15f * -a * dt);
        else kmh = Toward(kmh, 0f, DragRate * dt);
        if (kmh > s.LimitForwardSpeed) kmh = Toward(kmh, s.LimitForwardSpeed, BrakeRate * dt);

        float turn = Math.Clamp(steer, -1f, 1f) * 60f * Math.Clamp(kmh / 30f, -1f, 1f) * dt; // degrees
        var e = transform.eulerAngles;
        transform.eulerAngles = new Vector3(e.x, e.y + turn, e.z);
        fwd = transform.forward;
        transform.position += fwd * (kmh / 3.6f * dt);
        if (rb != null) rb.velocity = fwd * (kmh / 3.6f);

        speed = Math.Abs(kmh);
        currentGear = kmh < -0.5f ? 0 : Math.Min(5, 1 + (int)(speed / GearBand));
        float band = currentGear == 0 ? speed / ReverseLimit : Math.Min(1f, (speed - GearBand * (currentGear - 1)) / GearBand);
        rpm = (800f + 5200f * band) * (currentGear == 0 ? -1f : 1f);
        HUD_SteerWheel.angle = steer;
    }
}

// The kit's follow camera; there is no camera rig to snap here.
public class DriftCamera : MonoBehaviour
{
    public void FastUpdateCamera() { }
}

// The kit's on-screen steering wheel: reports the steering input of the host-driven car.
public static class HUD_SteerWheel
{
    internal static float angle;
    public static float GetAngle() => angle;
}

// The kit's driver-hands animation; nothing to reset here.
#pragma warning disable CS8981 // the kit's lower-case class name
public class hands : MonoBehaviour
{
    public void ResetValue() { }
}

// The kit's camera shake on impact; moves nothing here.
public class ObjectShake : MonoBehaviour
{
    public void Shake(float magnitude) { }
}
