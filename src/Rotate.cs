using UnityEngine;
using UnityEngine.UI;

public class Rotate : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        // Spins about local Y at 10 degrees per second, independent of frame rate.
        transform.Rotate(0f, Time.deltaTime * 10f, 0f);
    }
}
