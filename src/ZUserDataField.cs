using System;

/// <summary>
/// 标记存档需要存储的数据
/// </summary>
public class ZUserDataField : Attribute {
}
