using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// 加密工具类
/// </summary>
public class androidKeystore
{
}
