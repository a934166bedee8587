/*
 * Keeps the attached camera from rendering a depth texture by resetting its mode every frame.
 */
using UnityEngine;

public class GameCamera : MonoBehaviour 
{
	Camera mainCamera;
	void Awake()
	{
		mainCamera = GetComponent<Camera>();
		mainCamera.depthTextureMode = DepthTextureMode.None;
	}

	void Update() { mainCamera.depthTextureMode = DepthTextureMode.None; }
}
