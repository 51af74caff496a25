/*
 * Runs the battle state of one spinning piece: spin speed, spin acceleration and tilt, with base
 * attributes scaled by battleRatio. OnReset copies the attributes, derives the maximum spin from
 * Speed, starts at a share of it and fits the CapsuleCollider to the child named "Gyro". Update
 * then changes spin and tilt every frame and turns the object. Slope, radius and height live on
 * that child's GyroUnit and are read through it on each access.
 */
using UnityEngine;

public class GyroController : MonoBehaviour {
    public int gyroId = -1;    //陀螺Id
    public AllEnum.GyroType gyroType;    //陀螺类型

    /// <summary>
    /// 最大自旋
    /// </summary>
    private float rotate_speed_max = 1200;
    /// <summary>
    /// OnReset starts the spin at this share of the maximum: with Speed 80 the maximum is 80 × 15 =
    /// 1200, and the start is 720.
    /// </summary>
    private float rotate_init_ratio = 0.6f;
    /// <summary>
    /// 角速度转线速度比例系数
    /// </summary>
    private float rotate_2_velocity_ratio = 0.017f;
    /// <summary>
    /// 自旋加速度
    /// </summary>
    private float rotate_acceleration = 110;
    /// <summary>
    /// 每秒减少的自旋量
    /// </summary>
    private int rotate_acceleration_for_time = 20;
    /// <summary>
    /// Scales the Quality part of the per-second spin loss in Update.
    /// </summary>
    private int rotate_speed_for_time = 50;
    private int rotate_speed_for_hit = 100;
    private float slope_for_hit = 3;
    /// <summary>
    /// Per-second tilt factor: Update moves Slope by Slope / 90 × this, which is 0.2 per second at
    /// Slope 90.
    /// </summary>
    private float slope_for_time = 0.2f;

    /// <summary>
    /// 当前自旋线速度比
    /// </summary>
    private float cur_rotate_speed = 0;

    private Vector3 born_position;
    private Vector3 cur_position;

    //base attribute
    private float attack = 0;       //攻击力
    private float defence = 0;      //防御力
    private float quality = 0;      //陀螺质量
    private float balance = 0;      //平衡能力
    private float speed = 0;        //自转速度
    private float refinement = 0;   //耐磨度

    private float Durability = 100; // 耐久
    private float battleRatio = 1;  // 战斗表现倍率
    #region 运行时参数
    /// <summary>
    /// 获取当前自转角速度(clamp)
    /// </summary>
    public float CurRotateSpeed {
        // Reads are clamped to between 0 and rotate_speed_max, but writes store the raw value. In
        // x += y the read is clamped before adding, so the stored value can leave the range until
        // the next read.
        get {
            return Mathf.Clamp(cur_rotate_speed, 0, rotate_speed_max);
        }
        set {
            cur_rotate_speed = value;
        }
    }

    public int RotateSpeedForHit {
        get {
            return rotate_speed_for_hit;
        }
    }

    /// <summary>
    /// 获取当前自转角加速度(clamp 0)
    /// </summary>
    public float RotateAcceleration {
        // Reads never go below 0; Update lowers the stored value every frame, and once it reads 0
        // the acceleration term is skipped.
        get {
            return Mathf.Max(rotate_acceleration, 0);
        }
        set {
            rotate_acceleration = value;
        }
    }

    public Vector3 CurPosirion {
        get {
            return cur_position;
        }
        set {
            cur_position = value;
        }
    }

    public Vector3 BornPosirion {
        get {
            return born_position;
        }
        set {
            born_position = value;
        }
    }
    /// <summary>
    /// 获取陀螺的实际碰撞范围
    /// </summary>
    public float TrulyRadius {
        get {
            // Each access finds the child named "Gyro" by name again; its GyroUnit computes the
            // value from its GenerateGyro children and caches it.
            return transform.Find("Gyro").GetComponent<GyroUnit>().TrulyRadius;
        }
    }
    /// <summary>
    /// 获取陀螺的实际高度
    /// </summary>
    public float TrulyHeight {
        get {
            return transform.Find("Gyro").GetComponent<GyroUnit>().TrulyHeight;
        }
    }

    public float Slope {
        get {
            return transform.Find("Gyro").GetComponent<GyroUnit>().Slope;
        }
        set {
            transform.Find("Gyro").GetComponent<GyroUnit>().Slope = value;
        }
    }

    public bool IsForceSlope {
        get {
            return transform.Find("Gyro").GetComponent<GyroUnit>().IsForceSlope;
        }
        set {
            transform.Find("Gyro").GetComponent<GyroUnit>().IsForceSlope = value;
        }
    }

    public float SlopeForHit {
        // Gives 3 at Slope 90 and falls in proportion as the piece tilts.
        get {
            return Slope / 90 * slope_for_hit;
        }
    }

