/*
 * Holds a unit's numeric id and world position, with no behaviour.
 */
using UnityEngine;

/// <summary>
/// 基类单位的数据模型
/// </summary>
public class BaseUnitDatModel
{
    public uint id;
    public Vector3 position;

    public BaseUnitDatModel()
	{
	}
}
