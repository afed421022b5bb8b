/*
 * Swaps this object's sprite to pressBtnSprite when a left click's main-camera ray first hits its
 * collider, and back to normalBtnSprite on any left-button release anywhere.
 */
using UnityEngine;

public class BtnScript : MonoBehaviour
{

	public Sprite normalBtnSprite;
	public Sprite pressBtnSprite;
	
	RaycastHit hit;
	Ray myRay;
	void Start ()
	{
		
	}
	void Update ()
	{
		myRay = Camera.main.ScreenPointToRay (Input.mousePosition);
		if (Physics.Raycast (myRay, out hit) && Input.GetMouseButtonDown (0) && hit.collider.gameObject == gameObject) {
			transform.GetComponent<SpriteRenderer> ().sprite = pressBtnSprite;
			
		} 
		
		if (Input.GetMouseButtonUp (0)) {
			transform.GetComponent<SpriteRenderer> ().sprite = normalBtnSprite;
		}
	}
}