    public float Velocity {
        get {
            // Linear speed grows with both spin and Refinement; a spin of 0 gives 0.
            return CurRotateSpeed * rotate_2_velocity_ratio *(Refinement*Utility.GyroUtility.REFINEMENT_2_VELOCITY_RATIO);
        }
    }
    #endregion

    #region 基础属性
    /// <summary>
    /// 复制基础属性
    /// </summary>
    /// <param name="attr"></param>
    public void SetBaseAttribute(GyroAttribute attr) {
        attack = attr.Attack;
        defence = attr.Defence;
        quality = attr.Quality;
        balance = attr.Balance;
        speed = attr.Speed;
        refinement = attr.Refinement;
    }

    public GyroAttribute GetBaseAttribute() {
        // Values pass through the properties, so they come back multiplied by battleRatio: with
        // battleRatio 2, an Attack of 10 passed to SetBaseAttribute returns as 20.
        return new GyroAttribute() {
            Attack = this.Attack,
            Defence = this.Defence,
            Quality = this.Quality,
            Speed = this.Speed,
            Refinement = this.Refinement,
            Balance = this.Balance
        };
    }

    public float Attack {
        get {
            return attack * battleRatio;
        }
        set {
            attack = value;
        }
    }

    public float Defence {
        get {
            return defence * battleRatio;
        }
        set {
            defence = value;
        }
    }

    public float Quality {
        get {
            return quality * battleRatio;
        }
        set {
            quality = value;
        }
    }

    public float Balance {
        get {
            return balance * battleRatio;
        }
        set {
            balance = value;
        }
    }

    public float Speed {
        get {
            return speed * battleRatio;
        }
        set {
            speed = value;
        }
    }

    public float Refinement {
        get {
            return refinement * battleRatio;
        }
        set {
            refinement = value;
        }
    }
    #endregion

    public void OnReset(GyroAttribute attribute) {
        SetBaseAttribute(attribute);

        // Slope 90 means no tilt, since GyroUnit turns its object by 90 - Slope degrees, here 0.
        GyroUnit gyroUnit = transform.Find("Gyro").GetComponent<GyroUnit>();

        // 【碰撞圆和矩阵机制较复杂】重置倾斜
        gyroUnit.Slope = 90;
        gyroUnit.IsForceSlope = false;

        // SetBaseAttribute must run first, because the maximum comes from the new Speed.
        rotate_speed_max = Speed * 15;
        CurRotateSpeed = rotate_speed_max * rotate_init_ratio;

        // 【碰撞矩阵机制较复杂】物理碰撞大小对应碰撞范围 
        GetComponent<CapsuleCollider>().radius = TrulyRadius;
        // The capsule keeps its x and z centre, but its centre is raised to half of TrulyHeight.
        Vector3 colliderCenter = GetComponent<CapsuleCollider>().center;
        GetComponent<CapsuleCollider>().center = new Vector3(
            colliderCenter.x, 
            TrulyHeight/2, 
            colliderCenter.z);
    }

    void Update() {
        // 计算角加速度
        if (RotateAcceleration != 0) {
            // While acceleration reads above 0, spin gains Speed ×
            // SPEED_2_ROTATE_ACCELERATION_RATIO plus that acceleration per second. It then loses
            // Quality × QUALITY_2_ROTATE_RATIO × 50 minus Refinement × REFINEMENT_2_ROTATE_RATIO
            // per second, so it rises when the Refinement part is larger.
            CurRotateSpeed += (Speed * Utility.GyroUtility.SPEED_2_ROTATE_ACCELERATION_RATIO + RotateAcceleration) * Time.deltaTime;
        }
        // 计算自转角减速
        CurRotateSpeed -= (
                Quality * Utility.GyroUtility.QUALITY_2_ROTATE_RATIO * rotate_speed_for_time
                - Refinement * Utility.GyroUtility.REFINEMENT_2_ROTATE_RATIO
            ) * Time.deltaTime;
        
        // Tilt rises toward 90 while spin as a fraction of the maximum exceeds (100 - Balance) ×
        // BALANCE_RATIO, and sinks otherwise, so a higher Balance lowers that bar.
        if (CurRotateSpeed / rotate_speed_max > (100 - Balance) * Utility.GyroUtility.BALANCE_RATIO) {
            Slope += Slope / 90 * slope_for_time * Time.deltaTime;
        }
        else {
            Slope -= Slope / 90 * slope_for_time * Time.deltaTime;
        }

        // 自身转动
        transform.Rotate(Vector3.up, CurRotateSpeed * 2 * Time.deltaTime);

        // 计算RotateAcceleration
        RotateAcceleration -= Mathf.Max(rotate_acceleration_for_time - Speed * Utility.GyroUtility.SPEED_2_ROTATE_ACCELERATION_FOR_TIME_RATIO , 0) * Time.deltaTime;
    }
}
