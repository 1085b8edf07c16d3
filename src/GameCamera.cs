using UnityEngine;

public class GameCamera : MonoBehaviour
{
    private Camera  cam;
    private Vector3 savePos;
    private Vector3 savePos2;
    
    private void Awake()
    {
        cam = GetComponent<Camera>();

        savePos = transform.position;   
        savePos2 = savePos;
    }

    public void Update()
    {
        transform.position = Vector3.Lerp(transform.position, savePos, Time.deltaTime * 5);
        savePos = Vector3.Lerp(savePos, savePos2, Time.deltaTime * 5);

		if(Input.GetKeyDown(KeyCode.Space))
		{
			Shake();
		}
    }

    public void Shake()
    {
        savePos += new Vector3(-0.5f + Random.value, -0.5f + Random.value, 0) * 5;
    }
}
