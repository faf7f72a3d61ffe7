/*
 * Moves this object along with the camera to make a parallax layer, and runs in the editor as well
 * because of ExecuteInEditMode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Parallax : MonoBehaviour
{
    public Camera cam;
    public bool x;
    public float xOffset;
    public bool y;
    public float yOffset;
    public float magnitude = 1f;
    public float magnitude2 = 1f;

    // Start is called before the first frame update
    void Start()
    {
        if (cam == null)
        {
            // Falls back to the main camera when none is assigned in the Inspector.
            cam = Camera.main;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (cam != null)
        {
            // Each enabled axis becomes offset plus camera position times magnitude, and a
            // disabled axis keeps its current value. Example: xOffset 2, camera x 10, magnitude
            // 0.5 gives x = 7.
            transform.localPosition = new Vector3(x ? xOffset + cam.transform.localPosition.x * magnitude : transform.localPosition.x,
                y ? yOffset + cam.transform.localPosition.y * magnitude2 : transform.localPosition.y, transform.localPosition.z);
        }
    }
}
