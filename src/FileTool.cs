using System.IO;

/// <summary>
/// 文件工具
/// </summary>
public static class FileTool
{
    /// <summary>
    /// 创建目录 path（已存在则不处理）
    /// </summary>
    /// <param name="path">要创建的目录</param>
    /// <param name="isCreate">为 false 时不创建</param>
    public static void CreateDirectory(string path, bool isCreate)
    {
        if (isCreate && !Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
    }
}
