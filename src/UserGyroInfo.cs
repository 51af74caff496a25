/*
 * Serializable record of an assembled gyro made of three components. Its effective attributes are
 * recomputed on each read. The three components' attribute sets are summed into a new object, and
 * then every value is scaled by Complete and rounded.
 */
using System;
using UnityEngine;
using AllEnum;

[Serializable]
public class UserGyroInfo
{
    public int ID;
    public string Name;
    public string Introduce;

    public int durability = 0;
    public int Durability
    {
        set
        {
            // Keeps durability within 0 to 100, so 150 becomes 100 and -5 becomes 0; assigning the
            // public field directly skips this clamp.
            durability = Mathf.Clamp(value, 0, 100);
        }
        get { return durability; }
   
    }

    public GyroType type = GyroType.Player;

    public UserGyroComInfo ComInfo_1 = new UserGyroComInfo();
    public UserGyroComInfo ComInfo_2 = new UserGyroComInfo();
    public UserGyroComInfo ComInfo_3 = new UserGyroComInfo();

    public float Complete = 0;

   GyroAttribute baseAttribute;
    /// <summary>
    /// 陀螺不同部位基础属性之和
    /// </summary>
    /// <returns></returns>
    GyroAttribute GetGyroBaseAttribute()
    {

       // Sums each component's own attribute field, not GetBaseAttribute, and builds a fresh
       // object so the discount never alters the components.
       return  new GyroAttribute
        {
            Attack = ComInfo_1.attribute.Attack + ComInfo_2.attribute.Attack + ComInfo_3.attribute.Attack,
            Defence = ComInfo_1.attribute.Defence + ComInfo_2.attribute.Defence + ComInfo_3.attribute.Defence,
            Speed = ComInfo_1.attribute.Speed + ComInfo_2.attribute.Speed + ComInfo_3.attribute.Speed,
            Quality = ComInfo_1.attribute.Quality + ComInfo_2.attribute.Quality + ComInfo_3.attribute.Quality,
            Balance = ComInfo_1.attribute.Balance + ComInfo_2.attribute.Balance + ComInfo_3.attribute.Balance,
            Refinement = ComInfo_1.attribute.Refinement + ComInfo_2.attribute.Refinement + ComInfo_3.attribute.Refinement
        };
    }

    /// <summary>
    /// 实际属性 : 部件不同则不同 = 基础 * (1+部件加成)进行汇总 * 部位完整度系数Complete
    /// </summary>
    public GyroAttribute GetTruthAttribute
    {
        get
        {
            // Complete starts at 0, so an untouched gyro reads all zeros. Example: Attack 10+7+3 =
            // 20 with Complete 0.75 gives 15.
            baseAttribute = GetDiscountsAttribute(Complete, GetGyroBaseAttribute());
            return baseAttribute;
        }
    }

    /// <summary>
    /// 上弦系数,属性打折
    /// </summary>
    /// <param name="score"></param>
    /// <param name="target"></param>
    /// <returns></returns>
    static GyroAttribute GetDiscountsAttribute(float score, GyroAttribute target)
    {
        // Changes target in place and returns it. Mathf.RoundToInt sends halves to the even
        // integer, so 2.5 becomes 2.
        target.Attack = Mathf.RoundToInt(target.Attack * score);
        target.Defence = Mathf.RoundToInt(target.Defence * score);
        target.Quality = Mathf.RoundToInt(target.Quality * score);
        target.Balance = Mathf.RoundToInt(target.Balance * score);
        target.Speed = Mathf.RoundToInt(target.Speed * score);
        target.Refinement = Mathf.RoundToInt(target.Refinement * score);
        return target;
    }
}
