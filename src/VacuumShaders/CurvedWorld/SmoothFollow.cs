using UnityEngine;

#pragma warning disable 0219
#pragma warning disable 0429
#pragma warning disable 0618

namespace VacuumShaders.CurvedWorld
{
	[AddComponentMenu("VacuumShaders/Curved World/Demo/Follow")]
	[ExecuteInEditMode]
	public class SmoothFollow : MonoBehaviour 
	{
		public Transform target;
		public bool lookInFace = false;

		Vector3 targetPosition;

		public float distance = 10.0f;
		public float height = 5.0f;
		public float heightDamping = 2.0f;
		public float rotationDamping = 3.0f;
		// Place the script in the Camera-Control group in the component menu
		[AddComponentMenu("Camera-Control/Smooth Follow")]
	

		void LateUpdate() {
			UpdatePosition();
		}

		/// <summary>
		/// Both branches currently compute the same placement: the camera sits distance behind the
		/// target along its damped yaw, at a damped height.
		/// </summary>
		void UpdatePosition()
			{
				if (!target)
					return;

				if(lookInFace == false)
				{
					// Calculate the current rotation angles
					float wantedRotationAngle = target.eulerAngles.y;
					// Camera goal height is the target height plus the height offset, for example
					// 0 + 5 gives 5.
					float wantedHeight = target.position.y + height;

					float currentRotationAngle = transform.eulerAngles.y;
					float currentHeight = transform.position.y;

					// Damp the rotation around the y-axis
					currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

					// Damp the height
					currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

					// Convert the angle into a rotation
					Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

					// Set the position of the camera on the x-z plane to:
					// distance meters behind the target
					transform.position = target.position;
					// Recomputing from the target each frame means only the angle and the height
					// lag behind; the horizontal distance is always exact.
					transform.position -= currentRotation * Vector3.forward * distance;

					// Set the height of the camera
					transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

					// Always look at the target
					transform.LookAt (target);
				}
				else
				{
					// Calculate the current rotation angles
					float wantedRotationAngle = target.eulerAngles.y;
					float wantedHeight = target.position.y + height;

					float currentRotationAngle = transform.eulerAngles.y;
					float currentHeight = transform.position.y;

					// Damp the rotation around the y-axis
					currentRotationAngle = Mathf.LerpAngle (currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);

					// Damp the height
					currentHeight = Mathf.Lerp (currentHeight, wantedHeight, heightDamping * Time.deltaTime);

					// Convert the angle into a rotation
					Quaternion currentRotation = Quaternion.Euler (0, currentRotationAngle, 0);

					// Set the position of the camera on the x-z plane to:
					// distance meters behind the target
					transform.position = target.position;
					transform.position -= currentRotation * Vector3.forward * distance;

					// Set the height of the camera
					transform.position = new Vector3(transform.position.x,currentHeight,transform.position.z);

					// Always look at the target
					transform.LookAt (target);
				}
			}
	}
}

#pragma warning restore 0219
#pragma warning restore 0429
#pragma warning restore 0618
