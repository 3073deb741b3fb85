// Stand-ins for the vehicle-physics packages (RCC's RCCCarControllerV2 and RCCWheelCollider,
// EVP's VehicleController, RTC's RTCTankController and RTCTankGunController) and for the
// SteeringWheel UI control. Each is a plain vehicle that drives its own Rigidbody from its
// inputs: gas pushes along forward up to maxspeed (km/h), and a tank's negative gas backwards;
// braking slows and, for a car in reverse gear or at a standstill, drives backwards; steering
// turns in proportion to speed; the car stays upright.
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>The plain drive shared by the car and tank stand-ins.</summary>
public class PlainVehicle : MonoBehaviour
{
    public float maxspeed = 110;
    /// <summary>Turn rate in degrees per second per metre per second of speed.</summary>
    public float steerPerSpeed = 6;
    public float maxTurnRate = 120;
    Rigidbody body;

    protected Rigidbody Body => body ? body : (body = GetComponent<Rigidbody>());

    /// <summary>drive: -1..1 along forward; turn: -1..1; trackTurn: turn in place as well.</summary>
    protected void Drive(float drive, float brake, float handbrake, float turn, bool trackTurn)
    {
        Rigidbody rb = Body;
        if (rb == null) return;
        float dt = Time.deltaTime, max = maxspeed / 3.6f;
        Vector3 fwd = transform.forward; fwd.y = 0; fwd = fwd.normalized;
        Vector3 side = Vector3.Cross(Vector3.up, fwd);
        float speed = Vector3.Dot(rb.velocity, fwd), lateral = Vector3.Dot(rb.velocity, side);
        float accel = max / 2;
        if (drive > 0 && speed < max) speed = Mathf.Min(max, speed + drive * accel * dt);
        else if (drive < 0 && speed > -max / 2) speed = Mathf.Max(-max / 2, speed + drive * accel * dt);
        if (brake > 0) speed = speed > 0 ? Mathf.Max(0, speed - brake * accel * 2 * dt) : speed;
        if (drive == 0) speed -= Mathf.Clamp(speed, -accel * 0.3f * dt, accel * 0.3f * dt);
        if (Mathf.Abs(speed) > max) speed -= (speed - Mathf.Clamp(speed, -max, max)) * Mathf.Min(1, 2 * dt);
        speed *= 1 - Mathf.Clamp01(handbrake) * Mathf.Min(1, 3 * dt);
        lateral *= 1 - Mathf.Min(1, 8 * dt);
        rb.velocity = fwd * speed + side * lateral + Vector3.up * rb.velocity.y;
        float rate = trackTurn ? turn * maxTurnRate * 0.5f : turn * Mathf.Clamp(Mathf.Abs(speed) * steerPerSpeed, 0, maxTurnRate) * (speed < 0 ? -1 : 1);
        float yaw = Mathf.Atan2(fwd.x, fwd.z) * Mathf.Rad2Deg + rate * dt;
        transform.rotation = Quaternion.Euler(0, yaw, 0);
        rb.angularVelocity = Vector3.zero;
    }
}

public class RCCCarControllerV2 : PlainVehicle
{
    public float gasInput, brakeInput, handbrakeInput, steerInput;
    public int currentGear;
    public bool reverseGear;
    public float[] gearSpeed = new float[1];

    public Rigidbody getRigidBody() => Body;

    void FixedUpdate()
    {
        bool backwards = brakeInput > 0 && (reverseGear || Vector3.Dot(Body.velocity, transform.forward) < 0.5f);
        float drive = backwards ? -brakeInput : gasInput;
        Drive(drive, backwards ? 0 : brakeInput, handbrakeInput, steerInput, false);
    }
}

public class RCCWheelCollider : MonoBehaviour
{
    public bool hasIceWheels, hasSandWheels;
}

public class RTCTankController : PlainVehicle
{
    public float gasInput, brakeInput, steerInput;
    public bool engineRunning;

    void FixedUpdate()
    {
        if (engineRunning) Drive(gasInput, brakeInput, 0, steerInput, true);
    }
}

public class RTCTankGunController : MonoBehaviour
{
    public bool isToShoot;
    public int shotsFired;

    void FixedUpdate()
    {
        if (!isToShoot) return;
        shotsFired++;
        isToShoot = false;
    }
}

namespace EVP
{
    public class VehicleController : PlainVehicle
    {
        public float steerInput, throttleInput, brakeInput, handbrakeInput;
        public Rigidbody cachedRigidbody => Body;
        public float speed => Body != null ? Vector3.Dot(Body.velocity, transform.forward) : 0;

        public void ResetVehicle()
        {
            transform.rotation = Quaternion.Euler(0, transform.eulerAngles.y, 0);
            if (Body != null) { Body.velocity = Vector3.zero; Body.angularVelocity = Vector3.zero; }
        }

        void FixedUpdate() { Drive(throttleInput, brakeInput, handbrakeInput, steerInput, false); }
    }
}

/// <summary>A UI wheel turned by dragging around its centre; it springs back when let go.</summary>
public class SteeringWheel : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public float maximumSteeringAngle = 200;
    public float releaseSpeed = 300;
    float angle;
    bool pressed;
    Vector2 last;

    public float GetInput() => angle / maximumSteeringAngle;
    public float GetAngle() => angle;
    public bool isPressed() => pressed;

    public void OnBeginDrag(PointerEventData e) { pressed = true; last = e.position; }
    public void OnDrag(PointerEventData e)
    {
        Vector2 c = transform.position;
        Vector3 from = last - c, to = e.position - c;
        float delta = Vector3.Angle(from, to) * (Vector3.Cross(from, to).z > 0 ? -1 : 1);
        angle = Mathf.Clamp(angle + delta, -maximumSteeringAngle, maximumSteeringAngle);
        last = e.position;
    }
    public void OnEndDrag(PointerEventData e) { pressed = false; }

    void Update()
    {
        if (!pressed) angle -= Mathf.Clamp(angle, -releaseSpeed * Time.deltaTime, releaseSpeed * Time.deltaTime);
    }
}
