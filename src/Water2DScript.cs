/*
 * Scrolls the main texture offset by speed units per second. Renderer.material gives this renderer
 * its own material instance, so other objects are unaffected.
 */
using UnityEngine;

public class Water2DScript : MonoBehaviour {
	private Renderer rend;
	private Material mat;
	public Vector2 speed = new Vector2(0.01f, 0.0f);
	
	private void Awake()
	{
		rend = GetComponent<Renderer>();
		mat = rend.material;
	}
	
	void LateUpdate () 
	{			
		Vector2 offsetMovement = Time.deltaTime*speed;
		
		mat.mainTextureOffset += offsetMovement;
	}
}
