/*
 * Moves the camera toward a shake offset that itself drifts back to the starting position. A call
 * to Shake therefore jolts the view, and it settles back smoothly over a short time.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour
{
    private Camera  cam;
    private Vector3 savePos;
    private Vector3 startPos;
    
    private void Awake()
    {
        cam = GetComponent<Camera>();

        savePos = transform.position;   
        startPos = savePos;
    }

    public void Update()
    {
        transform.position = Vector3.Lerp(transform.position, savePos, Time.deltaTime * 5);
        savePos = Vector3.Lerp(savePos, startPos, Time.deltaTime * 5);

		if(Input.GetKeyDown(KeyCode.Space))
		{
			Shake();
		}
    }

    public void Shake()
    {
        // Adds a random offset of up to 2.5 units on each axis.
        savePos += new Vector3(-0.5f + Random.value, -0.5f + Random.value, 0) * 5;
    }
}
