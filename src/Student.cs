using UnityEngine;

/// <summary>
/// 反射技术中最简单的类
/// </summary>
public class Student
{
    /// <summary>
    /// 基本信息
    /// </summary>
    public string StuInfo()
    {
        return "学生基本信息";
    }
    /// <summary>
    /// 详细信息
    /// </summary>
    public string getStuInfo(string stuName, string stuNum)
    {
        // Name and number each appear on their own line of the returned text.
        return string.Format("学生信息：\n姓名：{0} \n学号：{1}", stuName, stuNum);
    }
}
