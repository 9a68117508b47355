using UnityEngine;
using System.Collections;

public class QBSmoothFollow : MonoBehaviour {

	/// <summary>
	/// Added to the target position. The follow mode keeps the camera's own height and uses only x
	/// and z.
	/// </summary>
	public Vector3 camOffset = new Vector3 (-3f, 0f, -2f);
	public float speed = 1.0f;
	//how much faster you move the camera when player exceeds distance
	public float acceleration = 0.01f;

	public GameObject m_player;
	GameObject m_target;

	public bool moveActivated;
	public float distanceToMove;
	public float distancLeft;

	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () { 
	}

	void LateUpdate()
	{
		if (moveActivated)
		{
			
			Vector3 newPos = new Vector3 (m_target.transform.position.x, transform.position.y, m_target.transform.position.z) + camOffset;
			
			distancLeft = Vector3.Distance(transform.position, newPos);
			// Within 0.05 the camera snaps onto the target. The direction then becomes zero, and
			// Normalize leaves it at zero, so no further step is taken.
			if (distancLeft <= 0.05)
			{
				transform.position = newPos;
			}
			
			//Find the direction from the Camera to the Target
			Vector3 direction = newPos- transform.position;
			
			//Normalize the vector
			direction.Normalize();
			
			//Find the new position
			Vector3 newPosition = transform.position + (direction * speed * Time.deltaTime);
			// position the camera on the new position
			transform.position = newPosition;
		}
	}

	public void setNewTarget(GameObject target, float pDuration)
	{
		m_target = target;
		// Measured with the target's full position, including y, unlike the follow mode.
		Vector3 newPos = m_target.transform.position + camOffset;
		distanceToMove = Vector3.Distance(transform.position, newPos);
	}

	public void setFollowMode(bool active)
	{
		moveActivated = active;
	}

	public IEnumerator SmoothMove(Vector3 pStartPos, Vector3 pEndPos, float pDuration)
	{
		float t = 0f;
		while (t <= 1.0f)
		{
			t += Time.deltaTime / pDuration;
			// SmoothStep clamps t, so the last frame lands exactly on pEndPos.
			transform.position = Vector3.Lerp(pStartPos, pEndPos, Mathf.SmoothStep(0.0f, 1.0f, t));
			yield return 0;
		}
	}

	public void MoveTo(Vector3 pos, float duration)
	{
		// Uses the full position, including y, unlike SetPosition, which keeps the camera's
		// height.
		StartCoroutine(AnimateMoveTo(transform, transform.position, pos + camOffset, duration, 0));
	}

	// Animate the movement of a transform
	IEnumerator AnimateMoveTo(Transform trans, Vector3 fromPos, Vector3 toPos, float duration, float delay)
	{
		yield return new WaitForSeconds(delay);

		float t = 0f;
		while (t < 1f)
		{
			float easeT = t * t * (3f - 2f * t);
			trans.position= Vector3.Lerp(fromPos, toPos, easeT);
			yield return 0;
			t += Time.deltaTime / duration;
		}
		trans.position = toPos;
	}
	
	public GameObject getTarget()
	{
		return m_target;
	}

	public void SetPosition(Vector3 pos)
	{
		transform.position = new Vector3(pos.x, transform.position.y, pos.z) + camOffset;
	}
}
