/*
 * Animates a car toward a calibration target and back. Move saves the car's local pose. It then
 * eases the car toward targetPos and its parent toward a fixed pose each frame, and snaps them
 * into place once close enough. Homing eases them back to the saved pose and to a second fixed
 * parent pose. Each coroutine stops the other by name, which works because MoveCar starts them by
 * string.
 */
using UnityEngine;
using System.Collections;

public class CalibrationCar : MonoBehaviour {
	private Vector3 carLocalPos;
	private Vector3 carScale;
	private Quaternion carRotation;
	public Transform targetPos;

	/// <summary>
	/// Fraction of the remaining gap that every Lerp here closes per frame: 0.5 halves the gap each
	/// frame, 1 finishes in one frame, and 0 never converges.
	/// </summary>
	[Range(0f, 1f)]
	public float rotateSpeed = 0.5f;
	private void RecordTransform(){
		carLocalPos = transform.localPosition;
		carScale = transform.localScale;
		carRotation = transform.localRotation;
	}
	public IEnumerator Move(){
		// The pose at the moment Move starts becomes the home that Homing returns to.
		RecordTransform();
		StopCoroutine("Homing");
		Transform HitCubeParent = transform.parent;
		while(true){
			yield return 0;
			HitCubeParent.localEulerAngles = Vector3.Lerp(HitCubeParent.localEulerAngles,Vector3.zero,rotateSpeed);
			HitCubeParent.localPosition = Vector3.Lerp(HitCubeParent.localPosition,new Vector3(0,-.055f,.13f),rotateSpeed);

			transform.localRotation = Quaternion.Lerp(transform.localRotation,targetPos.localRotation,rotateSpeed);
			transform.localPosition = Vector3.Lerp(transform.localPosition,targetPos.localPosition,rotateSpeed);
			transform.localScale = Vector3.Lerp(transform.localScale,targetPos.localScale,rotateSpeed);
			// Lerp only approaches its target, so the loop ends on tolerance and the assignments
			// below close the last gap.
			bool reachedTarget = Vector3.Distance(transform.localRotation.eulerAngles,targetPos.localRotation.eulerAngles) <= 0.00001f &&
				Vector3.Distance(transform.localPosition,targetPos.localPosition) <= 0.0001f && 
					Vector3.Distance(transform.localScale,targetPos.localScale) <= 0.0001f;
			if(reachedTarget){
				transform.localRotation = targetPos.localRotation;
				transform.localPosition = targetPos.localPosition;
				transform.localScale = targetPos.localScale;
				break;
			}
		}
	}
	public IEnumerator Homing(){
		StopCoroutine("Move");
		Transform HitCubeParent = transform.parent;
		Transform carModel = transform.GetChild(0);
		yield return 0;
		while(true){	
			yield return 0;
			// The car mesh eases from its own offset back to zero.
			carModel.localPosition = Vector3.Lerp(carModel.localPosition,Vector3.zero,rotateSpeed);
			HitCubeParent.localEulerAngles = Vector3.Lerp(HitCubeParent.localEulerAngles,new Vector3(0,197.6f,0),rotateSpeed);
			HitCubeParent.localPosition = Vector3.Lerp(HitCubeParent.localPosition,new Vector3(0,-0.12f,0.5f),rotateSpeed);
			
			transform.localRotation = Quaternion.Lerp(transform.localRotation,carRotation,rotateSpeed);
			transform.localPosition = Vector3.Lerp(transform.localPosition,carLocalPos,rotateSpeed);
			transform.localScale = Vector3.Lerp(transform.localScale,carScale,rotateSpeed);
			Debug.Log(transform.localScale);
			if(transform.localScale.x <=.7f){
				Debug.Log("sssss");
			}
			// Tolerances here are 0.01, looser than Move's, so homing snaps sooner.
			bool reachedHome = Vector3.Distance(transform.localRotation.eulerAngles,carRotation.eulerAngles) <= 0.01f &&
				Vector3.Distance(transform.localPosition,carLocalPos) <= 0.01f && 
				Vector3.Distance(transform.localScale,carScale) <= 0.01f;
			if(reachedHome){
				Debug.Log(carLocalPos + " " + carScale  +"    "+ carRotation);
				

				carModel.localPosition = Vector3.zero;
				HitCubeParent.localEulerAngles = new Vector3(0,197.6f,0);
				HitCubeParent.localPosition = new Vector3(0,-0.12f,0.5f);

				transform.localRotation = carRotation;
				transform.localPosition = carLocalPos;
				transform.localScale = carScale;
				break;
			}

		}
	}
	void Start(){
		// Gives Homing a home pose even if Move never ran.
		RecordTransform();
	}
	/// <summary>
	/// Stopping by name before starting keeps at most one running instance of each coroutine.
	/// </summary>
	public void MoveCar(bool isDriveCar){
		if(isDriveCar){
			StopCoroutine("Move");
			StartCoroutine("Move");
		}else{
			StopCoroutine("Homing");
			StartCoroutine("Homing");

		}

	}
}
