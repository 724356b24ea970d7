/*
 * Serializable shapes that JsonUtility fills from stage JSON in Game.loadStage.
 */
using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class Stage_Data
{

	public List<ColloderElePart_Data> partList;
    
}

[System.Serializable]
public class ColloderElePart_Data{
    /// <summary>
    /// Pool key passed to Pool.Spawn; the three vectors below become the part's local transform.
    /// </summary>
    public string name;
    public Vector3 localPosition;
	public Vector3 localEulerAngles;
    public Vector3 localScale;
}
