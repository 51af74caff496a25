/*
 * Sits on a piece's tilting child and sizes it from its child GenerateGyro parts: the radius is
 * the largest child radius and the height the sum of child heights. Both values are cached once
 * they are non-zero.
 */
using UnityEngine;

public class GyroUnit : MonoBehaviour
{
    private float trulyRadius = 0;
    private float _slope = 90;

    private bool is_force_slope = false;

    private float trulyHeight = 0;

    /// <summary>
    /// 获取碰撞范围
    /// </summary>
    public float TrulyRadius {
        get {
            // 0 means not yet computed, so a result of 0 is computed again on the next read.
            if (trulyRadius != 0) {
                return trulyRadius;
            }
            foreach (Transform gyroSingle in transform) {
                var radius = gyroSingle.GetComponent<GenerateGyro>().TrulyRadius;
                trulyRadius = Mathf.Max(trulyRadius, radius); 
            }
            return trulyRadius;
        }
    }

    public float Slope {
        get {
            return _slope;
        }
        set {
            _slope = value;

            if (!is_force_slope) {
                // The value is clamped to between SLOPE_THRESHOLD and 90 unless forced. 90 is
                // upright; Slope 60, for example, gives Euler angles (30, 0, 30).
                _slope = Mathf.Clamp(_slope, Utility.GyroUtility.SLOPE_THRESHOLD, 90);
            }

            Vector3 rotation_euler = new Vector3(90 - _slope, 0, 90 - _slope);
            transform.localRotation = Quaternion.Euler(rotation_euler);
        }
    }

    public bool IsForceSlope {
        get {
            return is_force_slope;
        }
        set {
            is_force_slope = value;
        }
    }

    /// <summary>
    /// 获取的物理碰撞体的高度(坐标从距地面0.04开始)
    /// </summary>
    public float TrulyHeight {
        get {
            //变量赋值导致重复叠加
            if (trulyHeight != 0) {
                return trulyHeight;
            }
            foreach (Transform gyroSingle in transform) {
                // Child heights are added as stacked parts, each direct child being read as a
                // GenerateGyro.
                trulyHeight += gyroSingle.GetComponent<GenerateGyro>().TrulyHeight;
            }
            return trulyHeight;
        }
    }
}
