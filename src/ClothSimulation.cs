using UnityEngine;

/// <summary>
/// Sways every child along local X and yaw. The sway stays full while body rotates and fades out
/// once it nearly stops.
/// </summary>
public class ClothSimulation : MonoBehaviour {

	public Rigidbody body; //тело, от скорости которого зависит симуляция штанги

	private int childsCount;
	private Transform[] childsTransform; // массив указателей на трансформ сегментов ткани
	private float[] childsStartPositionX; // массив начального положения сегментов по оси Х

	private float lose_time; // вспомогательная переменная для симуляции затухания колебаний
	private float lose_time_velue; // вспомогательная переменная для симуляции затухания колебаний

	public float clothSimulationBodyMinMagnitude = 0.1f; // минимальное значение угловой скорости тела, при котором запускается симуляция
	public float clothLoseEnergySpeed = 0.5f; // скорость затухания колебаний
	public float clothAmplitude = 0.07f; // амплитуда колебаний
	public float clothFrequency = 10f; // частота колебаний
	/*
	 * В частности если clothAmplitude = 0.07f и clothFrequency = 10f, то сетка визуально ведет себя как интернет
	 * если clothAmplitude = 0.01f и clothFrequency = 5f, то как лоскут ткани
	 * если clothAmplitude = 0.15f и clothFrequency = 20f, то как сеть с активным ветерком
	 */

	// Use this for initialization
	void Start () {
		lose_time_velue = 1f;
		// Children are captured once; rest X is each child's position at Start, and children added
		// later are not animated.
		childsCount = this.transform.childCount;
		childsTransform = new Transform[childsCount];
		childsStartPositionX = new float[childsCount];
		for (int i = 0; i < childsCount; i++) {
			childsTransform [i] = this.transform.GetChild (i);
			childsStartPositionX [i] = childsTransform [i].localPosition.x;
		}
	}

	// Update is called once per frame
	void Update () {
		bool neededStart = body.angularVelocity.magnitude < clothSimulationBodyMinMagnitude;
		if (neededStart) {
			if (lose_time_velue > 0.1f) {
				// The damping exponent grows by clothLoseEnergySpeed per second; at 0.5 the factor
				// reaches 0.1 (exponent about 2.3) after roughly 4.6 seconds.
				lose_time += clothLoseEnergySpeed * Time.deltaTime;
			}
		} else {
			// Moves the exponent 10% toward zero per frame, so the sway recovers over a few frames
			// instead of snapping.
			lose_time = Mathf.Lerp (lose_time, 0f, 0.1f); // 0,1f - кофициэент увеличения скорости критического демфинга, чтобы при резком изменении вектора движения не оставалось колебаний
			lose_time_velue = 1f; // ставим на место, так как если старт произошел, а при нерезком изменении вектора движения lose_time_velue стала равна нулю, то начальный сигнал на затуханивание колебания не дается!
		}

		// Once the factor falls to 0.1, children keep their last offset and are no longer updated.
		if (lose_time_velue > 0.1f) {
			AnimationCloth ();
		}
	}

	private void AnimationCloth() {
		for (int i = 0; i < childsCount; i++) {
			Transform child = childsTransform[i];
			//экспоненциальный простой демфинг 
			lose_time_velue = Mathf.Exp(-lose_time);
			float childLocalPositionZ = child.localPosition.z;
			float childLocalPositionY = child.localPosition.y;
			// Each child is a quarter period ahead of the previous one, giving a travelling wave.
			float childLocalPositionX = childsStartPositionX [i] + clothAmplitude * lose_time_velue * Mathf.Sin (1.5707964f * i + clothFrequency * Time.fixedTime);
			float childLocalYawAngle = Mathf.Atan(clothAmplitude * lose_time_velue * Mathf.Cos(1.5707964f * i + clothFrequency * Time.fixedTime)) * Mathf.Rad2Deg;
			child.localPosition = new Vector3 (childLocalPositionX, childLocalPositionY, childLocalPositionZ);
			child.localRotation = Quaternion.Euler (0f, childLocalYawAngle, 0f);
		}
	}
}
