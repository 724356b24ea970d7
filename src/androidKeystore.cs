using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;

/// <summary>
/// 加密工具类
/// </summary>
public class androidKeystore
{
}
