/*
 * Homing projectile driven by Update. Once it has flown about 0.1 s, it scans autodrome's motos
 * that belong to other players and locks onto the nearest one within 30° of its heading. It then
 * turns toward that target at 60° per second and moves flat along its yaw, and a downward raycast
 * holds it 0.8 units above the ground. m_life counts flight time and also triggers detonation: a
 * hit or a raycast miss pushes it past 5 at once.
 */
using UnityEngine;

public class item_missile : MonoBehaviour {
	public int m_point_id;
	float m_life;
	float m_start_time;
	public float m_speed = 120.0f;
	/// <summary>
	/// With the default 100 the missile stays inert, because Update returns at once until a real
	/// player id is assigned.
	/// </summary>
	public int m_player_id = 100;
	GameObject m_target_moto;
	int m_road_layer;
	// Use this for initialization
	void Start () {
		m_road_layer = LayerMask.NameToLayer ("road");
	}
	
	void OnTriggerEnter(Collider other)
	{
		
		
	}
	/// <summary>
	/// Returns the angle of APoint around AOrigin in the x–z plane, in radians from +x toward +z,
	/// in the range 0..2π. For example, origin (0,0,0) and point (1,0,1) give atan(1) = π/4.
	/// AEccentricity scales the slope before the atan.
	/// </summary>
	double PointToAngle(Vector3 AOrigin, Vector3 APoint,float AEccentricity)
	{
		if (APoint.x == AOrigin.x)
		{
			if (APoint.z > AOrigin.z)
			{
				return Mathf.PI/2;
			}
			else
			{
				return Mathf.PI/2*3;
			}
		}
		else if (APoint.z == AOrigin.z)
		{
			if (APoint.x > AOrigin.x)
			{
				return 0;
			}
			else
			{
				return Mathf.PI;
			}
		}
		else
		{
			float atan =Mathf.Atan((AOrigin.z - APoint.z) / (AOrigin.x - APoint.x) * AEccentricity);
			if (APoint.x < AOrigin.x && APoint.z > AOrigin.z){
				return atan + Mathf.PI;
			}else if (APoint.x < AOrigin.x && APoint.z < AOrigin.z){
				return atan + Mathf.PI;
			}else if (APoint.x > AOrigin.x && APoint.z < AOrigin.z){
				return atan + Mathf.PI * 2;
			}else{
				return atan;
			}
				
		}
		
	}
	void Update () {
		if (m_player_id == 100) {
		
						return;
		}
		if (m_speed < 160) {
			m_speed = 160;		
		}
		float min_distance = 10000.0f;
		GameObject nearest = null;
		// m_life starts at 0, so the target scan is skipped until about 0.1 s of flight have
		// passed.
		for (int i=0; i<autodrome.GetInstance().m_motos.Count && m_life > 0.1f; i++) {
			GameObject moto = autodrome.GetInstance().m_motos[i] as GameObject;
			if (moto.GetComponent<moto>().m_player_id != m_player_id) {
					
					Vector3 offset = moto.transform.position - transform.position ;
					// A moto within 2 units is stopped, and m_life becomes 100, so the detonation
					// check at the end of this frame fires.
					if(offset.magnitude < 2.0f)
					{
						moto.GetComponent<moto>().m_speed = 0;	
						m_life = 100.0f;
					}
					float angle_y = (float)PointToAngle(transform.position, moto.transform.position,1.0f);
					// Converts the math angle to a Unity yaw, where 0 faces +z and 90 faces +x;
					// for example π/2 becomes 0 and π/4 becomes about 45.
					angle_y  = -angle_y / 3.14f * 180 + 90;
					if(angle_y  < 0 )
						angle_y = 360 +angle_y;
					float angle = Mathf.Abs(angle_y - transform.localEulerAngles.y);
					if (offset.magnitude < min_distance) {
							if (angle < 30 || angle >330) {
							nearest = moto;
							min_distance = offset.magnitude;
							}
					}
			}
		}
		if(nearest)
			m_target_moto = nearest;
		
		float y = transform.localEulerAngles.y;
		Vector3 velocity = new Vector3 (0.0f, 0.0f, 0.0f);
		if (m_target_moto) {
			float angle_y = (float)PointToAngle(transform.position, m_target_moto.transform.position,1.0f);
			angle_y  = -angle_y / 3.14f * 180 + 90;
			if(angle_y  < 0 )
				angle_y = 360 +angle_y;
			
			// heading_error is wrapped into -180..180. Its sign picks the turn direction at
			// 60° per second.
			float heading_error = transform.eulerAngles.y - angle_y;
			// For example, heading 10 and target 350 give -340, which is recomputed as 20, so y is
			// lowered through 0 toward 350.
			if(heading_error < -180)
			{
				heading_error = transform.localEulerAngles.y + 360 - angle_y;
			}
			if(heading_error > 180)
			{
				heading_error =  angle_y- (transform.localEulerAngles.y + 360);
			}
			if(  heading_error > 0)
			{
				y -= 60 * Time.deltaTime;
			}else if( heading_error < 0)
			{
				y += 60 * Time.deltaTime;
			}
			
			y = y % 360;
		}
		velocity.x = (float)System.Math.Sin(y / 180 * 3.1415) * m_speed;
		velocity.z = (float)System.Math.Cos(y / 180 * 3.1415) * m_speed;
		velocity.y = 0.0f;
			
			velocity *= Time.deltaTime;
			transform.localEulerAngles = new Vector3(0.0f,y,0.0f);
			transform.position += velocity;
		Vector3 pos = transform.position; 	
		RaycastHit r_hit;
		if (Physics.Raycast(pos, new Vector3 (0.0f, -1.0f, 0.0f), out r_hit))
		{
			pos.y = r_hit.point.y + 0.8f;	
			transform.position = pos;
		}else{
			m_life = 10.0f;		
		}
		m_life += Time.deltaTime;
		m_start_time += Time.deltaTime;
		if (m_life > 5.0f) {
			GameObject prefab = Resources.Load ("unit/firexplosion") as GameObject;
			GameObject explosion = Instantiate (prefab,transform.position,transform.rotation) as GameObject;
			Destroy(explosion,1.0f);
			Destroy (gameObject);
			Debug.Log ("导弹爆炸");
				}
		}
	}
