// Stand-in for the vehicle physics package's car components: a small kinematic model in place of wheel physics.
using UnityEngine;

// Each frame (scaled time, so a paused game stands still) the inputs change the car's speed along its
// direction of travel; steering turns the body in proportion to speed; the body moves and the rigidbody's
// velocity is written. The rigidbody holds the speed, so code that zeroes its velocity stops the car.
// The direction of travel follows the body's facing at once with good grip; on the handbrake it lags
// behind, so the car slides sideways (a drift).
public class CarControl : MonoBehaviour
{
	// Inputs: gear 1 forward, 0 neutral, -1 reverse; motor -1..1 (negative drives against the gear:
	// brakes, then backs up); steer -1 (left)..1 (right); handbrake 0..1.
	public int GearInput = 1;
	public float MotorInput;
	public float SteerInput;
	public float HandbrakeInput;

	// Limits the setup gives: top speed in m/s (backwards a third of it), acceleration in m/s², and the
	// turn rate at full lock in degrees per second (reached from 5 m/s up).
	public float MaxSpeed = 30f;
	public float Acceleration = 6f;
	public float SteerRate = 60f;

	const float Drag = 1.5f;      // m/s² towards rest with no motor input
	const float Handbrake = 6f;   // m/s² at full handbrake

	Vector3 mHeading;

	void Update()
	{
		float dt = Time.deltaTime;
		Rigidbody body = GetComponent<Rigidbody>();
		if (dt <= 0f || body == null) return;

		Vector3 forward = transform.forward;
		float speed = mHeading == Vector3.zero ? 0f : Vector3.Dot(body.velocity, mHeading);
		if (Mathf.Abs(speed) < 0.01f) mHeading = forward;

		float gear = GearInput > 0 ? 1f : GearInput < 0 ? -1f : 0f;
		float throttle = Mathf.Clamp(MotorInput, -1f, 1f) * gear;
		speed += throttle * Acceleration * dt;
		float slow = ((throttle == 0f ? Drag : 0f) + Mathf.Clamp01(HandbrakeInput) * Handbrake) * dt;
		speed = speed > 0f ? Mathf.Max(0f, speed - slow) : Mathf.Min(0f, speed + slow);
		speed = Mathf.Clamp(speed, -MaxSpeed / 3f, MaxSpeed);

		transform.Rotate(new Vector3(0f, SteerInput * SteerRate * dt * Mathf.Clamp(speed / 5f, -1f, 1f), 0f));
		forward = transform.forward;
		float grip = Mathf.Clamp01(dt * (HandbrakeInput > 0f ? 2f : 20f));
		mHeading = (mHeading + (forward - mHeading) * grip).normalized;

		body.velocity = mHeading * speed;
		transform.position = transform.position + mHeading * (speed * dt);
	}
}

public class CarDamage : MonoBehaviour
{
	public float MaxHealth = 100f;
	public float CurHealth = 100f;

	// Impacts up to this speed (m/s) do no harm; above it each m/s takes one point of health.
	const float SafeImpactSpeed = 5f;

	public float GetCurHealth() { return CurHealth; }
	public float GetMaxHealth() { return MaxHealth; }
	public void DoRepair() { CurHealth = MaxHealth; }

	void Awake()
	{
		CurHealth = MaxHealth;
	}

	void OnCollisionEnter(Collision collision)
	{
		float damage = collision.relativeVelocity.magnitude - SafeImpactSpeed;
		if (damage > 0f) CurHealth = Mathf.Max(0f, CurHealth - damage);
	}
}

public class CarVisuals : MonoBehaviour
{
	// Set once the flipped-car notice has shown for this upside-down spell.
	public bool HasShownFlippedScreen;
}
