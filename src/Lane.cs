/*
 * Moves a lane's vehicles and loops them back once they drive too far off. Every frame both
 * vehicle lists are translated by m_speed times the frame delta along each vehicle's own z axis,
 * so each vehicle's rotation sets its travel direction. Once a second the first vehicle of each
 * list is checked. If it is beyond the allowed distance from the lane centre, it is thrown back
 * across the lane, spaced from any vehicle beside it, and moved to the end of its list, so the
 * lists cycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class Lane : MonoBehaviour
{
	public LaneType m_type;
	public List<GameObject> m_vehiclesToLeft = new List<GameObject>();
	public List<GameObject> m_vehiclesToRight = new List<GameObject>();
	public float m_width;
	public float m_speed = 1.0f;
	public bool m_trainTrack = false;

	private float m_timeLastChecked = 0.0f;
	private Vector3 m_translationVector = Vector3.zero;
	/// <summary>
	/// Allowed distance from the lane centre before a vehicle is looped back: 30, or 150 on train
	/// tracks, set in Start.
	/// </summary>
	private float m_maxDistanceFromCenterForVehicles = 30.0f; //by default
	void Start( )
	{
		//train tracks let vehicles go much farther from the center
		if (m_trainTrack)
		{
			m_maxDistanceFromCenterForVehicles = 150.0f;
		}
	}
	
	// Update is called once per frame
	void Update( )
	{
		// m_translationVector is reused for the loop-back steps below, so its z is reset here at
		// the start of each frame.
		m_translationVector.z = m_speed * Time.deltaTime;
		for (int i = 0; i < m_vehiclesToLeft.Count; i++)
			m_vehiclesToLeft[i].transform.Translate(m_translationVector);
		for (int i = 0; i < m_vehiclesToRight.Count; i++)
			m_vehiclesToRight[i].transform.Translate(m_translationVector);
		// Only the first vehicle of each list is checked per second, so a list rotates by at most
		// one vehicle a second.
		if (Time.time - m_timeLastChecked > 1.0f)
		{
			m_timeLastChecked = Time.time;
			if (m_vehiclesToLeft.Count > 0)
			{
				GameObject vehicle = m_vehiclesToLeft[0];
				float dist = Mathf.Abs(Vector3.Distance(transform.position, vehicle.transform.position));
				if ( dist > m_maxDistanceFromCenterForVehicles)
				{
					//send this vehicle to other direction
					m_translationVector.z = -dist*2;
					// Moving back twice the distance puts the vehicle about as far past the centre
					// on the other side: 32 units out, it moves 64 units back along its own z.
					vehicle.transform.Translate(m_translationVector);
					//lets see if another veichle is there because veichles must have 16 units distance between them
					if (m_vehiclesToLeft.Count > 1)
					{
						GameObject nearbyVehicle = null;
						// Searches from the end of the list for a vehicle within 2 units of it
						// along world z. It then pushes the looped vehicle back 5 units at a time
						// until the two are at least 16 apart.
						for (int i = m_vehiclesToLeft.Count-1; i >= 0; i--)
						{
							GameObject v = m_vehiclesToLeft[i];
							if (Mathf.Abs(v.transform.position.z - vehicle.transform.position.z) < 2.0f)
							{
								nearbyVehicle = v;
								break;
							}
						}
						if (null != nearbyVehicle)
						{
							dist = Mathf.Abs(Vector3.Distance(nearbyVehicle.transform.position, vehicle.transform.position));
							while (dist < 16)
							{
								m_translationVector.z = -5.0f;
								vehicle.transform.Translate(m_translationVector);
								dist = Mathf.Abs(Vector3.Distance(nearbyVehicle.transform.position, vehicle.transform.position));
							}
						}
					}
					// Moving it to the end makes the next check look at the following vehicle.
					m_vehiclesToLeft.RemoveAt(0);
					m_vehiclesToLeft.Add(vehicle);
				}
			}
			if (m_vehiclesToRight.Count > 0)
			{
				// Same loop-back as the left list above.
				GameObject vehicle = m_vehiclesToRight[0];
				float dist = Mathf.Abs(Vector3.Distance(transform.position, vehicle.transform.position));
				if (dist > m_maxDistanceFromCenterForVehicles)
				{
					//send this vehicle to other direction
					m_translationVector.z = -dist*2;
					vehicle.transform.Translate(m_translationVector);
					//lets see if another veichle is there because veichles must have 16 units distance between them
					if (m_vehiclesToRight.Count > 1)
					{
						GameObject nearbyVehicle = null;
						for (int i = m_vehiclesToRight.Count-1; i >= 0; i--)
						{
							GameObject v = m_vehiclesToRight[i];
							if (Mathf.Abs(v.transform.position.z - vehicle.transform.position.z) < 2.0f)
							{
								nearbyVehicle = v;
								break;
							}
						}
						if (null != nearbyVehicle)
						{
							dist = Mathf.Abs(Vector3.Distance(nearbyVehicle.transform.position, vehicle.transform.position));
							while (dist < 16)
							{
								m_translationVector.z = -5.0f;
								vehicle.transform.Translate(m_translationVector);
								dist = Mathf.Abs(Vector3.Distance(nearbyVehicle.transform.position, vehicle.transform.position));
							}
						}
					}
					m_vehiclesToRight.RemoveAt(0);
					m_vehiclesToRight.Add(vehicle);
				}
			}
		}
	}
}
