using UnityEngine;

/// <summary>
/// 绕Y轴原地旋转
/// </summary>
public class AutoRotate : MonoBehaviour
{
	public float rotate_speed = 30f;

	// Start is called before the first frame update
	void Start()
	{

	}

	
	/// <summary>
	/// Inside FixedUpdate, Time.deltaTime returns the fixed step. At 30 degrees per second and a
	/// 0.02 s step, each step turns 0.6 degrees.
	/// </summary>
	void FixedUpdate()
	{
		RoatateByWorld();

	}

	//以自身坐标系进行旋转操作
	void RoatateByLocal()
	{
	}

	//以全局(世界)坐标系进行旋转操作
	void RoatateByWorld()
	{
		//new Vector3(0, 1, 0) 代指绕y轴旋转
		transform.Rotate(new Vector3(0, 1, 0) * rotate_speed * Time.deltaTime, Space.World);
	}

}
